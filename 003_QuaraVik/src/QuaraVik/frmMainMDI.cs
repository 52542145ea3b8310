/*
 * Runs the main MDI window of a personal finance program. Load shows a splash, then StartOver
 * resets the status bar, hooks RAPI/ActiveSync events through OpenNETCF and opens a database: the
 * current local file in standalone mode, or in integrated mode a desktop copy of the device
 * database that CopyFromDevice downloads. Opening a file closes every child, asks for the login
 * when a password is stored, enables the commands and opens a start-up window. A "FileLock" value
 * in the device registry, and closing in integrated mode, which uploads the copy, keep the two
 * sides from overwriting each other. Menu and toolbar commands reach the active child by its
 * lowercased Name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using OpenNETCF.Desktop.Communication;
using System.Drawing.Printing;
using QuaraVik.DataMgr;
using WeltaDor.WM.Utility;
using Microsoft.Win32;
using QuaraVik.Properties;
using System.Reflection;

namespace QuaraVik
{
    public partial class frmMainMDI : Form
    {
	    /// <summary>
	    /// Milliseconds that Load sleeps on the UI thread after starting the splash, so start-up
	    /// takes at least three seconds whenever the splash is on.
	    /// </summary>
	    private const int SPLASH_WAIT_TIME = 3000;

        /// <summary>
        /// The device state that GetDeviceInfo fills from the device registry and the copy and
        /// reload methods read. It is a struct kept in the _DeviceInfo field, so statements such as
        /// "_DeviceInfo.Message = ..." change the field itself and no copy is made.
        /// </summary>
        private struct DeviceInfo
        {
            /// <summary>
            /// Read from the device's Ident\Name value. It names the desktop copy and is compared
            /// with the previous value to set _DeviceChanged.
            /// </summary>
            internal String Name;
            /// <summary>
            /// Read from Ident\OrigName. It is shown with Name in the toolbar label and in the
            /// phone status tooltip.
            /// </summary>
            internal String Make;
            /// <summary>
            /// Device-side path of the database, read from the "CurrentDB" value under
            /// GlobalVariable.RegistrySubKey in the device's current-user hive. It is left empty
            /// when that value is missing.
            /// </summary>
            internal String DatabaseFullname;
            /// <summary>
            /// Text after the last backslash of DatabaseFullname. It is set only when the device
            /// file exists.
            /// </summary>
            internal String DatabaseName;
            /// <summary>
            /// Text up to and including the last backslash of DatabaseFullname. For example, "\My
            /// Documents\Money.dat" gives "\My Documents\".
            /// </summary>
            internal String DatabasePath;
            /// <summary>
            /// Device name plus ".dat". For example, a device named "Phone1" gives "Phone1.dat".
            /// </summary>
            internal String DatabaseNameInDesktop;
            /// <summary>
            /// GlobalVariable.ApplicationPath joined directly to DatabaseNameInDesktop, so
            /// ApplicationPath must end with a path separator. This is the working file in
            /// integrated mode, both for the download and for the upload on close.
            /// </summary>
            internal String DatabaseFullnameInDesktop;
            /// <summary>
            /// Result of m_rapi.DeviceFileExists for DatabaseFullname. InitializeApplication resets
            /// it to false, and both copy methods refuse to run while it is false.
            /// </summary>
            internal Boolean IsDatabaseExists;
            /// <summary>
            /// Set to true only after CopyFromDevice has switched to the downloaded copy. StartOver
            /// skips its own reload when this is already true.
            /// </summary>
            internal Boolean IsDatabaseLoaded;
            /// <summary>
            /// An empty value means the last device read or download raised no error. A non-empty
            /// value stops ReloadApplication(path) in integrated mode and is shown by
            /// rapi_RAPIConnected. InitializeApplication sets it to "" before anything reads its
            /// Length.
            /// </summary>
            internal String Message;
        }

        /// <summary>
        /// Starts from the constructor argument. ReloadApplication(path) clears it and sets it
        /// again from the login result. It gates Save As and Save to Device.
        /// </summary>
        private Boolean _IsAuthenticated;
        /// <summary>
        /// Local copy of GlobalVariable.IsIntegrated, read again by EnableDeviceControls,
        /// ReloadApplication and mnuSettings_Click. ReloadApplication can also set it to false when
        /// the device is not connected.
        /// </summary>
        private Boolean _IsIntegrated;

        /// <summary>
        /// Null when ActiveSync is not installed, so every device path first checks it for null or
        /// relies on a catch.
        /// </summary>
        private RAPI m_rapi;
        /// <summary>
        /// Keeps the ActiveSync object whose Active and Disconnect events drive the RAPI connect
        /// and disconnect.
        /// </summary>
        private ActiveSync m_activeSync;

        /// <summary>
        /// A true value makes the next ValidateNavigator call count one MDI child fewer.
        /// ValidateNavigator then clears the flag in its finally block, so it lasts for one call
        /// only.
        /// </summary>
        private Boolean _IsMDIClosing;
        /// <summary>
        /// Set by GetDeviceInfo when the device Ident name differs from the one read before.
        /// </summary>
        private Boolean _DeviceChanged;
        /// <summary>
        /// When true, FormClosing returns at once, with no upload to the device and no backup of
        /// the desktop copy.
        /// </summary>
        private Boolean _ExitWithoutSaving;
        /// <summary>
        /// Holds a start-up message while the splash is showing. Load displays it after the splash
        /// has stopped.
        /// </summary>
        private String splashError = "";
        /// <summary>
        /// Result of Common.IsActiveSyncInstalled, stored by InitializeRAPI. Save to Device is
        /// enabled only when it is true.
        /// </summary>
        private Boolean _IsActiveSyncInstalled;

        /// <summary>
        /// Every string field starts as null until InitializeApplication or GetDeviceInfo sets it.
        /// Because of this, InitializeApplication has to run before any code reads Message.Length.
        /// </summary>
        private DeviceInfo _DeviceInfo = new DeviceInfo();

        #region Properties

        /// <summary>
        /// Write-only; see _IsMDIClosing for how the value is used.
        /// </summary>
        public Boolean IsMDIClosing
        {
            set { _IsMDIClosing = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// EnableDeviceControls(false) runs before Load, while m_rapi is still null. It leaves the
        /// device menus off, shows the "Standalone" or "Integrated" label and shows the
        /// disconnected phone status.
        /// </summary>
        public frmMainMDI(Boolean isAuthenticated)
        {
            _IsAuthenticated = isAuthenticated;
            InitializeComponent();
            this.EnableDeviceControls(false);
        }

        #endregion Constructors

        /// <summary>
        /// Does nothing once ShowSplash is false. Load clears that flag after start-up, so later
        /// calls, for example from tbrHome, leave both the splash and the status bar alone.
        /// </summary>
        private void UpdateSplashProgress(String progressMessage, Int32 progressValue)
        {
            if (!GlobalVariable.ShowSplash)
                return;

            // Feeds both the splash and this form's own status bar with the same text and value.
            WeltaDor.WM.Forms.Splash.SetStatus(progressMessage, progressValue);
            this.UpdateProgress(progressMessage, progressValue);
        }

        /// <summary>
        /// Startup sequence, also run again when Settings closes with OK. InitializeApplication
        /// clears the device flags first. InitializeRAPI may then connect, read the device and
        /// download its database through the connection handler. The local reload runs only if that
        /// download did not already load a database. The finally block shows "Done" even when a
        /// step throws.
        /// </summary>
        private void StartOver()
        {
            Int32 progressValue = 0;
            try
            {
                // Each stage takes its progress figure from Common.GetRandomNumber, with arguments
                // that rise from stage to stage, so the bar moves forward through start-up.
                progressValue = WeltaDor.WM.Utility.Common.GetRandomNumber(0, 25, 18);
                UpdateSplashProgress("Initializing...", progressValue);
                this.InitializeApplication();

                progressValue = WeltaDor.WM.Utility.Common.GetRandomNumber(26, 50, 37);
                UpdateSplashProgress("Checking for smartphone device...", progressValue);
                // When a device is present, this call connects at once. The RAPIConnected handler
                // can then run GetDeviceInfo and CopyFromDevice before the IsDatabaseLoaded check
                // below.
                this.InitializeRAPI();

                // Integrated mode skips this when the device copy is already open, so the
                // downloaded file is not loaded a second time.
                if (!_DeviceInfo.IsDatabaseLoaded)
                    this.ReloadApplication();

                // Authentication is still false when no file could be opened or the login was
                // declined. EnableApplication(false) then turns off every command that needs an
                // open database.
                if (!_IsAuthenticated)
                {
                    this.EnableApplication(false);
                    return;
                }
            }
            finally
            {
                this.UpdateSplashProgress("Done", 100);
            }
        }

        private void frmMainMDI_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Start returns once the splash has built its form on its own thread; the wait
                // lets it show before the start-up work.
                if (GlobalVariable.ShowSplash)
                {
                    WeltaDor.WM.Forms.Splash.Start(this, GlobalVariable.ApplicationName, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    System.Threading.Thread.Sleep(SPLASH_WAIT_TIME);
                }

                // Repaints the main form after the splash wait and before the start-up work blocks
                // the UI thread.
                if (GlobalVariable.ShowSplash)
                    this.Refresh();

                // Any exception that StartOver lets through is caught below and shown as a
                // warning. The finally block then stops the splash either way.
                this.StartOver();
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (GlobalVariable.ShowSplash)
                    WeltaDor.WM.Forms.Splash.Stop(false);
                // From here on, messages are shown as they come rather than kept for the splash.
                GlobalVariable.ShowSplash = false;

                // A start-up message is shown only now that the splash has stopped and ShowSplash
                // is false.
                if(splashError.Length>0)
                    MessageBox.Show(splashError, GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        
        /// <summary>
        /// Creates the RAPI object and hooks its events when ActiveSync is installed, and connects
        /// only if a device is already present. When no device is present, the ActiveSync Active
        /// event connects later.
        /// </summary>
        private void InitializeRAPI()
        {
            try
            {
                // The assignment inside the condition stores the installation check in
                // _IsActiveSyncInstalled. A false result goes to the else branch, which throws
                // DllNotFoundException so that both failures share one catch.
                if (_IsActiveSyncInstalled = Common.IsActiveSyncInstalled())
                {
                    m_rapi = new RAPI();
                    m_activeSync = m_rapi.ActiveSync;
                    // ActiveSync events only call Connect or Disconnect on m_rapi. The RAPI events
                    // below do the real UI work.
                    m_activeSync.Disconnect += new DisconnectHandler(activeSync_Disconnect);
                    m_activeSync.Active += new ActiveHandler(activeSync_Active);

                    m_rapi.RAPIConnected += new RAPIConnectedHandler(rapi_RAPIConnected);
                    m_rapi.RAPIDisconnected += new RAPIConnectedHandler(rapi_RAPIDisconnected);
                }
                else
                    throw new DllNotFoundException();
            }
            catch (DllNotFoundException)
            {
                // A null m_rapi is how the rest of the form knows that device features are
                // unavailable. The warning appears only in integrated mode, where the device is
                // required.
                m_rapi = null;
                if (_IsIntegrated)
                    MessageBox.Show("Please make sure that Microsoft ActiveSync has been installed properly in order to work with integrated mode.", "Connect", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // When the device is present, Connect can raise RAPIConnected before this method
            // returns.
            if (m_rapi.DevicePresent)
                m_rapi.Connect();
        }

        /// <summary>
        /// Runs when the device connection comes up, which may be raised off the UI thread: the
        /// whole handler then runs on the UI thread through Invoke, as its messages, the download
        /// and the controls need it.
        /// </summary>
        private void rapi_RAPIConnected()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RAPIConnectedHandler(rapi_RAPIConnected));
                return;
            }

            // Holds the steps that read the device and update the controls.
            System.Windows.Forms.MethodInvoker method=null;
            try
            {
                if (method == null)                
                    method = delegate
                    {
                        this.Cursor = Cursors.WaitCursor;
                        stbPhoneStatus.Text = "Connecting device...";
                        this.GetDeviceInfo();
                        this.EnableDeviceControls(true);
                        this.Cursor = Cursors.Default;
                    };
                
                // This point is already on the UI thread, so Invoke runs the delegate
                // synchronously. The Message check below therefore sees the result of
                // GetDeviceInfo.
                this.Invoke(method);

                // A device read error is shown instead of downloading. With no error, the database
                // is downloaded only in integrated mode, and standalone mode just marks the device
                // as connected.
                if (_DeviceInfo.Message.Length > 0)
                    MessageBox.Show(_DeviceInfo.Message, "Connect", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                else if (_IsIntegrated)
                    this.CopyFromDevice();
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Connect", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // Once the device copy is open, Open from Device is turned off so that another
                // download cannot replace the working copy.
                if (_IsIntegrated && _DeviceInfo.IsDatabaseLoaded)
                    mnuOpenFromDevice.Enabled = false;
                this.UpdateProgress("", 0);
            }
        }

        /// <summary>
        /// Invoke runs the delegate on the UI thread whichever thread raises the event. The
        /// controls go back to the disconnected state.
        /// </summary>
        private void rapi_RAPIDisconnected()
        {
            this.Invoke(new MethodInvoker(
                    delegate()
                    {
                        this.Cursor = Cursors.WaitCursor;
                        EnableDeviceControls(false);
                        this.Cursor = Cursors.Default;
                    }
                        ));
        }

        /// <summary>
        /// An ActiveSync disconnect closes the RAPI session only if one is open.
        /// </summary>
        private void activeSync_Disconnect()
        {
            if ((m_rapi != null) && (m_rapi.Connected))
                m_rapi.Disconnect();
        }

        /// <summary>
        /// When ActiveSync becomes active, RAPI connects only if it is not already connected. That
        /// connection leads to rapi_RAPIConnected.
        /// </summary>
        private void activeSync_Active()
        {
            if ((m_rapi != null) && (!m_rapi.Connected))
                m_rapi.Connect();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {            
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// The item uses CheckOnClick, so Checked has already toggled when Click fires and the
        /// toolbar follows the new state.
        /// </summary>
        private void ToolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStrip.Visible = toolBarToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Works the same way as the toolbar item, with the status strip.
        /// </summary>
        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            statusStrip.Visible = statusBarToolStripMenuItem.Checked;
        }

        private void CascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
        }

        private void TileVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
        }

        private void TileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(System.Windows.Forms.MdiLayout.TileHorizontal);
        }

        private void ArrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(System.Windows.Forms.MdiLayout.ArrangeIcons);
        }

        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseAll();
        }

        /// <summary>
        /// MdiChildren returns an array of the children, so closing them one by one does not
        /// disturb the loop. A child may refuse to close. If Close throws, the loop stops at that
        /// child and the exception is ignored.
        /// </summary>
        private void CloseAll()
        {
            try
            {
                foreach (Form f in MdiChildren)
                {
                    f.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the mode again from GlobalVariable.IsIntegrated on every call, so _IsIntegrated
        /// follows Settings changes. The device menus stay off while no device is connected; Save to
        /// Device needs authentication too, in either mode.
        /// </summary>
        private void EnableDeviceControls(Boolean enable)
        {            
            _IsIntegrated = GlobalVariable.IsIntegrated;            
            // In integrated mode with a device database found, the label shows make and name on
            // two lines instead of the mode. For example, it shows the make over "Phone1".
            tbrDeviceInfo.Text = _IsIntegrated ? "Integrated" : "Standalone";
            if (_IsIntegrated && _DeviceInfo.IsDatabaseExists)
                tbrDeviceInfo.Text = String.Format("{0}\n{1}", _DeviceInfo.Make, _DeviceInfo.Name);

            // Device commands also need a live RAPI session, so a null m_rapi or a disconnected
            // session turns them off whatever the caller passed.
            enable = enable && (m_rapi != null) && m_rapi.Connected;
            mnuOpenFromDevice.Enabled = enable && _IsIntegrated;
            mnuSaveToDevice.Enabled = enable && _IsAuthenticated && _IsActiveSyncInstalled;
            tbrSaveToDevice.Enabled = enable && _IsAuthenticated && _IsActiveSyncInstalled;
            // The connected look appears only when the device is also present. Any other case gets
            // the disconnected text, icon and black colour.
            if (enable && (m_rapi != null) && m_rapi.DevicePresent)
            {
                stbPhoneStatus.Image = Resources.DeviceConnected16;
                // Repaints with the new icon before the status text and tooltip change.
                this.Refresh();

                stbPhoneStatus.Text = "Mobile connected";
                stbPhoneStatus.ToolTipText = String.Format("{0}\n{1}", _DeviceInfo.Make, _DeviceInfo.Name);
                stbPhoneStatus.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                stbPhoneStatus.Text = "Mobile disconnected";
                stbPhoneStatus.ToolTipText = "";
                stbPhoneStatus.Image = Resources.DeviceDisconnected16;
                stbPhoneStatus.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Enables or disables the commands that need an open database. New and Open depend only on
        /// the mode and Save As depends only on authentication, so in integrated mode New and Open
        /// stay off even after a successful load.
        /// </summary>
        private void EnableApplication(Boolean enable)
        {
            this.EnableDeviceControls(enable);
            mnuNew.Enabled = !_IsIntegrated;
            mnuOpen.Enabled = !_IsIntegrated;
            mnuSaveAs.Enabled = _IsAuthenticated;
            mnuView.Enabled = enable;
            mnuVerifyDatabase.Enabled = enable;
            mnuRepairDatabase.Enabled = enable;
            mnuSetPassword.Enabled = enable;
            mnuRecalcBalance.Enabled = enable;
            mnuProcessSchedules.Enabled = enable;
            mnuReconcile.Enabled = enable;
            mnuImport.Enabled = enable;
            mnuExport.Enabled = enable;
            mnuPrint.Enabled = enable;

            tbrHome.Enabled = enable;
            // Previous and Next always start off here. ValidateNavigator turns them on when
            // children are activated.
            tbrPrevious.Enabled = false;
            tbrNext.Enabled = false;
            tbrViewAccounts.Enabled = enable;
            tbrViewPayees.Enabled = enable;
            tbrViewCategories.Enabled = enable;
            tbrViewSchedules.Enabled = enable;
            tbrViewReports.Enabled = enable;
            tbrImport.Enabled = enable;
            tbrExport.Enabled = enable;
            tbrPrint.Enabled = enable;
        }

        /// <summary>
        /// Delegates to Program.ValidateProduct, passing true.
        /// </summary>
        private void AboutClick(object sender, EventArgs e)
        {
            Program.ValidateProduct(true);
        }

        /// <summary>
        /// Returns the title, the database status label and the device flags to their start state.
        /// Any exception is ignored, so StartOver goes on to the device step.
        /// </summary>
        private void InitializeApplication()
        {
            try
            {
                this.UpdateProgress("", 0);
                this.Text = String.Format("{0}", GlobalVariable.ApplicationName);

                stbDatabaseName.ForeColor = System.Drawing.Color.Black;
                stbDatabaseName.Text = "N/A";
                stbDatabaseName.ToolTipText = "Unable to locate the data file.";

                // Message must be a non-null string before ReloadApplication(path) and
                // rapi_RAPIConnected read its Length.
                _DeviceInfo.Message = "";
                _DeviceInfo.IsDatabaseExists = false;
                _DeviceInfo.IsDatabaseLoaded = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called from FormClosed. It closes an open session, disposes the RAPI object and switches
        /// the controls to disconnected.
        /// </summary>
        private void DisconnectToDevice()
        {
            if (m_rapi != null)
            {
                if (m_rapi.Connected) m_rapi.Disconnect();
                m_rapi.Dispose();
                this.EnableDeviceControls(false);
            }
        }

        /// <summary>
        /// Downloads the device database to the desktop copy and switches the program to it. It
        /// refuses when the device registry FileLock starts with "device". When the lock starts
        /// with "desktop" and a local copy exists, it asks before overwriting. After a successful
        /// switch it writes "desktop" as the lock. Errors are shown, stored in _DeviceInfo.Message
        /// and returned as false. Once the checks pass it returns true, even when SwitchDB reports
        /// failure.
        /// </summary>
        private Boolean CopyFromDevice()
        {
            Random rand = new Random(1);
            String message = null;
            try
            {
                this.UpdateProgress("Downloading from device...", 0);
                // A disconnected device or a missing device database ends the method through the
                // catch below, with the message shown and stored.
                if (!m_rapi.Connected)
                {
                    message = "Your device was disconnected, can't save data to device now!";
                    throw new Exception(message);
                }

                if (!_DeviceInfo.IsDatabaseExists)
                {
                    message = "Can't find the remote file to save!";
                    throw new Exception(message);
                }

                Boolean processIt;

                Boolean localFileExists = false;
                if (_DeviceInfo.IsDatabaseExists)
                {
                    // An empty result means the device is disconnected, the key or value is
                    // missing, or the read failed. In that case no prompt appears and the download
                    // goes ahead.
                    String fileLock = CEGetRegistryValue(CERegistry.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", "");
                    if (fileLock.StartsWith("device", StringComparison.CurrentCultureIgnoreCase))
                    {
                        message = String.Format("{0} is being used by your device [ {1} ]! Please close that application before you make any changes here! Making changes in both at the same time could overwrite the other inadvertently!\n"
                        , GlobalVariable.ApplicationShortName, _DeviceInfo.Name);
                        throw new Exception(message);
                    }
                    else if (fileLock.StartsWith("desktop", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The local copy is looked for only under a "desktop" lock. The "device"
                        // prefix is compared ignoring case, so "Device" also blocks.
                        localFileExists = File.Exists(_DeviceInfo.DatabaseFullnameInDesktop);
                        message = String.Format("{0} was previously downloaded from the device and never saved back to device!\n"
                            , GlobalVariable.DatabaseName);
                    }

                    processIt = true;
                    if (localFileExists)
                    {
                        // For example, a "desktop" lock with an existing Phone1.dat asks "...
                        // never saved back to device! Do you really want to overwrite ...". No is
                        // the default button.
                        message += "Do you really want to overwrite by device data?";
                        processIt = (MessageBox.Show(message, "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
                    }

                    // Answering No skips only the copy. SwitchDB still opens the existing local
                    // copy.
                    if (processIt)
                        m_rapi.CopyFileFromDevice(_DeviceInfo.DatabaseFullnameInDesktop, _DeviceInfo.DatabaseFullname, true);

                    // SwitchDB reloads the program on the desktop copy, which may show the login
                    // dialog. Only when that reload succeeds is the database marked loaded and the
                    // lock set.
                    if (this.SwitchDB(_DeviceInfo.DatabaseFullnameInDesktop, DialogType.Open))
                    {
                        _DeviceInfo.IsDatabaseLoaded = true;
                        MessageBox.Show("Device database has been successfully connected.", "Open", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                        // The "desktop" lock makes the next download ask before overwriting.
                        // CopyToDevice clears the lock again.
                        CESetRegistryValue(CERegistry.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", "desktop");
                        // Stores integrated mode globally, so later reads through
                        // EnableDeviceControls or ReloadApplication keep it.
                        GlobalVariable.IsIntegrated = true;
                    }
                }
                else
                {
                    message = String.Format("Please make sure the application {0} is installed in your device [ {1} ]! If you are running this for the first time, please exit and run {0} in your device atleast once!"
                        , GlobalVariable.ApplicationShortName, _DeviceInfo.Name);
                    throw new Exception(message);
                }

                return true;
            }
            catch (Exception er)
            {
                _DeviceInfo.Message = er.Message;
                MessageBox.Show(String.Format("{0}", er.Message), "Connect Device", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                this.UpdateProgress("", 0);
            }
        }

        /// <summary>
        /// Uploads a database to the device. It first checks the connection, the device database
        /// and a "device" FileLock. It then asks for confirmation, copies the device file to a
        /// ".bak" beside it, overwrites the device file and clears the lock. It returns true only
        /// after the upload. Answering No returns false at the end, and errors are shown and return
        /// false.
        /// </summary>
        private Boolean CopyToDevice()
        {
            Random rand = new Random(1);
            Int32 percentCompleted = 0;
            String message = null;
            try
            {
                this.UpdateProgress("Saving to device...", 0);
                if (!m_rapi.Connected)
                {
                    message = "Your device was disconnected, can't save data to device now.";
                    throw new Exception(message);
                }

                if (!_DeviceInfo.IsDatabaseExists)
                {
                    message = "Can't find the database on the device.";                    
                    throw new Exception(message);
                }

                // By this point IsDatabaseExists is known to be true, so the FileLock check runs
                // in both modes.
                Boolean deviceFileExists = _DeviceInfo.IsDatabaseExists;
				if (!_IsIntegrated)
					deviceFileExists = true;

                String fileLock;
                if (deviceFileExists)
                {
                    fileLock = CEGetRegistryValue(CERegistry.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", "");
                    if (fileLock.StartsWith("device", StringComparison.CurrentCultureIgnoreCase))
                    {
                        message = String.Format("{0} is being used by your device [ {1} ]! Please close that application before you make any changes here! Making changes in both at the same time could overwrite the other inadvertently!\n"
                        , GlobalVariable.ApplicationShortName, _DeviceInfo.Name);
                        throw new Exception(message);
                    }
                }

                Boolean processIt = false;

                // Message is still null on every path that reaches this line, and C# treats null +
                // string as the string alone, so the prompt is just the question.
                message += String.Format("Do you really want to overwrite device data with '{0}'", GlobalVariable.DatabaseName);

                // No is the default button, so pressing Enter keeps the device data.
                processIt = (MessageBox.Show(message, "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes);

                if (processIt)
                {
                    // Integrated mode uploads the desktop copy, for example ApplicationPath +
                    // "Phone1.dat". Standalone mode uploads the currently open database file.
                    String databaseFullname = (_IsIntegrated) ? _DeviceInfo.DatabaseFullnameInDesktop : GlobalVariable.DatabaseFullname;
                    if (File.Exists(databaseFullname))
                    {
                        // The device copy is backed up on the device first. For example, "\My
                        // Documents\Money.dat" gets "\My Documents\Money.dat.bak", which replaces
                        // any older backup.
                        m_rapi.CopyFileOnDevice(_DeviceInfo.DatabaseFullname, _DeviceInfo.DatabaseFullname + ".bak", true);

                        // The figures come from rand, seeded with 1, so the same values appear on
                        // every run. They show movement and are not measured progress.
                        percentCompleted = rand.Next(1, 50);                        
                        this.UpdateProgress("", percentCompleted);

                        m_rapi.CopyFileToDevice(databaseFullname, _DeviceInfo.DatabaseFullname, true);                        
                        percentCompleted = rand.Next(50, 100);                                
                        this.UpdateProgress("", percentCompleted);

                        // Clearing the lock means the next CopyFromDevice downloads without
                        // asking.
                        CESetRegistryValue(CERegistry.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", "");
                        this.UpdateProgress("", 100);

                        MessageBox.Show("Successfully saved into device!", "Save to Device", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        return true;
                    }
                    else
                    {
                        message = String.Format("Database [{0}] does not exist.\n", databaseFullname);
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(String.Format("{0}", er.Message), "Save to Device", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                this.UpdateProgress("", 0);
            }

            // Reached only when the user answered No to the overwrite prompt.
            return false;
        }

        private void mnuHelpContent_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Help.html is expected directly under GlobalVariable.ApplicationPath, which is
                // joined without a separator. A failure to launch is shown as an information box.
                Common.LaunchApplication(String.Format("{0}Help.html", GlobalVariable.ApplicationPath));
            }
            catch (Exception er)
            {
                MessageBox.Show(String.Format("{0}", er.Message), "Help", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Looks for an open child whose Name contains childFormName and whose Tag equals tagID,
        /// and brings the first match to the front. A null Tag counts as 0. Any other Tag must be a
        /// boxed Int32, or the unboxing cast throws. List windows use tag 0, reports use 1–6 and
        /// transaction windows use the account ID, so each kind and each account gets one window.
        /// </summary>
        private Boolean IsFormLoaded(Form mdiForm, String childFormName, Int32 tagID)
        {
            Form[] forms = mdiForm.MdiChildren;
            if (forms.Length > 0)
            {
                foreach (Form f in forms)
                {
                    String formName = f.Name;
                    Int32 formTag = (f.Tag == null) ? 0 : (Int32)f.Tag;

                    if ((formName.IndexOf(childFormName) >= 0) && (formTag.Equals(tagID)))
                    {
                        ActivateMdiChild(f);
                        f.Activate();

                        return true;
                    }
                }
            }

            return false;
        }

        private void frmMainMDI_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Application.Exit in the finally block ends the program even if disconnecting
                // throws.
                this.DisconnectToDevice();
            }
            finally
            {
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// Applies only in integrated mode with RAPI available. The method uploads the desktop
        /// copy, and if the upload fails the user may cancel the close. It then copies the desktop
        /// file to ".bak" and deletes the working copy only when the upload succeeded and the
        /// device is still connected, so the next connection downloads a fresh copy.
        /// </summary>
        private void frmMainMDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_ExitWithoutSaving)
                return;

            Boolean ok = false;
            if (m_rapi != null && _IsIntegrated)
            {
                ok = this.CopyToDevice();

                // No is the default, so pressing Enter keeps the form open through e.Cancel.
                if (!ok)
                    if (MessageBox.Show("Data couldn't be saved into device. Do you really want to close the application?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }

                try
                {
                    if (File.Exists(_DeviceInfo.DatabaseFullnameInDesktop))
                    {
                        // The backup replaces any earlier ".bak". A failure here only warns, and
                        // the form still closes.
                        File.Copy(_DeviceInfo.DatabaseFullnameInDesktop, _DeviceInfo.DatabaseFullnameInDesktop + ".bak", true);
                        if (!_ExitWithoutSaving && ok && m_rapi.Connected)
                            File.Delete(_DeviceInfo.DatabaseFullnameInDesktop);
                    }
                }
                catch (System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to backup desktop database.", "Exit", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void mnuCalculator_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("calc.exe");
        }

        /// <summary>
        /// Only brings an open account-group window forward; no new window is created.
        /// </summary>
        private void mnuAccountGroup_Click(object sender, EventArgs e)
        {
            if (IsFormLoaded(this, "frmAccountGroup", 0))
                return;
        }

        /// <summary>
        /// Every list window follows the same single-instance pattern: an open one is activated,
        /// otherwise one is created as an MDI child with no Tag, which IsFormLoaded reads as 0.
        /// </summary>
        private void mnuPayee_Click(object sender, EventArgs e)
        {
            if (IsFormLoaded(this, "frmPayeeList", 0))
                return;

            frmPayeeList frmChild = new frmPayeeList();
            frmChild.MdiParent = this;
            frmChild.Show();
        }

        private void mnuTxnCategory_Click(object sender, EventArgs e)
        {
            if (IsFormLoaded(this, "frmTxnCategoryList", 0))
                return;

            frmTxnCategoryList frmChild = new frmTxnCategoryList();
            frmChild.MdiParent = this;
            frmChild.Show();
        }

        private void mnuAccount_Click(object sender, EventArgs e)
        {
            if (IsFormLoaded(this, "frmAccountSummary", 0))
                return;

            frmAccountSummary frmChild = new frmAccountSummary();
            frmChild.MdiParent = this;
            frmChild.Show();
        }

        private void mnuAddAccount_Click(object sender, EventArgs e)
        {
            // Opens the account detail dialog modally over this form with ID 0 and an empty name.
            frmAccountDetail frm = new frmAccountDetail();
            frm.AcctID = 0;
            frm.AcctName = "";
            frm.ShowDialog(this);
        }

        private void mnuSetPassword_Click(object sender, EventArgs e)
        {
            // The password dialog is set up for GlobalVariable.DefaultUserName, the same user
            // IsAuthenticated checks at login.
            frmPassword frm = new frmPassword();
            frm.Username = GlobalVariable.DefaultUserName;
            frm.ShowDialog();
        }

        private void mnuReports_Click(object sender, EventArgs e)
        {
            // Has no single-instance check, so each call opens another reports window with a null
            // Tag.
            frmReports frmChild = new frmReports();
            frmChild.MdiParent = this;
            frmChild.Show();
        }

        private void mnuSchedTransfer_Click(object sender, EventArgs e)
        {
            if (IsFormLoaded(this, "frmSchedTransferSummary", 0))
                return;

            frmSchedTransferSummary frmChild = new frmSchedTransferSummary();
            frmChild.MdiParent = this;
            frmChild.Show();
        }

        #region MDI Methods

        /// <summary>
        /// Callers pass 0–100. The default ToolStripProgressBar range throws
        /// ArgumentOutOfRangeException outside it. A zero hides the bar, and the statusStrip
        /// Refresh repaints at once because callers do blocking work on the UI thread.
        /// </summary>
        public void UpdateProgress(String message, Int32 value)
        {
            this.stbMessage.Text = message;            
            this.stbProgress.Value = value;
            if (value == 0) stbProgress.Visible = false;
            this.statusStrip.Refresh();
        }

        /// <summary>
        /// Reloads the records of the children that have LoadRecords, chosen by lowercased Name.
        /// Payee and category lists are left as they are.
        /// </summary>
        public void RefreshChildren()
        {
            Form[] forms = MdiChildren;
            if (forms.Length > 0)
            {
                foreach (Form f in forms)
                {
                    String formName = f.Name;
                    switch (formName.ToLower())
                    {
                        case "frmaccountsummary":
                            frmAccountSummary accountSummary = (frmAccountSummary)f;
                            accountSummary.LoadRecords();
                            break;
                        case "frmtxnmastersummary":
                            frmTxnMasterSummary txnMasterSummary = (frmTxnMasterSummary)f;
                            txnMasterSummary.LoadRecords();
                            break;
                        case "frmschedtransfersummary":
                            frmSchedTransferSummary schedTransfer = (frmSchedTransferSummary)f;
                            schedTransfer.LoadRecords();
                            break;
                        case "frmreports":
                            frmReports rsummary = (frmReports)f;
                            rsummary.LoadRecords();
                            break;

                    }
                }
            }
        }

        #endregion MDI Methods

        /// <summary>
        /// Shows a red "None" unless authenticated. When authenticated, it shows the database name
        /// in black, with the full path as the tooltip. ReloadApplication(path) calls it just after
        /// clearing _IsAuthenticated, so the label reads "None" while a file loads.
        /// </summary>
        private void DisplayStatus()
        {
            try
            {
                stbDatabaseName.Text = "None";
                stbDatabaseName.ForeColor = System.Drawing.Color.Red;

                if (_IsAuthenticated)
                {
                    if (_IsIntegrated)
                        stbDatabaseName.Text = String.Format("{0}", GlobalVariable.DatabaseName);
                    else
                        stbDatabaseName.Text = String.Format("{0}", GlobalVariable.DatabaseName);

                    stbDatabaseName.ForeColor = System.Drawing.Color.Black;
                    stbDatabaseName.ToolTipText = GlobalVariable.DatabaseFullname;
                }
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, GlobalVariable.ApplicationShortName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The file name part of the chosen path, e.g. "Copy.dat" from "C:\Data\Copy.dat", is
        /// compared with the open database's name; if they match, nothing is copied.
        /// </summary>
        private void SaveAs(String filename)
        {
            try
            {
                String newFileName = filename;
                // LastIndexOfAny returns -1 when there is no separator, and +1 then keeps the
                // whole string. For example, "Copy.dat" stays "Copy.dat".
                newFileName = newFileName.Substring(newFileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);

                // The comparison is case-sensitive and uses the name only. "D:\Backup\Money.dat"
                // while "Money.dat" is open is treated as a match and nothing is copied.
                if (GlobalVariable.DatabaseName.Equals(newFileName))
                    return;

                if (File.Exists(filename))
                {
                    if (MessageBox.Show("Database already exists. Do you really want to overwrite?", "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                }

                // The copy is written to the chosen path, replacing any file there.
                File.Copy(GlobalVariable.DatabaseFullname, filename, true);
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Save As", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Reloads the program on the given file and returns the reload result. The dialog type
        /// names the caption, so Save_As becomes "Save As". An exception is shown under that
        /// caption and gives false.
        /// </summary>
        private Boolean SwitchDB(String filename, DialogType dialogType)
        {
            String dialogAction = dialogType.ToString().Replace("_", " ");
            try
            {
                return this.ReloadApplication(filename);
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, dialogAction, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private void mnuNew_Click(object sender, EventArgs e)
        {
            Database databaseMgr = null;
            try
            {
                SaveFileDialog frm = new SaveFileDialog();
                frm.InitialDirectory = GlobalVariable.DatabasePath;

                String filter = "";
                filter = "Fabrikam Database (*.dat)|*.dat";
                filter += "|All Files (*.*)|*.*";

                frm.Filter = filter;
                frm.FileName = "New QuaraVik.dat";
                frm.Title = "Create New";

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    String fileName = frm.FileName;
                    // Keeps only the file name, for example "New QuaraVik.dat" from the full
                    // dialog path, for GlobalVariable.CurrentDB below.
                    fileName = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);

                    if (File.Exists(frm.FileName))
                    {
                        if (MessageBox.Show("Database already exists. Do you really want to overwrite?", "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            return;

                        // An existing file is deleted only after the overwrite is confirmed,
                        // before Database.Create builds the new one.
                        File.Delete(frm.FileName);
                    }

                    // The database is created at the full path from the dialog and SwitchDB opens
                    // it there; CurrentDB gets the bare file name until SwitchDB stores the path.
                    databaseMgr = new Database(frm.FileName);
                    databaseMgr.Create(frm.FileName);
                    GlobalVariable.CurrentDB = fileName;
                    this.SwitchDB(frm.FileName, DialogType.Create);
                }
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "New", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // The Database object is used only to create the file. SwitchDB opens its own
                // connection to the new file.
                if (databaseMgr != null)
                    databaseMgr.Dispose();
            }
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog frm = new OpenFileDialog();
                frm.InitialDirectory = GlobalVariable.DatabasePath;
                // CheckFileExists keeps the dialog open until an existing file is chosen, so
                // SwitchDB receives a real path.
                frm.CheckFileExists = true;

                String filter = "";
                filter = "Fabrikam Database (*.dat)|*.dat";
                filter += "|All Files (*.*)|*.*";

                frm.Filter = filter;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    this.SwitchDB(frm.FileName, DialogType.Open);
                }
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog frm = new SaveFileDialog();
                frm.InitialDirectory = GlobalVariable.DatabasePath;

                String filter = "";
                filter = "Fabrikam Database (*.dat)|*.dat";
                filter += "|All Files (*.*)|*.*";

                frm.Filter = filter;
                frm.Title = "Save As";
                // Suggests "Copy of " plus the current name. For example, "Money.dat" becomes
                // "Copy of Money.dat".
                frm.FileName = "Copy of " + GlobalVariable.DatabaseName;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    this.SaveAs(frm.FileName);

                    // In standalone mode the program moves to the new copy. In integrated mode it
                    // stays on the desktop copy of the device database.
                    if (!_IsIntegrated)
                        this.SwitchDB(frm.FileName, DialogType.Save_As);
                }
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Save As", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void mnuOpenFromDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // Only integrated mode downloads. CopyFromDevice shows its own errors, and
                // anything else is ignored here.
                if (_IsIntegrated)
                    this.CopyFromDevice();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                this.UpdateProgress("", 0);
            }
        }

        private void mnuSaveToDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // Without RAPI, that is without ActiveSync, the command does nothing. CopyToDevice
                // reports its own failures.
                if (m_rapi != null)
                    this.CopyToDevice();
            }
            catch (System.Exception)
            {
            }
        }

        private void mnuBatch_Click(object sender, EventArgs e)
        {
            frmBatch frm = new frmBatch();
            // Open children are reloaded only when the batch dialog ends with OK.
            if (frm.ShowDialog(this) == DialogResult.OK)
                this.RefreshChildren();
        }

        private void mnuVerifyDatabase_Click(object sender, EventArgs e)
        {
            // Runs Compact and then Shrink on a Database created with no file argument. A failure
            // in either step is shown and the object is disposed in finally.
            Database databaseMgr = new Database();
            try
            {
                databaseMgr.Compact();
                databaseMgr.Shrink();
                MessageBox.Show("Database has been verified and upto date.", "Verify Database", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Verify Database", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                databaseMgr.Dispose();
            }
        }

        private void mnuRepairDatabase_Click(object sender, EventArgs e)
        {
            Database databaseMgr = new Database();
            try
            {
                // Repair runs only when Verify fails, and the answer to the prompt decides the
                // argument it gets. No is the default, which passes false.
                Boolean verified = databaseMgr.Verify();
                if (!verified)
                {
                    Boolean remove = MessageBox.Show("Database has some data problem. Do you want to remove the corrupted data?", "Repair Database", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                    databaseMgr.Repair(remove);
                    MessageBox.Show("Database has been repaired successfully.", "Repair Database", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
                else
                    MessageBox.Show("Database is upto date.", "Repair Database", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Repair Database", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                databaseMgr.Dispose();
            }
        }

        /// <summary>
        /// Reads the device identity and database location from the device registry. It derives the
        /// desktop copy path, checks the device file and splits its path. In integrated mode a
        /// missing device database becomes a Message. Errors are stored in Message, not thrown.
        /// When CurrentDB is empty, IsDatabaseExists keeps its earlier value, and
        /// InitializeApplication is what resets it.
        /// </summary>
        private void GetDeviceInfo()
        {
            String message = "";
            try
            {
                _DeviceInfo.Message = "";
                // On the first connection Name is still null, so comparing it with "Phone1" sets
                // _DeviceChanged to true.
                String currentDeviceName = _DeviceInfo.Name;
                _DeviceInfo.Name = CEGetRegistryValue(CERegistry.LocalMachine, "Ident", "Name", "");
                _DeviceInfo.Make = CEGetRegistryValue(CERegistry.LocalMachine, "Ident", "OrigName", "");

                _DeviceInfo.DatabaseNameInDesktop = String.Format("{0}.dat", _DeviceInfo.Name);
                _DeviceInfo.DatabaseFullnameInDesktop = String.Format("{0}{1}", GlobalVariable.ApplicationPath, _DeviceInfo.DatabaseNameInDesktop);
                // With no desktop copy for this device, the remembered device database path in
                // GlobalVariable.DeviceDB is cleared.
                if (!File.Exists(_DeviceInfo.DatabaseFullnameInDesktop))
                    GlobalVariable.DeviceDB = "";

                _DeviceInfo.DatabaseFullname = CEGetRegistryValue(CERegistry.CurrentUser, GlobalVariable.RegistrySubKey, "CurrentDB", "");
                // An empty CurrentDB value skips the existence check.
                if (!_DeviceInfo.DatabaseFullname.Equals(""))
                    _DeviceInfo.IsDatabaseExists = m_rapi.DeviceFileExists(_DeviceInfo.DatabaseFullname);

                _DeviceChanged = (currentDeviceName != _DeviceInfo.Name);

                if (_DeviceInfo.IsDatabaseExists)
                {
                    // For example, "\My Documents\Money.dat" gives DatabaseName "Money.dat" and
                    // DatabasePath "\My Documents\".
                    _DeviceInfo.DatabaseName = _DeviceInfo.DatabaseFullname.Substring(_DeviceInfo.DatabaseFullname.LastIndexOf("\\") + 1);
                    _DeviceInfo.DatabasePath = _DeviceInfo.DatabaseFullname.Substring(0, _DeviceInfo.DatabaseFullname.LastIndexOf("\\") + 1);
                }
                else if (_IsIntegrated)
                {                    
                    // This runs only in integrated mode. In standalone mode a missing device
                    // database is not an error.
                    message = String.Format("Please make sure the application {0} is installed in your device [ {1} ]! If you are running this for the first time, please exit and run {0} in your device atleast once!"
                        , GlobalVariable.ApplicationShortName, _DeviceInfo.Name);
                    throw new Exception(message);
                }
            }
            catch (System.Exception er)
            {
                _DeviceInfo.Message = er.Message;
            }
        }

        /// <summary>
        /// Chooses the file to open at start-up: the desktop copy in integrated mode, or
        /// GlobalVariable.CurrentDB in standalone mode. It then calls ReloadApplication(path). It
        /// returns false without loading when integrated mode has a disconnected device or no
        /// desktop copy yet, or when the chosen file is missing.
        /// </summary>
        private Boolean ReloadApplication()
        {
            String databaseName = "";
            _IsIntegrated = GlobalVariable.IsIntegrated; ;

            // A null m_rapi does not match this test, so integrated mode without ActiveSync goes
            // on to the desktop copy check.
            if (_IsIntegrated && (m_rapi != null && !m_rapi.Connected))
            {
                // During start-up the text is kept for Load to show after the splash. Later it is
                // shown at once.
                if (GlobalVariable.ShowSplash)
                    splashError = String.Format("Please connect the device and try again.", databaseName);
                else
                   MessageBox.Show("Please connect the device and try again", "Connect", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                // Falls back to standalone mode and stores that globally, so later reads of
                // IsIntegrated also see standalone.
                _IsIntegrated = false;
                GlobalVariable.IsIntegrated = _IsIntegrated;
                return false;
            }

            if (_IsIntegrated)
            {
                databaseName = _DeviceInfo.DatabaseFullnameInDesktop;

                // With no desktop copy yet, nothing is opened here. In integrated mode the file
                // comes from CopyFromDevice when the device connects.
                if (!File.Exists(databaseName))
                {
                    GlobalVariable.IsIntegrated = _IsIntegrated;
                    return false;
                }
            }
            else
                databaseName = GlobalVariable.CurrentDB;

            if (File.Exists(databaseName))
                return this.ReloadApplication(databaseName);
            else
            {
                // The missing path is put in splashError for Load to show. For example: "Please
                // make sure the data file 'C:\Data\Money.dat' exists."
                splashError = String.Format("Please make sure the data file '{0}' exists.", databaseName);
                return false;
            }
        }

        /// <summary>
        /// Closes all children, then opens and validates the file. When the file is valid it runs
        /// the login and stores the path as DeviceDB or CurrentDB. It then enables the commands,
        /// updates the status bar and opens the start-up window. If IsValid returns false, it skips
        /// the login and the path store but still enables the program and returns true, leaving
        /// _IsAuthenticated false. Exceptions are shown and return false.
        /// </summary>
        private Boolean ReloadApplication(String databaseName)
        {
            Database databaseMgr = null;
            try
            {
                // Cleared before the children close, so DisplayStatus shows "None" until the login
                // below succeeds.
                _IsAuthenticated = false;
                this.CloseAll();
                this.DisplayStatus();

                // A device read error from GetDeviceInfo stops the load in integrated mode, before
                // any file is opened.
                if (_IsIntegrated && _DeviceInfo.Message.Length > 0)
                    return false;

                databaseMgr = new Database(databaseName);

                if (databaseMgr.IsValid(databaseName))
                {
                    // May show the login dialog. A refusal disables the database commands and
                    // returns false, leaving the stored path unchanged.
                    _IsAuthenticated = this.IsAuthenticated(databaseMgr.Connection);
                    if (!_IsAuthenticated)
                    {
                        this.EnableApplication(false);
                        return false;
                    }

                    // The path is stored under the slot for the current mode, so integrated mode
                    // leaves GlobalVariable.CurrentDB as it was.
                    if (_IsIntegrated)
                        GlobalVariable.DeviceDB = databaseName;
                    else
                        GlobalVariable.CurrentDB = databaseName;
                }

                this.EnableApplication(true);
                this.DisplayStatus();
                this.LaunchStartupWindow();
                return true;
            }
            catch (System.Exception er)
            {
                MessageBox.Show(er.Message, "Open Application", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                // The connection is used only for validation and login and is released here,
                // whichever path returns.
                if (databaseMgr != null)
                    databaseMgr.Dispose();
            }
        }

        /// <summary>
        /// First processes due schedules, which may ask about manual ones. It then reads the
        /// "StartUp" account ID from the desktop registry and opens that account's transaction
        /// window, tagged with the ID. Any failure opens the account summary instead: a missing or
        /// non-numeric value, an ID below GlobalVariable.StartingAcctID, or an unknown account.
        /// </summary>
        private void LaunchStartupWindow()
        {
            Int32 progressValue;
            Boolean showedPopup;

            try
            {
                progressValue = WeltaDor.WM.Utility.Common.GetRandomNumber(51, 75, 61);
                UpdateSplashProgress("Checking for schedules...", progressValue);
                
                showedPopup = false;
                // CheckSchedules may stop the splash to show its question, so the question is not
                // hidden behind it.
                this.CheckSchedules(this, ref showedPopup);
            }
            finally
            {
                this.UpdateSplashProgress("Done", 100);
            }

            Account accountMgr = null;
            try
            {
                // The registry default is "0".
                String value = Common.GetRegistryValue(Registry.CurrentUser, GlobalVariable.RegistrySubKey, "StartUp", "0", true);
                Int32 acctID = Convert.ToInt32(value);
                // An ID below GlobalVariable.StartingAcctID, including the default "0" when
                // StartingAcctID is above 0, throws "Startup not defined." and falls back to the
                // account list.
                if (acctID >= GlobalVariable.StartingAcctID)
                {
                    accountMgr = new Account();
                    AccountRecord oldRecord = new AccountRecord();
                    Boolean IsExists = accountMgr.GetRow(ref oldRecord, acctID);
                    if (IsExists)
                    {
                        // The transaction window is tagged with the account ID, so an open window
                        // for the same account is brought forward and no second one is created.
                        if (IsFormLoaded(this, "frmTxnMasterSummary", acctID))
                            return;

                        frmTxnMasterSummary frmChild = new frmTxnMasterSummary();
                        frmChild.Tag = acctID;
                        frmChild.AcctID = acctID;
                        frmChild.AcctName = oldRecord.AcctName;
                        frmChild.AcctGrpID = oldRecord.AcctGrpID;
                        frmChild.MdiParent = this;
                        frmChild.Show();
                    }
                    else
                        throw new Exception("Account not found.");
                }
                else
                    throw new Exception("Startup not defined.");
            }
            catch
            {
                // Every exception in the start-up account path ends here and opens the account
                // summary list.
                mnuAccount_Click(null, null);
            }
            finally
            {
                if (accountMgr != null)
                    accountMgr.Dispose();
            }
        }

        /// <summary>
        /// Returns defValue, with whitespace trimmed from a found value, when the device is
        /// disconnected, the key or value is missing, or any exception occurs. That includes a null
        /// m_rapi, whose NullReferenceException is caught.
        /// </summary>
        private String CEGetRegistryValue(CERegistryKey regSection, String subKeyName, String name, String defValue)
        {
            String result = defValue;
            try
            {
                if (m_rapi.Connected)
                {
                    CERegistryKey subKey = regSection.OpenSubKey(subKeyName, false);       // false, read-only
                    if (subKey != null)
                    {
                        object obj = subKey.GetValue(name);
                        if (obj != null)
                            result = obj.ToString().Trim();
                    }
                    subKey.Close();
                }
            }
            catch (System.Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Writes the value when connected. Errors are ignored and the method returns true on every
        /// path, so callers cannot tell whether the write happened.
        /// </summary>
        private Boolean CESetRegistryValue(CERegistryKey regSection, String subKeyName, String name, String value)
        {
            try
            {
                if (m_rapi.Connected)
                {
                    CERegistryKey subKey = regSection.OpenSubKey(subKeyName, true);       // true, writeable
                    if (subKey != null)
                        subKey.SetValue(name, value);
                    subKey.Close();
                }
            }
            catch (System.Exception)
            {
            }

            return true;
        }

        private void mnuSettings_Click(object sender, EventArgs e)
        {
            frmSettings frm = new frmSettings();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog may have changed the mode, so it is read before StartOver rebuilds
                // the device connection and reloads the database.
                _IsIntegrated = GlobalVariable.IsIntegrated;
                this.StartOver();
            }
        }

        private void mnuPrint_Click(object sender, EventArgs e)
        {
            // Prints the active child when its lowercased Name is one of six known windows. Other
            // windows, or no child at all, do nothing.
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null) return;
            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmaccountsummary":
                    frmAccountSummary frmAccountSummary = (frmAccountSummary)frmChild;
                    frmAccountSummary.Print();
                    break;
                case "frmtxnmastersummary":
                    frmTxnMasterSummary frmTransSummary = (frmTxnMasterSummary)frmChild;
                    frmTransSummary.Print();
                    break;
                case "frmschedtransfersummary":
                    frmSchedTransferSummary frmSchedTransSummary = (frmSchedTransferSummary)frmChild;
                    frmSchedTransSummary.Print();
                    break;
                case "frmpayeelist":
                    frmPayeeList frmPayeeList = (frmPayeeList)frmChild;
                    frmPayeeList.Print();
                    break;
                case "frmtxncategorylist":
                    frmTxnCategoryList frmCategoryList = (frmTxnCategoryList)frmChild;
                    frmCategoryList.Print();
                    break;
                case "frmreports":
                    frmReports frmreports = (frmReports)frmChild;
                    frmreports.Print();
                    break;
            }
        }

        private void mnuImport_Click(object sender, EventArgs e)
        {
            // Only the transaction window imports. Any other active child gets a warning, and no
            // child does nothing.
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null)
                return;

            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmtxnmastersummary":
                    frmTxnMasterSummary frmTransSummary = (frmTxnMasterSummary)frmChild;
                    frmTransSummary.Import();
                    break;
                default:
                    MessageBox.Show("Import is available only for transaction.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    break;
            }
        }

        private void mnuExport_Click(object sender, EventArgs e)
        {
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null)
                return;

            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmtxnmastersummary":
                    frmTxnMasterSummary frmTransSummary = (frmTxnMasterSummary)frmChild;
                    frmTransSummary.Export();
                    break;
                default:
                    MessageBox.Show("Export is available only for transaction.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    break;
            }
        }
        
        /// <summary>
        /// Enables Previous unless the active child is the first in MdiChildren, and Next unless it
        /// is the last counted one. Windows are compared by Name and Tag. For example, with three
        /// children and the first active, Previous is off and Next is on. Any exception, such as a
        /// null ActiveMdiChild, leaves both buttons as they were.
        /// </summary>
        public void ValidateNavigator()
        {
            try
            {
                // With _IsMDIClosing set, the last entry is skipped, so a window that is closing
                // does not count as the last one.
                Int32 openFormsCount = MdiChildren.Length - (_IsMDIClosing ? 1 : 0);

                if (openFormsCount > 0)
                {
                    Form frmFirst = MdiChildren[0];
                    Form frmLast = MdiChildren[openFormsCount - 1];
                    Form frmActive = this.ActiveMdiChild;

                    Int32 idFirst = (frmFirst.Tag == null) ? 0 : (Int32)frmFirst.Tag;
                    Int32 idLast = (frmLast.Tag == null) ? 0 : (Int32)frmLast.Tag;
                    Int32 idActive = (frmActive.Tag == null) ? 0 : (Int32)frmActive.Tag;

                    tbrPrevious.Enabled = (!frmFirst.Name.Equals(frmActive.Name)) || (!idFirst.Equals(idActive));
                    tbrNext.Enabled = (!frmLast.Name.Equals(frmActive.Name)) || (!idLast.Equals(idActive));
                }
                else
                {
                    tbrPrevious.Enabled = false;
                    tbrNext.Enabled = false;
                }
            }
            catch
            {
            }
            finally { _IsMDIClosing = false; }
        }

        /// <summary>
        /// Turns the record, import, export and reconcile commands off, then on again by window
        /// kind. Only the transaction window gets import, export and reconcile. If no child is
        /// active, the method returns after the navigator update and leaves the menus as they were.
        /// </summary>
        private void frmMainMDI_MdiChildActivate(object sender, EventArgs e)
        {
            this.ValidateNavigator();
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null) return;
            this.mnuRecord.Enabled = false;
            this.mnuRecord.Enabled = false;
            this.mnuImport.Enabled = false;
            this.mnuExport.Enabled = false;
            this.tbrImport.Enabled = false;
            this.tbrExport.Enabled = false;
            this.mnuReconcile.Enabled = false;
            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmaccountsummary":                   
                case "frmschedtransfersummary":                    
                case "frmtxncategorylist":                    
                case "frmpayeelist":                    
                case "frmreports":
                    this.mnuRecord.Enabled = true;
                    break;
                case "frmtxnmastersummary":
                    this.mnuRecord.Enabled = true;
                    this.mnuImport.Enabled = true;
                    this.mnuExport.Enabled = true;
                    this.tbrImport.Enabled = true;
                    this.tbrExport.Enabled = true;
                    this.mnuReconcile.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Looks up the default user with the given connection. An empty stored password returns
        /// true with no dialog. Otherwise the login dialog, given the stored name and password,
        /// decides the result: OK means true. Errors are rethrown as a plain Exception carrying the
        /// same message, which ReloadApplication shows.
        /// </summary>
        private Boolean IsAuthenticated(System.Data.SqlServerCe.SqlCeConnection connection)
        {
            Users userMgr = null;

            try
            {
                UserRecord userInfo = new UserRecord();
                userMgr = new Users(connection);

                userMgr.GetRow(ref userInfo, GlobalVariable.DefaultUserName);
                if (!userInfo.Password.Equals(""))
                {
                    frmLogin frmlogin = new frmLogin();
                    frmlogin.IsIntegrated = _IsIntegrated;
                    frmlogin.Username = userInfo.UserName;
                    frmlogin.Password = userInfo.Password;
                    return (frmlogin.ShowDialog() == DialogResult.OK);
                }
            }
            catch (System.Exception er)
            {
                throw new Exception(er.Message);
            }
            finally
            {
                if (userMgr != null)
                    userMgr.Dispose();
            }

            return true;
        }

        private void tbrHome_Click(object sender, EventArgs e)
        {
            // Repeats the start-up routine: the schedule check and the start-up account window.
            // ShowSplash is false after Load, so its progress calls do nothing.
            this.LaunchStartupWindow();
        }

        /// <summary>
        /// Activates the child just before the active one in MdiChildren order. When the first
        /// child is active, the loop finds no earlier one and nothing changes.
        /// </summary>
        private void tbrPrevious_Click(object sender, EventArgs e)
        {
            Form frmSelected = null;
            Int32 openFormsCount = this.MdiChildren.Length;

            try
            {
                for (Int32 i = 0; i < openFormsCount; i++)
                {
                    Form frmChild = MdiChildren[i];
                    if (frmChild.Equals(ActiveMdiChild) && (i - 1 >= 0))
                    {
                        frmSelected = MdiChildren[i - 1];
                        this.ActivateMdiChild(frmSelected);
                        frmSelected.Activate();
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Activates the child after the active one. When the last child is active, the bounds
        /// check stops it.
        /// </summary>
        private void tbrNext_Click(object sender, EventArgs e)
        {
            Form frmSelected = null;
            Int32 openFormsCount = this.MdiChildren.Length;

            try
            {
                for (Int32 i = 0; i < openFormsCount; i++)
                {
                    Form frmChild = MdiChildren[i];
                    if (frmChild.Equals(ActiveMdiChild) && (i + 1 < openFormsCount))
                    {
                        frmSelected = MdiChildren[i + 1];
                        this.ActivateMdiChild(frmSelected);
                        frmSelected.Activate();
                        break;
                    }
                }
            }
            catch { }
        }

        private void tbrSaveToDevice_Click(object sender, EventArgs e)
        {
            // Runs the same path as the menu item, so RAPI must exist for anything to happen.
            this.mnuSaveToDevice_Click(null, null);
        }

        private void frmMainMDI_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends "New", "Edit", "Delete" or "Refresh" to the active child, chosen by lowercased
        /// Name. The operation match is case-sensitive. Unknown windows or operations do nothing,
        /// and the reports window has no "New" case.
        /// </summary>
        private void InvokeChildRecord(String operation)
        {
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null)
                return;

            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmaccountsummary":
                    frmAccountSummary frmAccountSummary = (frmAccountSummary)frmChild;
                    switch (operation)
                    {
                        case "New":
                            frmAccountSummary.Open2Add();
                            break;
                        case "Edit":
                            frmAccountSummary.Open2Edit();
                            break;
                        case "Delete":
                            frmAccountSummary.Delete();
                            break;
                        case "Refresh":
                            frmAccountSummary.LoadRecords();
                            break;
                    }                    
                    break;

                case "frmtxnmastersummary":
                    frmTxnMasterSummary frmTransSummary = (frmTxnMasterSummary)frmChild;
                    switch (operation)
                    {
                        case "New":
                            frmTransSummary.Open2Add();
                            break;
                        case "Edit":
                            frmTransSummary.Open2Edit();
                            break;
                        case "Delete":
                            frmTransSummary.Delete();
                            break;
                        case "Refresh":
                            frmTransSummary.LoadRecords();
                            break;
                    }                    
                    break;

                case "frmschedtransfersummary":
                    frmSchedTransferSummary frmSchedTransSummary = (frmSchedTransferSummary)frmChild;
                    switch (operation)
                    {
                        case "New":
                            frmSchedTransSummary.Open2Add();
                            break;
                        case "Edit":
                            frmSchedTransSummary.Open2Edit();
                            break;
                        case "Delete":
                            frmSchedTransSummary.Delete();
                            break;
                        case "Refresh":
                            frmSchedTransSummary.LoadRecords();
                            break;
                    }
                    break;

                case "frmpayeelist":
                    frmPayeeList frmPayeeList = (frmPayeeList)frmChild;
                    switch (operation)
                    {
                        case "New":
                            frmPayeeList.Open2Add();
                            break;
                        case "Edit":
                            frmPayeeList.Open2Edit();
                            break;
                        case "Delete":
                            frmPayeeList.Delete();
                            break;
                        case "Refresh":
                            frmPayeeList.LoadRecords();
                            break; ;
                    }
                    break;

                case "frmtxncategorylist":
                    frmTxnCategoryList frmCategoryList = (frmTxnCategoryList)frmChild;
                    switch (operation)
                    {
                        case "New":
                            frmCategoryList.Open2Add();
                            break;
                        case "Edit":
                            frmCategoryList.Open2Edit();
                            break;
                        case "Delete":
                            frmCategoryList.Delete();
                            break;
                        case "Refresh":
                            frmCategoryList.LoadRecords();
                            break;
                    }
                    break;

                case "frmreports":
                    frmReports frmreports = (frmReports)frmChild;
                    switch (operation)
                    {                      
                        case "Edit":                            
                            frmreports.Open2Edit();
                            break;
                        case "Delete":                            
                            frmreports.Delete();
                            break;
                        case "Refresh":
                            frmreports.LoadRecords();
                            break;
                    }
                    break;
            }
        }

        private void mnuRecordNew_Click(object sender, EventArgs e)
        {
            this.InvokeChildRecord("New");
        }

        private void mnuRecordEdit_Click(object sender, EventArgs e)
        {
            this.InvokeChildRecord("Edit");
        }

        private void mnuRecordDelete_Click(object sender, EventArgs e)
        {
            this.InvokeChildRecord("Delete");
        }

        private void mnuRecordRefresh_Click(object sender, EventArgs e)
        {
            this.InvokeChildRecord("Refresh");
        }

        private void mnuRepAcctSummary_Click(object sender, EventArgs e)
        {
            // The Tag (1–6) identifies the window for IsFormLoaded. _ReportIndex is one less
            // (0–5). For example, Account Detail is tag 2 with index 1.
            Int32 reportID = 1;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Account Summary";
            frm._ReportIndex = 0;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }

        private void mnuRepAcctDetail_Click(object sender, EventArgs e)
        {
            Int32 reportID = 2;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Account Detail";
            frm._ReportIndex = 1;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }

        private void mnuRepPayeeSummary_Click(object sender, EventArgs e)
        {
            Int32 reportID = 3;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Payee Summary";
            frm._ReportIndex = 2;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }

        private void mnuRepPayeeDetail_Click(object sender, EventArgs e)
        {
            Int32 reportID = 4;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Payee Detail";
            frm._ReportIndex = 3;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }

        private void mnuRepCatSummary_Click(object sender, EventArgs e)
        {
            Int32 reportID = 5;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Category Summary";
            frm._ReportIndex = 4;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }

        private void mnuRepCatDetail_Click(object sender, EventArgs e)
        {
            Int32 reportID = 6;
            if (IsFormLoaded(this, "frmReports", reportID))
                return;

            frmReports frm = new frmReports();
            frm.Text = "Reports - Category Detail";
            frm._ReportIndex = 5;
            frm.Tag = reportID;
            frm.MdiParent = this;
            frm.Show();
        }
        #region "  Batch Processes  "

        /// <summary>
        /// Calls ProcessPendingSchedules(1) and recounts with GetPendingScheduleTransfersCount(1),
        /// repeating until that count is zero. After that, and only while manualAvailable is still
        /// false, it sets the flag from whether GetPendingScheduleTransfersCount(0) is above zero.
        /// The wait cursor is restored and the manager disposed in finally.
        /// </summary>
        private void fncProcessPendingSchedules(ref Boolean manualAvailable)
        {
            Int32 result = 0;
            SchedTransfer schedTransferMgr = null;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                schedTransferMgr = new SchedTransfer();
                do
                {
                    //  automaticOnly has priority  
                    schedTransferMgr.ProcessPendingSchedules(1);                    
                    result = schedTransferMgr.GetPendingScheduleTransfersCount(1);
                } while (result > 0);

                if (!manualAvailable) // return answer only if manual available is not already true 
                {
                    result = schedTransferMgr.GetPendingScheduleTransfersCount(0);
                    manualAvailable = (result > 0 ? true : false);
                }
            }
            catch (System.Exception err)
            {
                // The error goes to CheckSchedules, which shows it.
                throw err;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                if (schedTransferMgr != null)
                    schedTransferMgr.Dispose();
            }
        }

        #endregion
        /// <summary>
        /// Recalculates through Account.RecalculateBalance under a wait cursor. Errors go to
        /// mnuRecalcBalance_Click, which shows them.
        /// </summary>
        private void RecalculateBalance()
        {
            Cursor.Current = Cursors.WaitCursor;

            Account accountMgr = null;
            try
            {
                accountMgr = new Account();
                accountMgr.RecalculateBalance();
            }
            catch (System.Exception err)
            {
                throw err;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                if (accountMgr != null)
                    accountMgr.Dispose();
            }
        }

        private void mnuRecalcBalance_Click(object sender, EventArgs e)
        {
            try
            {
                this.RecalculateBalance();
                MessageBox.Show("Recalculate balance is successful.", "Batch", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                // Common.RefreshAllScreens is called only after the success message, so a failed
                // recalculation leaves the screens as they were.
                Common.RefreshAllScreens(this);
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "Batch", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void mnuProcessSchedules_Click(object sender, EventArgs e)
        {
            try
            {
                Boolean showedPopup = false;
                this.CheckSchedules(this, ref showedPopup);

                // When CheckSchedules has already asked about manual transfers, the success box is
                // skipped so that only one dialog appears.
                if (!showedPopup)
                    MessageBox.Show("Process schedules is successful.", "Batch", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                Common.RefreshAllScreens(this);
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "Batch", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Processes due schedules. An error is shown and leaves result false. When manual
        /// schedules are still due, it stops the splash and asks whether to process them. Yes opens
        /// the schedule window modally with its pending view. showedPopup becomes true whether the
        /// answer is Yes or No, and the method returns whether manual schedules were due.
        /// </summary>
        private Boolean CheckSchedules(Form parentForm, ref Boolean showedPopup)
        {
            Boolean result = false;

            try
            {
                this.fncProcessPendingSchedules(ref result);
            }
            catch (System.Exception er)
            {
                Cursor.Current=Cursors.Default;
                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }

            if (result)
            {
                if (GlobalVariable.ShowSplash)
                    WeltaDor.WM.Forms.Splash.Stop(false);

                // The title carries today's date in the current culture's short date format. Yes
                // is the default button here.
                if (MessageBox.Show("There are some manual scheduled transfers due today! Do you want to process them now?", "Transfers Due " + DateTime.Today.ToString("d"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    frmSchedTransferSummary frm = new frmSchedTransferSummary();
                    frm.MaximizeBox = false;
                    frm.MinimizeBox = false;
                    frm.WindowState = FormWindowState.Normal;
                    frm._ShowPending = true;
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog(this);
                }

                showedPopup = true;
            }
            return result;
        }

        private void mnuReconcile_Click(object sender, EventArgs e)
        {
            // Reconciliation runs only from a transaction window. Other windows get a warning, and
            // no active child does nothing.
            Form frmChild = this.ActiveMdiChild;
            if (frmChild == null) return;

            String frmName = frmChild.Name.ToLower();
            switch (frmName)
            {
                case "frmtxnmastersummary":
                    frmTxnMasterSummary frmTransSummary = (frmTxnMasterSummary)frmChild;
                    frmTransSummary.Reconcile();
                    break;
                default:
                    MessageBox.Show("Reconciliation is available only for transaction.", "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    break;
            }
        }
    }
}
