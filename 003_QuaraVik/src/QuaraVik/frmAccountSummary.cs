/*
 * Builds a read-only grid of accounts from the Account data layer. Rows come sorted by group and
 * then by name, with a "Total:" row after each group and grand totals in the labels above.
 * LoadRecords rebuilds the whole grid on load, on refresh, and after a delete. Each rebuild
 * re-selects the row held in _CurrentRow, or the row of _AcctID, and then reapplies the checkbox
 * choices that show subtotals and balance columns. Toolbar buttons, the popup menu, double-click
 * and keys all lead to the same add, edit, delete and open-register methods. Add, edit and
 * open-register treat this.Parent.Parent as the MDI container form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using QuaraVik.DataMgr;
using System.Text;

namespace QuaraVik
{
    /// <summary>
    /// Open2Add, Open2Edit and OpenTxn cast this.Parent.Parent to Form. For an MDI child, Parent is
    /// the MdiClient, so the form expects to be shown inside an MDI container.
    /// </summary>
    public class frmAccountSummary : Form
    {
        #region Windows Form Designer generated code
        // Columns displayed in the datagrid
        private enum gridMapping
        {
            /// <summary>
            /// Each value is the index of a grid column, so the order here must match the
            /// Columns.Add order in InitializeDataGrid. That method adds fifteen columns, AcctID
            /// through AllowSort, and adds none for Spacer.
            /// </summary>
            AcctID = 0,
            AcctGrpID,
            AcctGrpName,
            AcctNbr,
            AcctName,
            BankName,
            OpeningBal,    // Opening balance
            ClearedBal,
            CurrentBal,
            CcyCode,
            Phone,
            Notes,
            IncludeInTotal,
            Icon,
            AllowSort,
            Spacer
        }

        /// <summary>
        /// Index of the row to re-select after LoadRecords rebuilds the grid. Add and edit reset it
        /// to 0, and Delete steps it back by one.
        /// </summary>
        private int _CurrentRow = 0;
        /// <summary>
        /// Account ID whose row LoadRecords selects. It is set from the detail dialog after a
        /// successful add or edit.
        /// </summary>
        private int _AcctID = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.GroupBox grpSummary;
        private System.Windows.Forms.Label lblBalTotalText;
        private System.Windows.Forms.Label lblCurrentTot;
        private System.Windows.Forms.Label lblCrTotalText;
        private System.Windows.Forms.Label lblClearedTot;
        private System.Windows.Forms.Label lblDrTotalText;
        private System.Windows.Forms.Label lblOpeningTot;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkShowSubtotals;
        private System.Windows.Forms.CheckBox chkShowClearedBal;
        private System.Windows.Forms.ToolStripButton tbrNew;
        private System.Windows.Forms.ToolStripButton tbrEdit;
        private System.Windows.Forms.ToolStripButton tbrDelete;
        private System.Windows.Forms.ToolStripButton tbrRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbrPrint;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.CheckBox chkShowOpenBal;

        public frmAccountSummary()
			: base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The device screens open the list owned by the screen they come from.
        /// </summary>
        public frmAccountSummary(Form parentForm)
            : this()
        {
            // Makes the passed form the owner of this one.
            this.Owner = parentForm;
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only and single-select and does not allow user-added rows. Because of
        /// that, Rows.Count counts only account and subtotal rows, which EnableControls relies on.
        /// The Print button and its separator start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAccountSummary));
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.grpSummary = new System.Windows.Forms.GroupBox();
            this.lblBalTotalText = new System.Windows.Forms.Label();
            this.lblCurrentTot = new System.Windows.Forms.Label();
            this.lblCrTotalText = new System.Windows.Forms.Label();
            this.lblClearedTot = new System.Windows.Forms.Label();
            this.lblDrTotalText = new System.Windows.Forms.Label();
            this.lblOpeningTot = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkShowClearedBal = new System.Windows.Forms.CheckBox();
            this.chkShowSubtotals = new System.Windows.Forms.CheckBox();
            this.tbrNew = new System.Windows.Forms.ToolStripButton();
            this.tbrEdit = new System.Windows.Forms.ToolStripButton();
            this.tbrDelete = new System.Windows.Forms.ToolStripButton();
            this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.chkShowOpenBal = new System.Windows.Forms.CheckBox();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.grpSummary.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGrid
            // 
            this.pnlGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlGrid.Controls.Add(this.dataGrid);
            this.pnlGrid.Location = new System.Drawing.Point(0, 118);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(1016, 350);
            this.pnlGrid.TabIndex = 42;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Location = new System.Drawing.Point(7, 3);
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.Size = new System.Drawing.Size(1009, 364);
            this.dataGrid.TabIndex = 41;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.grpSummary);
            this.pnlTop.Controls.Add(this.groupBox1);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 25);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(900, 90);
            this.pnlTop.TabIndex = 44;
            // 
            // grpSummary
            // 
            this.grpSummary.Controls.Add(this.lblBalTotalText);
            this.grpSummary.Controls.Add(this.lblCurrentTot);
            this.grpSummary.Controls.Add(this.lblCrTotalText);
            this.grpSummary.Controls.Add(this.lblClearedTot);
            this.grpSummary.Controls.Add(this.lblDrTotalText);
            this.grpSummary.Controls.Add(this.lblOpeningTot);
            this.grpSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSummary.Location = new System.Drawing.Point(7, 7);
            this.grpSummary.Name = "grpSummary";
            this.grpSummary.Size = new System.Drawing.Size(345, 80);
            this.grpSummary.TabIndex = 12;
            this.grpSummary.TabStop = false;
            this.grpSummary.Text = "Totals";
            // 
            // lblBalTotalText
            // 
            this.lblBalTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBalTotalText.Location = new System.Drawing.Point(16, 54);
            this.lblBalTotalText.Name = "lblBalTotalText";
            this.lblBalTotalText.Size = new System.Drawing.Size(144, 14);
            this.lblBalTotalText.TabIndex = 53;
            this.lblBalTotalText.Text = "Current Balance:";
            this.lblBalTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCurrentTot
            // 
            this.lblCurrentTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentTot.Location = new System.Drawing.Point(149, 54);
            this.lblCurrentTot.Name = "lblCurrentTot";
            this.lblCurrentTot.Size = new System.Drawing.Size(182, 14);
            this.lblCurrentTot.TabIndex = 52;
            this.lblCurrentTot.Text = "0.00";
            this.lblCurrentTot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCrTotalText
            // 
            this.lblCrTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrTotalText.Location = new System.Drawing.Point(16, 35);
            this.lblCrTotalText.Name = "lblCrTotalText";
            this.lblCrTotalText.Size = new System.Drawing.Size(144, 14);
            this.lblCrTotalText.TabIndex = 51;
            this.lblCrTotalText.Text = "Cleared Balance:";
            this.lblCrTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClearedTot
            // 
            this.lblClearedTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClearedTot.Location = new System.Drawing.Point(149, 35);
            this.lblClearedTot.Name = "lblClearedTot";
            this.lblClearedTot.Size = new System.Drawing.Size(182, 14);
            this.lblClearedTot.TabIndex = 50;
            this.lblClearedTot.Text = "0.00";
            this.lblClearedTot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDrTotalText
            // 
            this.lblDrTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDrTotalText.Location = new System.Drawing.Point(16, 17);
            this.lblDrTotalText.Name = "lblDrTotalText";
            this.lblDrTotalText.Size = new System.Drawing.Size(144, 14);
            this.lblDrTotalText.TabIndex = 49;
            this.lblDrTotalText.Text = "Opening Balance:";
            this.lblDrTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOpeningTot
            // 
            this.lblOpeningTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOpeningTot.Location = new System.Drawing.Point(149, 17);
            this.lblOpeningTot.Name = "lblOpeningTot";
            this.lblOpeningTot.Size = new System.Drawing.Size(182, 14);
            this.lblOpeningTot.TabIndex = 48;
            this.lblOpeningTot.Text = "0.00";
            this.lblOpeningTot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkShowOpenBal);
            this.groupBox1.Controls.Add(this.chkShowClearedBal);
            this.groupBox1.Controls.Add(this.chkShowSubtotals);
            this.groupBox1.Location = new System.Drawing.Point(358, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(190, 80);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Show";
            // 
            // chkShowClearedBal
            // 
            this.chkShowClearedBal.AutoSize = true;
            this.chkShowClearedBal.Location = new System.Drawing.Point(15, 35);
            this.chkShowClearedBal.Name = "chkShowClearedBal";
            this.chkShowClearedBal.Size = new System.Drawing.Size(104, 17);
            this.chkShowClearedBal.TabIndex = 56;
            this.chkShowClearedBal.Text = "&Cleared Balance";
            this.chkShowClearedBal.UseVisualStyleBackColor = true;
            this.chkShowClearedBal.CheckedChanged += new System.EventHandler(this.chkShowClearedBal_CheckedChanged);
            // 
            // chkShowSubtotals
            // 
            this.chkShowSubtotals.AutoSize = true;
            this.chkShowSubtotals.Location = new System.Drawing.Point(15, 54);
            this.chkShowSubtotals.Name = "chkShowSubtotals";
            this.chkShowSubtotals.Size = new System.Drawing.Size(70, 17);
            this.chkShowSubtotals.TabIndex = 55;
            this.chkShowSubtotals.Text = "&Subtotals";
            this.chkShowSubtotals.UseVisualStyleBackColor = true;
            this.chkShowSubtotals.CheckedChanged += new System.EventHandler(this.chkShowSubtotals_CheckedChanged);
            // 
            // tbrNew
            // 
            this.tbrNew.Image = QuaraVik.Properties.Resources.New16;
            this.tbrNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrNew.Name = "tbrNew";
            this.tbrNew.Size = new System.Drawing.Size(48, 22);
            this.tbrNew.Text = "&New";
            this.tbrNew.Click += new System.EventHandler(this.tbrNew_Click);
            // 
            // tbrEdit
            // 
            this.tbrEdit.Image = QuaraVik.Properties.Resources.Edit16;
            this.tbrEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrEdit.Name = "tbrEdit";
            this.tbrEdit.Size = new System.Drawing.Size(45, 22);
            this.tbrEdit.Text = "&Edit";
            this.tbrEdit.Click += new System.EventHandler(this.tbrEdit_Click);
            // 
            // tbrDelete
            // 
            this.tbrDelete.Image = QuaraVik.Properties.Resources.Delete16;
            this.tbrDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrDelete.Name = "tbrDelete";
            this.tbrDelete.Size = new System.Drawing.Size(58, 22);
            this.tbrDelete.Text = "&Delete";
            this.tbrDelete.Click += new System.EventHandler(this.tbrDelete_Click);
            // 
            // tbrRefresh
            // 
            this.tbrRefresh.Image = QuaraVik.Properties.Resources.Refresh16;
            this.tbrRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrRefresh.Name = "tbrRefresh";
            this.tbrRefresh.Size = new System.Drawing.Size(65, 22);
            this.tbrRefresh.Text = "&Refresh";
            this.tbrRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Visible = false;
            // 
            // tbrPrint
            // 
            this.tbrPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbrPrint.Image")));
            this.tbrPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrPrint.Name = "tbrPrint";
            this.tbrPrint.Size = new System.Drawing.Size(49, 22);
            this.tbrPrint.Text = "&Print";
            this.tbrPrint.Visible = false;
            this.tbrPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrNew,
            this.tbrEdit,
            this.tbrDelete,
            this.tbrRefresh,
            this.toolStripSeparator1,
            this.tbrPrint});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(900, 25);
            this.toolStrip1.TabIndex = 43;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // chkShowOpenBal
            // 
            this.chkShowOpenBal.AutoSize = true;
            this.chkShowOpenBal.Location = new System.Drawing.Point(15, 17);
            this.chkShowOpenBal.Name = "chkShowOpenBal";
            this.chkShowOpenBal.Size = new System.Drawing.Size(108, 17);
            this.chkShowOpenBal.TabIndex = 57;
            this.chkShowOpenBal.Text = "&Opening Balance";
            this.chkShowOpenBal.UseVisualStyleBackColor = true;
            this.chkShowOpenBal.CheckedChanged += new System.EventHandler(this.chkShowOpenBal_CheckedChanged);
            // 
            // frmAccountSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 483);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmAccountSummary";
            this.Text = "Account";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.frmAccountSummary_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAccountSummary_FormClosing);
            this.Load += new System.EventHandler(this.frmAccountSummary_Load);
            this.pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.grpSummary.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Controls and the popup menu must exist before LoadRecords runs. Its finally block calls
        /// EnableControls, which sets mnuEdit and mnuDelete.
        /// </summary>
        private void frmAccountSummary_Load(object sender, EventArgs e)
        {
            InitializeControls();
			LoadRecords();
        }

        #region "Private Functions"
        /// <summary>
        /// The grid columns are built before the popup menu, because InitializePopupMenu attaches
        /// the menu to each column already in the grid.
        /// </summary>
        private void InitializeControls()
        {
            WindowState = FormWindowState.Maximized;
            this.Text = "Account Summary";

            InitializeDataGrid();
            InitializePopupMenu();
        }

        private void EnableControls()
        {
            // An empty grid, for example after a failed or empty load, disables Edit and Delete
            // both on the toolbar and in the menu.
            bool isEnabled = !dataGrid.Rows.Count.Equals(0);

            tbrEdit.Enabled     = isEnabled;
            tbrDelete.Enabled   = isEnabled;
            mnuEdit.Enabled     = isEnabled;
            mnuDelete.Enabled   = isEnabled;

            dataGrid.Focus();
        }

        #region "PopupMenu"
        ContextMenuStrip mnuPopup;
        ToolStripMenuItem mnuNew,
                          mnuEdit,
                          mnuDelete,
                          mnuTxn,
                          mnuRefresh;
        ToolStripSeparator mnuSep1, 
                           mnuSep2;
#endregion

        /// <summary>
        /// The New, Edit, Delete and Refresh items reuse the toolbar click handlers. Open Register
        /// exists only here. The menu is set on each current column, so right-clicking a cell shows
        /// it, and a column added later would not get it.
        /// </summary>
        private void InitializePopupMenu()
        {
            mnuPopup = new ContextMenuStrip();

            // Create the menu items with the designated ID.
            mnuNew = new ToolStripMenuItem();
            mnuNew.Text = "&New";
            mnuNew.Image = QuaraVik.Properties.Resources.New16;
            mnuNew.Click += new EventHandler(this.tbrNew_Click);

            mnuEdit = new ToolStripMenuItem();
            mnuEdit.Text = "&Edit";
            mnuEdit.Image = QuaraVik.Properties.Resources.Edit16;
            mnuEdit.Click += new EventHandler(this.tbrEdit_Click);

            mnuDelete = new ToolStripMenuItem();
            mnuDelete.Text = "&Delete";
            mnuDelete.Image = QuaraVik.Properties.Resources.Delete16;
            mnuDelete.Click += new EventHandler(this.tbrDelete_Click);

            mnuTxn = new ToolStripMenuItem();
            mnuTxn.Text = "&Open Register";
            mnuTxn.Image = QuaraVik.Properties.Resources.Txn16;
            mnuTxn.Click += new EventHandler(this.tbrTxn_Click);

            mnuRefresh = new ToolStripMenuItem();
            mnuRefresh.Text = "&Refresh";
            mnuRefresh.Image = QuaraVik.Properties.Resources.Refresh16;
            // F5 is also handled in dataGrid_KeyDown, which likewise calls LoadRecords.
            mnuRefresh.ShortcutKeys = Keys.F5;
            mnuRefresh.Click += new EventHandler(this.tbrRefresh_Click);

            // Create a separator.
            mnuSep1 = new ToolStripSeparator();
            mnuSep2 = new ToolStripSeparator();

            // Add the menu items to the shortcut menu.
            mnuPopup.Items.AddRange(new ToolStripItem[]
            {mnuNew, 
             mnuEdit, 
             mnuDelete,
             mnuSep1,
             mnuTxn,
             mnuSep2,
             mnuRefresh});

            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                column.ContextMenuStrip = mnuPopup;
            }
        }

        /// <summary>
        /// Only builds columns and styles and adds no rows. Columns are reached later by
        /// gridMapping index, so their count and order must not change.
        /// </summary>
        private void InitializeDataGrid()
        {
            // InitializeControls sets this.Text before calling this method, so the tag becomes
            // "Account Summary".
            dataGrid.Tag = this.Text;

            dataGrid.Columns.Add("AcctID"         , "AcctID");
            dataGrid.Columns.Add("AcctGrpID"      , "AcctGrpID");
            dataGrid.Columns.Add("AcctGrpName"    , "Account Group");
            dataGrid.Columns.Add("AcctNbr"        , "Account Nbr");
            dataGrid.Columns.Add("AcctName"       , "Account Name");
            dataGrid.Columns.Add("BankName"       , "BankName");
            dataGrid.Columns.Add("OpeningBal"     , "Opening Balance");
            dataGrid.Columns.Add("ClearedBal"     , "Cleared Balance");
            dataGrid.Columns.Add("CurrentBal"     , "Current Balance");
            dataGrid.Columns.Add("CcyCode"        , "CcyCode");
            dataGrid.Columns.Add("Phone"          , "Phone");
            dataGrid.Columns.Add("Notes"          , "Notes");
            dataGrid.Columns.Add("IncludeInTotal" , "IncludeInTotal");
            dataGrid.Columns.Add("Icon"           , "Icon");
            dataGrid.Columns.Add("AllowSort"      , "AllowSort");

            // The "N" format adds group separators and, in an en-US culture, two decimals, so
            // 1234.5 displays as 1,234.50.
            dataGrid.Columns[(int)gridMapping.OpeningBal].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping.ClearedBal].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping.CurrentBal].DefaultCellStyle.Format = "N";

            // Disable the sorting of columns in DataGridView:
            foreach (DataGridViewColumn column in dataGrid.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            // Start with all hidden columns
            dataGrid.Columns[(int)gridMapping.AcctID].Visible = false;
            dataGrid.Columns[(int)gridMapping.AcctGrpID].Visible = false;
            dataGrid.Columns[(int)gridMapping.AcctNbr].Visible = false;
            dataGrid.Columns[(int)gridMapping.BankName].Visible = false;
            dataGrid.Columns[(int)gridMapping.CcyCode].Visible = false;
            dataGrid.Columns[(int)gridMapping.Phone].Visible = false;
            dataGrid.Columns[(int)gridMapping.Notes].Visible = false;
            dataGrid.Columns[(int)gridMapping.IncludeInTotal].Visible = false;
            dataGrid.Columns[(int)gridMapping.Icon].Visible = false;
            dataGrid.Columns[(int)gridMapping.AllowSort].Visible = false;

            // Right-align the column headers

            dataGrid.Columns[(int)gridMapping.OpeningBal].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.OpeningBal].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping.ClearedBal].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.ClearedBal].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping.CurrentBal].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.CurrentBal].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping.AcctGrpName].Width    = 150;
            dataGrid.Columns[(int)gridMapping.AcctName].Width       = 247;
            dataGrid.Columns[(int)gridMapping.OpeningBal].Width     = 150;
            dataGrid.Columns[(int)gridMapping.ClearedBal].Width     = 150;
            dataGrid.Columns[(int)gridMapping.CurrentBal].Width     = 150;

            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;

            // Set the background colors of the balance columns
            dataGrid.Columns[(int)gridMapping.OpeningBal].DefaultCellStyle.BackColor = Color.Wheat;
            dataGrid.Columns[(int)gridMapping.ClearedBal].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGrid.Columns[(int)gridMapping.CurrentBal].DefaultCellStyle.BackColor = Color.LightBlue;

            // RowTemplate affects only rows added afterwards. It is set here, before LoadRecords
            // adds any row, so every account and subtotal row gets the fixed 20-pixel height.
            DataGridViewRow row = this.dataGrid.RowTemplate;
            row.Height = 20;
            row.MinimumHeight = 20;
            row.Resizable = DataGridViewTriState.False;
            this.dataGrid.BackgroundColor = Color.White;
        }

        #region "Data Manipulations"

        /// <summary>
        /// Reads every account, writes a detail row for each one, and inserts a subtotal row
        /// whenever the group ID changes and once more at the end. It keeps per-group sums for the
        /// subtotal rows and all-group sums for the labels. It then restores the selection and
        /// reapplies visibility. It returns true on every path, and problems show up only as a
        /// warning box.
        /// </summary>
        public bool LoadRecords()
        {
            Account account = null;
            SqlCeDataReader rdr = null; 

            try
            {
                account = new Account();

                // Sorting by AcctGrpID first is what makes the grouping work. Subtotal rows are
                // emitted only when the group ID changes from one row to the next, so an unsorted
                // result would split a group.
                if (!account.GetAllRows(ref rdr, "", "AcctGrpID, AcctName"))
                    throw new Exception("Error in loading.");

                // Subtotal rows are written at the same time as detail rows, so the grid is
                // cleared and rebuilt completely rather than updated in place.
                dataGrid.Rows.Clear();

                DataGridViewRow dataGridRow;
                // prevGrpID starts at 0, so no subtotal row is written before the first group.
                // prevAcctID is the last detail account written, and subtotal rows copy it.
                int prevGrpID = 0, acctGrpID=0, rowCtr = 0, acctID=0, prevAcctID=0;
                decimal grpOpeningBal = (decimal)0;
                decimal grpClearedBal = (decimal)0;
                decimal grpCurrentBal = (decimal)0;
                decimal subTotalO = (decimal)0;
                decimal subTotalC = (decimal)0;
                decimal subTotalX = (decimal)0;
                decimal openingBal = (decimal)0;
                decimal clearedBal = (decimal)0;
                decimal currentBal = (decimal)0;

                // The same bold font is shared by the group-name column and by every subtotal row.
                Font boldFont = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9, FontStyle.Bold);

                dataGrid.Columns[(int)gridMapping.AcctGrpName].DefaultCellStyle.Font = boldFont;

                while (rdr.Read())
                {
                    // Convert.ToInt16 throws OverflowException for a group ID outside the short
                    // range. The catch below shows that as a warning.
                    acctGrpID = Convert.ToInt16(rdr["AcctGrpID"]);
                    acctID = Convert.ToInt32(rdr["AcctID"]);

                    // These are unboxing casts, so each column must hold a decimal. A DBNull or
                    // another numeric type throws InvalidCastException, which ends the load at the
                    // catch.
                    openingBal = (decimal)rdr["OpeningBal"];
                    clearedBal = (decimal)rdr["ClearedBal"];
                    currentBal = (decimal)rdr["CurrentBal"];

                    // For group IDs 1, 1, 2 the grid becomes: account A (group 1), account B
                    // (group 1), Total for 1, account C (group 2), and then the final Total for 2
                    // written after the loop.
                    if (prevGrpID > 0 && !acctGrpID.Equals(prevGrpID))
                    {
                        // 2008/04/06 - At the change in account group name, we will insert
                        //              a sub total line.  But, we will hide it until the user
                        //              select to see it by check the related checkbox
                        dataGridRow = new DataGridViewRow();
                        dataGridRow = dataGrid.Rows[dataGrid.Rows.Add()];
                        // The subtotal row carries the ID of the last account in its group. So
                        // reading AcctID from a subtotal row, as OpenTxn and Delete do, gives that
                        // account.
                        dataGridRow.Cells[(int)gridMapping.AcctID].Value        = prevAcctID;
                        // A group ID of 0 is how ShowHideSubtotals, OpenTxn, Open2Edit and Delete
                        // recognise a subtotal row.
                        dataGridRow.Cells[(int)gridMapping.AcctGrpID].Value     = 0; // To designate it is a sub-total row
                        dataGridRow.Cells[(int)gridMapping.AcctName].Value      = "Total:";
                        dataGridRow.Cells[(int)gridMapping.OpeningBal].Value    = subTotalO;
                        dataGridRow.Cells[(int)gridMapping.ClearedBal].Value    = subTotalC;
                        dataGridRow.Cells[(int)gridMapping.CurrentBal].Value    = subTotalX;
                        // Like the last subtotal row after the loop, this one is not frozen.
                        dataGridRow.Cells[(int)gridMapping.AllowSort].Value     = false; // Subtotals are not sorted
                        dataGridRow.Frozen = false; // Columns are not sortable, so the row scrolls normally

                        // Set the foreground color of the dollars to red if it is negative
                        // in the case of the subtotal line, this would happen when the
                        // user knows how to use negative dollars for some purposes
                        if (subTotalO < 0)
                            dataGridRow.Cells[(int)gridMapping.OpeningBal].Style.ForeColor = Color.Red;
                        if (subTotalC < 0)
                            dataGridRow.Cells[(int)gridMapping.ClearedBal].Style.ForeColor = Color.Red;
                        if (subTotalX < 0)
                            dataGridRow.Cells[(int)gridMapping.CurrentBal].Style.ForeColor = Color.Red;

                        // Design the Subtotal line with Bold font, right-align the "Total:" text
                        // and reset them to zero for the next iteration of total

                        dataGridRow.DefaultCellStyle.Font = boldFont;
                        dataGridRow.Cells[(int)gridMapping.AcctName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                        // The running sums restart for the group whose first detail row is written
                        // next.
                        subTotalO = (decimal)0;
                        subTotalC = (decimal)0;
                        subTotalX = (decimal)0;
                    }

                    // Rows.Add() returns the new row's index. The row is then fetched from the
                    // grid so its cells exist and can be filled in.
                    dataGridRow = new DataGridViewRow();
                    dataGridRow = dataGrid.Rows[dataGrid.Rows.Add()];
                    dataGridRow.Cells[(int)gridMapping.AcctID].Value        = acctID;
                    dataGridRow.Cells[(int)gridMapping.AcctGrpID].Value     = acctGrpID;
                    dataGridRow.Cells[(int)gridMapping.AcctGrpName].Value   = (string)rdr["AcctGrpName"];
                    dataGridRow.Cells[(int)gridMapping.AcctNbr].Value       = (string)rdr["AcctNbr"];
                    dataGridRow.Cells[(int)gridMapping.AcctName].Value      = (string)rdr["AcctName"];
                    dataGridRow.Cells[(int)gridMapping.BankName].Value      = (string)rdr["BankName"];
                    dataGridRow.Cells[(int)gridMapping.OpeningBal].Value    = openingBal;
                    dataGridRow.Cells[(int)gridMapping.ClearedBal].Value    = clearedBal;
                    dataGridRow.Cells[(int)gridMapping.CurrentBal].Value    = currentBal;
                    dataGridRow.Cells[(int)gridMapping.AllowSort].Value     = true;

                    // Set the foreground color of the dollars to red if it is negative
                    if (openingBal < 0)
                        dataGridRow.Cells[(int)gridMapping.OpeningBal].Style.ForeColor = Color.Red;
                    if (clearedBal < 0)
                        dataGridRow.Cells[(int)gridMapping.ClearedBal].Style.ForeColor = Color.Red;
                    if (currentBal < 0)
                        dataGridRow.Cells[(int)gridMapping.CurrentBal].Style.ForeColor = Color.Red;

                    // Accumate subtotals only for the account included in the total
                    // otherwise, display in gray and strike-out font
                    if (Convert.ToBoolean(rdr["IncludeInTotal"].ToString()))
                    {
                        // IncludeInTotal is converted through its text, so only "True" or "False"
                        // (in any case) are accepted. Any other text throws FormatException, which
                        // ends the load at the catch. Excluded accounts still appear in the grid
                        // but add nothing to the subtotal.
                        subTotalO += openingBal;
                        subTotalC += clearedBal;
                        subTotalX += currentBal;
                    }
                    else
                    {
                        // Excluded accounts show gray, struck-out balances. This gray replaces the
                        // red colour set above for negative values.
                        Font ff = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9, FontStyle.Strikeout);

                        dataGridRow.Cells[(int)gridMapping.OpeningBal].Style.ForeColor = Color.Gray;
                        dataGridRow.Cells[(int)gridMapping.ClearedBal].Style.ForeColor = Color.Gray;
                        dataGridRow.Cells[(int)gridMapping.CurrentBal].Style.ForeColor = Color.Gray;
                        dataGridRow.Cells[(int)gridMapping.OpeningBal].Style.Font = ff;
                        dataGridRow.Cells[(int)gridMapping.ClearedBal].Style.Font = ff;
                        dataGridRow.Cells[(int)gridMapping.CurrentBal].Style.Font = ff;
                    }

                    // Blank the account group name if the prior row is in the same group
                    if (acctGrpID.Equals(prevGrpID))
                        dataGridRow.Cells[(int)gridMapping.AcctGrpName].Value = "";

                    // Updated only after the blank-name test, because that test compares against
                    // the previous row. Only the first row of each group shows the group name.
                    prevGrpID = acctGrpID;
                    prevAcctID = acctID;

                    if (Convert.ToBoolean(rdr["IncludeInTotal"].ToString()))
                    {
                        // The label totals sum included accounts across every group. Subtotal rows
                        // are never added in, so nothing is counted twice.
                        grpOpeningBal += openingBal;
                        grpClearedBal += clearedBal;
                        grpCurrentBal += currentBal;
                    }

                    // Rows.Count - 1 is the index of the detail row just added. After an add or
                    // edit, this selects the saved account's row in place of the row-0 default.
                    if (acctID.Equals(this._AcctID))
                        this._CurrentRow = dataGrid.Rows.Count - 1;

                    rowCtr++;
                } 

                // With no accounts there are no rows and no final subtotal, and the labels show
                // 0.00.
                if (rowCtr > 0)
                {
                    // 2008/04/06 - At the change in account group name, we will insert
                    //              a sub total line.  But, we will hide it until the user
                    //              select to see it by check the related checkbox

                    // 2008/04/09 - We need to add this for the last account group
                    dataGridRow = new DataGridViewRow();
                    dataGridRow = dataGrid.Rows[dataGrid.Rows.Add()];
                    dataGridRow.Cells[(int)gridMapping.AcctID].Value        = prevAcctID;
                    dataGridRow.Cells[(int)gridMapping.AcctGrpID].Value     = 0; // Designate as the subtotal line
                    dataGridRow.Cells[(int)gridMapping.AcctName].Value      = "Total:";
                    dataGridRow.Cells[(int)gridMapping.OpeningBal].Value    = subTotalO;
                    dataGridRow.Cells[(int)gridMapping.ClearedBal].Value    = subTotalC;
                    dataGridRow.Cells[(int)gridMapping.CurrentBal].Value    = subTotalX;
                    dataGridRow.Cells[(int)gridMapping.AllowSort].Value     = false; // Subtotals are not sorted

                    // Set the foreground color of the dollars to red if it is negative
                    // This would happen when the user knows how to use negative dollars
                    // for some purpose
                    if (subTotalO < 0)
                        dataGridRow.Cells[(int)gridMapping.OpeningBal].Style.ForeColor = Color.Red;
                    if (subTotalC < 0)
                        dataGridRow.Cells[(int)gridMapping.ClearedBal].Style.ForeColor = Color.Red;
                    if (subTotalX < 0)
                        dataGridRow.Cells[(int)gridMapping.CurrentBal].Style.ForeColor = Color.Red;

                    // Design the Subtotal line with Bold font, right-align the "Total:" text
                    // and reset them to zero for the next iteration of total

                    dataGridRow.DefaultCellStyle.Font = boldFont;
                    dataGridRow.Cells[(int)gridMapping.AcctName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    subTotalO = (decimal)0;
                    subTotalC = (decimal)0;
                    subTotalX = (decimal)0;
                }

                // Add up all transactions in this grid
                lblOpeningTot.Text = grpOpeningBal.ToString("N");
                // The labels use the same "N" format as the balance columns.
                lblClearedTot.Text = grpClearedBal.ToString("N");
                lblCurrentTot.Text = grpCurrentBal.ToString("N");

                // Set to red if it is negative
                if (grpOpeningBal < 0)
                    lblOpeningTot.ForeColor = Color.Red;
                if (grpClearedBal < 0)
                    lblClearedTot.ForeColor = Color.Red;
                if (grpCurrentBal < 0)
                    lblCurrentTot.ForeColor = Color.Red;

                // Highlight the selected row then set focus
                // First, select the grid so that user can navigae using the keyboard
                // then, highlight the row
                dataGrid.Select();
                // A delete of row 0 leaves _CurrentRow at -1, and this clamps it back to the first
                // row.
                if (_CurrentRow < 0)
                    _CurrentRow = 0;

                // If the saved index is past the end, for example after rows were deleted
                // elsewhere, the selection is left unchanged.
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    // CurrentCell must be a visible cell, and column 0 (AcctID) is hidden, so the
                    // first displayed column (the group name) is used.
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.AcctGrpName];
                }

                // Rows are rebuilt visible and the balance columns keep their earlier state. These
                // calls make both match the checkboxes again. On first load, the unchecked boxes
                // hide the subtotal rows and the opening and cleared balance columns.
                ShowHideSubtotals(chkShowSubtotals.Checked);
                ShowHideColumn(gridMapping.OpeningBal,  chkShowOpenBal.Checked);
                ShowHideColumn(gridMapping.ClearedBal,  chkShowClearedBal.Checked);
            }
            catch (Exception ex)
            {
                // Any failure in reading or building leaves the grid partly filled up to the
                // failing row.
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on success and on failure alike, so the toolbar and menu state always match
                // the rows actually in the grid.
                EnableControls();

				if (rdr != null && !rdr.IsClosed)
					rdr.Close();

                if (account != null)
                    account.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Passes AcctID 0 to the detail dialog to ask for a new account.
        /// </summary>
        public void Open2Add()
        {
            frmAccountDetail frmChild = new frmAccountDetail();

            frmChild.AcctID   = 0;
            frmChild.AcctName = "";

            if (frmChild.ShowDialog(this) == DialogResult.OK)
            {
                // The new account's ID drives the selection after the refresh. _CurrentRow 0 is
                // the fallback if that ID is not found.
                this._CurrentRow = 0;
                this._AcctID     = frmChild.AcctID;

                // Only refreshes after OK, through the MDI container rather than a direct
                // LoadRecords call.
                Common.RefreshAllScreens((Form)this.Parent.Parent);
            }
        }

        private void tbrTxn_Click(object sender, EventArgs e)
        {
            OpenTxn();
        }

        // 2008/04/01 - To prevent it from loading the same again and again
        private bool IsFormLoaded(Form mdiForm, string childFormName, int tagID)
        {
            // Matches by substring of the form name and by an integer Tag, where a null Tag counts
            // as 0. A match brings that child forward and returns true, so the caller opens no
            // second copy.
            Form[] f = mdiForm.MdiChildren;
            string frmName = "";
            int    frmTag  = 0;

            if (f.Length > 0)
            {
                foreach (Form thisForm in f)
                {
                    frmName = thisForm.Name;
                    frmTag  = thisForm.Tag == null ? 0 : (int)thisForm.Tag;

                    if (frmName.IndexOf(childFormName) >= 0 && frmTag.Equals(tagID))
                    {
                        ActivateMdiChild(thisForm);
                        thisForm.Activate();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the transaction register for the account on the current row, or brings an already
        /// open register for that account forward.
        /// </summary>
        private void OpenTxn()
        {
			if (dataGrid.Rows.Count > 0)
			{
                this._CurrentRow = dataGrid.CurrentRow.Index;

				// On a subtotal row, AcctID is the group's last account and AcctGrpID is 0.
				int acctID     = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctID].Value;
				int acctGrpID  = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctGrpID].Value;
				string acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctName].Value;

                // When the current row is the subtotal line, then point to the last
                // detail line

                if (acctGrpID.Equals(0))
                {
                    // A subtotal row always follows the detail rows of its group, so the row above
                    // it is that group's last account.
                    this._CurrentRow = dataGrid.CurrentRow.Index - 1;
                    acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index - 1].Cells[(int)gridMapping.AcctName].Value;
                }

                dataGrid.ClearSelection();
                dataGrid.Rows[this._CurrentRow].Selected = true;

                // Do not load if the View/Edit the "Account Register" window displaying the selected account
                // has been loaded
                if (IsFormLoaded((Form)this.Parent.Parent, "frmTxnMasterSummary", acctID))
                    return;

				// The Tag set here is the account ID, so IsFormLoaded can find this register the
				// next time.
				frmTxnMasterSummary frmChild = new frmTxnMasterSummary();

                frmChild.Tag = acctID;
				frmChild.AcctID    = acctID;
				frmChild.AcctName  = acctName;
				frmChild.AcctGrpID = acctGrpID;
				frmChild.MdiParent = (Form)this.Parent.Parent;

                frmChild.Show();
			}
        }

        /// <summary>
        /// The dialog is disposed in finally whether or not the user confirms. On OK, the selection
        /// moves to the edited account after all screens refresh.
        /// </summary>
        public void Open2Edit()
        {
			if (dataGrid.Rows.Count > 0)
			{
				frmAccountDetail frmChild = null;

				try
				{
					this._CurrentRow = dataGrid.CurrentRow.Index;

					int acctID     = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctID].Value;
					int acctGrpID  = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctGrpID].Value;
					string acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctName].Value;

                    // When the current row is the subtotal line, then point to the last
                    // detail line

                    if (acctGrpID.Equals(0))
                    {
                        this._CurrentRow = dataGrid.CurrentRow.Index - 1;
                        acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index - 1].Cells[(int)gridMapping.AcctName].Value;
                    }

                    dataGrid.ClearSelection();
                    dataGrid.Rows[this._CurrentRow].Selected = true;

					// AcctID comes from the current row. On a subtotal row it is the last account
					// of that group, which matches the name shown in the dialog.
					frmChild = new frmAccountDetail();

					frmChild.AcctID   = acctID;
					frmChild.AcctName = acctName;

					if (frmChild.ShowDialog(this) == DialogResult.OK)
					{
						this._CurrentRow = 0;
						this._AcctID     = frmChild.AcctID;

						Common.RefreshAllScreens((Form)this.Parent.Parent);
					}
				}
				finally
				{
					if (frmChild != null)
						frmChild.Dispose();
				}
			}
        }

        /// <summary>
        /// Asks before deleting the account on the current row, then reloads the grid with the
        /// selection moved one row up.
        /// </summary>
        public void Delete()
        {
			if (dataGrid.Rows.Count > 0)
			{
                this._CurrentRow = dataGrid.CurrentRow.Index;

                int acctGrpID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctGrpID].Value;
                string acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctName].Value;

                // When the current row is the subtotal line, then point to the last
                // detail line

                if (acctGrpID.Equals(0))
                {
                    this._CurrentRow = dataGrid.CurrentRow.Index - 1;
                    acctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index - 1].Cells[(int)gridMapping.AcctName].Value;
                }

                dataGrid.ClearSelection();
                dataGrid.Rows[this._CurrentRow].Selected = true;

                // Button2 makes No the default, so pressing Enter on the prompt cancels the
                // delete.
                if (MessageBox.Show("Are you sure that you want to delete?",
				    string.Format("Account [{0}] - Delete", acctName),
				    MessageBoxButtons.YesNo, 
				    MessageBoxIcon.Question, 
				    MessageBoxDefaultButton.Button2) == DialogResult.No)
				    return;

				Account account = null;

				try
				{
					account = new Account();
                    // Read again from the current row. For a subtotal row this gives the last
                    // account of the group, the same account named in the prompt.
                    int acctID = Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctID].Value);

					account.Delete(acctID);

					// Moves the selection to the row above the deleted one. From row 0 this gives
					// -1, which LoadRecords clamps to 0.
					this._CurrentRow--;
					LoadRecords();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				finally
				{
					if (account != null)
						account.Dispose();
				}
            }
        }
        #endregion

        #endregion

        #region "Event Codes"

        // 2008/04/01 - Allow the opening of the Txn window by double-clicking a row
        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            OpenTxn();
        }

        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right-click on a cell that is not already selected moves the selection. That
            // makes the popup menu's Edit, Delete and Open Register act on the clicked row. Clicks
            // on headers or empty space leave the selection unchanged.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hti = this.dataGrid.HitTest(e.X, e.Y);

                if (hti.Type == DataGridViewHitTestType.Cell && !this.dataGrid.Rows[hti.RowIndex].Selected)
                {
                    this._CurrentRow = hti.RowIndex;
                    this.dataGrid.ClearSelection();
                    this.dataGrid.Rows[this._CurrentRow].Selected = true;
                    // The CurrentCell is set to the group-name column because the ID column is
                    // hidden.
                    this.dataGrid.CurrentCell = this.dataGrid.Rows[this._CurrentRow].Cells[(int)gridMapping.AcctGrpName];
                }
            }
        }

        private void tbrNew_Click(object sender, System.EventArgs e)
        {
            Open2Add();
        }

        private void tbrEdit_Click(object sender, System.EventArgs e)
        {
            Open2Edit();
        }

        private void tbrDelete_Click(object sender, System.EventArgs e)
        {
            Delete();
        }

        private void tbrRefresh_Click(object sender, System.EventArgs e)
        {
            LoadRecords();
        }

        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    LoadRecords();
                    break;
                        
                case Keys.Delete:
                    Delete();
                    break;

                case Keys.Return:
                    // Marks the row selected and sets Handled before opening the register, so the
                    // grid's own Enter handling is skipped.
                    if (dataGrid.CurrentRow != null)
                        dataGrid.CurrentRow.Selected = true;
                    e.Handled = true;
                    OpenTxn();
                    break;
            }
        }

        // 2008/04/05 - Fix the problem of OnCellEnter not highlighting the selected row

        private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Keeps the whole row highlighted as the current cell moves by keyboard or mouse.
            dataGrid.CurrentRow.Selected = true;
        }

        // 2008/04/11 - To prevent a sorting function in the datagridview

        private void dataGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Writes the grid as HTML to a temp file and opens that file. The file is launched only if
        /// both generating and writing succeed.
        /// </summary>
        public void Print()
        {
            StringBuilder strbuf = new StringBuilder();
            // With the title set in InitializeControls, the file name is "Account Summary.html",
            // placed directly after TempPath with no separator added.
            string htmlFile = string.Format("{0}{1}", GlobalVariable.TempPath, string.Format("{0}.html", this.Text));

            DataGridPrint printMgr = new DataGridPrint();

            try
            {
                if (printMgr.GenerateHTML(ref strbuf, dataGrid, this.Text))
                {
                    if (Common.WriteFile(htmlFile, strbuf.ToString()))
                        Common.LaunchApplication(htmlFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void ResizeForm()
        {
            // With a form 1000 by 600, Left values 0 and 7, a top panel of 90 and a toolbar of 25:
            // the panel becomes 983 by 445 and the grid 976 by 442.
            pnlGrid.Width = this.Width - pnlGrid.Left - dataGrid.Left - 10;
            pnlGrid.Height = this.Height - pnlTop.Height - toolStrip1.Height - 40;

            dataGrid.Width = pnlGrid.Width - dataGrid.Left;
            dataGrid.Height = pnlGrid.Height - dataGrid.Top;
        }


        private void frmAccountSummary_SizeChanged(object sender, EventArgs e)
        {
            ResizeForm();
        }

        private void frmAccountSummary_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Tells the MDI container that this child is closing.
            Common.ChildIsClosing(this.MdiParent);
        }

        // 2008/04/06 - Toggle the sub-total lines based upon the checkbox

        private void ShowHideSubtotals(bool show)
        {
            // Only rows whose group ID is 0, meaning subtotal rows, are shown or hidden. Account
            // rows keep their visibility.
            foreach (DataGridViewRow dgr in dataGrid.Rows)
            {
                // Hide the subtotal lines only
                if (dgr.Cells[(int)gridMapping.AcctGrpID].Value.Equals(0))
                {
                    dgr.Visible = show;
                }
            }
            dataGrid.Focus();
        }

        //-- Show or hide various columns per selection

        private void ShowHideColumn(gridMapping column, bool show)
        {
            // Only used for the opening and cleared balance columns. The current balance column
            // always stays visible.
            dataGrid.Columns[(int)column].Visible = show;
            dataGrid.Focus();
        }
             
        private void chkShowSubtotals_CheckedChanged(object sender, EventArgs e)
        {
            ShowHideSubtotals(chkShowSubtotals.Checked);
        }

        private void chkShowClearedBal_CheckedChanged(object sender, EventArgs e)
        {
            ShowHideColumn(gridMapping.ClearedBal, chkShowClearedBal.Checked);
        }

        private void chkShowOpenBal_CheckedChanged(object sender, EventArgs e)
        {
            ShowHideColumn(gridMapping.OpeningBal, chkShowOpenBal.Checked);
        }
        #endregion
    }
}
