/*
 * Edits one row of the MailingMessage table in a modal dialog. The constructor keeps the message
 * ID and builds the connection string from the DBFile setting. Load fills the subject, body and
 * schedule fields from the row with that ID, and OK writes them back with an update, or with an
 * insert when the ID is empty. The one OleDbConnection is opened and closed inside each handler,
 * so it is never open between them. OK and Cancel end the dialog through their DialogResult, so
 * the caller learns from ShowDialog which one was pressed.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SolvoTor {
    /// <summary>
    /// The compose window: a new message when messageID is empty, else the stored one to edit.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.OptionText()]
    public class FrmCompose : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by Load and OK. Each opens it and closes it in finally, so a failed query still
        /// leaves it closed for the next Open.
        /// </summary>
        private OleDbConnection conAccess;
        /// <summary>
        /// Set once in the constructor and only read afterwards. The empty string selects the
        /// new-message path in both handlers.
        /// </summary>
        private string MessageID;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1
        {
            get { return _Label1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_Label1 != null)
                {
                }
                _Label1 = value;
                if (_Label1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.Label Label2
        {
            get { return _Label2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_Label2 != null)
                {
                }
                _Label2 = value;
                if (_Label2 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Label _Label3;

        internal virtual System.Windows.Forms.Label Label3
        {
            get { return _Label3; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_Label3 != null)
                {
                }
                _Label3 = value;
                if (_Label3 != null)
                {
                }
            }
        }

        private System.Windows.Forms.TextBox _TextBox1;

        internal virtual System.Windows.Forms.TextBox TextBox1
        {
            get { return _TextBox1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_TextBox1 != null)
                {
                }
                _TextBox1 = value;
                if (_TextBox1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.TextBox _TextBox2;

        internal virtual System.Windows.Forms.TextBox TextBox2
        {
            get { return _TextBox2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_TextBox2 != null)
                {
                }
                _TextBox2 = value;
                if (_TextBox2 != null)
                {
                }
            }
        }

        private System.Windows.Forms.DateTimePicker _DateTimePicker1;

        internal virtual System.Windows.Forms.DateTimePicker DateTimePicker1
        {
            get { return _DateTimePicker1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                if (_DateTimePicker1 != null)
                {
                }
                _DateTimePicker1 = value;
                if (_DateTimePicker1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Button _Button1;

        internal virtual System.Windows.Forms.Button Button1
        {
            get { return _Button1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
                // Removing a freshly made delegate works because delegates for the same method on
                // the same instance compare equal. Setting the property again therefore never
                // attaches Button1_Click twice.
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

        private System.Windows.Forms.Button _Button2;

        internal virtual System.Windows.Forms.Button Button2
        {
            get { return _Button2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
            {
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
        /// Load is wired before InitializeComponent, so the handler is in place when the form is
        /// first shown. The connection string is only stored here; nothing connects until a handler
        /// runs.
        /// </summary>
        public FrmCompose(string messageID, string caller) {
            Load += new System.EventHandler(this.FrmCompose_Load);
            conAccess = new OleDbConnection();
            InitializeComponent();
            MessageID = messageID;
            // The same database as the list's.
            conAccess.ConnectionString = "Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + Module1.RegGetSetting("", "DBFile", AppDomain.CurrentDomain.BaseDirectory + "SolvoTorDB.mdb") + ";";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only an explicit Dispose releases the components container, before the base form
            // disposes its controls.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// TextBox2 is anchored on all four sides, so the body grows with the window while the
        /// schedule row and the buttons stay on the bottom edge. Button1 and Button2 carry
        /// DialogResult OK and Cancel, so clicking either ends a modal ShowDialog with that result
        /// once the click is handled. Button2 is also the CancelButton, so Escape cancels. The
        /// picker shows minutes only, but its Value still carries whatever seconds it holds.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.Label1 = new System.Windows.Forms.Label();
            this.TextBox1 = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.TextBox2 = new System.Windows.Forms.TextBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.DateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.Button1 = new System.Windows.Forms.Button();
            this.Button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //Label1
            //
            this.Label1.Location = new System.Drawing.Point(9, 12);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(80, 16);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "&Subject:";
            //
            //TextBox1
            //
            this.TextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TextBox1.Location = new System.Drawing.Point(90, 9);
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.Size = new System.Drawing.Size(290, 20);
            this.TextBox1.TabIndex = 1;
            //
            //Label2
            //
            this.Label2.Location = new System.Drawing.Point(9, 40);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(80, 16);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "&Body:";
            //
            //TextBox2
            //
            this.TextBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TextBox2.Location = new System.Drawing.Point(90, 37);
            this.TextBox2.Multiline = true;
            this.TextBox2.Name = "TextBox2";
            this.TextBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TextBox2.Size = new System.Drawing.Size(290, 140);
            this.TextBox2.TabIndex = 3;
            //
            //Label3
            //
            this.Label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Label3.Location = new System.Drawing.Point(9, 188);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(80, 16);
            this.Label3.TabIndex = 4;
            this.Label3.Text = "Schedule &At:";
            //
            //DateTimePicker1
            //
            this.DateTimePicker1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.DateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm";
            this.DateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DateTimePicker1.Location = new System.Drawing.Point(90, 185);
            this.DateTimePicker1.Name = "DateTimePicker1";
            this.DateTimePicker1.Size = new System.Drawing.Size(160, 20);
            this.DateTimePicker1.TabIndex = 5;
            //
            //Button1
            //
            this.Button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button1.Location = new System.Drawing.Point(224, 222);
            this.Button1.Name = "Button1";
            this.Button1.TabIndex = 6;
            this.Button1.Text = "&OK";
            //
            //Button2
            //
            this.Button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Button2.Location = new System.Drawing.Point(305, 222);
            this.Button2.Name = "Button2";
            this.Button2.TabIndex = 7;
            this.Button2.Text = "&Cancel";
            //
            //FrmCompose
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.Button2;
            this.ClientSize = new System.Drawing.Size(392, 256);
            this.Controls.Add(this.Button2);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.DateTimePicker1);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.TextBox2);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.TextBox1);
            this.Controls.Add(this.Label1);
            this.Name = "FrmCompose";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmCompose";
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Runs when the form is first shown, so the fields are filled before the user sees them.
        /// </summary>
        private void FrmCompose_Load(object sender, System.EventArgs e) {
            OleDbCommand cmd;
            OleDbDataReader dr;
            // A new message starts empty.
            if (MessageID == "") {
                return;
            }
            try {
                conAccess.Open();
                // OleDb binds ? placeholders by position. The name passed below is only a label;
                // the order of the Add calls is what matters.
                cmd = new OleDbCommand("select Subject, Body, ScheduleAt from MailingMessage where MessageID=?", conAccess);
                cmd.Parameters.AddWithValue("MessageID", MessageID);
                dr = cmd.ExecuteReader();
                // When no row has this ID, the fields keep their defaults and no error is shown.
                if (dr.Read()) {
                    TextBox1.Text = dr["Subject"].ToString();
                    TextBox2.Text = dr["Body"].ToString();
                    // Convert.ToDateTime throws on a DBNull schedule, and the catch reports that
                    // like any other load failure.
                    DateTimePicker1.Value = Convert.ToDateTime(dr["ScheduleAt"]);
                }
                // The reader is closed before finally closes the connection it reads from.
                dr.Close();
                cmd.Dispose();
            } catch (Exception ex) {
                // The message box is modal; after it closes, the form stays open with whatever
                // fields were filled before the failure.
                Microsoft.VisualBasic.Interaction.MsgBox("Error load message." + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
            } finally {
                // Runs whether or not the query failed, so the next Open on this shared connection
                // does not find it already open.
                conAccess.Close();
            }
        }
        /// <summary>
        /// Runs before the OK button's DialogResult ends the dialog, so the row is written before
        /// ShowDialog returns to the caller.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e) {
            OleDbCommand cmd;
            try {
                conAccess.Open();
                // A new message is stored as Scheduled; an edit changes these three and keeps its Status.
                if (MessageID == "") {
                    cmd = new OleDbCommand("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values (?, ?, ?, ?)", conAccess);
                } else {
                    cmd = new OleDbCommand("update MailingMessage set Subject=?, Body=?, ScheduleAt=? where MessageID=?", conAccess);
                }
                // Values are added in the order the ? placeholders appear: Subject, Body and
                // ScheduleAt, then Status for the insert or MessageID for the update's where
                // clause. Reordering these lines would put values in the wrong columns.
                cmd.Parameters.AddWithValue("Subject", TextBox1.Text);
                cmd.Parameters.AddWithValue("Body", TextBox2.Text);
                // The picker's whole Value is stored, including any seconds it holds.
                cmd.Parameters.AddWithValue("ScheduleAt", DateTimePicker1.Value);
                if (MessageID == "") {
                    cmd.Parameters.AddWithValue("Status", "Scheduled");
                } else {
                    cmd.Parameters.AddWithValue("MessageID", MessageID);
                }
                // An update whose ID matches no row changes nothing and raises no error.
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            } catch (Exception ex) {
                // A failure at Open or in the statement is shown in a modal box, and the
                // statement's change is not applied.
                Microsoft.VisualBasic.Interaction.MsgBox("Save message error:" + ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Critical, null);
            } finally {
                // Closes the connection on every path, as in Load.
                conAccess.Close();
            }
        }
    }
}
