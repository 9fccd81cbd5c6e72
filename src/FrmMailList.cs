/*
 * Shows the rows of the MailingMessage table in an Access database as a list of subject, schedule
 * time and status, and lets the user add, edit, clone, stop and delete them. LoadMailList fills
 * the list and stores each row's MessageID in the item's Tag. Every other action reads the ID from
 * the first selected item's Tag and changes the table, either directly through the shared
 * conAccess connection or through a FrmCompose dialog. It then calls LoadMailList again so the
 * list matches the table. conAccess only gets its connection string inside LoadMailList, so the
 * button actions rely on the form's Load event having run it first.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SolvoTor {
    /// <summary>
    /// Summary description for FrmMailList.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.OptionText()]
    public class FrmMailList : System.Windows.Forms.Form
    {
        /// <summary>
        /// Single connection shared by all handlers. It is created without a connection string in
        /// the constructor and given one in LoadMailList. It is opened and closed around each
        /// statement rather than held open.
        /// </summary>
        private OleDbConnection conAccess;
        private System.ComponentModel.IContainer components;
        private ThreeDLine _ThreeDLine1;

        /// <summary>
        /// Only stores the control; unlike the button properties, its setter wires no event.
        /// </summary>
        internal virtual ThreeDLine ThreeDLine1
        {
            get { return _ThreeDLine1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_ThreeDLine1 != null)
                {
                }
                _ThreeDLine1 = value;
                if (_ThreeDLine1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Button _Button5;

        /// <summary>
        /// Keeps the Clone handler attached to whichever button is assigned. The old button is
        /// detached before the swap and the new one attached after it, so a button never ends up
        /// with the handler twice. Removing works with a freshly made delegate because delegates
        /// with the same target and method compare equal. Synchronized makes the setter lock on the
        /// form instance.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button5
        {
            get { return _Button5; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(Button5_Click);
                if (_Button5 != null)
                {
                    _Button5.Click -= handler;
                }
                _Button5 = value;
                if (_Button5 != null)
                {
                    _Button5.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button _Button4;

        /// <summary>
        /// Same detach-then-attach wiring as Button5, here for the Remove handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button4
        {
            get { return _Button4; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(Button4_Click);
                if (_Button4 != null)
                {
                    _Button4.Click -= handler;
                }
                _Button4 = value;
                if (_Button4 != null)
                {
                    _Button4.Click += handler;
                }
            }
        }

        private System.Windows.Forms.ColumnHeader _ColumnHeader3;

        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader3
        {
            get { return _ColumnHeader3; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_ColumnHeader3 != null)
                {
                }
                _ColumnHeader3 = value;
                if (_ColumnHeader3 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Button _Button3;

        /// <summary>
        /// Same wiring as Button5, here for the Stop handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button3
        {
            get { return _Button3; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(Button3_Click);
                if (_Button3 != null)
                {
                    _Button3.Click -= handler;
                }
                _Button3 = value;
                if (_Button3 != null)
                {
                    _Button3.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button _Button6;

        /// <summary>
        /// No handler is wired. In a modal dialog this button closes the form through the Cancel
        /// DialogResult set in InitializeComponent.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button6
        {
            get { return _Button6; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_Button6 != null)
                {
                }
                _Button6 = value;
                if (_Button6 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Button _Button2;

        /// <summary>
        /// Same wiring as Button5, here for the Edit handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button2
        {
            get { return _Button2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(Button2_Click);
                if (_Button2 != null)
                {
                    _Button2.Click -= handler;
                }
                _Button2 = value;
                if (_Button2 != null)
                {
                    _Button2.Click += handler;
                }
            }
        }

        private System.Windows.Forms.ListView _ListView1;

        /// <summary>
        /// Wires DoubleClick rather than Click, so double-clicking a row acts like Edit.
        /// </summary>
        internal virtual System.Windows.Forms.ListView ListView1
        {
            get { return _ListView1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(ListView1_DoubleClick);
                if (_ListView1 != null)
                {
                    _ListView1.DoubleClick -= handler;
                }
                _ListView1 = value;
                if (_ListView1 != null)
                {
                    _ListView1.DoubleClick += handler;
                }
            }
        }

        private System.Windows.Forms.Button _Button1;

        /// <summary>
        /// Same wiring as Button5, here for the Add handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button1
        {
            get { return _Button1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                System.EventHandler handler = new System.EventHandler(Button1_Click);
                if (_Button1 != null)
                {
                    _Button1.Click -= handler;
                }
                _Button1 = value;
                if (_Button1 != null)
                {
                    _Button1.Click += handler;
                }
            }
        }

        private System.Windows.Forms.ColumnHeader _ColumnHeader1;

        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader1
        {
            get { return _ColumnHeader1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_ColumnHeader1 != null)
                {
                }
                _ColumnHeader1 = value;
                if (_ColumnHeader1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.ColumnHeader _ColumnHeader2;

        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader2
        {
            get { return _ColumnHeader2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_ColumnHeader2 != null)
                {
                }
                _ColumnHeader2 = value;
                if (_ColumnHeader2 != null)
                {
                }
            }
        }

        /// <summary>
        /// The Load handler is attached before InitializeComponent runs. LoadMailList is what later
        /// gives the new connection its connection string.
        /// </summary>
        public FrmMailList() {
            Load += new System.EventHandler(this.FrmMailList_Load);
            conAccess = new OleDbConnection();
            InitializeComponent();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.ListView1 = new System.Windows.Forms.ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.Button1 = new System.Windows.Forms.Button();
            this.Button2 = new System.Windows.Forms.Button();
            this.Button3 = new System.Windows.Forms.Button();
            this.Button4 = new System.Windows.Forms.Button();
            this.Button5 = new System.Windows.Forms.Button();
            this.ThreeDLine1 = new SolvoTor.ThreeDLine();
            this.Button6 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //ListView1
            //
            this.ListView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader1,
            this.ColumnHeader2,
            this.ColumnHeader3});
            this.ListView1.FullRowSelect = true;
            this.ListView1.HideSelection = false;
            this.ListView1.Location = new System.Drawing.Point(9, 21);
            this.ListView1.Name = "ListView1";
            this.ListView1.Size = new System.Drawing.Size(347, 162);
            this.ListView1.TabIndex = 0;
            this.ListView1.View = System.Windows.Forms.View.Details;
            //
            //ColumnHeader1
            //
            this.ColumnHeader1.Text = "Subject";
            this.ColumnHeader1.Width = 141;
            //
            //ColumnHeader2
            //
            this.ColumnHeader2.Text = "Schedule At";
            this.ColumnHeader2.Width = 105;
            //
            //ColumnHeader3
            //
            this.ColumnHeader3.Text = "Status";
            this.ColumnHeader3.Width = 94;
            //
            //Button1
            //
            this.Button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button1.Location = new System.Drawing.Point(379, 24);
            this.Button1.Name = "Button1";
            this.Button1.TabIndex = 1;
            this.Button1.Text = "&Add";
            //
            //Button2
            //
            this.Button2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button2.Location = new System.Drawing.Point(379, 92);
            this.Button2.Name = "Button2";
            this.Button2.TabIndex = 2;
            this.Button2.Text = "&Edit";
            //
            //Button3
            //
            this.Button3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Button3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button3.Location = new System.Drawing.Point(379, 126);
            this.Button3.Name = "Button3";
            this.Button3.TabIndex = 3;
            this.Button3.Text = "&Stop";
            //
            //Button4
            //
            this.Button4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Button4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button4.Location = new System.Drawing.Point(379, 160);
            this.Button4.Name = "Button4";
            this.Button4.TabIndex = 4;
            this.Button4.Text = "&Remove";
            //
            //Button5
            //
            this.Button5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Button5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button5.Location = new System.Drawing.Point(379, 58);
            this.Button5.Name = "Button5";
            this.Button5.TabIndex = 5;
            this.Button5.Text = "&Clone";
            //
            //ThreeDLine1
            //
            this.ThreeDLine1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ThreeDLine1.Location = new System.Drawing.Point(18, 195);
            this.ThreeDLine1.Name = "ThreeDLine1";
            this.ThreeDLine1.Orientation = SolvoTor.ThreeDLine.tOrientation.Horizontal;
            this.ThreeDLine1.Size = new System.Drawing.Size(435, 2);
            this.ThreeDLine1.TabIndex = 7;
            //
            //Button6
            //
            this.Button6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Button6.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button6.Location = new System.Drawing.Point(378, 204);
            this.Button6.Name = "Button6";
            this.Button6.TabIndex = 8;
            this.Button6.Text = "&Close";
            //
            //FrmMailList
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(471, 233);
            this.Controls.Add(this.Button6);
            this.Controls.Add(this.ThreeDLine1);
            this.Controls.Add(this.Button5);
            this.Controls.Add(this.Button4);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.Button2);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.ListView1);
            this.Name = "FrmMailList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmMailList";
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Rebuilds the whole list from the table on every call. Each action calls it afterwards,
        /// so edits made elsewhere also appear after any button press.
        /// </summary>
        private void LoadMailList() {
            ListViewItem lsv;
            OleDbCommand cmd;
            OleDbDataReader dr;

            try {
                // The database path comes from a stored setting named "DBFile"; when that setting
                // is absent the file SolvoTorDB.mdb in the application folder is used. The
                // connection string is rebuilt on every load, so a changed setting takes effect on
                // the next refresh.
                conAccess.ConnectionString = "Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + Module1.RegGetSetting("", "DBFile", AppDomain.CurrentDomain.BaseDirectory + "SolvoTorDB.mdb") + ";";
                // The shared connection is opened and closed around each operation; the finally
                // below closes it even when the load fails, so the next Open can succeed.
                conAccess.Open();
                cmd = new OleDbCommand("select * from MailingMessage", conAccess);
                dr = cmd.ExecuteReader();
                // The list is cleared only after the query has started. A failed Open or query
                // therefore leaves the previous rows on screen.
                ListView1.Items.Clear();
                while (dr.Read()) {
                    lsv = ListView1.Items.Add(dr["Subject"].ToString());
                    // The MessageID kept here as a string is the only link between a row on screen
                    // and its table row. Every other handler reads it back from the Tag.
                    lsv.Tag = dr["MessageID"].ToString();
                    // Sub-items are added in column order: Schedule At, then Status. A null column
                    // shows as an empty string because DBNull.ToString returns one.
                    lsv.SubItems.Add(dr["ScheduleAt"].ToString());
                    lsv.SubItems.Add(dr["Status"].ToString());
                }
                dr.Close();
                cmd.Dispose();
            } catch (Exception ex) {
                // An error part way through the read leaves whichever rows were already added.
                Microsoft.VisualBasic.Interaction.MsgBox("Error load MailList." + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
            } finally {
                conAccess.Close();
            }

        }
        private void FrmMailList_Load(object sender, System.EventArgs e) {
            // The first load runs here, which also prepares conAccess for the button handlers.
            LoadMailList();
        }
        private void Button2_Click(object sender, System.EventArgs e) {
            // With nothing selected the click is ignored, so Tag is never read from a missing
            // item.
            if (ListView1.SelectedItems.Count == 0) {
                return;
            }
            // Opens the composer modally with the selected ID and the "MailList" argument. Control
            // returns here only after it closes.
            FrmCompose frm = new FrmCompose(ListView1.SelectedItems[0].Tag.ToString(), "MailList");
            frm.ShowDialog();
            // The list reloads however the dialog was closed, so any save it made is shown.
            LoadMailList();
        }
        private void Button1_Click(object sender, System.EventArgs e) {
            // Passes an empty ID instead of a selected one; no selection is required.
            FrmCompose frm = new FrmCompose("", "MailList");
            frm.ShowDialog();
            LoadMailList();

        }
        private void ListView1_DoubleClick(object sender, System.EventArgs e) {
            // Routes through the Edit button, so the same empty-selection check applies.
            Button2.PerformClick();
        }
        private void Button4_Click(object sender, System.EventArgs e) {
            OleDbCommand cmd;
            if (ListView1.SelectedItems.Count == 0) {
                return;
            }
            // Only OK goes on. Cancel leaves the table and list untouched and skips the reload.
            if (MessageBox.Show("Are you sure want to delete the message?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.OK) {
                try {
                    conAccess.Open();
                    cmd = new OleDbCommand("delete from mailingmessage where MessageID=?", conAccess);
                    // OleDb binds parameters by position to each question mark. The name given
                    // here does not match anything in the SQL.
                    cmd.Parameters.AddWithValue("MessageID", ListView1.SelectedItems[0].Tag.ToString());
                    cmd.ExecuteNonQuery();

                } catch (Exception ex) {
                    Microsoft.VisualBasic.Interaction.MsgBox("Delete record error:" + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
                } finally {
                    conAccess.Close();
                }
                // Reloads even after a failed delete, so the list always shows what the table now
                // holds.
                LoadMailList();
            }

        }
        private void Button5_Click(object sender, System.EventArgs e) {
            OleDbCommand cmd;
            if (ListView1.SelectedItems.Count == 0) {
                return;
            }
            try {
                conAccess.Open();
                // The copy is a new row with its own key and the selected message's values.
                cmd = new OleDbCommand("insert into MailingMessage (Subject, Body, ScheduleAt, Status) select Subject, Body, ScheduleAt, Status from MailingMessage where MessageID=?", conAccess);
                // The selected ID fills the single placeholder in the WHERE clause. If no row
                // matches, nothing is inserted and no error is raised.
                cmd.Parameters.AddWithValue("MessageID", ListView1.SelectedItems[0].Tag.ToString());
                cmd.ExecuteNonQuery();
            } catch (Exception ex) {
                Microsoft.VisualBasic.Interaction.MsgBox("Clone record error:" + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
            } finally {
                conAccess.Close();
            }
            // The copy then appears as an extra row with the same subject, schedule and status.
            LoadMailList();
        }
        private void Button3_Click(object sender, System.EventArgs e) {
            OleDbCommand cmd;
            if (ListView1.SelectedItems.Count == 0) {
                return;
            }
            try {
                conAccess.Open();
                cmd = new OleDbCommand("update MailingMessage set Status=? where MessageID=?", conAccess);
                // The order of these two calls must follow the placeholders. The first question
                // mark is Status and the second is MessageID, so swapping the calls would look up
                // a MessageID of "Stopped" and set Status to the selected ID.
                cmd.Parameters.AddWithValue("Status", "Stopped");
                cmd.Parameters.AddWithValue("MessageID", ListView1.SelectedItems[0].Tag.ToString());
                cmd.ExecuteNonQuery();
            } catch (Exception ex) {
                Microsoft.VisualBasic.Interaction.MsgBox("Stop record error:" + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
            } finally {
                conAccess.Close();
            }
            // The reload shows "Stopped" in the Status column of the affected row.
            LoadMailList();
        }
    }
}
