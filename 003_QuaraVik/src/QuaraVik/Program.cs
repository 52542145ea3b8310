using System;
using System.Windows.Forms;
using WeltaDor.WM.Utility;  //Added for License validation.
using System.Diagnostics;

namespace QuaraVik
{
    static class Program
    {
        private static bool _IsRegistered;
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
                // The result includes this process itself, so a count above one means another
                // process with the same name is already running.
                Process[] arrProcess = Process.GetProcessesByName(strCurrentProcessName);
                if (arrProcess.Length > 1)
                {
                    MessageBox.Show("Application is already running.", GlobalVariable.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // These calls must come before any window is created, including the about dialog
                // that ValidateProduct may show.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // False when validation fails, when the product is expired and was not registered
                // in the dialog, or on any exception; Main then returns without opening the main
                // window.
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

        public static bool ValidateProduct(bool bShowAbout)
        {
            // Starts true; only the failure paths below turn it false.
            bool bFullVersion = true;
            try
            {
                TrialVersion objTrial = new TrialVersion(GlobalVariable.TrialDays, GlobalVariable.RPNString, string.Empty, GlobalVariable.RegistrySubKey, GlobalVariable.SellingWebsite);
                objTrial.EncryptedKey = Common.GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", string.Empty, true);
                if (objTrial.ValidateWithRPN() == true)
                {
                    // The about dialog appears for a trial, an expired product, or an explicit
                    // request; a registered copy passes silently.
                    if (objTrial.IsTrial == true || objTrial.IsExpired == true || bShowAbout == true)
                    {
                        if (objTrial.IsTrial == true && objTrial.EncryptedKey != string.Empty)
                        {
                            //To save encrypted key in registry
                            Common.SetRegistryValue(Microsoft.Win32.Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", objTrial.EncryptedKey, false);
                        }

                        frmAbout objfrmAbout = new frmAbout(objTrial.IsTrial);
                        objfrmAbout.RegisterMessage = objTrial.TrialMessage;
                        objfrmAbout.ShowDialog();
                        // A trial still within its period keeps returning true; only expiry
                        // without registration blocks startup.
                        if (objTrial.IsExpired == true && objfrmAbout.IsRegistered == false)
                        {
                            bFullVersion = false;
                        }

                        // Updated only when the dialog was shown; otherwise the earlier value
                        // stays.
                        IsRegistered = objfrmAbout.IsRegistered;
                        // Read IsRegistered before disposing the form.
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
    }
}
