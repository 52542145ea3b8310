/*
 * Builds the About dialog and fills its labels on Load from GlobalVariable, the running assembly
 * and Information. The activation group is enabled only when the form was built for a trial.
 * Activate runs RegisterProduct, and only on success marks the form registered and closes it. OK
 * just closes. The Assembly* properties read attributes of the assembly this form belongs to.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using WeltaDor.WM;
using WeltaDor.WM.Utility;

namespace QuaraVik
{
    /// <summary>
    /// About box of the desktop program. Shows the product, the trial or licence message set in
    /// RegisterMessage and, while in trial, activates a licence key; the caller reads IsRegistered
    /// after ShowDialog.
    /// </summary>
    public class frmAbout : System.Windows.Forms.Form
    {
        #region Private Variables
        /// <summary>
        /// The parameterless constructor leaves both flags false: activation stays disabled and
        /// IsRegistered stays false.
        /// </summary>
        private bool _IsTrial = false;
        private bool _IsRegistered = false;
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.GroupBox grpRegister;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblProductKey;
        private System.Windows.Forms.TextBox txtProductKey;
        private System.Windows.Forms.Button cmdRegister;
        private System.Windows.Forms.Label lblContact;
        private System.Windows.Forms.Button cmdOK;
        /// <summary>
        /// Reads nothing but the assembly's attributes, so it can be created only to read them.
        /// </summary>
        public frmAbout()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Activation is offered only in trial; a licensed copy counts as registered.
        /// </summary>
        public frmAbout(bool isTrial)
            : this()
        {
            _IsTrial = isTrial;
            _IsRegistered = !isTrial;
        }
        #endregion
        #region Class Properties
        public string RegisterMessage
        {
            // Setter only, writing straight into the label, so it can be set before ShowDialog;
            // InitializeControls never touches lblMessage, so the text survives Load.
            set { lblMessage.Text = value; }
        }
        public bool IsRegistered
        {
            get { return _IsRegistered; }
        }
        public string AssemblyTitle
        {
            get { return ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute))).Title; }
        }
        public string AssemblyCompany
        {
            get { return ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute))).Company; }
        }
        public string AssemblyCopyright
        {
            get { return ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright; }
        }
        #endregion
        #region Internal Events
        private void frmAbout_Load(object sender, System.EventArgs e)
        {
            this.InitializeControls();
        }
        #endregion
        #region Private and Protected Methods
        private void InitializeControls()
        {
            this.Text = string.Format("About {0}", GlobalVariable.ApplicationName);
            lblProduct.Text = string.Format("{0} {1}", GlobalVariable.ApplicationName, Assembly.GetExecutingAssembly().GetName().Version);
            lblCompany.Text = AssemblyCopyright;
            lblContact.Text = string.Format("To report bugs or issues, please contact {0}", Information.CompanyEmail);
            // Disabling the group disables every control inside it, Activate included.
            grpRegister.Enabled = _IsTrial;
        }
        /// <summary>
        /// Checks the user name and licence key and stores them encrypted under ProductKey in the
        /// desktop registry, where Program.ValidateProduct reads them. On invalid input or an error
        /// shows a message and stores nothing.
        /// </summary>
        private bool RegisterProduct()
        {
            try
            {
                // Trim makes a blank or whitespace-only name fail; the trimmed name is also what
                // is checked and stored.
                if (txtUserName.Text.Trim().Equals(string.Empty))
                {
                    MessageBox.Show("Please enter a valid user name to whom the license key was issued!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtUserName.Focus();
                    return false;
                }
                // IsNumber accepts decimals and group separators. "12.5" passes here, but
                // Convert.ToInt32 below then throws FormatException, which the catch reports as an
                // error.
                if ((txtProductKey.Text.Trim().Equals(string.Empty)) || (WeltaDor.WM.Utility.Common.IsNumber(txtProductKey.Text) == false))
                {
                    MessageBox.Show("Please enter a valid license key!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtProductKey.Focus();
                    return false;
                }
                // Int32 parsing allows leading and trailing spaces, so an untrimmed key still
                // converts. The expected key is computed from the trimmed name with
                // GlobalVariable.RPNString.
                if (Convert.ToInt32(txtProductKey.Text).Equals(Crypto.GenerateKeyFromRPN(txtUserName.Text.Trim(), GlobalVariable.RPNString)) == false)
                {
                    MessageBox.Show(string.Format("Invalid license key. Please contact {0}", Information.CompanyEmail), "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtProductKey.Focus();
                    return false;
                }
                // TrialVersion.ValidateWithRPN reads the name from field 1 and the key from field 3.
                string value = Crypto.Encrypt(string.Format("user|{0}|key|{1}", txtUserName.Text.Trim(), txtProductKey.Text.Trim()));
                // Written last, so the registry changes only after every check has passed; the
                // stored value is the Base64 ciphertext from Crypto.Encrypt.
                Common.SetRegistryValue(Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", value, true);
            }
            catch (Exception ex)
            {
                // Covers parse, encryption and registry failures alike, and returns false so the
                // form stays open.
                MessageBox.Show(string.Format("Sorry for the inconvenience! Can't activate the application due to an error! Please contact {0}\nError:{1}", Information.CompanyEmail, ex.Message), "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
        #region Control Events
        private void Register_Click(object sender, System.EventArgs e)
        {
            if (RegisterProduct())
            {
                MessageBox.Show("Application has been successfully activated. Thank you for using a licensed copy!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Set before Close so that IsRegistered already reads true when ShowDialog
                // returns.
                _IsRegistered = true;
                this.Close();
            }
        }
        private void OK_Click(object sender, System.EventArgs e)
        {
            // Escape reaches this too, because cmdOK is the form's CancelButton.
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
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.grpRegister = new System.Windows.Forms.GroupBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblProductKey = new System.Windows.Forms.Label();
            this.txtProductKey = new System.Windows.Forms.TextBox();
            this.cmdRegister = new System.Windows.Forms.Button();
            this.lblContact = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.grpRegister.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProduct.Location = new System.Drawing.Point(12, 9);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(395, 23);
            this.lblProduct.TabIndex = 0;
            this.lblProduct.Text = "lblProduct";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCompany
            // 
            this.lblCompany.Location = new System.Drawing.Point(12, 35);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(395, 17);
            this.lblCompany.TabIndex = 1;
            this.lblCompany.Text = "lblCompany";
            this.lblCompany.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Blue;
            this.lblMessage.Location = new System.Drawing.Point(12, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(395, 45);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpRegister
            // 
            this.grpRegister.Controls.Add(this.lblName);
            this.grpRegister.Controls.Add(this.txtUserName);
            this.grpRegister.Controls.Add(this.lblProductKey);
            this.grpRegister.Controls.Add(this.txtProductKey);
            this.grpRegister.Controls.Add(this.cmdRegister);
            this.grpRegister.Location = new System.Drawing.Point(12, 110);
            this.grpRegister.Name = "grpRegister";
            this.grpRegister.Size = new System.Drawing.Size(395, 77);
            this.grpRegister.TabIndex = 3;
            this.grpRegister.TabStop = false;
            this.grpRegister.Text = "Activation";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(11, 22);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 4;
            this.lblName.Text = "&Name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(90, 19);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(213, 20);
            this.txtUserName.TabIndex = 5;
            // 
            // lblProductKey
            // 
            this.lblProductKey.AutoSize = true;
            this.lblProductKey.Location = new System.Drawing.Point(11, 48);
            this.lblProductKey.Name = "lblProductKey";
            this.lblProductKey.Size = new System.Drawing.Size(68, 13);
            this.lblProductKey.TabIndex = 6;
            this.lblProductKey.Text = "&License Key:";
            // 
            // txtProductKey
            // 
            this.txtProductKey.Location = new System.Drawing.Point(90, 45);
            this.txtProductKey.Name = "txtProductKey";
            this.txtProductKey.Size = new System.Drawing.Size(213, 20);
            this.txtProductKey.TabIndex = 7;
            // 
            // cmdRegister
            // 
            this.cmdRegister.Location = new System.Drawing.Point(309, 43);
            this.cmdRegister.Name = "cmdRegister";
            this.cmdRegister.Size = new System.Drawing.Size(75, 23);
            this.cmdRegister.TabIndex = 8;
            this.cmdRegister.Text = "&Activate";
            this.cmdRegister.UseVisualStyleBackColor = true;
            this.cmdRegister.Click += new System.EventHandler(this.Register_Click);
            // 
            // lblContact
            // 
            this.lblContact.Location = new System.Drawing.Point(12, 195);
            this.lblContact.Name = "lblContact";
            this.lblContact.Size = new System.Drawing.Size(314, 30);
            this.lblContact.TabIndex = 9;
            this.lblContact.Text = "lblContact";
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(332, 198);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 10;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(419, 233);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblContact);
            this.Controls.Add(this.grpRegister);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblProduct);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmAbout";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.grpRegister.ResumeLayout(false);
            this.grpRegister.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
