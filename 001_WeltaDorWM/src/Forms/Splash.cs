using System;
using System.Resources;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeltaDor.WM.Forms
{
	/// <summary>
	/// Splash screen for smart application!
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
        #region Properties
        public static Splash SplashInstance
        {
            get
            {
                return _staticSplashForm;
            }
        }

		public string ProgressMessage
		{
			get
			{
				return _ProgressMessage;
			}
			set
			{
				_ProgressMessage = value;
			}
		}

		public int ProgressValue
		{
			get
			{
				return _ProgressValue;
			}
			set
			{
				_ProgressValue = value;
			}
		}

		/// <summary>
		/// ApplicationName
		/// </summary>
		public static string ApplicationName
		{
			get
			{
				return _ApplicationName;
			}
			set
			{
				_ApplicationName = value;
			}
		}

		/// <summary>
		/// Application version
		/// </summary>
		public static string Version
		{
			get
			{
				return _Version;
			}
			set
			{
				_Version = value;
			}
		}
        #endregion
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Panel pnlDiv1;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar prbProgress;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Timer tmrUpdate;
		private System.ComponentModel.IContainer components = null;

		private static Splash _staticSplashForm = null;

		private static Thread splashThread = null;

		// TIMER_INTERVAL is also used for tmrUpdate!
		private const int TIMER_INTERVAL = 50;

        // Triggered by Stop().
		private bool _StopSplash;
        private bool _ApplicationClosed;

		// Number of pixels in current screen width.
		private int SCREEN_WIDTH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
		
		// Buffer the last progress message passed in - in the case a new message is not passed in,
		// use the last progress message.
		private string _PreviousProgressMessage;

        // Display this in the progress bar.
		private string _ProgressMessage = "";

        // Progress indicator (0-100) of progress bar.
		private int _ProgressValue;

		private double m_dblOpacityIncrement = 0.05;
		private double m_dblOpacityDecrement = 0.08;

		private double m_dblCompletionFraction = 0.00;
		private double m_dblLastCompletionFraction = 0.00;
		private double m_dblPBIncrementPerTimerInterval = 0.015;

        private bool m_bFirstLaunch = false;

		// Form from which this splash form was started.
		private static System.Windows.Forms.Form CallingForm;

        // Name of the application:
		private static string _ApplicationName;

        // Assembly version information:
		private static string _Version;

        Rectangle m_rProgress;
        private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Private: only ShowSplash creates the instance, on the splash thread.
		/// </summary>
		private Splash()
		{
            InitializeComponent();
            tmrUpdate.Interval = Splash.TIMER_INTERVAL;
            // Runs after InitializeComponent so these sizes and texts replace the designer values,
            // and reads the name and version Start stored before launching the thread.
            InitializeForm();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Splash_Deactivate (object sender, System.EventArgs e)
		{
			if (Splash.IsClosed)
			{
				Splash._staticSplashForm.Visible = false;
			}
		}

		private void Splash_Activated (object sender, System.EventArgs e)
		{
			if (Splash.IsClosed)
			{
				Splash._staticSplashForm.Visible = true;
			}
		}

		private void Splash_Closed (object sender, System.EventArgs e)
		{
			Splash.IsClosed = true;
		}

		// If application is still going, display the calling form when splash screen is closed:
		private void Splash_StopSplash(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Set by Stop; true keeps the calling form hidden.
			if (!this._ApplicationClosed)
			{
				CallingForm.BeginInvoke(new EventHandler(ShowCallingForm));
			}
		}

		private static void ShowCallingForm(object sender, EventArgs e)
		{
			CallingForm.Show();
		}

		private static void HideCallingForm(object sender, EventArgs e)
		{
			CallingForm.Hide();
		}

		
		// Update status input provided by application code:
		private void tmrUpdate_Tick(object sender, System.EventArgs e)
		{
			// Stopping?
			if (this._StopSplash)
			{
				// Required by Start() to create a new thread for the splash screen next time:
				splashThread = null;

				// When closing Splash, the application will most probably need to finish the startup process.
					// The main form is triggered from here and shown:
				_staticSplashForm.Close();
                _staticSplashForm.Dispose();

				return;
			} // End if closing splash

			// Update progress indicator:
			this.lblProgress.Text = this._ProgressMessage;
			
			// Values above the bar's maximum are cut to it and stored back, so later ticks see the
			// clamped value.
			if (this._ProgressValue > prbProgress.Maximum)
			{
				this._ProgressValue = prbProgress.Maximum;
			}
			this.prbProgress.Value = this._ProgressValue;
			
		} // End private void tmrUpdate_Tick (object sender, System.EventArgs e)

		private void Splash_DoubleClick(object sender, System.EventArgs e)
		{
			// Allow user to skip this splash and go to main window:
			Splash.Stop(false);
		}

		/// <summary>
		/// Start
		/// </summary>
		/// <param name="callingForm"></param>
		/// <param name="applicationName"></param>
		/// <param name="version"></param>
		public static void Start(System.Windows.Forms.Form callingForm, string applicationName, string version)
		{
			if (Splash._staticSplashForm != null)
			{
				// Don't start a second splash while we already have a splash screen live!
				// (This would cause an exception):
				return;
			}
			Splash.CallingForm = callingForm;
			Splash._ApplicationName = applicationName;
			Splash._Version = version;
			// ShowSplash sets the instance on the new thread, so SplashInstance stays null until
			// that thread has built the form: Start waits for it, so SetStatus and Stop find it.
			Splash.splashThread = new Thread(new ThreadStart(Splash.ShowSplash));
			Splash.splashThread.Priority = System.Threading.ThreadPriority.Highest;
			// Runs at highest priority so the splash keeps painting while the starting thread is
			// busy.
			Splash.splashThread.Start();
			while (Splash._staticSplashForm == null && Splash.splashThread.IsAlive)
				Thread.Sleep(TIMER_INTERVAL);
		}


		/// <summary>
		/// Stop
		/// </summary>
		/// <param name="applicationClosing"></param>
		public static void Stop(bool applicationClosing)
		{
			if (Splash._staticSplashForm == null)
			{
				// no splash currently running
				return;
			}

			// fade it, let the timing interval (and asynchronous operation of threads) close it:
			Splash._staticSplashForm.m_dblOpacityIncrement = -Splash._staticSplashForm.m_dblOpacityDecrement;
			
			// note that it can be stopped:
			Splash._staticSplashForm._StopSplash = true;

			// Don't display the calling form if the application is closing!
			Splash._staticSplashForm._ApplicationClosed = applicationClosing;
		}

		/// <summary>
		/// ShowSplash
		/// </summary>
		private static void ShowSplash()
		{
			Splash._staticSplashForm = new Splash();
			// Gives the splash its own message loop on this thread; it returns once the form has
			// closed.
			Application.Run(Splash._staticSplashForm);
		}

		/// <summary>
		/// InitializeForm
		/// </summary>
		private void InitializeForm()
		{
			this.lblProduct.Text = Splash._ApplicationName;
			this.lblProduct.Width = SCREEN_WIDTH;
			this.lblVersion.Text = Splash._Version;
			this.lblVersion.Width = SCREEN_WIDTH;
			this.lblCopyright.Text = Information.CopyrightInfo;
			this.lblCopyright.Width = SCREEN_WIDTH;
			this.pnlDiv1.Width = SCREEN_WIDTH;

            this._PreviousProgressMessage = "Please wait...";
			this.lblProgress.Text = this._PreviousProgressMessage;
			this.lblProgress.Width = SCREEN_WIDTH;
			
			// Bar is 30 pixels narrower than the screen and is centred below.
			this.prbProgress.Width = SCREEN_WIDTH - 30;


			// In landscape mode the labels are stacked from the top:
			if (! WeltaDor.WM.Utility.Common.IsPortrait)
			{
				lblProduct.Top = Splash.TIMER_INTERVAL;
				this.lblVersion.Top = this.lblProduct.Top + this.lblProduct.Height + 2;
				this.lblCopyright.Top = this.lblVersion.Top + this.lblVersion.Height + 75;
				this.pnlDiv1.Top = this.lblCopyright.Top + this.lblCopyright.Height + 2;
				this.lblProgress.Top = this.pnlDiv1.Top + this.pnlDiv1.Height + 2;
			}
			this.prbProgress.Top = this.lblProgress.Top + this.lblProgress.Height + 2;
			WeltaDor.WM.Utility.Common.CenterControl(prbProgress);
			
			this.Update();
		}
		
		// Method of the control to allow application startup process to update the status bar,
		// buffer and format where necessary.
		public static void SetStatus (string progressMessage, int progressValue)
		{
			// Needs the splash form, which Start has waited for. An empty message repeats the
			// last non-empty one.
			if (progressMessage.Length == 0)
			{
				Splash.SplashInstance._ProgressMessage = Splash._staticSplashForm._PreviousProgressMessage;
			}
			else
			{
				Splash.SplashInstance._ProgressMessage = progressMessage;
				Splash.SplashInstance._PreviousProgressMessage = progressMessage;
			}
			Splash.SplashInstance._ProgressValue = progressValue;
		}

        private System.Windows.Forms.Panel pnlStatus;

        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.pnlDiv1 = new System.Windows.Forms.Panel();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.prbProgress = new System.Windows.Forms.ProgressBar();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.lblProduct.ForeColor = System.Drawing.SystemColors.Window;
            this.lblProduct.Location = new System.Drawing.Point(0, 104);
            this.lblProduct.Size = new System.Drawing.Size(241, 23);
            this.lblProduct.Text = "Guess Word";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVersion.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.lblVersion.ForeColor = System.Drawing.SystemColors.InactiveBorder;
            this.lblVersion.Location = new System.Drawing.Point(1, 127);
            this.lblVersion.Size = new System.Drawing.Size(239, 23);
            this.lblVersion.Text = "Guess Word";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pnlDiv1.BackColor = System.Drawing.SystemColors.GrayText;
            this.pnlDiv1.Location = new System.Drawing.Point(1, 270);
            this.pnlDiv1.Size = new System.Drawing.Size(240, 1);
            this.lblCopyright.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.lblCopyright.ForeColor = System.Drawing.Color.Red;
            this.lblCopyright.Location = new System.Drawing.Point(0, 251);
            this.lblCopyright.Size = new System.Drawing.Size(239, 16);
            this.lblCopyright.Text = "Guess Word";
            this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblProgress.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.lblProgress.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblProgress.Location = new System.Drawing.Point(1, 274);
            this.lblProgress.Size = new System.Drawing.Size(239, 16);
            this.lblProgress.Text = "Guess Word";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.prbProgress.Location = new System.Drawing.Point(3, 300);
            this.prbProgress.Size = new System.Drawing.Size(226, 15);
            this.tmrUpdate.Enabled = true;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            this.BackColor = System.Drawing.SystemColors.WindowText;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.pnlDiv1);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.prbProgress);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Splash_StopSplash);
            this.Load += new System.EventHandler(this.Splash_Load);
        }

        private void KillMe(object o, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        private void pnlStatus_Paint(object sender, PaintEventArgs e)
        {

        }

        private void Splash_Load(object sender, EventArgs e)
        {

            // Hidden while the splash is up; Splash_StopSplash shows it again on close.
            CallingForm.BeginInvoke(new EventHandler(HideCallingForm));
        }

        private void Splash_Resize(object sender, EventArgs e)
        {

            this.Invalidate();
        }


        private void Splash_Paint(object sender, PaintEventArgs e)
        {
            this.OnPaint(e);

        }

        private void OnPaint1(PaintEventArgs e)
        {
            this.OnPaint(e);
        }

		private static bool IsClosed;
	}
}
