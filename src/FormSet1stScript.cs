/*
 * A Windows Forms dialog with a label, a sorted pick-only drop-down list, and OK and Cancel
 * buttons. Nothing here adds list items, so a caller fills the list before showing the dialog and
 * reads the selection afterwards.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics;

namespace SolvoTor
{	
	[Microsoft.VisualBasic.CompilerServices.OptionText ()]
	public class FormSet1stScript:System.Windows.Forms.Form
	{
		/// <summary>
		/// All controls are created in InitializeComponent, so the control properties stay null
		/// until this call returns.
		/// </summary>
		public FormSet1stScript():base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing) {
			// InitializeComponent never assigns components, so it stays null and this check skips
			// it; base cleanup runs on both paths.
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("ComboBox1")]
		private System.Windows.Forms.ComboBox _ComboBox1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Button1")]
		private System.Windows.Forms.Button _Button1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Label1")]
		private System.Windows.Forms.Label _Label1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Button2")]
		private System.Windows.Forms.Button _Button2;

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The setter is synchronized, and its empty branches have no effect, so assigning only
		/// stores the control.
		/// </summary>
		internal virtual System.Windows.Forms.Button Button1 {
			get {
				return ( _Button1 );
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (_Button1 != null)
				{
				}
				_Button1 = value;
				if (_Button1 != null)
				{
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label1 {
			get {
				return ( _Label1 );
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (_Label1 != null)
				{
				}
				_Label1 = value;
				if (_Label1 != null)
				{
				}
			}
		}
		internal virtual System.Windows.Forms.ComboBox ComboBox1 {
			get {
				return ( _ComboBox1 );
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (_ComboBox1 != null)
				{
				}
				_ComboBox1 = value;
				if (_ComboBox1 != null)
				{
				}
			}
		}
		internal virtual System.Windows.Forms.Button Button2 {
			get {
				return ( _Button2 );
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (_Button2 != null)
				{
				}
				_Button2 = value;
				if (_Button2 != null)
				{
				}
			}
		}
		/// <summary>
		/// Layout is suspended while the controls are set up. Because the buttons' DialogResult is
		/// OK or Cancel, clicking either closes a modal ShowDialog and returns that value.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.Label1 = new System.Windows.Forms.Label();
			this.ComboBox1 = new System.Windows.Forms.ComboBox();
			this.Button1 = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//Label1
			this.Label1.AutoSize = true;
			this.Label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Label1.Location = new System.Drawing.Point(23, 25);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(107, 13);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "Set as start up script";
			//ComboBox1
			this.ComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBox1.Location = new System.Drawing.Point(21, 55);
			this.ComboBox1.Name = "ComboBox1";
			this.ComboBox1.Size = new System.Drawing.Size(244, 21);
			this.ComboBox1.Sorted = true;
			this.ComboBox1.TabIndex = 1;
			//Button1
			this.Button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Button1.Location = new System.Drawing.Point(92, 219);
			this.Button1.Name = "Button1";
			this.Button1.TabIndex = 2;
			this.Button1.Text = "&OK";
			//Button2
			this.Button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Button2.Location = new System.Drawing.Point(191, 219);
			this.Button2.Name = "Button2";
			this.Button2.TabIndex = 3;
			this.Button2.Text = "&Cancel";
			//FormSet1stScript
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.Button2, this.Button1, this.ComboBox1, this.Label1});
			this.Name = "FormSet1stScript";
			this.Text = "FormSet1stScript";
			this.ResumeLayout(false);
		}
	}
	
}
