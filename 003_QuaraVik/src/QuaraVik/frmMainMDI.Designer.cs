namespace QuaraVik
{
    partial class frmMainMDI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainMDI));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFromComputerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenFromDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveToDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecordNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecordEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecordDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRecordRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecalcBalance = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProcessSchedules = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReconcile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuVerifyDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepairDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCalculator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewAccounts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewPayees = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewCategories = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSchedTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepAcctSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepAcctDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepPayeeSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepPayeeDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepCatSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRepCatDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCascade = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuArrangeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpContent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbrHome = new System.Windows.Forms.ToolStripButton();
            this.tbrPrevious = new System.Windows.Forms.ToolStripButton();
            this.tbrNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrViewAccounts = new System.Windows.Forms.ToolStripButton();
            this.tbrViewPayees = new System.Windows.Forms.ToolStripButton();
            this.tbrViewCategories = new System.Windows.Forms.ToolStripButton();
            this.tbrViewSchedules = new System.Windows.Forms.ToolStripButton();
            this.tbrViewReports = new System.Windows.Forms.ToolStripDropDownButton();
            this.tbrRepAcctSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrRepAcctDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrRepPayeeSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrRepPayeeDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrRepCatSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrRepCatDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrImport = new System.Windows.Forms.ToolStripButton();
            this.tbrExport = new System.Windows.Forms.ToolStripButton();
            this.tbrPrint = new System.Windows.Forms.ToolStripButton();
            this.tbrHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrSaveToDevice = new System.Windows.Forms.ToolStripButton();
            this.tbrDeviceInfo = new System.Windows.Forms.ToolStripLabel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.stbMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.stbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.stbDatabaseName = new System.Windows.Forms.ToolStripStatusLabel();
            this.stbPhoneStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuRecord,
            this.mnuView,
            this.mnuTools,
            this.viewMenu,
            this.mnuWindows,
            this.mnuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.mnuWindows;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1028, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNew,
            this.mnuOpen,
            this.mnuOpenFromDevice,
            this.toolStripSeparator3,
            this.mnuSaveAs,
            this.mnuSaveToDevice,
            this.toolStripSeparator11,
            this.mnuImport,
            this.mnuExport,
            this.toolStripSeparator4,
            this.mnuPrint,
            this.toolStripSeparator5,
            this.mnuExit});
            this.mnuFile.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(35, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuNew
            // 
            this.mnuNew.Image = ((System.Drawing.Image)(resources.GetObject("mnuNew.Image")));
            this.mnuNew.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.mnuNew.Size = new System.Drawing.Size(328, 22);
            this.mnuNew.Text = "&New";
            this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
            // 
            // mnuOpen
            // 
            this.mnuOpen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem,
            this.openFromComputerToolStripMenuItem});
            this.mnuOpen.Image = ((System.Drawing.Image)(resources.GetObject("mnuOpen.Image")));
            this.mnuOpen.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnuOpen.Size = new System.Drawing.Size(328, 22);
            this.mnuOpen.Text = "&Open";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // openFromDeviceWindowsMobile50OrLaterToolStripMenuItem
            // 
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem.Name = "openFromDeviceWindowsMobile50OrLaterToolStripMenuItem";
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem.Text = "Open from Device (Windows Mobile 5.0 or later)";
            this.openFromDeviceWindowsMobile50OrLaterToolStripMenuItem.Visible = false;
            // 
            // openFromComputerToolStripMenuItem
            // 
            this.openFromComputerToolStripMenuItem.Name = "openFromComputerToolStripMenuItem";
            this.openFromComputerToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.openFromComputerToolStripMenuItem.Text = "&Open";
            this.openFromComputerToolStripMenuItem.Visible = false;
            this.openFromComputerToolStripMenuItem.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuOpenFromDevice
            // 
            this.mnuOpenFromDevice.Image = ((System.Drawing.Image)(resources.GetObject("mnuOpenFromDevice.Image")));
            this.mnuOpenFromDevice.Name = "mnuOpenFromDevice";
            this.mnuOpenFromDevice.Size = new System.Drawing.Size(328, 22);
            this.mnuOpenFromDevice.Text = "&Open from Device (Windows Mobile 5.0 or later)";
            this.mnuOpenFromDevice.Click += new System.EventHandler(this.mnuOpenFromDevice_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(325, 6);
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.Size = new System.Drawing.Size(328, 22);
            this.mnuSaveAs.Text = "Save &As";
            this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
            // 
            // mnuSaveToDevice
            // 
            this.mnuSaveToDevice.Image = ((System.Drawing.Image)(resources.GetObject("mnuSaveToDevice.Image")));
            this.mnuSaveToDevice.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuSaveToDevice.Name = "mnuSaveToDevice";
            this.mnuSaveToDevice.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuSaveToDevice.Size = new System.Drawing.Size(328, 22);
            this.mnuSaveToDevice.Text = "&Save to Device (Windows Mobile 5.0 or later)";
            this.mnuSaveToDevice.Click += new System.EventHandler(this.mnuSaveToDevice_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(325, 6);
            // 
            // mnuImport
            // 
            this.mnuImport.Name = "mnuImport";
            this.mnuImport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.mnuImport.Size = new System.Drawing.Size(328, 22);
            this.mnuImport.Text = "&Import";
            this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
            // 
            // mnuExport
            // 
            this.mnuExport.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.mnuExport.Size = new System.Drawing.Size(328, 22);
            this.mnuExport.Text = "&Export";
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(325, 6);
            // 
            // mnuPrint
            // 
            this.mnuPrint.Image = ((System.Drawing.Image)(resources.GetObject("mnuPrint.Image")));
            this.mnuPrint.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.mnuPrint.Size = new System.Drawing.Size(328, 22);
            this.mnuPrint.Text = "&Print";
            this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(325, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(328, 22);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuRecord
            // 
            this.mnuRecord.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRecordNew,
            this.mnuRecordEdit,
            this.mnuRecordDelete,
            this.toolStripSeparator7,
            this.mnuRecordRefresh});
            this.mnuRecord.Name = "mnuRecord";
            this.mnuRecord.Size = new System.Drawing.Size(53, 20);
            this.mnuRecord.Text = "&Record";
            this.mnuRecord.Visible = false;
            // 
            // mnuRecordNew
            // 
            this.mnuRecordNew.Image = global::QuaraVik.Properties.Resources.New16;
            this.mnuRecordNew.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuRecordNew.Name = "mnuRecordNew";
            this.mnuRecordNew.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.N)));
            this.mnuRecordNew.Size = new System.Drawing.Size(174, 22);
            this.mnuRecordNew.Text = "&New";
            this.mnuRecordNew.Click += new System.EventHandler(this.mnuRecordNew_Click);
            // 
            // mnuRecordEdit
            // 
            this.mnuRecordEdit.Image = global::QuaraVik.Properties.Resources.Edit16;
            this.mnuRecordEdit.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuRecordEdit.Name = "mnuRecordEdit";
            this.mnuRecordEdit.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.E)));
            this.mnuRecordEdit.Size = new System.Drawing.Size(174, 22);
            this.mnuRecordEdit.Text = "&Edit";
            this.mnuRecordEdit.Click += new System.EventHandler(this.mnuRecordEdit_Click);
            // 
            // mnuRecordDelete
            // 
            this.mnuRecordDelete.Image = global::QuaraVik.Properties.Resources.Delete16;
            this.mnuRecordDelete.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuRecordDelete.Name = "mnuRecordDelete";
            this.mnuRecordDelete.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.D)));
            this.mnuRecordDelete.Size = new System.Drawing.Size(174, 22);
            this.mnuRecordDelete.Text = "&Delete";
            this.mnuRecordDelete.Click += new System.EventHandler(this.mnuRecordDelete_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(171, 6);
            // 
            // mnuRecordRefresh
            // 
            this.mnuRecordRefresh.Image = global::QuaraVik.Properties.Resources.Refresh16;
            this.mnuRecordRefresh.Name = "mnuRecordRefresh";
            this.mnuRecordRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuRecordRefresh.Size = new System.Drawing.Size(174, 22);
            this.mnuRecordRefresh.Text = "&Refresh";
            this.mnuRecordRefresh.Click += new System.EventHandler(this.mnuRecordRefresh_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRecalcBalance,
            this.mnuProcessSchedules,
            this.mnuReconcile,
            this.toolStripSeparator15,
            this.mnuVerifyDatabase,
            this.mnuRepairDatabase,
            this.mnuSetPassword,
            this.toolStripSeparator12,
            this.mnuCalculator,
            this.toolStripSeparator10,
            this.mnuSettings});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(44, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuRecalcBalance
            // 
            this.mnuRecalcBalance.Name = "mnuRecalcBalance";
            this.mnuRecalcBalance.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.mnuRecalcBalance.Size = new System.Drawing.Size(188, 22);
            this.mnuRecalcBalance.Text = "Recalculate &Balance";
            this.mnuRecalcBalance.Click += new System.EventHandler(this.mnuRecalcBalance_Click);
            // 
            // mnuProcessSchedules
            // 
            this.mnuProcessSchedules.Name = "mnuProcessSchedules";
            this.mnuProcessSchedules.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.mnuProcessSchedules.Size = new System.Drawing.Size(188, 22);
            this.mnuProcessSchedules.Text = "Process S&chedules";
            this.mnuProcessSchedules.Click += new System.EventHandler(this.mnuProcessSchedules_Click);
            // 
            // mnuReconcile
            // 
            this.mnuReconcile.Name = "mnuReconcile";
            this.mnuReconcile.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.mnuReconcile.Size = new System.Drawing.Size(188, 22);
            this.mnuReconcile.Text = "Reco&ncile";
            this.mnuReconcile.Click += new System.EventHandler(this.mnuReconcile_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(185, 6);
            // 
            // mnuVerifyDatabase
            // 
            this.mnuVerifyDatabase.Name = "mnuVerifyDatabase";
            this.mnuVerifyDatabase.Size = new System.Drawing.Size(188, 22);
            this.mnuVerifyDatabase.Text = "&Verify Database...";
            this.mnuVerifyDatabase.Click += new System.EventHandler(this.mnuVerifyDatabase_Click);
            // 
            // mnuRepairDatabase
            // 
            this.mnuRepairDatabase.Name = "mnuRepairDatabase";
            this.mnuRepairDatabase.Size = new System.Drawing.Size(188, 22);
            this.mnuRepairDatabase.Text = "&Repair Database...";
            this.mnuRepairDatabase.Click += new System.EventHandler(this.mnuRepairDatabase_Click);
            // 
            // mnuSetPassword
            // 
            this.mnuSetPassword.Name = "mnuSetPassword";
            this.mnuSetPassword.Size = new System.Drawing.Size(188, 22);
            this.mnuSetPassword.Text = "Set &Password";
            this.mnuSetPassword.Click += new System.EventHandler(this.mnuSetPassword_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(185, 6);
            // 
            // mnuCalculator
            // 
            this.mnuCalculator.Name = "mnuCalculator";
            this.mnuCalculator.Size = new System.Drawing.Size(188, 22);
            this.mnuCalculator.Text = "Ca&lculator";
            this.mnuCalculator.Click += new System.EventHandler(this.mnuCalculator_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(185, 6);
            // 
            // mnuSettings
            // 
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(188, 22);
            this.mnuSettings.Text = "&Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewAccounts,
            this.mnuViewPayees,
            this.mnuViewCategories,
            this.toolStripSeparator13,
            this.mnuSchedTransfer,
            this.toolStripSeparator16,
            this.mnuReports});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(41, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuViewAccounts
            // 
            this.mnuViewAccounts.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewAccounts.Image")));
            this.mnuViewAccounts.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuViewAccounts.Name = "mnuViewAccounts";
            this.mnuViewAccounts.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.mnuViewAccounts.Size = new System.Drawing.Size(191, 22);
            this.mnuViewAccounts.Text = "&Accounts";
            this.mnuViewAccounts.Click += new System.EventHandler(this.mnuAccount_Click);
            // 
            // mnuViewPayees
            // 
            this.mnuViewPayees.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewPayees.Image")));
            this.mnuViewPayees.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuViewPayees.Name = "mnuViewPayees";
            this.mnuViewPayees.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.mnuViewPayees.Size = new System.Drawing.Size(191, 22);
            this.mnuViewPayees.Text = "&Payees";
            this.mnuViewPayees.Click += new System.EventHandler(this.mnuPayee_Click);
            // 
            // mnuViewCategories
            // 
            this.mnuViewCategories.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewCategories.Image")));
            this.mnuViewCategories.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuViewCategories.Name = "mnuViewCategories";
            this.mnuViewCategories.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.mnuViewCategories.Size = new System.Drawing.Size(191, 22);
            this.mnuViewCategories.Text = "&Categories";
            this.mnuViewCategories.Click += new System.EventHandler(this.mnuTxnCategory_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(188, 6);
            // 
            // mnuSchedTransfer
            // 
            this.mnuSchedTransfer.Image = ((System.Drawing.Image)(resources.GetObject("mnuSchedTransfer.Image")));
            this.mnuSchedTransfer.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuSchedTransfer.Name = "mnuSchedTransfer";
            this.mnuSchedTransfer.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.mnuSchedTransfer.Size = new System.Drawing.Size(191, 22);
            this.mnuSchedTransfer.Text = "&Scheduled Transfers";
            this.mnuSchedTransfer.Click += new System.EventHandler(this.mnuSchedTransfer_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(188, 6);
            // 
            // mnuReports
            // 
            this.mnuReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRepAcctSummary,
            this.mnuRepAcctDetail,
            this.mnuRepPayeeSummary,
            this.mnuRepPayeeDetail,
            this.mnuRepCatSummary,
            this.mnuRepCatDetail});
            this.mnuReports.Image = ((System.Drawing.Image)(resources.GetObject("mnuReports.Image")));
            this.mnuReports.Name = "mnuReports";
            this.mnuReports.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.mnuReports.Size = new System.Drawing.Size(191, 22);
            this.mnuReports.Text = "&Reports";
            // 
            // mnuRepAcctSummary
            // 
            this.mnuRepAcctSummary.Name = "mnuRepAcctSummary";
            this.mnuRepAcctSummary.ShortcutKeyDisplayString = "";
            this.mnuRepAcctSummary.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1)));
            this.mnuRepAcctSummary.Size = new System.Drawing.Size(204, 22);
            this.mnuRepAcctSummary.Text = "Account Summary";
            this.mnuRepAcctSummary.Click += new System.EventHandler(this.mnuRepAcctSummary_Click);
            // 
            // mnuRepAcctDetail
            // 
            this.mnuRepAcctDetail.Name = "mnuRepAcctDetail";
            this.mnuRepAcctDetail.ShortcutKeyDisplayString = "";
            this.mnuRepAcctDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2)));
            this.mnuRepAcctDetail.Size = new System.Drawing.Size(204, 22);
            this.mnuRepAcctDetail.Text = "Account Detail";
            this.mnuRepAcctDetail.Click += new System.EventHandler(this.mnuRepAcctDetail_Click);
            // 
            // mnuRepPayeeSummary
            // 
            this.mnuRepPayeeSummary.Name = "mnuRepPayeeSummary";
            this.mnuRepPayeeSummary.ShortcutKeyDisplayString = "";
            this.mnuRepPayeeSummary.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3)));
            this.mnuRepPayeeSummary.Size = new System.Drawing.Size(204, 22);
            this.mnuRepPayeeSummary.Text = "Payee Summary";
            this.mnuRepPayeeSummary.Click += new System.EventHandler(this.mnuRepPayeeSummary_Click);
            // 
            // mnuRepPayeeDetail
            // 
            this.mnuRepPayeeDetail.Name = "mnuRepPayeeDetail";
            this.mnuRepPayeeDetail.ShortcutKeyDisplayString = "";
            this.mnuRepPayeeDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D4)));
            this.mnuRepPayeeDetail.Size = new System.Drawing.Size(204, 22);
            this.mnuRepPayeeDetail.Text = "Payee Detail";
            this.mnuRepPayeeDetail.Click += new System.EventHandler(this.mnuRepPayeeDetail_Click);
            // 
            // mnuRepCatSummary
            // 
            this.mnuRepCatSummary.Name = "mnuRepCatSummary";
            this.mnuRepCatSummary.ShortcutKeyDisplayString = "";
            this.mnuRepCatSummary.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D5)));
            this.mnuRepCatSummary.Size = new System.Drawing.Size(204, 22);
            this.mnuRepCatSummary.Text = "Category Summary";
            this.mnuRepCatSummary.Click += new System.EventHandler(this.mnuRepCatSummary_Click);
            // 
            // mnuRepCatDetail
            // 
            this.mnuRepCatDetail.Name = "mnuRepCatDetail";
            this.mnuRepCatDetail.ShortcutKeyDisplayString = "";
            this.mnuRepCatDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D6)));
            this.mnuRepCatDetail.Size = new System.Drawing.Size(204, 22);
            this.mnuRepCatDetail.Text = "Category Detail";
            this.mnuRepCatDetail.Click += new System.EventHandler(this.mnuRepCatDetail_Click);
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarToolStripMenuItem,
            this.statusBarToolStripMenuItem});
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(41, 20);
            this.viewMenu.Text = "&View";
            this.viewMenu.Visible = false;
            // 
            // toolBarToolStripMenuItem
            // 
            this.toolBarToolStripMenuItem.Checked = true;
            this.toolBarToolStripMenuItem.CheckOnClick = true;
            this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
            this.toolBarToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.toolBarToolStripMenuItem.Text = "&Toolbar";
            this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.ToolBarToolStripMenuItem_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckOnClick = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.statusBarToolStripMenuItem.Text = "&Status Bar";
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // mnuWindows
            // 
            this.mnuWindows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCascade,
            this.mnuVertical,
            this.mnuHorizontal,
            this.mnuCloseAll,
            this.mnuArrangeIcons});
            this.mnuWindows.Name = "mnuWindows";
            this.mnuWindows.Size = new System.Drawing.Size(62, 20);
            this.mnuWindows.Text = "&Windows";
            // 
            // mnuCascade
            // 
            this.mnuCascade.Name = "mnuCascade";
            this.mnuCascade.Size = new System.Drawing.Size(142, 22);
            this.mnuCascade.Text = "&Cascade";
            this.mnuCascade.Click += new System.EventHandler(this.CascadeToolStripMenuItem_Click);
            // 
            // mnuVertical
            // 
            this.mnuVertical.Name = "mnuVertical";
            this.mnuVertical.Size = new System.Drawing.Size(142, 22);
            this.mnuVertical.Text = "Tile &Vertical";
            this.mnuVertical.Click += new System.EventHandler(this.TileVerticalToolStripMenuItem_Click);
            // 
            // mnuHorizontal
            // 
            this.mnuHorizontal.Name = "mnuHorizontal";
            this.mnuHorizontal.Size = new System.Drawing.Size(142, 22);
            this.mnuHorizontal.Text = "Tile &Horizontal";
            this.mnuHorizontal.Click += new System.EventHandler(this.TileHorizontalToolStripMenuItem_Click);
            // 
            // mnuCloseAll
            // 
            this.mnuCloseAll.Name = "mnuCloseAll";
            this.mnuCloseAll.Size = new System.Drawing.Size(142, 22);
            this.mnuCloseAll.Text = "C&lose All";
            this.mnuCloseAll.Click += new System.EventHandler(this.CloseAllToolStripMenuItem_Click);
            // 
            // mnuArrangeIcons
            // 
            this.mnuArrangeIcons.Name = "mnuArrangeIcons";
            this.mnuArrangeIcons.Size = new System.Drawing.Size(142, 22);
            this.mnuArrangeIcons.Text = "&Arrange Icons";
            this.mnuArrangeIcons.Click += new System.EventHandler(this.ArrangeIconsToolStripMenuItem_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpContent,
            this.toolStripSeparator8,
            this.aboutToolStripMenuItem});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(40, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpContent
            // 
            this.mnuHelpContent.Image = ((System.Drawing.Image)(resources.GetObject("mnuHelpContent.Image")));
            this.mnuHelpContent.Name = "mnuHelpContent";
            this.mnuHelpContent.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.mnuHelpContent.Size = new System.Drawing.Size(162, 22);
            this.mnuHelpContent.Text = "&Contents";
            this.mnuHelpContent.Click += new System.EventHandler(this.mnuHelpContent_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(159, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.aboutToolStripMenuItem.Text = "&About ...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutClick);
            // 
            // mnuPrintSetup
            // 
            this.mnuPrintSetup.Name = "mnuPrintSetup";
            this.mnuPrintSetup.Size = new System.Drawing.Size(231, 22);
            this.mnuPrintSetup.Text = "Print Setup";
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrHome,
            this.tbrPrevious,
            this.tbrNext,
            this.toolStripSeparator17,
            this.tbrViewAccounts,
            this.tbrViewPayees,
            this.tbrViewCategories,
            this.tbrViewSchedules,
            this.tbrViewReports,
            this.toolStripSeparator2,
            this.tbrImport,
            this.tbrExport,
            this.tbrPrint,
            this.tbrHelp,
            this.toolStripSeparator9,
            this.tbrSaveToDevice,
            this.tbrDeviceInfo});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStrip.Size = new System.Drawing.Size(1028, 63);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            // 
            // tbrHome
            // 
            this.tbrHome.AutoSize = false;
            this.tbrHome.Image = ((System.Drawing.Image)(resources.GetObject("tbrHome.Image")));
            this.tbrHome.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrHome.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrHome.Name = "tbrHome";
            this.tbrHome.Size = new System.Drawing.Size(70, 60);
            this.tbrHome.Text = "Home";
            this.tbrHome.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrHome.Click += new System.EventHandler(this.tbrHome_Click);
            // 
            // tbrPrevious
            // 
            this.tbrPrevious.AutoSize = false;
            this.tbrPrevious.Image = ((System.Drawing.Image)(resources.GetObject("tbrPrevious.Image")));
            this.tbrPrevious.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrPrevious.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrPrevious.Name = "tbrPrevious";
            this.tbrPrevious.Size = new System.Drawing.Size(70, 60);
            this.tbrPrevious.Text = "Previous";
            this.tbrPrevious.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrPrevious.Click += new System.EventHandler(this.tbrPrevious_Click);
            // 
            // tbrNext
            // 
            this.tbrNext.AutoSize = false;
            this.tbrNext.Image = ((System.Drawing.Image)(resources.GetObject("tbrNext.Image")));
            this.tbrNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrNext.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrNext.Name = "tbrNext";
            this.tbrNext.Size = new System.Drawing.Size(70, 60);
            this.tbrNext.Text = "Next";
            this.tbrNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrNext.Click += new System.EventHandler(this.tbrNext_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(6, 63);
            // 
            // tbrViewAccounts
            // 
            this.tbrViewAccounts.AutoSize = false;
            this.tbrViewAccounts.Image = ((System.Drawing.Image)(resources.GetObject("tbrViewAccounts.Image")));
            this.tbrViewAccounts.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrViewAccounts.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrViewAccounts.Name = "tbrViewAccounts";
            this.tbrViewAccounts.Size = new System.Drawing.Size(70, 60);
            this.tbrViewAccounts.Text = "Accounts";
            this.tbrViewAccounts.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrViewAccounts.Click += new System.EventHandler(this.mnuAccount_Click);
            // 
            // tbrViewPayees
            // 
            this.tbrViewPayees.AutoSize = false;
            this.tbrViewPayees.Image = ((System.Drawing.Image)(resources.GetObject("tbrViewPayees.Image")));
            this.tbrViewPayees.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrViewPayees.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrViewPayees.Name = "tbrViewPayees";
            this.tbrViewPayees.Size = new System.Drawing.Size(70, 60);
            this.tbrViewPayees.Text = "Payees";
            this.tbrViewPayees.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrViewPayees.Click += new System.EventHandler(this.mnuPayee_Click);
            // 
            // tbrViewCategories
            // 
            this.tbrViewCategories.AutoSize = false;
            this.tbrViewCategories.Image = ((System.Drawing.Image)(resources.GetObject("tbrViewCategories.Image")));
            this.tbrViewCategories.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrViewCategories.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrViewCategories.Name = "tbrViewCategories";
            this.tbrViewCategories.Size = new System.Drawing.Size(70, 60);
            this.tbrViewCategories.Text = "Categories";
            this.tbrViewCategories.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrViewCategories.Click += new System.EventHandler(this.mnuTxnCategory_Click);
            // 
            // tbrViewSchedules
            // 
            this.tbrViewSchedules.AutoSize = false;
            this.tbrViewSchedules.Image = ((System.Drawing.Image)(resources.GetObject("tbrViewSchedules.Image")));
            this.tbrViewSchedules.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrViewSchedules.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrViewSchedules.Name = "tbrViewSchedules";
            this.tbrViewSchedules.Size = new System.Drawing.Size(70, 60);
            this.tbrViewSchedules.Text = "Schedules";
            this.tbrViewSchedules.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrViewSchedules.Click += new System.EventHandler(this.mnuSchedTransfer_Click);
            // 
            // tbrViewReports
            // 
            this.tbrViewReports.AutoSize = false;
            this.tbrViewReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrRepAcctSummary,
            this.tbrRepAcctDetail,
            this.tbrRepPayeeSummary,
            this.tbrRepPayeeDetail,
            this.tbrRepCatSummary,
            this.tbrRepCatDetail});
            this.tbrViewReports.Image = ((System.Drawing.Image)(resources.GetObject("tbrViewReports.Image")));
            this.tbrViewReports.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrViewReports.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrViewReports.Name = "tbrViewReports";
            this.tbrViewReports.Size = new System.Drawing.Size(70, 60);
            this.tbrViewReports.Text = "Reports";
            this.tbrViewReports.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tbrRepAcctSummary
            // 
            this.tbrRepAcctSummary.Name = "tbrRepAcctSummary";
            this.tbrRepAcctSummary.Size = new System.Drawing.Size(166, 22);
            this.tbrRepAcctSummary.Text = "Account Summary";
            this.tbrRepAcctSummary.Click += new System.EventHandler(this.mnuRepAcctSummary_Click);
            // 
            // tbrRepAcctDetail
            // 
            this.tbrRepAcctDetail.Name = "tbrRepAcctDetail";
            this.tbrRepAcctDetail.Size = new System.Drawing.Size(166, 22);
            this.tbrRepAcctDetail.Text = "Account Detail";
            this.tbrRepAcctDetail.Click += new System.EventHandler(this.mnuRepAcctDetail_Click);
            // 
            // tbrRepPayeeSummary
            // 
            this.tbrRepPayeeSummary.Name = "tbrRepPayeeSummary";
            this.tbrRepPayeeSummary.Size = new System.Drawing.Size(166, 22);
            this.tbrRepPayeeSummary.Text = "Payee Summary";
            this.tbrRepPayeeSummary.Click += new System.EventHandler(this.mnuRepPayeeSummary_Click);
            // 
            // tbrRepPayeeDetail
            // 
            this.tbrRepPayeeDetail.Name = "tbrRepPayeeDetail";
            this.tbrRepPayeeDetail.Size = new System.Drawing.Size(166, 22);
            this.tbrRepPayeeDetail.Text = "Payee Detail";
            this.tbrRepPayeeDetail.Click += new System.EventHandler(this.mnuRepPayeeDetail_Click);
            // 
            // tbrRepCatSummary
            // 
            this.tbrRepCatSummary.Name = "tbrRepCatSummary";
            this.tbrRepCatSummary.Size = new System.Drawing.Size(166, 22);
            this.tbrRepCatSummary.Text = "Category Summary";
            this.tbrRepCatSummary.Click += new System.EventHandler(this.mnuRepCatSummary_Click);
            // 
            // tbrRepCatDetail
            // 
            this.tbrRepCatDetail.Name = "tbrRepCatDetail";
            this.tbrRepCatDetail.Size = new System.Drawing.Size(166, 22);
            this.tbrRepCatDetail.Text = "Category Detail";
            this.tbrRepCatDetail.Click += new System.EventHandler(this.mnuRepCatDetail_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 63);
            // 
            // tbrImport
            // 
            this.tbrImport.AutoSize = false;
            this.tbrImport.Image = ((System.Drawing.Image)(resources.GetObject("tbrImport.Image")));
            this.tbrImport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrImport.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrImport.Name = "tbrImport";
            this.tbrImport.Size = new System.Drawing.Size(70, 60);
            this.tbrImport.Text = "Import";
            this.tbrImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrImport.Click += new System.EventHandler(this.mnuImport_Click);
            // 
            // tbrExport
            // 
            this.tbrExport.AutoSize = false;
            this.tbrExport.Image = ((System.Drawing.Image)(resources.GetObject("tbrExport.Image")));
            this.tbrExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrExport.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrExport.Name = "tbrExport";
            this.tbrExport.Size = new System.Drawing.Size(70, 60);
            this.tbrExport.Text = "Export";
            this.tbrExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // tbrPrint
            // 
            this.tbrPrint.AutoSize = false;
            this.tbrPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbrPrint.Image")));
            this.tbrPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrPrint.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrPrint.Name = "tbrPrint";
            this.tbrPrint.Size = new System.Drawing.Size(70, 60);
            this.tbrPrint.Text = "Print";
            this.tbrPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrPrint.Click += new System.EventHandler(this.mnuPrint_Click);
            // 
            // tbrHelp
            // 
            this.tbrHelp.AutoSize = false;
            this.tbrHelp.Image = ((System.Drawing.Image)(resources.GetObject("tbrHelp.Image")));
            this.tbrHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrHelp.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrHelp.Name = "tbrHelp";
            this.tbrHelp.Size = new System.Drawing.Size(70, 60);
            this.tbrHelp.Text = "Help";
            this.tbrHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrHelp.Click += new System.EventHandler(this.mnuHelpContent_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 63);
            // 
            // tbrSaveToDevice
            // 
            this.tbrSaveToDevice.AutoSize = false;
            this.tbrSaveToDevice.Image = ((System.Drawing.Image)(resources.GetObject("tbrSaveToDevice.Image")));
            this.tbrSaveToDevice.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrSaveToDevice.ImageTransparentColor = System.Drawing.Color.Black;
            this.tbrSaveToDevice.Name = "tbrSaveToDevice";
            this.tbrSaveToDevice.Size = new System.Drawing.Size(70, 60);
            this.tbrSaveToDevice.Text = "To Device";
            this.tbrSaveToDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbrSaveToDevice.ToolTipText = "Save to device";
            this.tbrSaveToDevice.Click += new System.EventHandler(this.tbrSaveToDevice_Click);
            // 
            // tbrDeviceInfo
            // 
            this.tbrDeviceInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbrDeviceInfo.ForeColor = System.Drawing.Color.RoyalBlue;
            this.tbrDeviceInfo.Name = "tbrDeviceInfo";
            this.tbrDeviceInfo.Size = new System.Drawing.Size(62, 60);
            this.tbrDeviceInfo.Text = "Device Info";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stbMessage,
            this.stbProgress,
            this.stbDatabaseName,
            this.stbPhoneStatus,
            this.mnuSave});
            this.statusStrip.Location = new System.Drawing.Point(0, 509);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(1028, 25);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // stbMessage
            // 
            this.stbMessage.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stbMessage.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stbMessage.Name = "stbMessage";
            this.stbMessage.Size = new System.Drawing.Size(604, 20);
            this.stbMessage.Spring = true;
            this.stbMessage.Text = "Message";
            this.stbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stbProgress
            // 
            this.stbProgress.Name = "stbProgress";
            this.stbProgress.Size = new System.Drawing.Size(200, 19);
            // 
            // stbDatabaseName
            // 
            this.stbDatabaseName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stbDatabaseName.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stbDatabaseName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stbDatabaseName.Name = "stbDatabaseName";
            this.stbDatabaseName.Size = new System.Drawing.Size(87, 20);
            this.stbDatabaseName.Text = "Database Name";
            this.stbDatabaseName.ToolTipText = "Current Database";
            // 
            // stbPhoneStatus
            // 
            this.stbPhoneStatus.AutoSize = false;
            this.stbPhoneStatus.AutoToolTip = true;
            this.stbPhoneStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stbPhoneStatus.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stbPhoneStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stbPhoneStatus.Image = ((System.Drawing.Image)(resources.GetObject("stbPhoneStatus.Image")));
            this.stbPhoneStatus.Name = "stbPhoneStatus";
            this.stbPhoneStatus.Size = new System.Drawing.Size(120, 20);
            this.stbPhoneStatus.Text = "Phone Status";
            // 
            // mnuSave
            // 
            this.mnuSave.Image = ((System.Drawing.Image)(resources.GetObject("mnuSave.Image")));
            this.mnuSave.ImageTransparentColor = System.Drawing.Color.Black;
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuSave.Size = new System.Drawing.Size(59, 25);
            this.mnuSave.Text = "&Save";
            this.mnuSave.Visible = false;
            // 
            // frmMainMDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 534);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "frmMainMDI";
            this.Text = "QuaraVik - Personal Finance";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainMDI_FormClosed);
            this.Activated += new System.EventHandler(this.frmMainMDI_Activated);
            this.MdiChildActivate += new System.EventHandler(this.frmMainMDI_MdiChildActivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainMDI_FormClosing);
            this.Load += new System.EventHandler(this.frmMainMDI_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuPrintSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripStatusLabel stbMessage;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuHorizontal;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveToDevice;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem viewMenu;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuCalculator;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuWindows;
        private System.Windows.Forms.ToolStripMenuItem mnuCascade;
        private System.Windows.Forms.ToolStripMenuItem mnuVertical;
        private System.Windows.Forms.ToolStripMenuItem mnuCloseAll;
        private System.Windows.Forms.ToolStripMenuItem mnuArrangeIcons;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpContent;
        private System.Windows.Forms.ToolStripButton tbrPrint;
        private System.Windows.Forms.ToolStripButton tbrHelp;
        private System.Windows.Forms.ToolTip ToolTip;
        private System.Windows.Forms.ToolStripProgressBar stbProgress;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripStatusLabel stbPhoneStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem mnuVerifyDatabase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewAccounts;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPayees;
        private System.Windows.Forms.ToolStripMenuItem mnuViewCategories;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem mnuSchedTransfer;
        private System.Windows.Forms.ToolStripMenuItem mnuSetPassword;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuProcessSchedules;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem mnuReports;
        private System.Windows.Forms.ToolStripMenuItem mnuRepairDatabase;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenFromDevice;
        private System.Windows.Forms.ToolStripMenuItem openFromComputerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFromDeviceWindowsMobile50OrLaterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem mnuImport;
        private System.Windows.Forms.ToolStripMenuItem mnuExport;
        private System.Windows.Forms.ToolStripButton tbrHome;
        private System.Windows.Forms.ToolStripButton tbrViewAccounts;
        private System.Windows.Forms.ToolStripButton tbrViewPayees;
        private System.Windows.Forms.ToolStripButton tbrViewCategories;
        private System.Windows.Forms.ToolStripButton tbrViewSchedules;
        private System.Windows.Forms.ToolStripButton tbrPrevious;
        private System.Windows.Forms.ToolStripButton tbrNext;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripButton tbrImport;
        private System.Windows.Forms.ToolStripButton tbrExport;
        private System.Windows.Forms.ToolStripLabel tbrDeviceInfo;
        private System.Windows.Forms.ToolStripStatusLabel stbDatabaseName;
        private System.Windows.Forms.ToolStripButton tbrSaveToDevice;
        private System.Windows.Forms.ToolStripMenuItem mnuRecord;
        private System.Windows.Forms.ToolStripMenuItem mnuRecordNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mnuRecordRefresh;
        internal System.Windows.Forms.ToolStripMenuItem mnuRecordEdit;
        internal System.Windows.Forms.ToolStripMenuItem mnuRecordDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuRepAcctSummary;
        private System.Windows.Forms.ToolStripMenuItem mnuRepAcctDetail;
        private System.Windows.Forms.ToolStripMenuItem mnuRepPayeeSummary;
        private System.Windows.Forms.ToolStripMenuItem mnuRepPayeeDetail;
        private System.Windows.Forms.ToolStripMenuItem mnuRepCatSummary;
        private System.Windows.Forms.ToolStripMenuItem mnuRepCatDetail;
        private System.Windows.Forms.ToolStripMenuItem mnuRecalcBalance;
        private System.Windows.Forms.ToolStripDropDownButton tbrViewReports;
        private System.Windows.Forms.ToolStripMenuItem tbrRepAcctSummary;
        private System.Windows.Forms.ToolStripMenuItem tbrRepAcctDetail;
        private System.Windows.Forms.ToolStripMenuItem tbrRepPayeeSummary;
        private System.Windows.Forms.ToolStripMenuItem tbrRepPayeeDetail;
        private System.Windows.Forms.ToolStripMenuItem tbrRepCatSummary;
        private System.Windows.Forms.ToolStripMenuItem tbrRepCatDetail;
        private System.Windows.Forms.ToolStripMenuItem mnuReconcile;
    }
}
