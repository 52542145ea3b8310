/*
 * Builds a handheld report screen that switches between three panels on one form: a filter panel
 * (account, group-by, period, start and end dates), a report list that totals transaction amounts
 * by category or by payee, and a transaction list for one chosen row. Filter values drive
 * ReportDriver queries, and the SqlCeDataReader results fill the list views and their total
 * labels. ShowDisplay records the current panel in _DisplayType, and the menu handlers and the
 * Closing handler read it. Because of that, "Done" and closing the form step back one panel
 * instead of exiting. While this form is active its parent form is hidden, and the parent is shown
 * again when the form actually closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;

using WeltaDor.WM.Controls;
using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// One form that moves through three states (filter, report list, transaction list); it decides
    /// which state it is in by checking _DisplayType, not which panel is visible.
    /// </summary>
    public class frmReport : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuDone;
        private System.Windows.Forms.MenuItem mnuMenu;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboAcctName;
        private System.Windows.Forms.ComboBox cboGroupby;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboPeriod;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.Label lblEndDate;
        private System.Windows.Forms.Panel pnlReportFilter;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MenuItem mnuFilter;
        private System.Windows.Forms.Panel pnlReportList;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblTotalDisplay;
        internal System.Windows.Forms.ListView lvRptList;
        private System.Windows.Forms.Panel pnlTransList;
        internal System.Windows.Forms.ListView lvTransList;
        private System.Windows.Forms.Label LblTransTotal;
        private System.Windows.Forms.Label LblTransTotalDisplay;
        private System.Windows.Forms.MenuItem mnuTransactions;
        private System.Windows.Forms.MenuItem menuItem2;

        private System.Windows.Forms.MenuItem menuItem3;

        private System.Windows.Forms.MenuItem mnuExport;

        /// <summary>
        /// Both date pickers are public, so code outside this form can read the report period from
        /// them.
        /// </summary>
        public WeltaDor.WM.Controls.DatePicker dtStart;
        public WeltaDor.WM.Controls.DatePicker dtEnd;
        /// <summary>
        /// The form stored here is hidden when this form is activated and shown again when this
        /// form really closes.
        /// </summary>
        internal Form ParentFrom
        {
            get { return _ParentForm; }
            set { _ParentForm = value; }
        }
        /// <summary>
        /// The working-area size is read once, when the form is built; NewInitializeComponent sizes
        /// everything from these values and the empty Resize handler never changes them.
        /// </summary>
        private int SCREEN_HEIGHT = Screen.PrimaryScreen.WorkingArea.Height;
        private int SCREEN_WIDTH = Screen.PrimaryScreen.WorkingArea.Width;
        /// <summary>
        /// Format string, read from the registry, used to print each transaction's date in the
        /// transaction list.
        /// </summary>
        private string _ShortDateFormat = RegistryRead.GetTransDateFormat();
        // property member variables
        private Form _ParentForm = null;
        /// <summary>
        /// Current panel; it starts as ReportFilter because that is the enum's zero value.
        /// </summary>
        private DisplayTypeConstants _DisplayType;
        /// <summary>
        /// Set only by mnuCancel_Click, so that frmReport_Closing lets the form close instead of
        /// stepping back a panel.
        /// </summary>
        private bool _CancelClicked = false;

        private enum ReportPeriod : int
        {
            ThisMonth = 0,
            ThisQuarter,
            ThisYear,
            LastMonth,
            Last90Days,
            LastQuarter,
            LastYear,
            Custom
        }
        private enum DisplayTypeConstants : int
        {
            ReportFilter = 0,
            ReportList,
            TransList
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// NewInitializeComponent must run first, because FillComboBoxes fills the combos it
        /// creates, and setting the period index then writes into the date pickers.
        /// </summary>
        public frmReport()
        {
            //
            // Required for Windows Form Designer support
            //
            NewInitializeComponent();
  
            // fill items to combo box controls
            FillComboBoxes();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed-pixel layout for a 240x266 client area with hard-coded control positions; it
        /// places no date pickers and adds no Export menu item.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuFilter = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.cboAcctName = new System.Windows.Forms.ComboBox();
            this.cboGroupby = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboPeriod = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.pnlReportFilter = new System.Windows.Forms.Panel();
            this.pnlTransList = new System.Windows.Forms.Panel();
            this.pnlReportList = new System.Windows.Forms.Panel();
            this.lvTransList = new System.Windows.Forms.ListView();
            this.LblTransTotal = new System.Windows.Forms.Label();
            this.LblTransTotalDisplay = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblTotalDisplay = new System.Windows.Forms.Label();
            this.lvRptList = new System.Windows.Forms.ListView();
            this.mnuTransactions = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.pnlReportFilter.SuspendLayout();
            this.pnlTransList.SuspendLayout();
            this.pnlReportList.SuspendLayout();
            this.SuspendLayout();
            //
            // mainMenu1
            //
            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);
            //
            // mnuDone
            //
            this.mnuDone.Text = "Run";
            this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);
            //
            // mnuMenu
            //
            this.mnuMenu.MenuItems.Add(this.mnuTransactions);
            this.mnuMenu.MenuItems.Add(this.mnuFilter);
            this.mnuMenu.MenuItems.Add(this.menuItem2);
            this.mnuMenu.MenuItems.Add(this.mnuCancel);
            this.mnuMenu.Text = "Menu";
            this.mnuMenu.Click += new System.EventHandler(this.mnuCancel_Click);
            //
            // mnuFilter
            //
            this.mnuFilter.Text = "Show Report Filter";
            this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
            //
            // mnuCancel
            //
            this.mnuCancel.Text = "Close";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 27);
            this.label1.Text = "Account:";
            //
            // cboAcctName
            //
            this.cboAcctName.Location = new System.Drawing.Point(83, 0);
            this.cboAcctName.Name = "cboAcctName";
            this.cboAcctName.Size = new System.Drawing.Size(148, 25);
            this.cboAcctName.TabIndex = 0;
            //
            // cboGroupby
            //
            this.cboGroupby.Location = new System.Drawing.Point(83, 31);
            this.cboGroupby.Name = "cboGroupby";
            this.cboGroupby.Size = new System.Drawing.Size(148, 25);
            this.cboGroupby.TabIndex = 1;
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(3, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 27);
            this.label2.Text = "Group by:";
            //
            // cboPeriod
            //
            this.cboPeriod.Location = new System.Drawing.Point(83, 61);
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new System.Drawing.Size(148, 25);
            this.cboPeriod.TabIndex = 2;
            this.cboPeriod.SelectedIndexChanged += new System.EventHandler(this.cboPeriod_SelectedIndexChanged);
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(4, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 27);
            this.label3.Text = "Period:";
            //
            // lblStartDate
            //
            this.lblStartDate.Location = new System.Drawing.Point(4, 91);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(74, 27);
            this.lblStartDate.Text = "Start date:";
            //
            // lblEndDate
            //
            this.lblEndDate.Location = new System.Drawing.Point(4, 121);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(74, 27);
            this.lblEndDate.Text = "End date:";
            //
            // pnlReportFilter
            //
            this.pnlReportFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlReportFilter.Controls.Add(this.lblEndDate);
            this.pnlReportFilter.Controls.Add(this.label1);
            this.pnlReportFilter.Controls.Add(this.lblStartDate);
            this.pnlReportFilter.Controls.Add(this.cboAcctName);
            this.pnlReportFilter.Controls.Add(this.cboPeriod);
            this.pnlReportFilter.Controls.Add(this.label2);
            this.pnlReportFilter.Controls.Add(this.label3);
            this.pnlReportFilter.Controls.Add(this.cboGroupby);
            this.pnlReportFilter.Location = new System.Drawing.Point(3, 4);
            this.pnlReportFilter.Name = "pnlReportFilter";
            this.pnlReportFilter.Size = new System.Drawing.Size(234, 154);
            //
            // pnlTransList
            //
            this.pnlTransList.BackColor = Color.FromArgb(255, 255, 192);
            this.pnlTransList.Controls.Add(this.lvTransList);
            this.pnlTransList.Controls.Add(this.LblTransTotal);
            this.pnlTransList.Controls.Add(this.LblTransTotalDisplay);
            this.pnlTransList.Location = new System.Drawing.Point(2, 121);
            this.pnlTransList.Name = "pnlTransList";
            this.pnlTransList.Size = new System.Drawing.Size(235, 97);
            this.pnlTransList.Visible = false;
            //
            // lvTransList
            //
            this.lvTransList.FullRowSelect = true;
            this.lvTransList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvTransList.Location = new System.Drawing.Point(0, 0);
            this.lvTransList.Name = "lvTransList";
            this.lvTransList.Size = new System.Drawing.Size(232, 74);
            this.lvTransList.TabIndex = 18;
            this.lvTransList.View = View.Details;
            this.lvTransList.KeyDown += new KeyEventHandler(this.lvTransList_KeyDown);
            //
            // LblTransTotal
            //
            this.LblTransTotal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LblTransTotal.BackColor = Color.FromArgb(255, 255, 192);
            this.LblTransTotal.Location = new System.Drawing.Point(115, 77);
            this.LblTransTotal.Name = "LblTransTotal";
            this.LblTransTotal.Size = new System.Drawing.Size(116, 22);
            this.LblTransTotal.Text = "0.00";
            this.LblTransTotal.TextAlign = ContentAlignment.TopRight;
            //
            // LblTransTotalDisplay
            //
            this.LblTransTotalDisplay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LblTransTotalDisplay.BackColor = Color.FromArgb(255, 255, 192);
            this.LblTransTotalDisplay.Location = new System.Drawing.Point(0, 77);
            this.LblTransTotalDisplay.Name = "LblTransTotalDisplay";
            this.LblTransTotalDisplay.Size = new System.Drawing.Size(117, 22);
            this.LblTransTotalDisplay.Text = "Total";
            //
            // pnlReportList
            //
            this.pnlReportList.BackColor = Color.FromArgb(255, 255, 192);
            this.pnlReportList.Controls.Add(this.lblTotal);
            this.pnlReportList.Controls.Add(this.lblTotalDisplay);
            this.pnlReportList.Controls.Add(this.lvRptList);
            this.pnlReportList.Location = new System.Drawing.Point(0, 164);
            this.pnlReportList.Name = "pnlReportList";
            this.pnlReportList.Size = new System.Drawing.Size(235, 99);
            this.pnlReportList.Visible = false;
            //
            // lblTotal
            //
            this.lblTotal.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblTotal.BackColor = Color.FromArgb(255, 255, 192);
            this.lblTotal.Location = new System.Drawing.Point(115, 79);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(116, 22);
            this.lblTotal.Text = "0.00";
            this.lblTotal.TextAlign = ContentAlignment.TopRight;
            //
            // lblTotalDisplay
            //
            this.lblTotalDisplay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTotalDisplay.BackColor = Color.FromArgb(255, 255, 192);
            this.lblTotalDisplay.Location = new System.Drawing.Point(0, 79);
            this.lblTotalDisplay.Name = "lblTotalDisplay";
            this.lblTotalDisplay.Size = new System.Drawing.Size(117, 22);
            this.lblTotalDisplay.Text = "Total";
            //
            // lvRptList
            //
            this.lvRptList.FullRowSelect = true;
            this.lvRptList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvRptList.Location = new System.Drawing.Point(0, 0);
            this.lvRptList.Name = "lvRptList";
            this.lvRptList.Size = new System.Drawing.Size(232, 73);
            this.lvRptList.TabIndex = 18;
            this.lvRptList.View = View.Details;
            this.lvRptList.KeyDown += new KeyEventHandler(this.lvRptList_KeyDown);
            this.lvRptList.SelectedIndexChanged += new System.EventHandler(this.lvRptList_SelectedIndexChanged);
            //
            // mnuTransactions
            //
            this.mnuTransactions.Text = "Show Transactions";
            this.mnuTransactions.Click += new System.EventHandler(this.mnuTransactions_Click);
            //
            // menuItem2
            //
            this.menuItem2.Text = "-";
            //
            // frmReport
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.pnlReportFilter);
            this.Controls.Add(this.pnlReportList);
            this.Controls.Add(this.pnlTransList);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "frmReport";
            this.Text = "Report";
            this.Resize += new System.EventHandler(this.frmReport_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmReport_Closing);
            this.Load += new System.EventHandler(this.frmReport_Load);
            this.Activated += new EventHandler(this.frmReport_Activated);
            this.Deactivate += new EventHandler(this.frmReport_Deactivate);
            this.pnlReportFilter.ResumeLayout(false);
            this.pnlTransList.ResumeLayout(false);
            this.pnlReportList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the menu and all controls in code, sized from the screen working area. Each panel
        /// fills the whole area; the list views are 22 pixels shorter so that a 22-pixel total row
        /// fits at the bottom (y = SCREEN_HEIGHT - 22). For example, on a 240-wide screen the
        /// "Total" caption is 75 wide at x=2, and the amount label starts at x=79 and is
        /// (240-10)-75-5 = 150 wide. Filter labels stack every 29 pixels from y=4. The combos and
        /// pickers start at x=80, are 240-75-14 = 151 wide, and stack every 29 pixels from y=2.
        /// Column widths come from registry arrays, which need at least 2 and 4 numeric entries.
        /// </summary>
        private void NewInitializeComponent()
        {
            mainMenu1 = new System.Windows.Forms.MainMenu();
            mnuDone = new System.Windows.Forms.MenuItem();
            mnuMenu = new System.Windows.Forms.MenuItem();
            mnuFilter = new System.Windows.Forms.MenuItem();
            mnuCancel = new System.Windows.Forms.MenuItem();
            mnuTransactions = new System.Windows.Forms.MenuItem();
            menuItem2 = new System.Windows.Forms.MenuItem();
            menuItem3 = new System.Windows.Forms.MenuItem();
            mnuExport = new System.Windows.Forms.MenuItem();
            
            //
            // mainMenu1
            //
            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);
            //
            // mnuDone
            //
            this.mnuDone.Text = "Run";
            this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);
            //
            // mnuMenu
            //
            this.mnuMenu.MenuItems.Add(this.mnuTransactions);
            this.mnuMenu.MenuItems.Add(this.mnuFilter);
            this.mnuMenu.MenuItems.Add(menuItem3);
            this.mnuMenu.MenuItems.Add(this.mnuExport);
            this.mnuMenu.MenuItems.Add(this.menuItem2);
            this.mnuMenu.MenuItems.Add(this.mnuCancel);
            this.mnuMenu.Text = "Menu";
            this.mnuMenu.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // mnuFilter
            // 
            this.mnuFilter.Text = "Show Report Filter";
            this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Close";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            //
            // mnuTransactions
            //
            this.mnuTransactions.Text = "Show Transactions";
            this.mnuTransactions.Click += new System.EventHandler(this.mnuTransactions_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            //
            menuItem3.Text = "-";
            // mnuExport
            //
            mnuExport.Text = "Export...";
            mnuExport.Click += new System.EventHandler(this.mnuExport_Click); 

            SuspendLayout();



            Rectangle pnlBounds = new Rectangle(0, 0, Screen.PrimaryScreen.WorkingArea.Width,Screen.PrimaryScreen.WorkingArea.Height);

            //
            // pnlReportFilter
            //
            pnlReportFilter = new Panel();
            pnlReportFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SetControl(pnlReportFilter, pnlBounds, string.Empty, false, this);
            pnlReportFilter.Paint += new PaintEventHandler(pnlReportFilter_Paint);
            //
            // pnlTransList
            //
            pnlTransList = new Panel();
            SetControl(pnlTransList, pnlBounds, string.Empty, false, this);
            pnlTransList.BackColor = Color.FromArgb(255, 255, 192);
            pnlTransList.Visible = false;
            //
            // pnlReportList
            //
            pnlReportList = new Panel();
            SetControl(pnlReportList, pnlBounds, string.Empty, false, this);
            pnlReportList.BackColor = Color.FromArgb(255, 255, 192);
            pnlReportList.Visible = false;

            pnlReportFilter.SuspendLayout();
            pnlTransList.SuspendLayout();
            pnlReportList.SuspendLayout();

            int pnlWidth = SCREEN_WIDTH - 10;
            pnlBounds.Height = pnlBounds.Height - 22;
            //
            // lvRptList
            //
            lvRptList = new ListView();
            SetControl(lvRptList, pnlBounds, string.Empty, false, pnlReportList);

            lvRptList.FullRowSelect = true;
            lvRptList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvRptList.View = View.Details;
            lvRptList.KeyDown += new KeyEventHandler(this.lvRptList_KeyDown);
            lvRptList.SelectedIndexChanged += new System.EventHandler(this.lvRptList_SelectedIndexChanged);
            string [] arrWidth;
            arrWidth = RegistryRead.GetReportColWidth();
            lvRptList.Columns.Add("Name", Convert.ToInt16(arrWidth[0]), HorizontalAlignment.Left);
            lvRptList.Columns.Add("Amount", Convert.ToInt16(arrWidth[1]), HorizontalAlignment.Right);
            // set font
            Program.SetFont(RegistryRead.GetTransFontSize(), lvRptList);

            //
            // lvTransList
            //
            lvTransList = new ListView();
            SetControl(lvTransList, pnlBounds, string.Empty, false, pnlTransList);
            lvTransList.FullRowSelect = true;
            lvTransList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvTransList.View = View.Details;
            lvTransList.KeyDown += new KeyEventHandler(this.lvTransList_KeyDown);

            arrWidth = RegistryRead.GetReportTransColWidth();
            lvTransList.Columns.Add("Date", Convert.ToInt16(arrWidth[0]), HorizontalAlignment.Left);
            lvTransList.Columns.Add("Acct", Convert.ToInt16(arrWidth[1]), HorizontalAlignment.Left);
            lvTransList.Columns.Add("Category", Convert.ToInt16(arrWidth[2]), HorizontalAlignment.Left);
            lvTransList.Columns.Add("Amount", Convert.ToInt16(arrWidth[3]), HorizontalAlignment.Right);
            // set font
            Program.SetFont(RegistryRead.GetTransFontSize(), lvTransList);

            int rectHeight = 22;
            int rectWidth = 75;
            Rectangle rect = new Rectangle(2, SCREEN_HEIGHT - rectHeight, rectWidth, rectHeight);
            //
            // lblTotalDisplay
            //
            lblTotalDisplay = new Label();
            SetControl(lblTotalDisplay, rect, "Total", false, pnlReportList);
            lblTotalDisplay.BackColor = Color.FromArgb(255, 255, 192);

            LblTransTotalDisplay = new Label();
            SetControl(LblTransTotalDisplay, rect, "Total", false, pnlTransList);
            LblTransTotalDisplay.BackColor = Color.FromArgb(255, 255, 192);

            rect.Offset(rectWidth + 2, 0);
            rect.Width = pnlWidth - rectWidth - 5;
            //
            // lblTotal
            //
            lblTotal = new Label();
            SetControl(lblTotal, rect, "0.00", true, pnlReportList);
            lblTotal.BackColor = Color.FromArgb(255, 255, 192);

            LblTransTotal = new Label();
            SetControl(LblTransTotal, rect, "0.00", true, pnlTransList);
            LblTransTotal.BackColor = Color.FromArgb(255, 255, 192);

            rectHeight = 24;
            int rectGap = rectHeight + 5;
            rect = new Rectangle(3, 4, rectWidth, rectHeight);
            //
            // label1
            //
            label1 = new Label();
            SetControl(label1, rect, "Account:", true, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // label2
            //
            label2 = new Label();
            SetControl(label2, rect, "Group by:", true, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // label3
            //
            label3 = new Label();
            SetControl(label3, rect, "Period:", true, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // lblStartDate
            //
            lblStartDate = new Label();
            SetControl(lblStartDate, rect, "Start date:", true, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // lblEndDate
            //
            lblEndDate = new Label();
            SetControl(lblEndDate, rect, "End date:", true, pnlReportFilter);

            rectHeight = 28;
            rectWidth = SCREEN_WIDTH - label1.Width - 14;
            rect = new Rectangle(80, 2, rectWidth, rectHeight);
            rectGap = rectHeight + 1;
            //
            // cboAcctName
            //
            cboAcctName = new ComboBox();
            SetControl(cboAcctName, rect, string.Empty, false, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // cboGroupby
            //
            cboGroupby = new ComboBox();
            SetControl(cboGroupby, rect, string.Empty, false, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // cboPeriod
            //
            cboPeriod = new ComboBox();
            SetControl(cboPeriod, rect, string.Empty, false, pnlReportFilter);
            cboPeriod.SelectedIndexChanged += new System.EventHandler(cboPeriod_SelectedIndexChanged);

            rect.Offset(0, rectGap);
            //
            // dtStart
            //
            dtStart = new DatePicker();
            SetControl(dtStart, rect, string.Empty, false, pnlReportFilter);

            rect.Offset(0, rectGap);
            //
            // dtEnd
            //
            dtEnd = new DatePicker();
            SetControl(dtEnd, rect, string.Empty, false, pnlReportFilter);


            this.AutoScroll = true;
            this.Menu = this.mainMenu1;
            this.Text = "Report";
            this.Resize += new System.EventHandler(this.frmReport_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmReport_Closing);
            this.Load += new System.EventHandler(this.frmReport_Load);
            Activated += new EventHandler(frmReport_Activated);
            Deactivate += new EventHandler(frmReport_Deactivate);
            pnlReportFilter.ResumeLayout(false);
            pnlTransList.ResumeLayout(false);
            pnlReportList.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Draws a gray underline beneath each filter input, using the same 29-pixel step as the
        /// combo and picker layout in NewInitializeComponent.
        /// </summary>
        private void pnlReportFilter_Paint(object sender, PaintEventArgs e)
        {
            Pen penBottomLine = new Pen(SystemColors.GrayText);
            int x0 = cboAcctName.Left;
            int x1 = cboAcctName.Right;
            // With the account combo at y=2, height 28, and dtEnd at 2+4*29=118, lines fall at
            // y=30, 59, 88, 117 and 146, one under each of the five inputs.
            for (int y1 = cboAcctName.Bottom; y1 <= dtEnd.Bottom; y1 += 29)
            {
                e.Graphics.DrawLine(penBottomLine, x0, y1, x1, y1);
            }
            // The pen is created on every paint, so it is released here.
            penBottomLine.Dispose();
        }
        /// <summary>
        /// Places a control and attaches it to its parent; every layout call in
        /// NewInitializeComponent goes through it.
        /// </summary>
        private void SetControl(Control ctrl, Rectangle rect, string text, bool bAlignRight, Control parent)
        {
            ctrl.Bounds = rect;
            ctrl.Parent = parent;
            // An empty string means "leave the text alone"; combos, pickers, panels and lists are
            // all passed empty text.
            if (!text.Equals(""))
                ctrl.Text = text;
            // The cast only works for Labels, so callers pass true only when ctrl is a Label.
            if (bAlignRight)
                ((Label)ctrl).TextAlign = ContentAlignment.TopRight;
        }
        #endregion

        /// <summary>
        /// Fills the account combo from the database, then the group-by and period combos from
        /// fixed lists.
        /// </summary>
        private void FillComboBoxes()
        {
            SqlCeDataReader clsDR = null;
            Account clsAccount = null;
            try
            {
                clsAccount = new QuaraVik.DataMgr.Account();
                // If the account query fails, or any exception occurs, the method returns before
                // the group-by and period combos are filled, so those stay empty.
                if (clsAccount.GetAllRows(ref clsDR, "", "AcctName") == false)
                {
                    MessageBox.Show("Error in loading account.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                cboAcctName.Items.Clear();
                // Index 0 is the "All" entry; GenerateReport and LoadTransactions add an account
                // filter only when the selected index is above 0.
                cboAcctName.Items.Add(new ListItem("All", 0, 0));
                ListItem lstItem;
                while (clsDR.Read())
                {
                    // Each account item carries its name, AcctID as the value, and AcctGrpID.
                    lstItem = new ListItem((string)clsDR["AcctName"], Convert.ToInt32(clsDR["AcctID"]),
                        Convert.ToInt32(clsDR["AcctGrpID"]));
                    cboAcctName.Items.Add(lstItem);
                }
                // Selecting "All" by default means a report runs over every account unless the
                // user picks one.
                cboAcctName.SelectedIndex = 0;
                clsDR.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            finally
            {
                // Closes the reader if it is still open and disposes the Account object on every
                // path, including the early returns above.
                if (clsDR != null)
                {
                    if (clsDR.IsClosed == false)
                        clsDR.Close();
                }
                if (clsAccount != null)
                    clsAccount.Dispose();
            }
            // Order matters: index 0 = Category and index 1 = Payee is what GenerateReport's
            // switch and LoadTransactions' type argument expect.
            cboGroupby.Items.Clear();
            cboGroupby.Items.Add(new ListItem("Category", 0));
            cboGroupby.Items.Add(new ListItem("Payee", 1));
            cboGroupby.SelectedIndex = 0;

            cboPeriod.Items.Clear();
            // Names and values are parallel arrays indexed together by the loop below, so both
            // must keep the same length and order.
            string[] arrPeriodName =  new string[]  {
                    "Custom", 
                    "Current Month",
                    "Current Quarter", 
                    "Current Semiannual", 
                    "Current Year",
                    "Previous Month", 
                    "Previous Quarter", 
                    "Previous Semiannual", 
                    "Previous Year",
                    "Last 30 Days"
                    };
            PeriodType[] arrPeriodValue = new PeriodType[] {
                PeriodType.Custom,
                PeriodType.Current_Month,
                PeriodType.Current_Quarter,
                PeriodType.Current_Semiannual,
                PeriodType.Current_Year,
                PeriodType.Previous_Month,
                PeriodType.Previous_Quarter,
                PeriodType.Previous_Semiannual,
                PeriodType.Previous_Year,
                PeriodType.Last_30_Days
            };
            string strPeriodName = "";
            for (int i = 0; i < arrPeriodValue.Length; i++)
            {
                strPeriodName = arrPeriodName.GetValue(i).ToString();
                // The enum value is stored in the item, but GetDateRange reads SelectedIndex, not
                // this value.
                ListItem lstItem = new ListItem(strPeriodName, Convert.ToInt32(arrPeriodValue.GetValue(i)));
                cboPeriod.Items.Add(lstItem);
            }
            // Selecting "Current Month" fires cboPeriod_SelectedIndexChanged, which fills the date
            // pickers with that month's range before the form is shown.
            cboPeriod.SelectedIndex = 1;
        }


        /// <summary>
        /// One soft key with three meanings, chosen by _DisplayType: Run on the filter panel, and
        /// "back one panel" on either list.
        /// </summary>
        private void mnuDone_Click(object sender, EventArgs e)
        {
            if (_DisplayType == DisplayTypeConstants.ReportFilter)
            {
                // click "Run" on Report Filter form
                Cursor.Current = Cursors.WaitCursor;
                // The report list is shown after GenerateReport whatever it returns; on failure
                // the list keeps whatever rows it already had.
                GenerateReport();
                ShowDisplay(DisplayTypeConstants.ReportList, "By " + cboGroupby.Text);
                Cursor.Current = Cursors.Default;
            }
            else if (_DisplayType == DisplayTypeConstants.ReportList)
            {
                // click "Done" on Report List form
                ShowDisplay(DisplayTypeConstants.ReportFilter, string.Empty);
            }
            else
            {
                // click "Done" on Display Transaction form
                ShowDisplay(DisplayTypeConstants.ReportList, "By " + cboGroupby.Text);
            }
        }
        /// <summary>
        /// Setting the flag before DialogResult matters, because the close that follows runs
        /// frmReport_Closing, which checks the flag.
        /// </summary>
        private void mnuCancel_Click(object sender, EventArgs e)
        {
            _CancelClicked = true;
            // close form
            this.DialogResult = DialogResult.Cancel;
        }
        private void frmReport_Resize(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, and the cast in GetDateRange needs a real
        /// index.
        /// </summary>
        private void cboPeriod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboPeriod.SelectedIndex < 0)
            {
                return;
            }
            GetDateRange();
        }

        // 
        // Description: Initialize start date and end date by using DatePeriod
        // 
        private bool GetDateRange()
        {
            // Casts the combo index straight to PeriodType, so the combo's item order must match
            // PeriodType's numbering for each period.
            PeriodType Per = (PeriodType)cboPeriod.SelectedIndex;

            DateTime dtStartDate, dtEndDate;
            DateTime dt = DateTime.Now;
            int curMonth = dt.Month;

            // Starts from the pickers' current values, so Custom keeps whatever the user entered.
            dtStartDate = dtStart.Value;
            dtEndDate = dtEnd.Value;
            switch (Per)
            {
                case PeriodType.Current_Month:
                    dtStartDate = DateUtils.GetStartOfCurrentMonth();
                    dtEndDate = DateUtils.GetEndOfCurrentMonth();
                    break;
                case PeriodType.Current_Quarter:
                    dtStartDate = DateUtils.GetStartOfCurrentQuarter();
                    dtEndDate = DateUtils.GetEndOfCurrentQuarter();
                    break;
                case PeriodType.Current_Semiannual:
                    dtStartDate = DateUtils.GetStartOfCurrentSemiannual();
                    dtEndDate = DateUtils.GetEndOfCurrentSemiannual();
                    break;
                case PeriodType.Current_Year:
                    dtStartDate = DateUtils.GetStartOfYear(DateTime.Now.Year);
                    dtEndDate = DateUtils.GetEndOfYear(DateTime.Now.Year); 
                    break;
                case PeriodType.Previous_Month:
                    dtStartDate = DateUtils.GetStartOfLastMonth();
                    dtEndDate = DateUtils.GetEndOfLastMonth();
                    break;
                case PeriodType.Previous_Quarter:
                    dtStartDate = DateUtils.GetStartOfLastQuarter();
                    dtEndDate = DateUtils.GetEndOfLastQuarter();
                    break;
                case PeriodType.Previous_Semiannual:
                    dtStartDate = DateUtils.GetStartOfLastSemiannual();
                    dtEndDate = DateUtils.GetEndOfLastSemiannual();
                    break;
                case PeriodType.Previous_Year:
                    dtStartDate = DateUtils.GetStartOfYear(DateTime.Now.Year - 1);
                    dtEndDate = DateUtils.GetEndOfYear(DateTime.Now.Year - 1); 
                    break;
                // Example: if today is the 31st of a 31-day month, the start is the 1st of that
                // month and the end is today; today is counted as well, so the span covers 31
                // calendar dates.
                case PeriodType.Last_30_Days:
                    dtStartDate = DateTime.Today.AddDays(-30);
                    dtEndDate = DateTime.Today;
                    break;
                // Custom only puts the two dates in order; for example, start 10th and end 5th
                // become start 5th and end 10th.
                case PeriodType.Custom:
                    DateTime dtTemp = dtStartDate;
                    if (dtTemp > dtEndDate)
                    {
                        dtStartDate = dtEndDate;
                        dtEndDate = dtTemp;
                    }
                    break;

            }

            // Writing back to both pickers makes them the only source of the period;
            // GenerateReport and LoadTransactions read only dtStart and dtEnd.
            dtStart.Value = dtStartDate;
            dtEnd.Value = dtEndDate;
            return true;
        }
        private void mnuFilter_Click(object sender, System.EventArgs e)
        {
            ShowDisplay(DisplayTypeConstants.ReportFilter, string.Empty);
        }
        /// <summary>
        /// Switches to one panel, hides the other two, and sets the title, menu enablement,
        /// soft-key text and focus to match.
        /// </summary>
        private void ShowDisplay(DisplayTypeConstants dispType, string title)
        {
            _DisplayType = dispType;
            // An empty title gives plain "Report"; otherwise it is shown in brackets, such as
            // "Report [By Payee]".
            if (!title.Equals(string.Empty))
                Text = string.Format("Report [{0}]", title);
            else
                Text = "Report";
            switch (dispType)
            {
                case DisplayTypeConstants.ReportFilter:
                    pnlReportFilter.Visible = true;
                    pnlReportFilter.BringToFront();
                    pnlReportList.Visible = false;
                    pnlTransList.Visible = false;
                    mnuFilter.Enabled = false;
                    mnuTransactions.Enabled = false;
                    mnuExport.Enabled = false;
                    mnuDone.Text = "Run";
                    cboAcctName.Focus();
                    break;
                case DisplayTypeConstants.ReportList:
                    pnlReportList.Visible = true;
                    pnlReportList.BringToFront();
                    pnlReportFilter.Visible = false;
                    pnlTransList.Visible = false;
                    mnuFilter.Enabled = true;
                    // Show Transactions is enabled from the focused row, because header and total
                    // rows (Tag -1) have no transactions.
                    EnableTransactionMenu();
                    mnuExport.Enabled = true;
                    mnuDone.Text = "Done";
                    lvRptList.Focus();
                    break;
                case DisplayTypeConstants.TransList:
                    pnlTransList.Visible = true;
                    pnlTransList.BringToFront();
                    pnlReportFilter.Visible = false;
                    pnlReportList.Visible = false;
                    mnuTransactions.Enabled = false;
                    mnuFilter.Enabled = true;
                    mnuExport.Enabled = true;
                    mnuDone.Text = "Done";
                    lvTransList.Focus();
                    break;
            }
        }
        /// <summary>
        /// Runs the grouped query for the chosen period and account and fills lvRptList; it returns
        /// false if the query fails, the load fails, or an exception occurs.
        /// </summary>
        private bool GenerateReport()
        {
            ReportDriver objReport = null;
            bool bRetVal = false;
            try
            {
                objReport = new ReportDriver();

                // for criteria of given period
                objReport.FromDate = dtStart.Value;
                objReport.ToDate = dtEnd.Value;

                // account
                if (cboAcctName.SelectedIndex > 0)
                {
                    // The report is limited to at most one account; leaving the account filter
                    // unset is how "All" is expressed.
                    List<int> intList = new List<int>();
                    intList.Add((int)((ListItem)cboAcctName.SelectedItem).Value);
                    objReport.Account = intList;
                }

                // The Load methods close and dispose the reader, and this method disposes only the
                // ReportDriver.
                SqlCeDataReader clsDR = null;
                // Any group-by index other than 0 or 1, such as -1 for an empty combo, matches no
                // case and leaves bRetVal false.
                switch (cboGroupby.SelectedIndex)
                {
                    case 1: // group by Payee
                        if (objReport.GetTxnByPayee(ref clsDR, true))
                        {
                            bRetVal = LoadReportByPayee(clsDR);
                        }
                        break;
                    case 0: // group by Category
                        if (objReport.GetTxnByCategory(ref clsDR, true))
                        {
                            bRetVal = LoadReportByCategory(clsDR);
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error",
                                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                  MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (objReport != null)
                    objReport.Dispose();
            }
            return bRetVal;
        }
        /// <summary>
        /// Builds an indented category list with a highlighted subtotal after each parent. Example
        /// rows "Food-&gt;Dining" 10, "Food-&gt;Groceries" 20 and "Rent" 500 give: header "Food"
        /// (0.00), "    Dining" 10, "    Groceries" 20, "Total Food:" 30, then "Rent" 500, "Total
        /// Rent:" 500, and a grand total of 530. Subtotals are only correct when rows with the same
        /// parent arrive next to each other in the reader.
        /// </summary>
        private bool LoadReportByCategory(SqlCeDataReader clsDR)
        {
            decimal decTotalAmount = new decimal(0);
            decimal decTransAmount = new decimal(0);
            try
            {
                string strPaddingSpaces = "    ";
                string strCategory = string.Empty;
                string strDelimiter = "->";
                string strParent = string.Empty;
                string strSubCat = string.Empty;
                decimal decSubtotalAmount = new decimal(0);

                lvRptList.Columns[0].Text = "Category";
                lvRptList.Items.Clear();
                while (clsDR.Read())
                {
                    // Rows with no category name are skipped and left out of the grand total.
                    if (clsDR["TxnCatName"].GetType().Equals(typeof(DBNull)) == false)
                    {
                        decTransAmount = (decimal)clsDR["TxnAmount"];
                        decTotalAmount += decTransAmount;
                        string strCategoryName = clsDR["TxnCatName"].ToString();
                        int ich = strCategoryName.IndexOf(strDelimiter);
                        // The delimiter must come after at least one character; a name starting
                        // with "->" is treated as a parent with no subcategory. The +2 skips the
                        // two delimiter characters.
                        if (ich > 0)
                        {
                            strParent = strCategoryName.Substring(0, ich);
                            strSubCat = strCategoryName.Substring(ich + 2);
                        }
                        else
                        {
                            strParent = strCategoryName;
                            strSubCat = "";
                        }
                        // strCategory holds the previous row's full name, so a change of parent
                        // closes the previous group; on the first row strCategory is empty, so no
                        // total is written yet.
                        if (!GetParent(strCategory).Equals(strParent))
                        {
                            if (!strCategory.Equals(""))
                            {
                                AddListItem("Total " + GetParent(strCategory) + ":", -1, decSubtotalAmount, "H");
                                decSubtotalAmount = 0;
                            }
                            // A header row is added only for parents that have subcategories; a
                            // plain category stands as its own line.
                            if (!strSubCat.Equals(""))
                                AddListItem(strParent, -1, 0, "N");
                        }
                        if (strSubCat.Equals(""))
                            AddListItem(strParent, Convert.ToInt32(clsDR["TxnCatID"]), decTransAmount, "N");
                        else
                            AddListItem(strSubCat.Insert(0, strPaddingSpaces), Convert.ToInt32(clsDR["TxnCatID"]),
                                decTransAmount, "N");
                        decSubtotalAmount = decSubtotalAmount + decTransAmount;
                        strCategory = strCategoryName;
                    }
                }
                // strParent is still empty only if no row had a category, and then no closing
                // total is written.
                if (!strParent.Equals(""))
                {
                    AddListItem("Total " + strParent + ":", -1, decSubtotalAmount, "H");
                }
                // The "N" format adds group separators; the color shows whether the net total is
                // negative.
                lblTotal.Text = decTotalAmount.ToString("N");
                if (decTotalAmount < 0)
                    lblTotal.ForeColor = Program.COLOR_DEBIT;
                else
                    lblTotal.ForeColor = Program.COLOR_CREDIT;
                // set the focus on the first list
                if (lvRptList.Items.Count > 0)
                {
                    // Focusing the first row also lets EnableTransactionMenu decide at once
                    // whether Show Transactions can be used.
                    lvRptList.Items[0].Focused = true;
                    lvRptList.Items[0].Selected = true;
                }
                return true;
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                // Closes and disposes the reader it was given, on success and on error alike.
                if (clsDR != null)
                {
                    if (clsDR.IsClosed == false)
                        clsDR.Close();
                    clsDR.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the text before the first "-&gt;", or the whole string when there is none or
        /// when it is at position 0; "" gives "".
        /// </summary>
        private string GetParent(string givenStr)
        {
            string retStr = string.Empty;
            string strDelimiter = "->";
            int ich = givenStr.IndexOf(strDelimiter);
            if (ich > 0)
                retStr = givenStr.Substring(0, ich);
            else
                retStr = givenStr;
            return retStr;
        }
        /// <summary>
        /// Adds one row to lvRptList; the return value is always true.
        /// </summary>
        private bool AddListItem(string itemName, int itemValue, decimal amount, string ColorInd)
        {
            ListViewItem lviReport;
            string[] arrReport = new string[2];
            arrReport[0] = itemName;
            arrReport[1] = amount.ToString("N");
            lviReport = new ListViewItem(arrReport);
            // The Tag is the category ID for real rows and -1 for header and total rows;
            // mnuTransactions_Click and EnableTransactionMenu test for -1.
            lviReport.Tag = itemValue;
            lvRptList.Items.Add(lviReport);
            // "H" marks header and total rows, which get the panel's yellow background; any other
            // value leaves the default color.
            if (ColorInd.Equals("H"))
            {
                lviReport.BackColor = Color.FromArgb(255, 255, 192);
            }
            return true;
        }
        /// <summary>
        /// One row per reader row, with no grouping or subtotals, because the query is expected to
        /// return one row per payee.
        /// </summary>
        private bool LoadReportByPayee(SqlCeDataReader clsDR)
        {
            decimal decTotalAmount = new decimal(0);
            decimal decTransAmount = new decimal(0);
            try
            {
                lvRptList.Columns[0].Text = "Payee Name";
                lvRptList.Items.Clear();
                while (clsDR.Read())
                {
                    decTransAmount = (decimal)clsDR["TxnAmount"];
                    decTotalAmount += decTransAmount;
                    string[] arrPayee = new string[2];
                    arrPayee[0] = clsDR["PayeeName"].ToString();
                    arrPayee[1] = decTransAmount.ToString("N");
                    ListViewItem lviReport = new ListViewItem(arrPayee);
                    // The payee ID is stored as returned; mnuTransactions_Click converts it to an
                    // int before passing it to LoadTransactions.
                    lviReport.Tag = clsDR["TxnPayeeID"];
                    lvRptList.Items.Add(lviReport);
                }
                lblTotal.Text = decTotalAmount.ToString("N");
                if (decTotalAmount < 0)
                    lblTotal.ForeColor = Program.COLOR_DEBIT;
                else
                    lblTotal.ForeColor = Program.COLOR_CREDIT;

                // set the focus on the first list
                if (lvRptList.Items.Count > 0)
                {
                    lvRptList.Items[0].Focused = true;
                    lvRptList.Items[0].Selected = true;
                }
                return true;
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error",
                                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                  MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (clsDR != null)
                {
                    if (clsDR.IsClosed == false)
                        clsDR.Close();
                    clsDR.Dispose();
                }
            }
        }
        /// <summary>
        /// The list-only menu items start disabled, because the form opens on the filter panel.
        /// </summary>
        private void frmReport_Load(object sender, EventArgs e)
        {
            // disable menu "Transactions"
            mnuTransactions.Enabled = false;
            mnuFilter.Enabled = false;
            // set mouse to default
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Closing steps back one panel (transactions to report list, report list to filter) and
        /// cancels the close. Only a close from the filter panel, or after Close from the menu,
        /// goes through.
        /// </summary>
        private void frmReport_Closing(object sender, CancelEventArgs e)
        {
            if (_CancelClicked == false)
            {
                if (_DisplayType == DisplayTypeConstants.ReportList)
                {
                    ShowDisplay(DisplayTypeConstants.ReportFilter, string.Empty);
                    e.Cancel = true;
                    return;
                }
                else if (_DisplayType == DisplayTypeConstants.TransList)
                {
                    ShowDisplay(DisplayTypeConstants.ReportList, "By " + cboGroupby.Text);
                    e.Cancel = true;
                    return;
                }
            }
            // Undoes the Hide in frmReport_Activated.
            if (_ParentForm != null)
            {
                _ParentForm.Show();
            }
        }
        /// <summary>
        /// Loads the transactions behind one report row. type is the group-by index: 0 filters by
        /// category ID and shows the payee in the third column; 1 filters by payee ID and shows the
        /// category. It uses the same period and account filter as the report.
        /// </summary>
        private bool LoadTransactions(int id, int type)
        {
            ReportDriver objReport = null;
            SqlCeDataReader clsDR = null;
            try
            {
                objReport = new ReportDriver();
                // for criteria of given period
                objReport.FromDate = dtStart.Value;
                objReport.ToDate = dtEnd.Value;

                lvTransList.Items.Clear();
                ListViewItem Item;

                string strGroup = string.Empty;
                bool bRetVal = false;
                List<int> intList = new List<int>();
                intList.Add(id);
                // account
                if (cboAcctName.SelectedIndex > 0)
                {
                    List<int> AccList = new List<int>();
                    AccList.Add((int)((ListItem)cboAcctName.SelectedItem).Value);
                    objReport.Account = AccList;
                }
                if (type == 0)
                {
                    strGroup = "Payee";
                    objReport.Category =  intList;
                    bRetVal = objReport.GetTxnByCategory(ref clsDR, false);
                }
                else
                {
                    strGroup = "Category";
                    objReport.Payee = intList;
                    bRetVal = objReport.GetTxnByPayee(ref clsDR, false);
                }
                // The third column is renamed to whichever grouping is not being filtered on.
                lvTransList.Columns[2].Text = strGroup;
                if (!bRetVal)
                {
                    MessageBox.Show("Error in reading Transactions.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
                decimal decTotAmount = new decimal(0);
                decimal decTranAmount;
                string strDetail;
                while (clsDR.Read())
                {
                    // Each amount is added to the total before display, so the footer equals the
                    // sum of the listed rows.
                    decTranAmount = Convert.ToDecimal(clsDR["TxnAmount"]);
                    strDetail = string.Empty;
                    if (type == 0)
                        strDetail = clsDR["PayeeName"].ToString();
                    else
                        strDetail = clsDR["TxnCatName"].ToString();

                    decTotAmount += decTranAmount;
                    string[] arrTrans = new string[4];
                    // The date is formatted with the registry-read short format from
                    // _ShortDateFormat.
                    arrTrans[0] = Convert.ToDateTime(clsDR["TxnDate"]).ToString(_ShortDateFormat);
                    arrTrans[1] = clsDR["AcctName"].ToString(); // in every case
                    arrTrans[2] = strDetail;
                    // The "F" format shows fixed decimals with no group separators, unlike the "N"
                    // used in the report list.
                    arrTrans[3] = decTranAmount.ToString("F");
                    Item = new ListViewItem(arrTrans);
                    // The transaction ID is stored as a string, unlike the integer Tags in
                    // lvRptList.
                    Item.Tag = clsDR["TxnID"].ToString();
                    lvTransList.Items.Add(Item);
                }
                LblTransTotal.Text = decTotAmount.ToString("F");
                if (decTotAmount < 0)
                    LblTransTotal.ForeColor = Program.COLOR_DEBIT;
                else
                    LblTransTotal.ForeColor = Program.COLOR_CREDIT;

                // set the focus on the first list
                if (lvTransList.Items.Count > 0)
                {
                    lvTransList.Items[0].Focused = true;
                    lvTransList.Items[0].Selected = true;
                }
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                 MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (clsDR != null)
                {
                    if (clsDR.IsClosed == false)
                        clsDR.Close();
                }
                if (objReport != null)
                    objReport.Dispose();
            }
            return true;

        }
        /// <summary>
        /// Enter opens the focused row's transactions; Up on the first row and Down on the last row
        /// wrap to the other end.
        /// </summary>
        private void lvRptList_KeyDown(object sender, KeyEventArgs e)
        {
            int itemcount = lvRptList.Items.Count;
            switch (e.KeyCode)
            {
                case Keys.Return:
                    mnuTransactions_Click(sender, e);
                    break;
                case Keys.Up:
                    if (itemcount > 0)
                    {
                        // The wrap only happens from the first row; otherwise the key is left for
                        // the ListView's normal movement.
                        if (lvRptList.Items[0].Focused == true)
                        {
                            // set focus to last item
                            lvRptList.Items[itemcount - 1].Focused = true;
                            lvRptList.Items[itemcount - 1].Selected = true;
                            lvRptList.EnsureVisible(itemcount - 1);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Down:
                    if (itemcount > 0)
                    {
                        if (lvRptList.Items[itemcount - 1].Focused == true)
                        {
                            // set focus to first item
                            lvRptList.Items[0].Focused = true;
                            lvRptList.Items[0].Selected = true;
                            lvRptList.EnsureVisible(0);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Right:
                    break;
            }
        }

        /// <summary>
        /// Same wrap-around as the report list, but Enter does nothing here.
        /// </summary>
        private void lvTransList_KeyDown(object sender, KeyEventArgs e)
        {
            int itemcount = lvTransList.Items.Count;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (itemcount > 0)
                    {
                        if (lvTransList.Items[0].Focused == true)
                        {
                            // set focus to last item
                            lvTransList.Items[itemcount - 1].Focused = true;
                            lvTransList.Items[itemcount - 1].Selected = true;
                            lvTransList.EnsureVisible(itemcount - 1);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Down:
                    if (itemcount > 0)
                    {
                        if (lvTransList.Items[itemcount - 1].Focused == true)
                        {
                            // set focus to first item
                            lvTransList.Items[0].Focused = true;
                            lvTransList.Items[0].Selected = true;
                            lvTransList.EnsureVisible(0);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Right:
                    break;
                case Keys.Return:
                    break;
            }
        }

        /// <summary>
        /// Opens the transaction list for the focused report row; header and total rows (Tag -1)
        /// are ignored.
        /// </summary>
        private void mnuTransactions_Click(object sender, EventArgs e)
        {
            if (lvRptList.FocusedItem != null)
            {
                int id = Convert.ToInt32(lvRptList.FocusedItem.Tag);
                                
                if (id != -1)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (LoadTransactions(id, cboGroupby.SelectedIndex))
                        ShowDisplay(DisplayTypeConstants.TransList, lvRptList.FocusedItem.Text.Trim());
                    Cursor.Current = Cursors.Default;
                }
            }

        }

        private void lvRptList_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableTransactionMenu();
        }
        /// <summary>
        /// With no focused item the menu's enabled state is left as it was.
        /// </summary>
        private void EnableTransactionMenu()
        {
            if (lvRptList.FocusedItem != null)
            {
                int id = Convert.ToInt32(lvRptList.FocusedItem.Tag);
                if (id != -1)
                    mnuTransactions.Enabled = true;
                else
                    mnuTransactions.Enabled = false;
            }
        }

        /// <summary>
        /// Program is told when this form stops being active; ArrivingForm below is the matching
        /// call.
        /// </summary>
        private void frmReport_Deactivate(object sender, EventArgs e)
        {
            Program.LeavingForm(this);
        }

        /// <summary>
        /// Hides the parent each time this form becomes active, so only one of them shows.
        /// </summary>
        private void frmReport_Activated(object sender, EventArgs e)
        {
            if (_ParentForm != null)
            {
                _ParentForm.Hide();
            }
            Program.ArrivingForm(this);
        }

        /// <summary>
        /// The export type follows the current panel; on the filter panel nothing happens, and
        /// ShowDisplay disables this item there.
        /// </summary>
        private void mnuExport_Click(object sender, EventArgs e)
        {
            if (_DisplayType == DisplayTypeConstants.ReportList)
                Program.ShowForm(this, new frmProgress(this, frmProgress.DisplayTypeConstants.ExportReportGroup));
            else if (_DisplayType == DisplayTypeConstants.TransList)
                Program.ShowForm(this, new frmProgress(this, frmProgress.DisplayTypeConstants.ExportReportTrans));
        }

    }
}
