/*
 * Lets the user set or remove the password stored in a Users row, with an old-password check in
 * one of the two modes. The Load handler reads the row named by Username through a Users manager
 * into _UserInfo. It then enables the old password box only when that check applies. Save_Click
 * checks the old password and the confirmation, writes the new value into the same record and
 * updates the row. Each Users manager serves one call and is disposed in a finally block, and the
 * caller must set Username before showing the form.
 */
using System;
using System.Windows.Forms;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Sets or changes the password of the Users row named by Username. SetPassword asks the old
    /// password when one is set; ChangePassword (the device screens) follows a caller that has
    /// already checked it. The new password is asked twice; an empty one removes the password.
    /// </summary>
    public class frmPassword : System.Windows.Forms.Form
    {
        #region Private Variables
        /// <summary>
        /// Mode used when the parameterless constructor creates the form.
        /// </summary>
        private DisplayTypeConstants _DisplayType = DisplayTypeConstants.SetPassword;
        private string _Username = string.Empty;
        /// <summary>
        /// Filled by GetRow in InitializeControls and passed back to Update in Save_Click; only
        /// Password is changed in between, so the other fields go back as they were read.
        /// </summary>
        private UserRecord _UserInfo = new UserRecord();
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblOldPassword;
        private System.Windows.Forms.TextBox txtOldPassword;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.TextBox txtNewPassword;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdCancel;
        public frmPassword()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets Owner to parentForm, which the CenterParent start position uses to place the
        /// dialog.
        /// </summary>
        public frmPassword(DisplayTypeConstants displayType, Form parentForm)
            : this()
        {
            _DisplayType = displayType;
            this.Owner = parentForm;
        }
        #endregion
        #region Class Properties
        internal string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        /// <summary>
        /// Replaces the label's designer text, the hint about an empty new password. The label
        /// exists from construction on, so this can be set before the form is shown.
        /// </summary>
        internal string DisplayMessage
        {
            set { lblMessage.Text = value; }
        }
        #endregion
        #region Internal Events
        private void frmPassword_Load(object sender, System.EventArgs e)
        {
            this.InitializeControls();
        }
        #endregion
        #region Private and Protected Methods
        /// <summary>
        /// Reads the stored password; the old password box is enabled only when it must be asked.
        /// </summary>
        private void InitializeControls()
        {
            Users userMgr = null;
            this.Text = string.Format("Password - {0}", _Username);
            try
            {
                userMgr = new Users();
                // A false return is turned into an exception, so a missing user and a database
                // error take the same path: a warning and a disabled Save button, which leaves the
                // dialog usable only to cancel.
                if (!userMgr.GetRow(ref _UserInfo, _Username))
                    throw new Exception(string.Format("User '{0}' not found.", _Username));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Password", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                cmdSave.Enabled = false;
                return;
            }
            finally
            {
                if (userMgr != null)
                    userMgr.Dispose();
            }
            // Example: in SetPassword mode with a stored "abc" the box is enabled. In
            // ChangePassword mode, or with a stored empty password, it is disabled and Save_Click
            // skips the old-password check.
            txtOldPassword.Enabled = (_DisplayType == DisplayTypeConstants.SetPassword && !_UserInfo.Password.Equals(""));
        }
        #endregion
        #region Control Events
        private void Save_Click(object sender, System.EventArgs e)
        {
            Users userMgr = null;
            try
            {
                // Enabled stands for whether the check applies, as decided in InitializeControls.
                if (txtOldPassword.Enabled && !txtOldPassword.Text.Equals(_UserInfo.Password))
                {
                    MessageBox.Show("The old password is not correct.", "Password", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    txtOldPassword.Focus();
                    return;
                }
                // Both boxes left empty pass this test and store an empty password, which removes
                // the password.
                if (!txtNewPassword.Text.Equals(txtConfirmPassword.Text))
                {
                    MessageBox.Show("The new password and its confirmation do not match.", "Password", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    txtConfirmPassword.Focus();
                    return;
                }
                _UserInfo.Password = txtNewPassword.Text;
                userMgr = new Users();
                userMgr.Update(ref _UserInfo);
                // The form closes below, after the finally block has disposed the manager. An
                // exception returns before Close, so the dialog stays open with the typed values.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Password", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;//do not close form
            }
            finally
            {
                if (userMgr != null)
                    userMgr.Dispose();
            }
            this.Close();
        }
        private void Cancel_Click(object sender, System.EventArgs e)
        {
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
            this.lblOldPassword = new System.Windows.Forms.Label();
            this.txtOldPassword = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.txtNewPassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMessage);
            this.groupBox1.Controls.Add(this.lblOldPassword);
            this.groupBox1.Controls.Add(this.txtOldPassword);
            this.groupBox1.Controls.Add(this.lblNewPassword);
            this.groupBox1.Controls.Add(this.txtNewPassword);
            this.groupBox1.Controls.Add(this.lblConfirmPassword);
            this.groupBox1.Controls.Add(this.txtConfirmPassword);
            this.groupBox1.Location = new System.Drawing.Point(12, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 127);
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
            this.lblMessage.Text = "Leave the new password empty to remove the password.";
            // 
            // lblOldPassword
            // 
            this.lblOldPassword.AutoSize = true;
            this.lblOldPassword.Location = new System.Drawing.Point(11, 44);
            this.lblOldPassword.Name = "lblOldPassword";
            this.lblOldPassword.Size = new System.Drawing.Size(75, 13);
            this.lblOldPassword.TabIndex = 3;
            this.lblOldPassword.Text = "&Old password:";
            // 
            // txtOldPassword
            // 
            this.txtOldPassword.Location = new System.Drawing.Point(110, 41);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.PasswordChar = '*';
            this.txtOldPassword.Size = new System.Drawing.Size(180, 20);
            this.txtOldPassword.TabIndex = 4;
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Location = new System.Drawing.Point(11, 70);
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Size = new System.Drawing.Size(80, 13);
            this.lblNewPassword.TabIndex = 5;
            this.lblNewPassword.Text = "&New password:";
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.Location = new System.Drawing.Point(110, 67);
            this.txtNewPassword.MaxLength = 20;
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Size = new System.Drawing.Size(180, 20);
            this.txtNewPassword.TabIndex = 6;
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Location = new System.Drawing.Point(11, 96);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Size = new System.Drawing.Size(93, 13);
            this.lblConfirmPassword.TabIndex = 7;
            this.lblConfirmPassword.Text = "Con&firm password:";
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.Location = new System.Drawing.Point(110, 93);
            this.txtConfirmPassword.MaxLength = 20;
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.PasswordChar = '*';
            this.txtConfirmPassword.Size = new System.Drawing.Size(180, 20);
            this.txtConfirmPassword.TabIndex = 8;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 134);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 44);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(134, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(75, 23);
            this.cmdSave.TabIndex = 10;
            this.cmdSave.Text = "&Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(215, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmPassword
            // 
            this.AcceptButton = this.cmdSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(324, 190);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmPassword";
            this.Load += new System.EventHandler(this.frmPassword_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        public enum DisplayTypeConstants
        {
            SetPassword = 0,
            ChangePassword = 1
        }
    }
}
