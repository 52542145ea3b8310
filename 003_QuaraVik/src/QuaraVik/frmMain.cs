/*
 * Startup form that, one timer tick after loading, checks for the database file, authenticates,
 * checks and sets the registry file lock, and runs the schedule check. It then shows the account
 * summary as a modal dialog and closes itself when that dialog returns. The same one-second timer
 * is reused through TimerType: StartupTimer triggers that sequence once, InactiveTimer counts
 * ticks toward Program.InactiveTimeout and then sets Program.Authenticate, and any other mode just
 * stops the timer. TimerType and InactiveElapsedCount are exposed internally so other code can arm
 * the inactivity countdown.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WeltaDor.WM.Utility;

namespace QuaraVik
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
        private frmAccountSummary AccountList;
        public System.Windows.Forms.Timer timer1;
        private frmMain.TimerTypeConstants _TimerType;
        private int _InactiveElapsedCount;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.ComponentModel.IContainer components;

        internal TimerTypeConstants TimerType
        {
            get { return _TimerType; }
            set { _TimerType = value; }
        }

        internal int InactiveElapsedCount
        {
            get { return _InactiveElapsedCount; }
            set { _InactiveElapsedCount = value; }
        }

		public frmMain()
		{
            InitializeComponent();
            Text = GlobalVariable.ApplicationShortName;
        }

        private void frmMain_Load(object sender, System.EventArgs e)
		{
            // StartApplication runs on the first tick, one 1000 ms interval after Load returns,
            // rather than from Load itself.
            _TimerType = TimerTypeConstants.StartupTimer;

            timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(_TimerType == TimerTypeConstants.StartupTimer)
			{
				// The timer is stopped before StartApplication, so no further tick arrives while
				// its message boxes and the modal account summary are open.
				timer1.Enabled = false;
                _TimerType = TimerTypeConstants.RegularTimer;
                StartApplication();
				return;
			}
            else if (_TimerType == TimerTypeConstants.InactiveTimer)
            {
                // Each tick adds one until the next would reach Program.InactiveTimeout. With a
                // timeout of 3, ticks one and two raise the count to 1 and 2, and the third falls
                // through.
                if ((_InactiveElapsedCount + 1) < Program.InactiveTimeout)
                {
                    _InactiveElapsedCount++;
                    return;
                }

                // On expiry the timer stops, the mode returns to regular with the count reset, and
                // Program.Authenticate is set.
                timer1.Enabled = false;
                _TimerType = frmMain.TimerTypeConstants.RegularTimer;
                _InactiveElapsedCount = 0;
                Program.Authenticate = true;
                return;
            }
            else
			    timer1.Enabled = false;

        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void DisplayMessage(string message)
        {
            lblMsg.Text = message;
            lblMsg.Refresh();
        }

        private bool IsDBExist()
        {
            string dbFile = RegistryRead.GetDBPath();

            if (!System.IO.File.Exists(dbFile))
            {
                if (MessageBox.Show("Do you want to create a new database to start with? (Please select 'Yes' and proceed if you are running the application for first time!)", GlobalVariable.ApplicationShortName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        // Copies the template at Program.TempDB to the registry path and records
                        // that path. Only this creation path assigns GlobalVariable.SmartPhoneDB
                        // here.
                        System.IO.File.Copy(Program.TempDB, dbFile);
                        GlobalVariable.SmartPhoneDB = dbFile;
                        RegistryRead.SetDBPath(dbFile);
                        MessageBox.Show("A new database has been created successfully! Few accounts were created for you to start with! Please add/modify the accounts as per your needs.", GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error creating a database file! Please re-install the application or contact {0}! Error:{1}", GlobalVariable.ContactEmail, ex.Message), GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                else
                {
                    // Declining leaves no database, so StartApplication closes the form.
                    MessageBox.Show(string.Format("Can't find database file under '{0}'! If you had renamed or moved this file, please bring it back to its location and try again!", dbFile), GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

            return true;
        }

        private void StartApplication()
        {
            DisplayMessage("Checking for authentication...");

            //Check if DB File exists
            if (!IsDBExist())
            {
                Close();
                return;
            }

            //Password check
            if (!Program.IsAuthenticated(string.Empty, true, null))
            {
                // Unlike the other failed checks, a failed authentication returns without closing
                // the form.
                return;
            }

            //Read registry
            if (!ReadRegistry())
            {
                Close();
                return;
            }

            DisplayMessage("Checking for schedules...");
            //Check for transactions due today
            Program.CheckSchedules(null);

            DisplayMessage("Please Wait...");

            AccountList = new frmAccountSummary(null);
            Text = string.Empty;
            AccountList.ShowDialog();

            // Reached once the account summary dialog is dismissed, and ends the startup form.
            Close();
        }

        private void CheckSchedules(object state)
        {
            Program.CheckSchedules(null);
        }

        private void frmMain_Activated(object sender, System.EventArgs e)
        {
        }

        private bool ReadRegistry()
        {
            string lockStatus = RegistryRead.GetFileLock();
            // Compared after trimming and lower-casing, so "Desktop " also matches. The question's
            // default button is No.
            if (lockStatus.Trim().ToLower() == "desktop")
            {
                if (MessageBox.Show("QuaraVik data is open in your desktop! Please close that application before you make any changes here! Making changes in both at the same time could overwrite the other inadvertently! Do you want to proceed anyway?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return false;
                }
            }

            // Set to "device" whenever the user continues, including when no lock was stored.
            RegistryRead.SetFileLock("device");

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.lblMsg = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblMsg
            // 
            this.lblMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.lblMsg.Location = new System.Drawing.Point(3, 208);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(234, 58);
            this.lblMsg.Text = "Please wait...";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.lblMsg);
            this.Menu = this.mainMenu1;
            this.Name = "frmMain";
            this.Text = "QuaraVik";
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Types of Timers running on this form
        /// </summary>
        public enum TimerTypeConstants
        {
            StartupTimer = 0,
            RegularTimer = 1,
            /// <summary>
            /// Takes the value 2 by following RegularTimer.
            /// </summary>
            InactiveTimer,
        }
	}
}
