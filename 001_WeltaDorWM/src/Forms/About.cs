/*
 * Shows a product information dialog that, for trial installs, lets the user enter a name and a
 * numeric license key to activate the product. The constructor stores the caller's settings and
 * lays out the labels for the screen size and orientation before the form is shown. Form_Load then
 * hides the parent form and prefills the name from the device owner setting. The Activate/Cancel
 * menu item swaps the entry panel in for the message label and renames the OK item to Save.
 * Close_Click reads that item's text to choose between closing and RegisterProduct, and after the
 * form closes the caller can read IsRegistered and UserName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeltaDor.WM.Utility;

namespace WeltaDor.WM.Forms
{
	/// <summary>
	/// About box showing product information, with activation of a license key.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		/// <summary>
		/// Working-area size of the primary screen, read once when the form is constructed;
		/// InitializeForm stretches each label and the panel to this width.
		/// </summary>
		private int SCREEN_HEIGHT = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
		private int SCREEN_WIDTH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;


		/// <summary>
		/// Optional form hidden when this form loads; null is allowed and skips the hide.
		/// </summary>
		System.Windows.Forms.Form ParentForm;
		private string _ApplicationName;		
		private string _Version;		
		private bool _IsTrial;
		private string _RegistrySubKey;
		private string _ProductKey;

		//Controls
		internal System.Windows.Forms.Label lblContact;
		internal System.Windows.Forms.Label lblMessage;
		internal System.Windows.Forms.Label lblCompany;
		internal System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.MenuItem mnuOK;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel pnlRegister;
		private System.Windows.Forms.Label lblProductKeyPrompt;
		private System.Windows.Forms.TextBox txtProductKey;
		private System.Windows.Forms.MenuItem mnuRegister;
		private string _Message;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtUserName;
		/// <summary>
		/// Starts as the opposite of the trial flag and becomes true only after RegisterProduct
		/// succeeds.
		/// </summary>
		private bool _IsRegistered;
		private string _UserName;		
		/// <summary>
		/// Passed with the user name to Crypto.GenerateKeyFromRPN to produce the number that an
		/// entered license key must equal.
		/// </summary>
		private string _RPNString;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.mnuRegister = new System.Windows.Forms.MenuItem();
			this.lblContact = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblCompany = new System.Windows.Forms.Label();
			this.lblProduct = new System.Windows.Forms.Label();
			this.pnlRegister = new System.Windows.Forms.Panel();
			this.lblProductKeyPrompt = new System.Windows.Forms.Label();
			this.txtProductKey = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.mainMenu1.MenuItems.Add(this.mnuOK);
			this.mainMenu1.MenuItems.Add(this.mnuRegister);

			this.mnuOK.Text = "Ok";
			this.mnuOK.Click += new System.EventHandler(this.Close_Click);

			this.mnuRegister.Text = "Activate";
			this.mnuRegister.Click += new System.EventHandler(this.Register_Click);

			this.lblContact.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.lblContact.Location = new System.Drawing.Point(0, 226);
			this.lblContact.Size = new System.Drawing.Size(240, 40);
			this.lblContact.Text = "To report bugs or issues, please contact companyEmailID.";
			this.lblContact.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			this.lblMessage.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.lblMessage.ForeColor = Color.FromArgb(0,192,0);
			this.lblMessage.Location = new System.Drawing.Point(0, 127);
			this.lblMessage.Size = new System.Drawing.Size(240, 87);
			this.lblMessage.Text = "Your are using a trial version. If you find this useful please consider buying it at www.sellingsite.com";
			this.lblMessage.TextAlign = ContentAlignment.TopCenter;

			this.lblCompany.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.lblCompany.Location = new System.Drawing.Point(0, 32);
			this.lblCompany.Size = new System.Drawing.Size(240, 17);
			this.lblCompany.Text = "Copyright © WeltaDor 2007";
			this.lblCompany.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			this.lblProduct.Font = new System.Drawing.Font("Segoe Condensed", 14F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(0, 0);
			this.lblProduct.Size = new System.Drawing.Size(240, 28);
			this.lblProduct.Text = "ApplicationName";
			this.lblProduct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			this.pnlRegister.Controls.Add(this.txtUserName);
			this.pnlRegister.Controls.Add(this.lblName);
			this.pnlRegister.Controls.Add(this.txtProductKey);
			this.pnlRegister.Controls.Add(this.lblProductKeyPrompt);
			this.pnlRegister.Location = new System.Drawing.Point(3, 71);
			this.pnlRegister.Size = new System.Drawing.Size(234, 65);
			this.pnlRegister.Visible = false;
			this.pnlRegister.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlRegister_Paint);

			this.lblProductKeyPrompt.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lblProductKeyPrompt.Location = new System.Drawing.Point(3, 35);
			this.lblProductKeyPrompt.Size = new System.Drawing.Size(84, 20);
			this.lblProductKeyPrompt.Text = "License Key:";
			
			this.txtProductKey.BackColor = System.Drawing.Color.White;
			this.txtProductKey.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.txtProductKey.Location = new System.Drawing.Point(85, 31);
			this.txtProductKey.Size = new System.Drawing.Size(148, 28);

			this.lblName.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(3, 6);
			this.lblName.Size = new System.Drawing.Size(49, 20);
			this.lblName.Text = "Name:";
			
			this.txtUserName.BackColor = System.Drawing.Color.White;
			this.txtUserName.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.txtUserName.Location = new System.Drawing.Point(85, 3);
			this.txtUserName.Size = new System.Drawing.Size(148, 28);
			
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(lblContact);
			this.Controls.Add(lblMessage);
			this.Controls.Add(lblCompany);
			this.Controls.Add(lblProduct);
			this.Controls.Add(pnlRegister);

			this.Menu = this.mainMenu1;
			this.Text = "About";
			this.Closing += new CancelEventHandler(this.Form_Closing);
			this.Load += new EventHandler(this.Form_Load);
		}

		
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		private void Form_Load(object sender, EventArgs e)
		{
			// Hides the caller's form while the dialog is up.
			if (this.ParentForm != null)
			{
				this.ParentForm.Hide();
			}

			// Any failure reading the owner name is ignored, leaving the name box empty for the
			// user to fill.
			try
			{
				string name = RegEdit.GetValue(RegEdit.RegistryKey.CURRENT_USER, "ControlPanel\\Owner", "Name", "", false);
				this.txtUserName.Text = name;
			}
			catch(Exception ex) {}
		}

		/// <summary>
		/// Called from the constructor after the fields are set, so the labels show the
		/// constructor's values; setting Message later updates the label again through its setter.
		/// </summary>
		private void InitializeForm()
		{
			Application.DoEvents();
			lblProduct.Text = _ApplicationName + " " + _Version;
			lblProduct.Width = SCREEN_WIDTH;
			
			lblCompany.Text = Information.CopyrightInfo;
			lblCompany.Width = SCREEN_WIDTH;

			pnlRegister.Width = SCREEN_WIDTH - 5;
			// Each text box ends 5 pixels inside the panel: on a 240-pixel-wide screen the panel
			// is 235 wide, and a box starting at 85 gets 235 - 85 - 5 = 145.
			txtProductKey.Width = pnlRegister.Width - txtProductKey.Left - 5;
			this.txtUserName.Width = this.pnlRegister.Width - this.txtUserName.Left - 5;
			
			lblMessage.Width = SCREEN_WIDTH;
			
			lblContact.Width = SCREEN_WIDTH;
			lblContact.Text = "To report bugs or issues, please contact " + Information.CompanyEmail;

			lblMessage.Text = _Message;

			if (Common.IsPortrait == false)
			{
				lblProduct.Top = 0;
				lblCompany.Top = lblProduct.Top + lblProduct.Height;

				lblMessage.Height = 55;
				lblContact.Top = SCREEN_HEIGHT - lblContact.Height;
				lblMessage.Top = lblContact.Top - lblMessage.Height;
			}

			// The panel takes the message label's position because Register_Click hides the
			// message while it shows the panel.
			this.pnlRegister.Top = this.lblMessage.Top;

			// Activation is offered only for trial installs.
			mnuRegister.Enabled = _IsTrial;

			Common.CenterControl(pnlRegister);

			Application.DoEvents();
			this.Update();			
		}

		#region Public members
		public string ApplicationName
		{
			get{return _ApplicationName;}
			set{_ApplicationName = value;}
		}
		public string Version
		{
			get{return _Version;}
			set{_Version = value;}
		}
		public string UserName
		{
			get{return _UserName;}
			set{_UserName = value;}
		}
		public string RPNString
		{
			get{return _RPNString;}
			set{_RPNString = value;}
		}
		public bool IsTrial
		{
			get{return _IsTrial;}
			set{_IsTrial = value;}
		}
		public string RegistrySubKey
		{
			get{return _RegistrySubKey;}
			set{_RegistrySubKey = value;}
		}
		public string Message
		{
			get{return _Message;}
			// Also refreshes the label, so the text can change after construction.
			set
			{
				_Message = value; 
				lblMessage.Text = _Message;
			}
		}
		public bool IsRegistered
		{
			get{return _IsRegistered;}
		}
		#endregion

		
		public About(Form parentForm, string applicationName, string version, 
			bool isTrial, string registrySubKey, string rpnString)
		{
			InitializeComponent();
			ParentForm = parentForm;
			_ApplicationName = applicationName;
			_Version = version;
			_IsTrial = isTrial;
			_RegistrySubKey = registrySubKey;
			_RPNString = rpnString;

			//If _IsTrial=false, then make _IsRegistered = true
			_IsRegistered = !IsTrial;

			InitializeForm();
		}

		private void Register_Click(object sender, EventArgs e)
		{
			MenuItem clickedMenu = (MenuItem)sender;

			// The same menu item acts as both Activate and Cancel, and its current text decides
			// which, so renaming the item breaks the toggle; Activate shows the entry panel and
			// turns OK into Save, and Cancel restores both.
			if (string.Compare(clickedMenu.Text,"Activate",true) == 0)
			{
				mnuOK.Text = "Save";
				clickedMenu.Text = "Cancel";
				pnlRegister.BringToFront();
				pnlRegister.Visible = true;
				lblMessage.Visible = false;
				txtUserName.Focus();
			}
			else
			{
				mnuOK.Text = "Ok";
				clickedMenu.Text = "Activate";
				pnlRegister.Visible = false;
				lblMessage.Visible = true;
			}
			
		}

		private void Close_Click(object sender, EventArgs e)
		{
			MenuItem clickedMenu = (MenuItem)sender;

			// The left item reads Ok or Save depending on Register_Click; only Save runs
			// activation, and the form stays open when activation fails so the user can correct
			// the entries.
			if (string.Compare(clickedMenu.Text,"ok",true) == 0)
			{
				this.Close();
			}
			else
			{
				if (RegisterProduct())
				{
					MessageBox.Show("Application has been successfully activated. Thank you for using a licensed copy!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					// Set before closing, so a caller reading IsRegistered after the dialog
					// returns sees the activation.
					_IsRegistered = true;
					this.Close();
				}
			}

		}

		private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// Checks the user name and license key and stores them encrypted in the registry.
		/// On invalid input or an error shows a message to the user and does not store the license key.
		/// </summary>
		private bool RegisterProduct()
		{
			try
			{
				// Checks run in order and stop at the first failure with a warning: a blank name,
				// then a blank or non-numeric key, then a key that does not match the one
				// generated from the name.
				if (txtUserName.Text.Trim().Equals(string.Empty))
				{
					MessageBox.Show("Please enter a valid user name to whom the license key was issued!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

				if ((txtProductKey.Text.Trim().Equals(string.Empty)) || (Common.IsNumber(txtProductKey.Text) == false))
				{
					MessageBox.Show("Please enter a valid license key!", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

				
				// A numeric key too large for an int makes Convert.ToInt32 throw, which lands in
				// the catch below and is reported as an error rather than as an invalid key.
				if (Convert.ToInt32(txtProductKey.Text).Equals(Crypto.GenerateKeyFromRPN(txtUserName.Text, _RPNString)) == false)
				{
					MessageBox.Show(string.Format("Invalid license key. Please contact {0}", Information.CompanyEmail), "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

				// For example, name Ann with key 1234 is stored as the encrypted text
				// user|Ann|key|1234 under the ProductKey value, the format
				// TrialVersion.ValidateWithRPN parses.
				string value = Crypto.Encrypt(string.Format("user|{0}|key|{1}", txtUserName.Text.Trim(), txtProductKey.Text.Trim()));
				RegEdit.SetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "ProductKey", value);
				_UserName = txtUserName.Text;
				
			}
			catch(Exception ex)
			{
				MessageBox.Show(string.Format("Sorry for the inconvenience! Can't activate the application due to an error! Please contact {0}\nError:{1}",Information.CompanyEmail,ex.Message),"Activation",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		private void pnlRegister_Paint(object sender, PaintEventArgs e)
		{
			//GRAPHIC: Use grey pen for lines
			Pen aPen = new Pen(System.Drawing.SystemColors.GrayText);

			//GRAPHIC: Use coordinates of controls to draw lines below them
			int drawStartX = this.txtUserName.Left;
			// Both underlines use the name box's horizontal extent, so they line up only while the
			// two boxes share Left and Width as InitializeForm sets them.
			int drawEndX = this.txtUserName.Right;

			//DRAWING:
			e.Graphics.DrawLine(aPen, drawStartX, this.txtUserName.Bottom, drawEndX, this.txtUserName.Bottom);
			e.Graphics.DrawLine(aPen, drawStartX, this.txtProductKey.Bottom, drawEndX, this.txtProductKey.Bottom);
			aPen.Dispose();

			//Draw border
			DrawBorder(e.Graphics);
		}

		private void DrawBorder(Graphics gr)
		{
			Rectangle r = this.pnlRegister.ClientRectangle;
			// DrawRectangle's outline covers Width + 1 by Height + 1 pixels, so shrinking by one
			// keeps the right and bottom edges inside the panel.
			r.Height = r.Height-1;
			r.Width = r.Width-1;

			gr.DrawRectangle(new Pen(Color.Black), r);
		}


	}
}
