/*
 * Starts the desktop program and holds the settings and helpers that its screens share. Main
 * refuses a second running copy, then checks the product key through ValidateProduct and opens the
 * main MDI window only when that check returns true. ValidateProduct can also be called again
 * later to show the About dialog, and it updates IsRegistered from that dialog. The device-screen
 * helpers share static flags and the timer of the open frmMain. ArrivingForm and LeavingForm are
 * meant to be called as a screen gains and loses focus, so that an inactivity time-out leads to a
 * password prompt.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WeltaDor.WM.Utility;  //Added for License validation.
using System.Diagnostics;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    static class Program
    {
        private static bool _IsRegistered;
        /// <summary>
        /// Static, so the value set by the last ValidateProduct call holds for the whole process.
        /// </summary>
        public static bool IsRegistered
        {
            get { return _IsRegistered; }
            set { _IsRegistered = value; }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool bFullVersion = false;
            try
            {
                string strCurrentProcessName = Process.GetCurrentProcess().ProcessName;
                // The list includes this process, so a length above one means another copy with
                // the same process name is running.
                Process[] arrProcess = Process.GetProcessesByName(strCurrentProcessName);
                if (arrProcess.Length > 1)
                {
                    MessageBox.Show("Application is already running.", GlobalVariable.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Passing false lets the About dialog appear only when the key is a trial or has
                // expired.
                if (ValidateProduct(false) == true)
                {
                    Application.Run(new QuaraVik.frmMainMDI(bFullVersion));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unable to start application. {0}", ex.Message), GlobalVariable.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Returns true unless the key check fails, an exception occurs, or the key has expired and
        /// the user did not register in the About dialog. A trial that has not expired still
        /// returns true after the dialog closes.
        /// </summary>
        public static bool ValidateProduct(bool bShowAbout)
        {
            bool bFullVersion = true;
            try
            {
                TrialVersion objTrial = new TrialVersion(GlobalVariable.TrialDays, GlobalVariable.RPNString, string.Empty, GlobalVariable.RegistrySubKey, GlobalVariable.SellingWebsite);
                // The stored key is read from the current user's registry and handed to the
                // checker before ValidateWithRPN runs.
                objTrial.EncryptedKey = Common.GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", string.Empty, true);
                if (objTrial.ValidateWithRPN() == true)
                {
                    if (objTrial.IsTrial == true || objTrial.IsExpired == true || bShowAbout == true)
                    {
                        // The key is written back only during a trial, and only when it is not
                        // empty.
                        if (objTrial.IsTrial == true && objTrial.EncryptedKey != string.Empty)
                        {
                            //To save encrypted key in registry
                            Common.SetRegistryValue(Microsoft.Win32.Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", objTrial.EncryptedKey, false);
                        }

                        frmAbout objfrmAbout = new frmAbout(objTrial.IsTrial);
                        objfrmAbout.RegisterMessage = objTrial.TrialMessage;
                        objfrmAbout.ShowDialog();
                        if (objTrial.IsExpired == true && objfrmAbout.IsRegistered == false)
                        {
                            bFullVersion = false;
                        }

                        // This is copied whenever the dialog was shown, so closing it without
                        // registering sets IsRegistered to false.
                        IsRegistered = objfrmAbout.IsRegistered;
                        objfrmAbout.Dispose();
                    }
                }
                else
                {
                    bFullVersion = false;
                    MessageBox.Show(objTrial.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                bFullVersion = false;
            }

            return bFullVersion;
        }

        #region Device screens
        // The screens of the Windows Mobile version share these settings and steps.
        internal static readonly Color COLOR_DEBIT = Color.Red;
        internal static readonly Color COLOR_CREDIT = Color.Green;
        internal static bool ReloadAcct;
        internal static bool ReloadPayee;
        internal static bool ReloadCategory;
        internal static bool CheckForSchedules;
        /// <summary>
        /// Raised by frmMain's inactivity timer; the next screen to arrive asks for the password.
        /// </summary>
        internal static bool Authenticate;

        internal static string DBPath
        {
            // Plain concatenation: DatabasePath must already end with a separator, or the file
            // name joins the last folder name.
            get { return GlobalVariable.DatabasePath + GlobalVariable.ApplicationShortName + ".dat"; }
        }

        /// <summary>
        /// A new database with its default rows, made in the temporary folder to be copied.
        /// </summary>
        internal static string TempDB
        {
            // Each read deletes any earlier temporary file and builds a fresh database, so a
            // caller should read this once and keep the path.
            get
            {
                string tempDB = GlobalVariable.TempPath + GlobalVariable.ApplicationShortName + ".tmp";
                File.Delete(tempDB);
                Database databaseMgr = new Database(tempDB);
                try
                {
                    // The finally disposes the manager even when Create throws, so the exception
                    // still reaches the caller.
                    databaseMgr.Create(tempDB);
                }
                finally
                {
                    databaseMgr.Dispose();
                }
                return tempDB;
            }
        }

        internal static int InactiveTimeout
        {
            get { return RegistryRead.GetAppTimeOut(); }
        }

        internal static bool ShowCurrentBalance
        {
            // The registry stores the opposite flag, so both accessors invert it: writing true
            // stores false for the cleared balance.
            get { return !RegistryRead.IsShowClearedBalance(); }
            set { RegistryRead.SetShowClearedBalance(!value); }
        }

        internal static SortType TransSort
        {
            get { return RegistryRead.GetTransSort(); }
            set { RegistryRead.SetTransSort(value); }
        }

        internal static bool IsPasswordSet
        {
            // Reads the user row from the database on every call.
            get { return GetPassword() != string.Empty; }
        }

        internal static DialogResult ShowForm(Form owner, Form form)
        {
            // Resets the cursor so that a wait cursor from the calling code does not stay over the
            // dialog. With a null owner the dialog is shown without an owner window.
            Cursor.Current = Cursors.Default;
            return (owner == null) ? form.ShowDialog() : form.ShowDialog(owner);
        }

        /// <summary>
        /// A screen is active again: the inactivity count stops, and after a time-out the password
        /// is asked before the screen can be used.
        /// </summary>
        internal static void ArrivingForm(Form form)
        {
            frmMain main = GetMainForm();
            // The timer is stopped only while it serves as the inactivity timer, so other uses of
            // frmMain's timer keep running.
            if (main != null && main.TimerType == frmMain.TimerTypeConstants.InactiveTimer)
                main.timer1.Enabled = false;

            if (Authenticate)
            {
                // The flag is cleared before the prompt, so one time-out leads to one prompt even
                // if the login fails. On failure, Abort as the DialogResult closes a modal screen.
                Authenticate = false;
                if (!IsAuthenticated(string.Empty, false, form))
                    form.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// A screen lost the focus: frmMain starts counting InactiveTimeout ticks.
        /// </summary>
        internal static void LeavingForm(Form form)
        {
            frmMain main = GetMainForm();
            if (main == null)
                return;
            // The count is reset before the timer is enabled, so each absence is counted from
            // zero.
            main.InactiveElapsedCount = 0;
            main.TimerType = frmMain.TimerTypeConstants.InactiveTimer;
            main.timer1.Enabled = true;
        }

        internal static void SetFont(FontSize fontSize, Control control)
        {
            // Large maps to 10 points, Medium to 9, and every other value to 8. The font family
            // and style are kept.
            float size = (fontSize == FontSize.Large) ? 10F : ((fontSize == FontSize.Medium) ? 9F : 8F);
            control.Font = new Font(control.Font.FontFamily, size, control.Font.Style);
        }

        /// <summary>
        /// True when no password is set or the one typed matches the stored one.
        /// </summary>
        internal static bool IsAuthenticated(string message, bool isStartup, Form owner)
        {
            string password = GetPassword();
            // With no password set, no dialog is shown and the result is always true.
            if (password == string.Empty)
                return true;

            frmLogin login = new frmLogin();
            login.Username = GlobalVariable.DefaultUserName;
            login.Password = password;
            // An empty message keeps the login form's own title.
            if (message != string.Empty)
                login.Text = message;
            bool authenticated = ShowForm(owner, login) == DialogResult.OK;
            login.Dispose();
            return authenticated;
        }

        internal static bool IsAuthenticated(string message, Form owner)
        {
            return IsAuthenticated(message, false, owner);
        }

        /// <summary>
        /// Posts the due automatic schedules and lists the manual ones that are due.
        /// </summary>
        internal static void CheckSchedules(Form owner)
        {
            SchedTransfer schedTransferMgr = new SchedTransfer();
            try
            {
                schedTransferMgr.ProcessPendingSchedules(1);
                // Cleared only after processing returns, so if processing throws, the flag stays
                // set.
                CheckForSchedules = false;
                if (schedTransferMgr.GetPendingScheduleTransfersCount(0) > 0)
                {
                    frmScheduleSummary pastDue = new frmScheduleSummary(owner, -1, frmScheduleSummary.DisplayTypeConstants.PastDueList);
                    ShowForm(owner, pastDue);
                    pastDue.Dispose();
                }
            }
            finally
            {
                schedTransferMgr.Dispose();
            }
        }

        /// <summary>
        /// Verifies the database, repairs it when needed and recalculates the balances.
        /// </summary>
        internal static bool VerifyDb()
        {
            Database databaseMgr = new Database();
            Account accountMgr = null;
            try
            {
                // Repair runs only when verification fails. The balances are recalculated in both
                // cases.
                if (!databaseMgr.Verify())
                    databaseMgr.Repair(false);
                accountMgr = new Account();
                accountMgr.RecalculateBalance();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                databaseMgr.Dispose();
                // The null check covers an exception that occurs before the account manager is
                // created.
                if (accountMgr != null)
                    accountMgr.Dispose();
            }
        }

        private static string GetPassword()
        {
            Users userMgr = new Users();
            try
            {
                UserRecord userInfo = new UserRecord();
                userMgr.GetRow(ref userInfo, GlobalVariable.DefaultUserName);
                // A null password becomes empty, so callers can compare against string.Empty to
                // mean no password.
                return (userInfo.Password == null) ? string.Empty : userInfo.Password;
            }
            finally
            {
                userMgr.Dispose();
            }
        }

        private static frmMain GetMainForm()
        {
            // Returns the first open frmMain, or null when none is open, for example before the
            // main screen appears. Both timer helpers then do nothing with the timer.
            foreach (Form form in Application.OpenForms)
                if (form is frmMain)
                    return (frmMain)form;
            return null;
        }
        #endregion
    }
}
