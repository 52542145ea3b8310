/*
 * Shows a modal password prompt for an open database and reports through DialogResult whether the
 * typed text matched the stored password. The caller fills the properties. The Load handler copies
 * them into the title, the message and the read-only user name box. OK_Click then compares the
 * entry against Password and keeps the dialog open after each mismatch. Cancel, Escape or closing
 * the window leaves the result at Cancel.
 */
using System;
using System.Windows.Forms;

namespace QuaraVik
{
    /// <summary>
    /// Login dialog shown when the open database has a password. The caller sets IsIntegrated,
    /// Username and the stored Password before ShowDialog; the result is OK only when the password
    /// typed matches, Cancel otherwise.
    /// </summary>
    public class frmLogin : System.Windows.Forms.Form
    {
        #region Private Variables
        /// <summary>
        /// Chooses the word in the prompt: true gives "device" and false gives "desktop".
        /// </summary>
        private bool _IsIntegrated = false;
        private string _Username = string.Empty;
        /// <summary>
        /// Value the typed text must equal; it is held only in this field and put in no control.
        /// </summary>
        private string _Password = string.Empty;
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        public frmLogin()
        {
            InitializeComponent();
        }
        #endregion
        #region Class Properties
        internal bool IsIntegrated
        {
            get { return _IsIntegrated; }
            set { _IsIntegrated = value; }
        }
        internal string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        internal string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        #endregion
        #region Internal Events
        /// <summary>
        /// Runs once before the form is first shown, so the properties must be set before
        /// ShowDialog; later changes do not reach the controls.
        /// </summary>
        private void frmLogin_Load(object sender, System.EventArgs e)
        {
            this.InitializeControls();
        }
        #endregion
        #region Private and Protected Methods
        private void InitializeControls()
        {
            this.Text = string.Format("Login - {0}", GlobalVariable.ApplicationShortName);
            lblMessage.Text = string.Format("Please enter the password to open the {0} database.", _IsIntegrated ? "device" : "desktop");
            txtUsername.Text = _Username;
        }
        #endregion
        #region Control Events
        private void OK_Click(object sender, System.EventArgs e)
        {
            // The test is String.Equals, ordinal and case-sensitive, with no trimming, so "abc "
            // does not match "abc". An empty stored password is matched by an empty box.
            if (!txtPassword.Text.Equals(_Password))
            {
                MessageBox.Show("Invalid password. Please try again.", "Login", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // Selecting the wrong entry lets the user type over it without clearing it first.
                txtPassword.SelectAll();
                txtPassword.Focus();
                return;//do not close form
            }
            // Only this path sets OK, which is what the caller checks.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // cmdCancel's DialogResult is Cancel, so ShowDialog returns Cancel.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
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
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMessage);
            this.groupBox1.Controls.Add(this.lblUsername);
            this.groupBox1.Controls.Add(this.txtUsername);
            this.groupBox1.Controls.Add(this.lblPassword);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Location = new System.Drawing.Point(12, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 101);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Blue;
            this.lblMessage.Location = new System.Drawing.Point(11, 16);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(280, 20);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "lblMessage";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(11, 44);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(61, 13);
            this.lblUsername.TabIndex = 3;
            this.lblUsername.Text = "User name:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(90, 41);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.ReadOnly = true;
            this.txtUsername.Size = new System.Drawing.Size(200, 20);
            this.txtUsername.TabIndex = 4;
            this.txtUsername.TabStop = false;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(11, 70);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 5;
            this.lblPassword.Text = "&Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(90, 67);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            this.txtPassword.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdOK);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 108);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 44);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(134, 13);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(215, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmLogin
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(324, 164);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmLogin";
            this.Load += new System.EventHandler(this.frmLogin_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
