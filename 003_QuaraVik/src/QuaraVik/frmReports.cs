/*
 * Runs transaction reports in one form: InitializeControls fills the report and period lists,
 * GetDateRange turns the chosen period into the two date pickers, and LoadRecords passes dates,
 * amount bounds and the optional account, payee and category ID lists to a ReportDriver. The
 * report index picks both the driver query and one of three loaders. Each loader rebuilds the grid
 * columns, streams the reader into rows with group subtotals and a grand total, and closes the
 * reader. Hidden columns 0 to 6 have the same layout in every report, so GetTxnInfo can read IDs
 * back for Edit and Delete whichever report is shown. _CurrentRow carries the selected row across
 * reloads.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using QuaraVik.DataMgr;
using System.Text;

namespace QuaraVik
{
    /// <summary>
    /// Implements the Reports module feature for the QuaraVik Money Manager microsite
    /// </summary>
    public partial class frmReports : Form
    {

        #region Private Members

        /// <summary>
        /// Starting period. InitializeControls selects this entry in the period list, which fires
        /// GetDateRange and fills the date pickers. Its numeric value is used directly as the combo
        /// index, so PeriodType values must run 0, 1, 2 and so on in declaration order.
        /// </summary>
        private PeriodType _Period = PeriodType.Last_30_Days;

        /// <summary>
        /// Index of the grid row to reselect after the next load. GetTxnInfo, Open2Edit, Delete and
        /// a right click set it, and Delete leaves it one row up. The loaders raise a negative
        /// value to 0 and skip the selection if it is past the last row.
        /// </summary>
        private int _CurrentRow = 0;
        /// <summary>
        /// Position in the hidden report list to select on Load, which then decides which query and
        /// loader LoadRecords uses (0 to 5; 6 loads nothing). Being internal, other code in the
        /// assembly can set it before the form loads; a value past the list's item count makes the
        /// SelectedIndex assignment throw.
        /// </summary>
        internal int _ReportIndex = 0;
        /// <summary>
        /// Account IDs chosen in the filter dialog. LoadRecords passes them to the driver only
        /// while chkAccount is checked, and unchecking the box does not clear the list.
        /// </summary>
        private List<int> _AccountList = new List<int>();
        /// <summary>
        /// Payee IDs from the filter dialog, sent to the driver only while chkPayee is checked.
        /// </summary>
        private List<int> _PayeeList = new List<int>();
        /// <summary>
        /// Category IDs from the filter dialog, sent to the driver only while chkCategory is
        /// checked.
        /// </summary>
        private List<int> _CategoryList = new List<int>();


        /// <summary>
        /// Right-click menu that InitializePopupMenu builds again each time the grid layout is
        /// rebuilt, and attaches to the grid and to every column.
        /// </summary>
        ContextMenuStrip mnuPopup;
        ToolStripMenuItem mnuEdit;
        ToolStripMenuItem mnuDelete;
        ToolStripSeparator mnuSep1;
        ToolStripSeparator mnuSep2;
        ToolStripSeparator mnuSep3;
        ToolStripMenuItem mnuRefresh;
        private bool _ShowGroupTotal = true;
        #endregion

        #region Contructors

        public frmReports()
        {
            InitializeComponent();
        }

        #endregion

        #region  Events

        /// <summary>
        /// Wired to the form's Load event in the designer code. It only prepares the lists and the
        /// date range, so the grid stays empty until the user runs a report.
        /// </summary>
        private void frmAccountSummary_Load(object sender, System.EventArgs e)
        {
            InitializeControls();
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Fills the two drop-down lists from enums and applies the starting selections.
        /// Enum.GetNames and Enum.GetValues both return members sorted by underlying value, so
        /// entry i of each array belongs to the same member and a combo position equals the
        /// member's rank.
        /// </summary>
        private void InitializeControls()
        {
            // The report list stays hidden (its tool strip is hidden in the designer too), so the
            // report is chosen only through _ReportIndex.
            cboReportName.Visible = false;
            string[] eNames = Enum.GetNames(typeof(AvailableReports));
            Array eValues = Enum.GetValues(typeof(AvailableReports));

            string txtReportName = "";
            for (int i = 0; i < eValues.Length; i++)
            {
                // Display text is the member name with underscores turned into spaces. The
                // ListItem pairs that text with the member's integer value.
                txtReportName = eNames.GetValue(i).ToString().Replace("_", " ");
                ListItem lstItem = new ListItem(txtReportName, Convert.ToInt32(eValues.GetValue(i)));
                cboReportName.Items.Add(lstItem);
            }
            // Selects the report that LoadRecords and InitializeDataGrid switch on. It throws if
            // _ReportIndex is outside the item range.
            cboReportName.SelectedIndex = _ReportIndex;
            eNames = null;
            eValues = null;

            // The same two array variables are reused for the period list.
            eNames = Enum.GetNames(typeof(PeriodType));
            eValues = Enum.GetValues(typeof(PeriodType));

            txtReportName = "";

            for (int i = 0; i < eValues.Length; i++)
            {
                // PeriodType names are shown the same way, e.g. Last_30_Days appears as Last 30
                // Days.
                txtReportName = eNames.GetValue(i).ToString().Replace("_", " ");
                ListItem lstItem = new ListItem(txtReportName, Convert.ToInt32(eValues.GetValue(i)));
                cboTemplateDate.Items.Add(lstItem);
            }
            // Changing the index from -1 raises SelectedIndexChanged, which runs GetDateRange and
            // writes the period's start and end into the pickers. The cast assumes that PeriodType
            // value n sits at list position n.
            cboTemplateDate.SelectedIndex = (int)_Period;

            // A white background replaces the grid's default grey, so the empty area looks blank
            // before any report is loaded.
            dataGrid.BackgroundColor = Color.White;

            txtMinAmount.SelectAll();
            txtMaxAmount.SelectAll();
        }

        /// <summary>
        /// Rebuilds the grid's right-click menu. Edit and Delete act on the current row through
        /// Open2Edit and Delete, and Refresh reloads through tbrRefresh_Click. InitializeDataGrid
        /// calls this after every column rebuild, because the freshly added columns start without a
        /// menu of their own.
        /// </summary>
        private void InitializePopupMenu()
        {
            mnuPopup = new ContextMenuStrip();

            mnuEdit = new ToolStripMenuItem();
            mnuEdit.Text = "&Edit";
            mnuEdit.Image = Properties.Resources.Edit16;
            mnuEdit.Click += new EventHandler(tbrEdit_Click);

            mnuDelete = new ToolStripMenuItem();
            mnuDelete.Text = "&Delete";
            mnuDelete.Image = Properties.Resources.Delete16;
            mnuDelete.Click += new EventHandler(tbrDelete_Click);

            mnuRefresh = new ToolStripMenuItem();
            mnuRefresh.Text = "&Refresh";
            mnuRefresh.Image = Properties.Resources.Refresh16;
            // The F5 shortcut matches the F5 handling in dataGrid_KeyDown; both paths end in
            // LoadRecords.
            mnuRefresh.ShortcutKeys = Keys.F5;
            mnuRefresh.Click += new EventHandler(tbrRefresh_Click);

            mnuSep1 = new ToolStripSeparator();
            mnuSep2 = new ToolStripSeparator();
            mnuSep3 = new ToolStripSeparator();

            // Only Edit, Delete, one separator and Refresh are placed on the menu.
            mnuPopup.Items.AddRange(new ToolStripItem[] { mnuEdit, mnuDelete, mnuSep1, mnuRefresh });

            foreach (DataGridViewColumn d in dataGrid.Columns)
            {
                d.ContextMenuStrip = mnuPopup;
            }
            dataGrid.ContextMenuStrip = mnuPopup;
        }

        /// <summary>
        /// Shows the account picker seeded with the current list. On OK the returned list replaces
        /// _AccountList before chkAccount is set. CheckedChanged then sees the new count and does
        /// not reopen the dialog when the list is non-empty, and the report reloads. Cancel leaves
        /// the list, the checkbox and the grid unchanged.
        /// </summary>
        private void OpenAccountFilter()
        {
            frmReportsParam frm = new frmReportsParam();

            // Type code 1 goes with AccountList; the payee and category openers use 2 and 3 with
            // their own lists.
            frm.SelectedType = 1;
            frm.AccountList = _AccountList;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                _AccountList = frm.AccountList;
                // IsFiltered decides the checkbox. A false value only stops LoadRecords from
                // sending the list; the returned list is still stored.
                chkAccount.Checked = frm.IsFiltered;
                LoadRecords();
            }
        }

        /// <summary>
        /// Same flow as OpenAccountFilter for payees, with type code 2 and chkPayee.
        /// </summary>
        private void OpenPayeeFilter()
        {
            frmReportsParam frm = new frmReportsParam();

            frm.SelectedType = 2;
            frm.PayeeList = _PayeeList;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                _PayeeList = frm.PayeeList;
                chkPayee.Checked = frm.IsFiltered;
                LoadRecords();
            }
        }

        /// <summary>
        /// Same flow as OpenAccountFilter for categories, with type code 3 and chkCategory.
        /// </summary>
        private void OpenCategoryFilter()
        {
            frmReportsParam frm = new frmReportsParam();

            frm.SelectedType = 3;
            frm.CategoryList = _CategoryList;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                _CategoryList = frm.CategoryList;
                chkCategory.Checked = frm.IsFiltered;
                LoadRecords();
            }
        }
        #endregion

        #region control events
        /// <summary>
        /// The button beside each checkbox opens its picker whatever the checkbox state, so a saved
        /// list can be edited at any time.
        /// </summary>
        private void cmdAccount_Click(object sender, EventArgs e)
        {
            OpenAccountFilter();
        }

        private void cmdPayee_Click(object sender, EventArgs e)
        {
            OpenPayeeFilter();
        }

        private void cmdCategory_Click(object sender, EventArgs e)
        {
            OpenCategoryFilter();
        }

        /// <summary>
        /// Checking the box with no accounts chosen opens the picker at once; with a saved list it
        /// only re-enables that list for the next run. Unchecking does not reload. If the picker is
        /// cancelled, the box stays checked with an empty list.
        /// </summary>
        private void chkAccount_CheckedChanged(object sender, EventArgs e)
        {
            if ((chkAccount.Checked) && (_AccountList.Count == 0))
            {
                OpenAccountFilter();
            }
        }

        /// <summary>
        /// Same rule as chkAccount_CheckedChanged, applied to the payee list.
        /// </summary>
        private void chkPayee_CheckedChanged(object sender, EventArgs e)
        {
            if ((chkPayee.Checked) && (_PayeeList.Count == 0))
            {
                OpenPayeeFilter();
            }
        }

        /// <summary>
        /// Same rule as chkAccount_CheckedChanged, applied to the category list.
        /// </summary>
        private void chkCategory_CheckedChanged(object sender, EventArgs e)
        {
            if ((chkCategory.Checked) && (_CategoryList.Count == 0))
            {
                OpenCategoryFilter();
            }
        }

        /// <summary>
        /// Gathers the filter values into a new ReportDriver, runs the query for the selected
        /// report and lets the matching loader fill the grid. Filters, dates and amounts are read
        /// fresh from the controls on every call. Afterwards the controls are rewritten from the
        /// driver's properties, so they show what the query was given. Any exception from the query
        /// or the loader ends in a message box.
        /// </summary>
        public void LoadRecords()
        {
            // A fresh driver is made for each run, so a filter from a previous run applies only if
            // its checkbox is still ticked.
            QuaraVik.DataMgr.ReportDriver clsRpt = new ReportDriver();

            try
            {
                // A filter list reaches the driver only while its checkbox is ticked; otherwise
                // that driver property keeps its default.
                if (chkAccount.Checked)
                    clsRpt.Account = _AccountList;
                if (chkPayee.Checked)
                    clsRpt.Payee = _PayeeList;
                if (chkCategory.Checked)
                    clsRpt.Category = _CategoryList;

                // If any conversion fails, the empty catch skips the rest of this block. For
                // example, a non-numeric Min Amount leaves both MinAmount and MaxAmount at the
                // driver's defaults, while the dates already set stay. The write-back below then
                // replaces the bad text with that default.
                try
                {
                    // Picker Text is in short-date form, as GetDateRange writes it, and
                    // Convert.ToDateTime parses it with the current culture.
                    clsRpt.FromDate = Convert.ToDateTime(this.dtpFromDate.Text);
                    clsRpt.ToDate = Convert.ToDateTime(this.dtpToDate.Text);
                    clsRpt.MinAmount = Convert.ToDecimal(this.txtMinAmount.Text.Trim());
                    clsRpt.MaxAmount = Convert.ToDecimal(this.txtMaxAmount.Text.Trim());
                }
                catch
                {

                }

                // Filled through ref by the driver's Get call and closed by each loader in its
                // finally block. A loader runs only when the Get call returns true.
                SqlCeDataReader clsDR = null;

                // Cases follow the order of the report list. Case 6, and any other index, runs no
                // query and leaves the grid as it was, but the controls below are still rewritten.
                switch (this.cboReportName.SelectedIndex)
                {
                    // The detailed and summary variants share one query method and one loader,
                    // told apart by the bool argument.
                    case 0: //Transaction by Account - Detailed
                        if (clsRpt.GetTxnByAccount(ref clsDR, true))
                            LoadTxnByAccount(clsDR, true);
                        break;
                    case 1: //Transaction by Account - Summary
                        if (clsRpt.GetTxnByAccount(ref clsDR, false))
                            LoadTxnByAccount(clsDR, false);
                        break;
                    case 2: //Transaction by Payee - Detailed
                        if (clsRpt.GetTxnByPayee(ref clsDR, true))
                            LoadTxnByPayee(clsDR, true);
                        break;
                    case 3: //Transaction by Payee - Summary
                        if (clsRpt.GetTxnByPayee(ref clsDR, false))
                            LoadTxnByPayee(clsDR, false);
                        break;
                    case 4: //Transaction by Category - Detailed
                        if (clsRpt.GetTxnByCategory(ref clsDR, true))
                            LoadTxnByCategory(clsDR, true);
                        break;
                    case 5: //Transaction by Category - Summary
                        if (clsRpt.GetTxnByCategory(ref clsDR, false))
                            LoadTxnByCategory(clsDR, false);
                        break;
                    case 6: //Transfers
                        break;
                }

                // Format N gives group separators and two decimals, e.g. 1234.5 becomes 1,234.50
                // in a culture with comma groups. Convert.ToDecimal accepts that text again on the
                // next run.
                txtMinAmount.Text = clsRpt.MinAmount.ToString("N");
                txtMaxAmount.Text = clsRpt.MaxAmount.ToString("N");
                // Dates go back in short-date form, so the next call parses them the same way.
                dtpFromDate.Text = clsRpt.FromDate.ToString("d");
                dtpToDate.Text = clsRpt.ToDate.ToString("d");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The Run button is the form's AcceptButton in the designer, so pressing Enter in the
        /// filter controls also lands here.
        /// </summary>
        private void cmdRun_Click(object sender, EventArgs e)
        {
            LoadRecords();
        }

        /// <summary>
        /// Rebuilds the columns for the selected report and then the popup menu. Each loader calls
        /// this before adding rows, so switching reports never mixes layouts. An index outside 0 to
        /// 5 keeps the old columns but still gets a fresh menu.
        /// </summary>
        private void InitializeDataGrid()
        {
            switch (this.cboReportName.SelectedIndex)
            {
                case 0: //Transaction by Account - Detailed
                    InitDataGrid_ByAccounts(true);
                    break;
                case 1: //Transaction by Account - Summary
                    InitDataGrid_ByAccounts(false);
                    break;
                case 2: //Transaction by Payee - Detailed
                    InitDataGrid_ByPayee(true);
                    break;
                case 3: //Transaction by Payee - Summary
                    InitDataGrid_ByPayee(false);
                    break;
                case 4: //Transaction by Category - Detailed
                    InitDataGrid_ByCategory(true);
                    break;
                case 5: //Transaction by Category - Summary
                    InitDataGrid_ByCategory(false);
                    break;
            }

            InitializePopupMenu();
        }

        /// <summary>
        /// Sets up the 17 columns of the account report. The add order must match
        /// gridMapping_ByAccount, because every later cell access goes through those enum values.
        /// Columns 0 to 6 also match gridMapping_Hidden.
        /// </summary>
        private void InitDataGrid_ByAccounts(bool summary)
        {
            dataGrid.Columns.Clear();
            DataGridViewColumn cols = new DataGridViewColumn();
            dataGrid.Columns.Add("IsValidTxn", "IsValidTxn");
            dataGrid.Columns.Add("TxnID", "Txn #");
            dataGrid.Columns.Add("TxnAcctID", "TxnAcctID");
            dataGrid.Columns.Add("TxnPayeeID", "TxnPayeeID");
            dataGrid.Columns.Add("TxnCatID", "TxnCatID");
            dataGrid.Columns.Add("TxnAcctName", "TxnAcctName");
            dataGrid.Columns.Add("IsChild", "IsChild");
            // Position 7 holds the grouping column in all three layouts, and dataGrid_SortCompare
            // relies on that.
            dataGrid.Columns.Add("AcctName", "Account Name");
            dataGrid.Columns.Add("TxnDate", "Date");
            dataGrid.Columns.Add("TxnRefNbr", "RefNbr");
            dataGrid.Columns.Add("TxnCount", "Count");
            dataGrid.Columns.Add("TxnPayeeName", "Payee");
            dataGrid.Columns.Add("TxnCatName", "Category");
            dataGrid.Columns.Add("DrAmount", "Withdrawal (-)");
            dataGrid.Columns.Add("CrAmount", "Deposit (+)");
            dataGrid.Columns.Add("TxnAmount", "Balance");
            dataGrid.Columns.Add("StatusDesc", "Status");

            // Format N applies only when a cell holds a number. The loaders store decimal values
            // here, so e.g. 1500 shows as 1,500.00.
            dataGrid.Columns[(int)gridMapping_ByAccount.DrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByAccount.CrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByAccount.BalanceAmount].DefaultCellStyle.Format = "N";

            // Detailed reports carry running balances and subtotal rows between groups, and
            // sorting would separate those rows from their groups, so sorting is switched off.
            // Summary rows stand alone and can be sorted by clicking a header.
            if (!summary)
                foreach (DataGridViewColumn dgcol in dataGrid.Columns)
                    dgcol.SortMode = DataGridViewColumnSortMode.NotSortable;

            // Columns 0 to 6 hold IDs and flags that Edit and Delete read back; they stay hidden
            // in both modes.
            dataGrid.Columns[(int)gridMapping_ByAccount.IsValidTxn].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnAcctID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnPayeeID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCatID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnAcctName].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByAccount.IsChild].Visible = false;
            // Detail mode shows the per-transaction columns and hides Count; summary mode does the
            // reverse.
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnDate].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnRefNbr].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnPayeeName].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCatName].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCount].Visible = summary;
            dataGrid.Columns[(int)gridMapping_ByAccount.StatusDesc].Visible = false;

            //Right align header
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnDate].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnDate].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGrid.Columns[(int)gridMapping_ByAccount.DrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.DrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.CrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.CrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.BalanceAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByAccount.BalanceAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByAccount.AcctName].Width = 150;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnDate].Width = 75;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnRefNbr].Width = 75;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnPayeeName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByAccount.TxnCatName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByAccount.DrAmount].Width = 130;
            dataGrid.Columns[(int)gridMapping_ByAccount.CrAmount].Width = 130;
            dataGrid.Columns[(int)gridMapping_ByAccount.BalanceAmount].Width = 130;

            dataGrid.Columns[(int)gridMapping_ByAccount.StatusDesc].Width = 50;


            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;

            dataGrid.Columns[(int)gridMapping_ByAccount.DrAmount].DefaultCellStyle.BackColor = Color.Wheat;
            dataGrid.Columns[(int)gridMapping_ByAccount.CrAmount].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGrid.Columns[(int)gridMapping_ByAccount.BalanceAmount].DefaultCellStyle.BackColor = Color.Silver;

            //Set the row headers
            DataGridViewRow rowheaders;
            // RowTemplate is the model for rows added afterwards, so the fixed 20-pixel height
            // applies to every row the loader adds next.
            rowheaders = dataGrid.RowTemplate;
            rowheaders.Height = 20;       //Set the row headers to 20 pixels height
            rowheaders.MinimumHeight = 20;
            rowheaders.Resizable = DataGridViewTriState.False;       //Fix the row headers so they cannot be changed

            dataGrid.BackgroundColor = Color.White;       //Set the grid background to white

        }

        /// <summary>
        /// Payee layout: the same 17 columns and hidden block 0 to 6 as the account report, but
        /// with the payee name at 7, the account name at 9, and Income before Expense. Positions
        /// must match gridMapping_ByPayee.
        /// </summary>
        private void InitDataGrid_ByPayee(bool summary)
        {
            dataGrid.Columns.Clear();
            DataGridViewColumn cols = new DataGridViewColumn();

            dataGrid.Columns.Add("IsValidTxn", "IsValidTxn");
            dataGrid.Columns.Add("TxnID", "Txn #");
            dataGrid.Columns.Add("TxnAcctID", "TxnAcctID");
            dataGrid.Columns.Add("TxnPayeeID", "TxnPayeeID");
            dataGrid.Columns.Add("TxnCatID", "TxnCatID");
            dataGrid.Columns.Add("TxnAcctName", "TxnAcctName");
            dataGrid.Columns.Add("IsChild", "IsChild");
            dataGrid.Columns.Add("TxnPayeeName", "Payee");
            dataGrid.Columns.Add("TxnDate", "Date");
            dataGrid.Columns.Add("AcctName", "Account Name");
            dataGrid.Columns.Add("TxnRefNbr", "Ref Nbr");
            dataGrid.Columns.Add("TxnCount", "Count");
            dataGrid.Columns.Add("TxnCatName", "Category");
            dataGrid.Columns.Add("CrAmount", "Income");
            dataGrid.Columns.Add("DrAmount", "Expense");
            dataGrid.Columns.Add("TxnAmount", "Balance");
            dataGrid.Columns.Add("StatusDesc", "Status");

            // The hidden TxnCatID column gets integer formatting because the loader also stores
            // the summed count there in the grand total row.
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCatID].DefaultCellStyle.Format = "#,##0";
            dataGrid.Columns[(int)gridMapping_ByPayee.CrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByPayee.DrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByPayee.BalanceAmount].DefaultCellStyle.Format = "N";

            if (!summary)
                foreach (DataGridViewColumn dgcol in dataGrid.Columns)
                    dgcol.SortMode = DataGridViewColumnSortMode.NotSortable;

            dataGrid.Columns[(int)gridMapping_ByPayee.IsValidTxn].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnAcctID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnPayeeID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCatID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnAcctName].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.IsChild].Visible = false;
            // In summary mode the account, date, reference and category columns are hidden and
            // Count is shown.
            dataGrid.Columns[(int)gridMapping_ByPayee.AcctName].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnDate].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnRefNbr].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByPayee.StatusDesc].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCount].Visible = summary;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCatName].Visible = !summary;

            //Right align header
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.CrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.CrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.DrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.DrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.BalanceAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByPayee.BalanceAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByPayee.TxnDate].Width = 73;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnPayeeName].Width = 150;
            dataGrid.Columns[(int)gridMapping_ByPayee.AcctName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByPayee.TxnCatName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByPayee.CrAmount].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByPayee.DrAmount].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByPayee.BalanceAmount].Width = 120;

            dataGrid.Columns[(int)gridMapping_ByPayee.StatusDesc].Width = 50;

            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;

            dataGrid.Columns[(int)gridMapping_ByPayee.DrAmount].DefaultCellStyle.BackColor = Color.Wheat;
            dataGrid.Columns[(int)gridMapping_ByPayee.CrAmount].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGrid.Columns[(int)gridMapping_ByPayee.BalanceAmount].DefaultCellStyle.BackColor = Color.Silver;

            //Set the row headers
            DataGridViewRow rowheaders;
            rowheaders = dataGrid.RowTemplate;
            rowheaders.Height = 20;       //Set the row headers to 20 pixels height
            rowheaders.MinimumHeight = 20;
            rowheaders.Resizable = DataGridViewTriState.False;       //Fix the row headers so they cannot be changed

            dataGrid.BackgroundColor = Color.White;       //Set the grid background to white

        }

        /// <summary>
        /// Category layout: category name at 7 and payee at 12, otherwise like the payee layout.
        /// Positions must match gridMapping_ByCategory.
        /// </summary>
        private void InitDataGrid_ByCategory(bool summary)
        {
            //Set up datagrid columns
            dataGrid.Columns.Clear();
            DataGridViewColumn cols = new DataGridViewColumn();

            dataGrid.Columns.Add("IsValidTxn", "IsValidTxn");
            dataGrid.Columns.Add("TxnID", "Txn #");
            dataGrid.Columns.Add("TxnAcctID", "TxnAcctID");
            dataGrid.Columns.Add("TxnPayeeID", "TxnPayeeID");
            dataGrid.Columns.Add("TxnCatID", "TxnCatID");
            dataGrid.Columns.Add("TxnAcctName", "TxnAcctName");
            dataGrid.Columns.Add("IsChild", "IsChild");
            dataGrid.Columns.Add("TxnCatName", "Category");
            dataGrid.Columns.Add("TxnDate", "Date");
            dataGrid.Columns.Add("AcctName", "Account Name");
            dataGrid.Columns.Add("TxnRefNbr", "Ref Nbr");
            dataGrid.Columns.Add("TxnCount", "Count");
            dataGrid.Columns.Add("TxnPayeeName", "Payee");
            dataGrid.Columns.Add("CrAmount", "Income");
            dataGrid.Columns.Add("DrAmount", "Expense");
            dataGrid.Columns.Add("TxnAmount", "Balance");
            dataGrid.Columns.Add("StatusDesc", "Status");

            // Same integer format as in the payee layout, since the grand total row puts
            // txnTotalCount in this hidden cell.
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCatID].DefaultCellStyle.Format = "#,##0";
            dataGrid.Columns[(int)gridMapping_ByCategory.CrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByCategory.DrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping_ByCategory.BalanceAmount].DefaultCellStyle.Format = "N";

            if (!summary)
                foreach (DataGridViewColumn dgcol in dataGrid.Columns)
                    dgcol.SortMode = DataGridViewColumnSortMode.NotSortable;

            dataGrid.Columns[(int)gridMapping_ByCategory.IsValidTxn].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnAcctID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnPayeeID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCatID].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnAcctName].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.IsChild].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.AcctName].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnDate].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnRefNbr].Visible = !summary;
            dataGrid.Columns[(int)gridMapping_ByCategory.StatusDesc].Visible = false;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCount].Visible = summary;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnPayeeName].Visible = !summary;

            //Right align header
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.CrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.CrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.DrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.DrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.BalanceAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping_ByCategory.BalanceAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping_ByCategory.TxnDate].Width = 73;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnCatName].Width = 150;
            dataGrid.Columns[(int)gridMapping_ByCategory.AcctName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnRefNbr].Width = 75;
            dataGrid.Columns[(int)gridMapping_ByCategory.TxnPayeeName].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByCategory.CrAmount].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByCategory.DrAmount].Width = 120;
            dataGrid.Columns[(int)gridMapping_ByCategory.BalanceAmount].Width = 120;

            dataGrid.Columns[(int)gridMapping_ByCategory.StatusDesc].Width = 50;

            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;

            dataGrid.Columns[(int)gridMapping_ByCategory.DrAmount].DefaultCellStyle.BackColor = Color.Wheat;
            dataGrid.Columns[(int)gridMapping_ByCategory.CrAmount].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGrid.Columns[(int)gridMapping_ByCategory.BalanceAmount].DefaultCellStyle.BackColor = Color.Silver;

            //Set the row headers
            DataGridViewRow rowheaders;
            rowheaders = dataGrid.RowTemplate;
            rowheaders.Height = 20;       //Set the row headers to 20 pixels height
            rowheaders.MinimumHeight = 20;
            rowheaders.Resizable = DataGridViewTriState.False;       //Fix the row headers so they cannot be changed

            dataGrid.BackgroundColor = Color.White;       //Set the grid background to white


        }

        /// <summary>
        /// Fills the account report from the reader. Rows are added in reader order, and a new
        /// group starts whenever TxnAcctID changes, so the driver must return rows grouped by
        /// account. In detail mode each row's Balance shows the group's running total, a bold Total
        /// row follows each group, and a Grand Total row ends the grid. Summary mode writes one row
        /// per record plus a final Total row. It returns true in every case; errors show a message
        /// box, and the reader is closed in finally.
        /// </summary>
        private bool LoadTxnByAccount(SqlCeDataReader clsDR, bool summary)
        {
            decimal crAmt = 0, drAmt = 0, txnAmt = 0;
            decimal crTotal = 0, drTotal = 0, txnTotal = 0;
            decimal crGrandTotal = 0, drGrandTotal = 0, txnGrandTotal = 0;
            int txnCount = 0;
            int txnTotalCount = 0;
            try
            {
                InitializeDataGrid();
                dataGrid.Rows.Clear();
                DataGridViewRow row;
                // 9-point bold in the grid's font family, used for the grouping column and for all
                // total rows.
                Font boldFont = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9.0f, FontStyle.Bold);
                // 0 means no previous row, so the first record never emits a subtotal. An account
                // ID of 0 would be treated the same way.
                int iPrevRecord = 0;

                int currentRecord = 0;
                while (clsDR.Read())
                {
                    // The account ID picks the group. The direct unboxing cast needs the column to
                    // arrive as a non-null int.
                    currentRecord = (int)clsDR["TxnAcctID"];

                    // TxnCount is read only for summary records. In detail mode txnCount stays 0,
                    // so the Count cells and txnTotalCount stay 0.
                    if (summary)
                        txnCount = (int)clsDR["TxnCount"];

                    // The three amounts are cast straight to decimal, so the query must return
                    // them as non-null decimals.
                    drAmt = (decimal)clsDR["DrAmount"];
                    crAmt = (decimal)clsDR["CrAmount"];
                    txnAmt = (decimal)clsDR["TxnAmount"];

                    // Runs for every record but sets the same column style each time.
                    if (!summary)
                        dataGrid.Columns[(int)gridMapping_ByAccount.AcctName].DefaultCellStyle.Font = boldFont;

                    // Example: balances 100 and -40 for account 5, then 20 for account 7. On the
                    // account 7 record, the Total row for account 5 is added first with Balance
                    // 60, the group sums reset, and the account 7 row then shows 20.
                    if ((iPrevRecord != 0) && (!currentRecord.Equals(iPrevRecord)) && (!summary))
                    {
                        //Add the group total
                        row = new DataGridViewRow();
                        // Rows.Add() returns the new index, and the row is fetched back from the
                        // grid so that its cells exist.
                        row = dataGrid.Rows[dataGrid.Rows.Add()];
                        // The Total row gets IsValidTxn false and account 0 but no TxnID value.
                        // GetTxnInfo's cast of that empty cell throws and is caught, so Edit or
                        // Delete does nothing on this row.
                        row.Cells[(int)gridMapping_ByAccount.IsValidTxn].Value = false;
                        row.Cells[(int)gridMapping_ByAccount.TxnAcctID].Value = 0;
                        // The label sits in the category column, right-aligned below, next to the
                        // amounts.
                        row.Cells[(int)gridMapping_ByAccount.TxnCatName].Value = "Total:";
                        row.Cells[(int)gridMapping_ByAccount.DrAmount].Value = drTotal;
                        row.Cells[(int)gridMapping_ByAccount.CrAmount].Value = crTotal;
                        row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Value = txnTotal;
                        // Negative subtotals are shown in red, with one check per money column.
                        if (drTotal < 0)
                            row.Cells[(int)gridMapping_ByAccount.DrAmount].Style.ForeColor = Color.Red;
                        if (crTotal < 0)
                            row.Cells[(int)gridMapping_ByAccount.CrAmount].Style.ForeColor = Color.Red;
                        if (txnTotal < 0)
                            row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Style.ForeColor = Color.Red;
                        // The row-level bold font overrides the column font, so subtotal rows
                        // stand out from transactions.
                        row.DefaultCellStyle.Font = boldFont;
                        row.Cells[(int)gridMapping_ByAccount.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                        //Zero-out for next group
                        drTotal = 0;
                        crTotal = 0;
                        txnTotal = 0;
                    }

                    row = new DataGridViewRow();
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    // Only detail rows count as transactions, with IsValidTxn true and real IDs.
                    // Summary rows carry 0 IDs, so GetTxnInfo returns false for them.
                    row.Cells[(int)gridMapping_ByAccount.IsValidTxn].Value = !summary;
                    row.Cells[(int)gridMapping_ByAccount.TxnID].Value = summary ? 0 : (int)clsDR["TxnID"];
                    row.Cells[(int)gridMapping_ByAccount.TxnAcctID].Value = summary ? 0 : currentRecord;
                    row.Cells[(int)gridMapping_ByAccount.TxnPayeeID].Value = summary ? 0 : (int)clsDR["TxnPayeeID"];
                    row.Cells[(int)gridMapping_ByAccount.TxnCatID].Value = summary ? 0 : (int)clsDR["TxnCatID"];
                    // IsChild is read from the reader only in detail mode; the && skips the column
                    // lookup when summary is true.
                    row.Cells[(int)gridMapping_ByAccount.IsChild].Value = (!summary) && ((bool)clsDR["IsChild"]);
                    // The account name is stored twice. The hidden copy at 5 stays filled for
                    // Edit, while the visible one at 7 is blanked on repeat rows below.
                    row.Cells[(int)gridMapping_ByAccount.TxnAcctName].Value = (string)clsDR["AcctName"];
                    row.Cells[(int)gridMapping_ByAccount.AcctName].Value = (string)clsDR["AcctName"];
                    // The date is formatted to short-date text here, so the Date column holds
                    // strings rather than DateTime values.
                    row.Cells[(int)gridMapping_ByAccount.TxnDate].Value = summary ? "" : Convert.ToDateTime(clsDR["TxnDate"]).ToString("d");
                    row.Cells[(int)gridMapping_ByAccount.TxnRefNbr].Value = summary ? "" : (string)clsDR["TxnRefNbr"];
                    row.Cells[(int)gridMapping_ByAccount.TxnCount].Value = txnCount;
                    // DBNull payee or category names become empty text instead of failing the
                    // string cast.
                    row.Cells[(int)gridMapping_ByAccount.TxnPayeeName].Value = summary ? "" :
                        (DBNull.Value.Equals(clsDR["PayeeName"]) ? "" : (string)clsDR["PayeeName"]);
                    row.Cells[(int)gridMapping_ByAccount.TxnCatName].Value = summary ? "" :
                        (DBNull.Value.Equals(clsDR["TxnCatName"]) ? "" : (string)clsDR["TxnCatName"]);

                    txnTotalCount = txnTotalCount + txnCount;

                    //Grand totals
                    crGrandTotal = crGrandTotal + crAmt;
                    // Grand totals add every record in both modes. Group sums also grow in summary
                    // mode, but they are reset and written out only in detail mode.
                    drGrandTotal = drGrandTotal + drAmt;
                    txnGrandTotal = txnGrandTotal + txnAmt;

                    //Totals per item (or group; AcctName, in this case)
                    crTotal = crTotal + crAmt;
                    drTotal = drTotal + drAmt;
                    txnTotal = txnTotal + txnAmt;

                    // Withdrawal and Deposit show the record's own amounts; only Balance
                    // accumulates.
                    row.Cells[(int)gridMapping_ByAccount.DrAmount].Value = drAmt;
                    row.Cells[(int)gridMapping_ByAccount.CrAmount].Value = crAmt;
                    // Detail rows show txnTotal, which already includes this record; summary rows
                    // show their own amount. A negative txnTotal colours the cell red.
                    row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Value = summary ? txnAmt : txnTotal;
                    if (txnTotal < 0)
                    {
                        row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Style.ForeColor = Color.Red;
                    }

                    // Rows after the first of a group blank the visible account name, so it
                    // appears once per group. The loop then remembers this account for the next
                    // comparison.
                    if (currentRecord.Equals(iPrevRecord))
                        row.Cells[(int)gridMapping_ByAccount.AcctName].Value = "";
                    iPrevRecord = currentRecord;
                }

                //show last running total only
                if (!summary)
                {
                    //Add the group total
                    row = new DataGridViewRow();
                    // The last group has no following account change, so its Total row is added
                    // here after the loop. With an empty reader, detail mode still adds a zero
                    // Total row.
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    row.Cells[(int)gridMapping_ByAccount.IsValidTxn].Value = false;
                    row.Cells[(int)gridMapping_ByAccount.TxnAcctID].Value = 0;
                    row.Cells[(int)gridMapping_ByAccount.TxnCatName].Value = "Total:";
                    row.Cells[(int)gridMapping_ByAccount.DrAmount].Value = drTotal;
                    row.Cells[(int)gridMapping_ByAccount.CrAmount].Value = crTotal;
                    row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Value = txnTotal;
                    if (drTotal < 0)
                        row.Cells[(int)gridMapping_ByAccount.DrAmount].Style.ForeColor = Color.Red;
                    if (crTotal < 0)
                        row.Cells[(int)gridMapping_ByAccount.CrAmount].Style.ForeColor = Color.Red;
                    if (txnTotal < 0)
                        row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Style.ForeColor = Color.Red;
                    row.DefaultCellStyle.Font = boldFont;
                    row.Cells[(int)gridMapping_ByAccount.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    //Zero-out for next group
                    drTotal = 0;
                    crTotal = 0;
                    txnTotal = 0;
                }

                // Grand total of every record read. In summary mode the label Total: goes in the
                // visible account column; in detail mode Grand Total: goes in the category column.
                row = new DataGridViewRow();
                row = dataGrid.Rows[dataGrid.Rows.Add()];
                row.Cells[(int)gridMapping_ByAccount.IsValidTxn].Value = false;
                // TxnID 0 makes GetTxnInfo return false, so this row cannot be edited or deleted.
                row.Cells[(int)gridMapping_ByAccount.TxnID].Value = 0;
                row.Cells[(int)gridMapping_ByAccount.TxnAcctID].Value = 0;
                row.Cells[(int)gridMapping_ByAccount.AcctName].Value = summary ? "Total:" : "";
                row.Cells[(int)gridMapping_ByAccount.TxnCatName].Value = summary ? "Total:" : "Grand Total:";
                // txnTotalCount is stored in the hidden TxnCatID column of this row, not in the
                // visible Count column.
                row.Cells[(int)gridMapping_ByAccount.TxnCatID].Value = txnTotalCount;
                row.Cells[(int)gridMapping_ByAccount.DrAmount].Value = drGrandTotal;
                row.Cells[(int)gridMapping_ByAccount.CrAmount].Value = crGrandTotal;
                row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Value = txnGrandTotal;
                if (drGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByAccount.DrAmount].Style.ForeColor = Color.Red;
                if (crGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByAccount.CrAmount].Style.ForeColor = Color.Red;
                if (txnGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByAccount.BalanceAmount].Style.ForeColor = Color.Red;
                row.DefaultCellStyle.Font = boldFont;

                row.Cells[(int)gridMapping_ByAccount.AcctName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                row.Cells[(int)gridMapping_ByAccount.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                // Focuses the grid and reselects the remembered row. For example, after the
                // transaction on row 4 is deleted, _CurrentRow is 3, and a negative value becomes
                // 0. If the grid now has fewer rows than that, no explicit selection is made.
                dataGrid.Select();
                if (_CurrentRow < 0)
                    _CurrentRow = 0;
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    // ClearSelection runs first so that only the restored row ends up selected.
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // Runs on success and on failure, so the reader is closed once the grid is filled
                // or the load fails.
                if (clsDR != null)
                    if (!clsDR.IsClosed)
                        clsDR.Close();
            }

            return true;
        }

        /// <summary>
        /// Payee version of LoadTxnByAccount, grouping on TxnPayeeID. It uses -1 to mean no
        /// previous row, so a payee ID of 0 still opens a group normally. Detail rows put TxnCatID
        /// into txnCount, subtotal labels sit in the category column, and the red Balance check
        /// uses the record's own amount.
        /// </summary>
        private bool LoadTxnByPayee(SqlCeDataReader clsDR, bool summary)
        {
            decimal crAmt = 0, drAmt = 0, txnAmt = 0;
            decimal crTotal = 0, drTotal = 0, txnTotal = 0;
            decimal crGrandTotal = 0, drGrandTotal = 0, txnGrandTotal = 0;
            int txnCount = 0;
            int txnTotalCount = 0;
            try
            {
                InitializeDataGrid();
                dataGrid.Rows.Clear();
                DataGridViewRow row;
                Font boldFont = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9.0f, FontStyle.Bold);
                int iPrevRecord = -1;

                int currentRecord = 0;
                while (clsDR.Read())
                {
                    currentRecord = (int)clsDR["TxnPayeeID"];

                    // In detail mode txnCount holds the record's TxnCatID, so the hidden TxnCatID
                    // cell below keeps the category ID that GetTxnInfo reads; the Count column is
                    // hidden in that mode. txnTotalCount adds this value for every record in
                    // either mode.
                    if (summary)
                        txnCount = (int)clsDR["TxnCount"];
                    else
                        txnCount = (int)clsDR["TxnCatID"];

                    drAmt = (decimal)clsDR["DrAmount"];
                    crAmt = (decimal)clsDR["CrAmount"];
                    txnAmt = (decimal)clsDR["TxnAmount"];

                    if (!summary)

                        dataGrid.Columns[(int)gridMapping_ByPayee.TxnPayeeName].DefaultCellStyle.Font = boldFont;

                    // A change of payee closes the previous group. For example, payee 3 with
                    // amounts 50 and -20 shows Balance 50 then 30, and the next payee's first
                    // record adds a Total row of 30 before its own row.
                    if ((iPrevRecord != -1) && (!currentRecord.Equals(iPrevRecord)) && (!summary))
                    {
                        //Add the group total
                        row = new DataGridViewRow();
                        row = dataGrid.Rows[dataGrid.Rows.Add()];
                        row.Cells[(int)gridMapping_ByPayee.IsValidTxn].Value = false;
                        row.Cells[(int)gridMapping_ByPayee.TxnAcctID].Value = 0;
                        row.Cells[(int)gridMapping_ByPayee.TxnCatName].Value = "Total:";
                        row.Cells[(int)gridMapping_ByPayee.CrAmount].Value = crTotal;
                        row.Cells[(int)gridMapping_ByPayee.DrAmount].Value = drTotal;
                        row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Value = txnTotal;
                        if (drTotal < 0)
                            row.Cells[(int)gridMapping_ByPayee.DrAmount].Style.ForeColor = Color.Red;
                        if (crTotal < 0)
                            row.Cells[(int)gridMapping_ByPayee.CrAmount].Style.ForeColor = Color.Red;
                        if (txnTotal < 0)
                            row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Style.ForeColor = Color.Red;
                        row.DefaultCellStyle.Font = boldFont;
                        row.Cells[(int)gridMapping_ByPayee.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                        //Zero-out for next group
                        crTotal = 0;
                        drTotal = 0;
                        txnTotal = 0;
                    }
                    row = new DataGridViewRow();
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    row.Cells[(int)gridMapping_ByPayee.IsValidTxn].Value = !summary;
                    row.Cells[(int)gridMapping_ByPayee.TxnID].Value = summary ? 0 : (int)clsDR["TxnID"];
                    row.Cells[(int)gridMapping_ByPayee.TxnAcctID].Value = summary ? 0 : (int)clsDR["TxnAcctID"];
                    row.Cells[(int)gridMapping_ByPayee.TxnPayeeID].Value = summary ? 0 : (int)clsDR["TxnPayeeID"];
                    // The TxnCatID and TxnCount cells both receive txnCount.
                    row.Cells[(int)gridMapping_ByPayee.TxnCatID].Value = txnCount;
                    row.Cells[(int)gridMapping_ByPayee.TxnAcctName].Value = summary ? "" : (string)clsDR["AcctName"];
                    row.Cells[(int)gridMapping_ByPayee.IsChild].Value = ((!summary) && ((bool)clsDR["IsChild"]));
                    // PayeeName is cast without a DBNull check, so every record must carry a payee
                    // name.
                    row.Cells[(int)gridMapping_ByPayee.TxnPayeeName].Value = (string)clsDR["PayeeName"];
                    row.Cells[(int)gridMapping_ByPayee.TxnDate].Value = summary ? "" : Convert.ToDateTime(clsDR["TxnDate"]).ToString("d");
                    row.Cells[(int)gridMapping_ByPayee.AcctName].Value = summary ? "" : (string)clsDR["AcctName"];
                    row.Cells[(int)gridMapping_ByPayee.TxnRefNbr].Value = summary ? "" : (string)clsDR["TxnRefNbr"];
                    row.Cells[(int)gridMapping_ByPayee.TxnCount].Value = txnCount;
                    row.Cells[(int)gridMapping_ByPayee.TxnCatName].Value = summary ? "" : 
                        (DBNull.Value.Equals(clsDR["TxnCatName"]) ? "" : (string)clsDR["TxnCatName"]);

                    txnTotalCount = txnTotalCount + txnCount;

                    //Grand totals
                    crGrandTotal = crGrandTotal + crAmt;
                    drGrandTotal = drGrandTotal + drAmt;
                    txnGrandTotal = txnGrandTotal + txnAmt;

                    //Totals per item (or group; TxnPayeeID, in this case)
                    crTotal = crTotal + crAmt;
                    drTotal = drTotal + drAmt;
                    txnTotal = txnTotal + txnAmt;

                    row.Cells[(int)gridMapping_ByPayee.CrAmount].Value = crAmt;
                    row.Cells[(int)gridMapping_ByPayee.DrAmount].Value = drAmt;
                    // Detail mode shows the running total after this record; summary mode shows
                    // the record's own amount. The red colour depends on txnAmt.
                    row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Value = summary ? txnAmt : txnTotal;
                    if (txnAmt < 0)
                    {
                        row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Style.ForeColor = Color.Red;
                    }

                    // Repeat payees get a blank visible name, while the hidden IDs stay filled.
                    if (currentRecord.Equals(iPrevRecord))
                        row.Cells[(int)gridMapping_ByPayee.TxnPayeeName].Value = "";
                    iPrevRecord = currentRecord;
                }

                //show last group total
                if (!summary)
                {
                    //Add the group total
                    row = new DataGridViewRow();
                    // Closing Total row for the last payee, added in detail mode only.
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    row.Cells[(int)gridMapping_ByPayee.IsValidTxn].Value = false;
                    row.Cells[(int)gridMapping_ByPayee.TxnAcctID].Value = 0;
                    row.Cells[(int)gridMapping_ByPayee.TxnCatName].Value = "Total:";
                    row.Cells[(int)gridMapping_ByPayee.CrAmount].Value = crTotal;
                    row.Cells[(int)gridMapping_ByPayee.DrAmount].Value = drTotal;
                    row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Value = txnTotal;
                    if (crTotal < 0)
                        row.Cells[(int)gridMapping_ByPayee.CrAmount].Style.ForeColor = Color.Red;
                    if (drTotal < 0)
                        row.Cells[(int)gridMapping_ByPayee.DrAmount].Style.ForeColor = Color.Red;
                    if (txnTotal < 0)
                        row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Style.ForeColor = Color.Red;
                    row.DefaultCellStyle.Font = boldFont;
                    row.Cells[(int)gridMapping_ByPayee.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    //Zero-out for next group
                    crTotal = 0;
                    drTotal = 0;
                    txnTotal = 0;
                }

                // Grand total row: Total: under the payee name in summary mode, Grand Total: in
                // the category column in detail mode, and txnTotalCount in the hidden TxnCatID
                // cell.
                row = new DataGridViewRow();
                row = dataGrid.Rows[dataGrid.Rows.Add()];
                row.Cells[(int)gridMapping_ByPayee.IsValidTxn].Value = false;
                row.Cells[(int)gridMapping_ByPayee.TxnID].Value = 0;
                row.Cells[(int)gridMapping_ByPayee.TxnAcctID].Value = 0;
                row.Cells[(int)gridMapping_ByPayee.TxnPayeeName].Value = summary ? "Total:" : "";
                row.Cells[(int)gridMapping_ByPayee.TxnCatName].Value = summary ? "Total:" : "Grand Total:";
                row.Cells[(int)gridMapping_ByPayee.TxnCatID].Value = txnTotalCount;
                row.Cells[(int)gridMapping_ByPayee.CrAmount].Value = crGrandTotal;
                row.Cells[(int)gridMapping_ByPayee.DrAmount].Value = drGrandTotal;
                row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Value = txnGrandTotal;
                if (crGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByPayee.CrAmount].Style.ForeColor = Color.Red;
                if (drGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByPayee.DrAmount].Style.ForeColor = Color.Red;
                if (txnGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByPayee.BalanceAmount].Style.ForeColor = Color.Red;
                row.DefaultCellStyle.Font = boldFont;

                row.Cells[(int)gridMapping_ByPayee.TxnPayeeName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                row.Cells[(int)gridMapping_ByPayee.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                // Same reselection rule as in LoadTxnByAccount.
                dataGrid.Select();
                if (_CurrentRow < 0)
                    _CurrentRow = 0;
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (clsDR != null)
                    if (!clsDR.IsClosed)
                        clsDR.Close();
            }

            return true;
        }

        /// <summary>
        /// Category version of the loader, grouping on TxnCatID. The ID goes through
        /// Convert.ToInt32 rather than an unboxing cast, so any numeric type the reader returns for
        /// it is accepted. Subtotal and grand-total labels sit in the payee column, since the
        /// category name occupies position 7.
        /// </summary>
        private bool LoadTxnByCategory(SqlCeDataReader clsDR, bool summary)
        {
            decimal crAmt = 0, drAmt = 0, txnAmt = 0;
            decimal crTotal = 0, drTotal = 0, txnTotal = 0;
            decimal crGrandTotal = 0, drGrandTotal = 0, txnGrandTotal = 0;
            int txnCount = 0;
            int txnTotalCount = 0;
            try
            {
                InitializeDataGrid();
                dataGrid.Rows.Clear();
                DataGridViewRow row;
                Font boldFont = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9.0f, FontStyle.Bold);
                int iPrevRecord = -1;

                int currentRecord = 0;
                while (clsDR.Read())
                {
                    currentRecord = Convert.ToInt32(clsDR["TxnCatID"]);

                    // As in the payee loader, detail mode reuses txnCount for the category ID
                    // stored in the hidden TxnCatID cell.
                    if (summary)
                        txnCount = (int)clsDR["TxnCount"];
                    else
                        txnCount = (int)clsDR["TxnCatID"];

                    drAmt = (decimal)clsDR["DrAmount"];
                    crAmt = (decimal)clsDR["CrAmount"];
                    txnAmt = (decimal)clsDR["TxnAmount"];

                    if (!summary)

                        dataGrid.Columns[(int)gridMapping_ByCategory.TxnCatName].DefaultCellStyle.Font = boldFont;

                    //Add the group total
                    if ((iPrevRecord != -1) && (!currentRecord.Equals(iPrevRecord)) && (!summary))
                    {
                        //Add the group total
                        row = new DataGridViewRow();
                        // A new category ID closes the previous group with a Total row.
                        row = dataGrid.Rows[dataGrid.Rows.Add()];
                        row.Cells[(int)gridMapping_ByCategory.IsValidTxn].Value = false;
                        row.Cells[(int)gridMapping_ByCategory.TxnAcctID].Value = 0;
                        // The label goes in the payee column because position 7 holds the category
                        // name in this layout.
                        row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Value = "Total:";
                        row.Cells[(int)gridMapping_ByCategory.CrAmount].Value = crTotal;
                        row.Cells[(int)gridMapping_ByCategory.DrAmount].Value = drTotal;
                        row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Value = txnTotal;
                        if (drTotal < 0)
                            row.Cells[(int)gridMapping_ByCategory.DrAmount].Style.ForeColor = Color.Red;
                        if (crTotal < 0)
                            row.Cells[(int)gridMapping_ByCategory.CrAmount].Style.ForeColor = Color.Red;
                        if (txnTotal < 0)
                            row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Style.ForeColor = Color.Red;
                        row.DefaultCellStyle.Font = boldFont;
                        row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                        //Zero-out for next group
                        crTotal = 0;
                        drTotal = 0;
                        txnTotal = 0;
                    }

                    row = new DataGridViewRow();
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    row.Cells[(int)gridMapping_ByCategory.IsValidTxn].Value = !summary;
                    row.Cells[(int)gridMapping_ByCategory.TxnID].Value = summary ? 0 : (int)clsDR["TxnID"];
                    row.Cells[(int)gridMapping_ByCategory.TxnAcctID].Value = summary ? 0 : (int)clsDR["TxnAcctID"];
                    row.Cells[(int)gridMapping_ByCategory.TxnPayeeID].Value = summary ? 0 : (int)clsDR["TxnPayeeID"];
                    // The TxnCatID and TxnCount cells both receive txnCount.
                    row.Cells[(int)gridMapping_ByCategory.TxnCatID].Value = txnCount;
                    row.Cells[(int)gridMapping_ByCategory.TxnAcctName].Value = summary ? "" : (string)clsDR["AcctName"];
                    row.Cells[(int)gridMapping_ByCategory.IsChild].Value = (!summary) && ((bool)clsDR["IsChild"]);
                    // In detail mode the payee name is cast to string directly, and the category
                    // name is cast in both modes, so the query must return them non-null for these
                    // reports.
                    row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Value = summary ? "" : (string)clsDR["PayeeName"];
                    row.Cells[(int)gridMapping_ByCategory.TxnDate].Value = summary ? "" : Convert.ToDateTime(clsDR["TxnDate"]).ToString("d");
                    row.Cells[(int)gridMapping_ByCategory.AcctName].Value = summary ? "" : (string)clsDR["AcctName"];
                    row.Cells[(int)gridMapping_ByCategory.TxnRefNbr].Value = summary ? "" : (string)clsDR["TxnRefNbr"];
                    row.Cells[(int)gridMapping_ByCategory.TxnCount].Value = txnCount;
                    row.Cells[(int)gridMapping_ByCategory.TxnCatName].Value = (string)clsDR["TxnCatName"];

                    txnTotalCount = txnTotalCount + txnCount;

                    //Grand totals
                    crGrandTotal = crGrandTotal + crAmt;
                    drGrandTotal = drGrandTotal + drAmt;
                    txnGrandTotal = txnGrandTotal + txnAmt;

                    //Totals per item (or group; TxnCatName, in this case)
                    crTotal = crTotal + crAmt;
                    drTotal = drTotal + drAmt;
                    txnTotal = txnTotal + txnAmt;

                    row.Cells[(int)gridMapping_ByCategory.CrAmount].Value = crAmt;
                    row.Cells[(int)gridMapping_ByCategory.DrAmount].Value = drAmt;
                    // Same Balance rule as the payee loader: running total in detail mode, own
                    // amount in summary mode, and red when the record's amount is negative.
                    row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Value = summary ? txnAmt : txnTotal;
                    if (txnAmt < 0)
                    {
                        row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Style.ForeColor = Color.Red;
                    }

                    // The category name shows once per group.
                    if (currentRecord.Equals(iPrevRecord))
                        row.Cells[(int)gridMapping_ByCategory.TxnCatName].Value = "";
                    iPrevRecord = currentRecord;
                }

                //Add the group total
                if (!summary)
                {
                    //Add the group total
                    row = new DataGridViewRow();
                    // Closing Total row for the last category, added in detail mode only.
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                    row.Cells[(int)gridMapping_ByCategory.IsValidTxn].Value = false;
                    row.Cells[(int)gridMapping_ByCategory.TxnAcctID].Value = 0;
                    row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Value = "Total:";
                    row.Cells[(int)gridMapping_ByCategory.CrAmount].Value = crTotal;
                    row.Cells[(int)gridMapping_ByCategory.DrAmount].Value = drTotal;
                    row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Value = txnTotal;
                    if (drTotal < 0)
                        row.Cells[(int)gridMapping_ByCategory.DrAmount].Style.ForeColor = Color.Red;
                    if (crTotal < 0)
                        row.Cells[(int)gridMapping_ByCategory.CrAmount].Style.ForeColor = Color.Red;
                    if (txnTotal < 0)
                        row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Style.ForeColor = Color.Red;
                    row.DefaultCellStyle.Font = boldFont;
                    row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    //Zero-out for next group
                    crTotal = 0;
                    drTotal = 0;
                    txnTotal = 0;
                }

                // Total: goes in the visible category column for summary reports; in detail mode
                // Grand Total: is written to the payee column.
                row = new DataGridViewRow();
                row = dataGrid.Rows[dataGrid.Rows.Add()];
                row.Cells[(int)gridMapping_ByCategory.IsValidTxn].Value = false;
                row.Cells[(int)gridMapping_ByCategory.TxnID].Value = 0;
                row.Cells[(int)gridMapping_ByCategory.TxnAcctID].Value = 0;
                row.Cells[(int)gridMapping_ByCategory.TxnCatName].Value = summary ? "Total:" : "";
                row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Value = summary ? "Total:" : "Grand Total:";
                row.Cells[(int)gridMapping_ByCategory.TxnCatID].Value = txnTotalCount;
                row.Cells[(int)gridMapping_ByCategory.CrAmount].Value = crGrandTotal;
                row.Cells[(int)gridMapping_ByCategory.DrAmount].Value = drGrandTotal;
                row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Value = txnGrandTotal;
                if (crGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByCategory.CrAmount].Style.ForeColor = Color.Red;
                if (drGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByCategory.DrAmount].Style.ForeColor = Color.Red;
                if (txnGrandTotal < 0)
                    row.Cells[(int)gridMapping_ByCategory.BalanceAmount].Style.ForeColor = Color.Red;
                row.DefaultCellStyle.Font = boldFont;

                row.Cells[(int)gridMapping_ByCategory.TxnCatName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                row.Cells[(int)gridMapping_ByCategory.TxnPayeeName].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                dataGrid.Select();
                if (_CurrentRow < 0)
                    _CurrentRow = 0;
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (clsDR != null)
                    if (!clsDR.IsClosed)
                        clsDR.Close();
            }

            return true;
        }

        /// <summary>
        /// Exports the current grid to HTML and opens it. DataGridPrint builds the markup from the
        /// grid and the report name, Common.WriteFile saves it under GlobalVariable.TempPath, and
        /// Common.LaunchApplication opens the file. Each step runs only if the previous one
        /// returned true, and exceptions show a Print message box.
        /// </summary>
        public void Print()
        {
            StringBuilder htmlStr = new StringBuilder();
            // The path is plain concatenation: TempPath, then the report combo's text, then .html.
            // TempPath therefore has to end with a separator for the file to land inside that
            // folder.
            string htmlFile = String.Format("{0}{1}", GlobalVariable.TempPath, String.Format("{0}.html", cboReportName.Text));
            DataGridPrint datagridToHTML = new DataGridPrint();

            try
            {
                if (datagridToHTML.GenerateHTML(ref htmlStr, dataGrid, cboReportName.Text))
                {
                    if (Common.WriteFile(htmlFile, htmlStr.ToString()))
                    {
                        Common.LaunchApplication(htmlFile);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Wired to the toolbar Print button in the designer.
        /// </summary>
        private void cmdPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        #endregion

        /// <summary>
        /// F5 reloads the report from the grid. Enter only selects the current row and is marked
        /// handled.
        /// </summary>
        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                LoadRecords();
            }
            if (e.KeyCode == Keys.Return)
            {
                if (dataGrid.CurrentRow != null)
                    dataGrid.CurrentRow.Selected = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reached from the hidden toolbar Run button and from the popup menu's Refresh item.
        /// </summary>
        private void tbrRefresh_Click(object sender, EventArgs e)
        {
            LoadRecords();
        }

        private void frmReports_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sorting is possible only in summary layouts. For column 7, the grouping column in all
        /// three layouts, the comparison is marked handled with SortResult left at 0, so every pair
        /// of cells there compares as equal. Other columns use the grid's default comparison.
        /// </summary>
        private void dataGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Index == (int)gridMapping_ByAccount.AcctName)
                e.Handled = true;

            if (e.Column.Index == (int)gridMapping_ByPayee.TxnPayeeName)
                e.Handled = true;
        }

        /// <summary>
        /// Selects the whole row of any cell entered, so the current row stays highlighted during
        /// keyboard or mouse navigation.
        /// </summary>
        private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dataGrid.CurrentRow.Selected = true;
        }

        /// <summary>
        /// Sizes the result group and the grid from the form's outer size. Example: a form 1044 by
        /// 600 with pnlTop 89 high, grpGrid.Left 0 and the grid at (8, 19) gives a group 1026 wide
        /// by 471 high and a grid 1008 by 442.
        /// </summary>
        private void ResizeForm()
        {
            grpGrid.Width = this.Width - grpGrid.Left - dataGrid.Left - 10;
            grpGrid.Height = this.Height - pnlTop.Height - 40;
            dataGrid.Width = grpGrid.Width - dataGrid.Left - 10;
            dataGrid.Height = grpGrid.Height - dataGrid.Top - 10;
        }

        private void frmReports_SizeChanged(object sender, EventArgs e)
        {
            ResizeForm();
        }

        /// <summary>
        /// Passes the MDI parent to Common.ChildIsClosing; MdiParent is null if the form was not
        /// opened as an MDI child.
        /// </summary>
        private void frmReports_FormClosing(object sender, FormClosingEventArgs e)
        {
            Common.ChildIsClosing(this.MdiParent);
        }

        private void tbrNew_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Popup menu Edit item.
        /// </summary>
        private void tbrEdit_Click(object sender, EventArgs e)
        {
            Open2Edit();
        }

        /// <summary>
        /// Popup menu Delete item.
        /// </summary>
        private void tbrDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Reads the current row's hidden block (columns 0 to 6, at the same positions in all
        /// layouts) into the ref parameters and stores the row in _CurrentRow. Returns false when
        /// TxnID is 0, as on summary and grand-total rows, or when any cast fails, as on subtotal
        /// rows whose TxnID cell was never set. An empty grid returns true with the parameters
        /// unchanged, so callers check Rows.Count first.
        /// </summary>
        private bool GetTxnInfo(ref int txnID, ref int acctID, ref string acctName, ref bool IsChild, ref int txnCatID)
        {
            try
            {
                if (dataGrid.Rows.Count > 0)
                {
                    // Throws when there is no current row; the catch then returns false.
                    _CurrentRow = dataGrid.CurrentRow.Index;
                    txnID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.TxnID].Value;
                    // Rows built with TxnID 0 are not transactions, so no data is returned for
                    // them.
                    if (txnID.Equals(0))
                        return false;

                    dataGrid.Rows[_CurrentRow].Selected = true;
                    txnID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.TxnID].Value;
                    acctID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.TxnAcctID].Value;
                    acctName = (string)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.TxnAcctName].Value;
                    // For child rows, Open2Edit uses this value as the account ID.
                    txnCatID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.TxnCatID].Value;
                    IsChild = (bool)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.IsChild].Value;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the transaction editor for the current row. A child row can only be edited through
        /// its parent: once the user agrees, the hidden TxnCatID value is passed as the account ID
        /// while TxnID stays the row's own. If the editor reports a saved ID above 0, all MDI
        /// screens are refreshed. The editor is disposed in finally in every case.
        /// </summary>
        public void Open2Edit()
        {
            if (dataGrid.Rows.Count > 0)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;

                frmTxnMasterDetail frm = null;
                string acctName = "";
                int txnID = 0;
                int acctID = 0;
                int txnCatID = 0;
                bool IsChild = false;

                try
                {
                    if (!GetTxnInfo(ref txnID, ref acctID, ref acctName, ref IsChild, ref txnCatID))
                        return;

                    if (IsChild)
                    {
                        // The default button is No, so pressing Enter cancels the edit.
                        if (MessageBox.Show("This is a child of a transfer transaction and can not be edited.\nDo you want to edit the parent transaction?", "Edit", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            return;
                        // The account ID now comes from the hidden TxnCatID cell of the child row.
                        acctID = txnCatID;
                    }
                    
                    frm = new frmTxnMasterDetail();
                    frm.TxnID = txnID;
                    frm.AcctID = acctID;
                    frm.AcctName = acctName;
                    // Modal: the code continues only after the editor closes, and then SavedID
                    // tells whether anything was stored.
                    frm.ShowDialog(this);
                    if (frm.SavedID > 0)
                    {
                        Common.RefreshAllScreens(this.MdiParent);
                    }
                }
                finally
                {
                    if (frm != null)
                        frm.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the current transaction after several checks. Summary, total and unreadable rows
        /// are skipped silently through GetTxnInfo, child rows are refused with a message, and the
        /// user must confirm (default No). After TxnMaster.Delete, _CurrentRow moves up one row and
        /// all MDI screens are refreshed. Errors show in a message box, and the TxnMaster is
        /// disposed in finally.
        /// </summary>
        public void Delete()
        {
            string strAcctName = "";
            int txnID = 0;
            int intAcctID = 0;
            int intCatID = 0;
            bool IsChild = false;

            if (dataGrid.Rows.Count > 0)
            {

                if (!GetTxnInfo(ref txnID, ref intAcctID, ref strAcctName, ref IsChild, ref intCatID))
                    return;

                if (IsChild)
                {
                    MessageBox.Show("Child transaction can not be deleted.", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (MessageBox.Show("Are you sure that you want to delete?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // Recorded again after the dialogs, then decremented after the delete. Deleting
                // the transaction on row 5 leaves _CurrentRow at 4 for the next load; deleting row
                // 0 gives -1, which the loaders raise to 0.
                _CurrentRow = dataGrid.CurrentRow.Index;

                TxnMaster m_Txn = null;

                try
                {
                    m_Txn = new TxnMaster();
                    m_Txn.Delete(txnID);
                    _CurrentRow = _CurrentRow - 1;
                    Common.RefreshAllScreens(this.MdiParent);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    if (m_Txn != null)
                        m_Txn.Dispose();
                }
            }
        }

        /// <summary>
        /// A right click on a cell moves the current cell and the selection to the clicked row, so
        /// the popup's Edit and Delete, which read CurrentRow, act on that row. Right clicks on
        /// headers or empty space change nothing.
        /// </summary>
        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTest = dataGrid.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGridViewHitTestType.Cell)
                {
                    _CurrentRow = hitTest.RowIndex;

                    // IsValidTxn false converts to 0. A grid whose only row is the grand total, as
                    // after an empty result, is left alone.
                    if ((Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping_Hidden.IsValidTxn].Value).Equals(0)) && dataGrid.Rows.Count == 1)
                        return;

                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    // FirstDisplayedScrollingColumnIndex is a visible, scrolled-in column, so the
                    // current cell is never one of the hidden columns 0 to 6, which the grid does
                    // not accept as the current cell. Setting it also raises CellEnter, which
                    // selects the row.
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }
            }
        }

        /// <summary>
        /// Each period choice recomputes the pickers and then moves focus to the From date.
        /// </summary>
        private void cboTemplateDate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            GetDateRange();
            this.dtpFromDate.Focus();
        }

        /// <summary>
        /// Turns the selected PeriodType into a date range and writes it into both pickers. It
        /// starts from the pickers' current values, so a period the switch does not handle leaves
        /// them as they are, and Custom only reorders them. Always returns true.
        /// </summary>
        private bool GetDateRange()
        {
            // Relies on each list position equalling its PeriodType value, as InitializeControls
            // built the list.
            _Period = (PeriodType)cboTemplateDate.SelectedIndex;

            DateTime fromDate;
            DateTime toDate;

            DateTime dtNow = DateTime.Now;
            int intMonth = dtNow.Month;

            // The pickers' short-date text is parsed as the starting value, which Custom and any
            // unlisted period keep.
            fromDate = Convert.ToDateTime(dtpFromDate.Text);
            toDate = Convert.ToDateTime(dtpToDate.Text);

            switch (_Period)
            {
                case PeriodType.Current_Month:
                    fromDate = DateUtils.GetStartOfCurrentMonth();
                    toDate = DateUtils.GetEndOfCurrentMonth();
                    break;

                case PeriodType.Current_Quarter:
                    fromDate = DateUtils.GetStartOfCurrentQuarter();
                    toDate = DateUtils.GetEndOfCurrentQuarter();
                    break;
                case PeriodType.Current_Semiannual:
                    fromDate = DateUtils.GetStartOfCurrentSemiannual();
                    toDate = DateUtils.GetEndOfCurrentSemiannual();
                    break;

                case PeriodType.Current_Year:
                    // Year periods use the year of DateTime.Now; Previous_Year takes the year
                    // before it.
                    fromDate = DateUtils.GetStartOfYear(DateTime.Now.Year);
                    toDate = DateUtils.GetEndOfYear(DateTime.Now.Year);
                    break;

                case PeriodType.Previous_Month:
                    fromDate = DateUtils.GetStartOfLastMonth();
                    toDate = DateUtils.GetEndOfLastMonth();
                    break;

                case PeriodType.Previous_Quarter:
                    fromDate = DateUtils.GetStartOfLastQuarter();
                    toDate = DateUtils.GetEndOfLastQuarter();
                    break;

                case PeriodType.Previous_Semiannual:
                    fromDate = DateUtils.GetStartOfLastSemiannual();
                    toDate = DateUtils.GetEndOfLastSemiannual();
                    break;

                case PeriodType.Previous_Year:
                    fromDate = DateUtils.GetStartOfYear(DateTime.Now.Year - 1);
                    toDate = DateUtils.GetEndOfYear(DateTime.Now.Year - 1);
                    break;

                case PeriodType.Last_30_Days:
                    // From today at midnight minus 30 days through today, so the range covers 31
                    // calendar days counting both ends.
                    fromDate = DateTime.Today.AddDays(-30);
                    toDate = DateTime.Today;
                    break;

                case PeriodType.Custom:
                    // Custom keeps the user's dates and swaps them only when From is later than
                    // To, so afterwards From is never later than To.
                    DateTime sw = fromDate;
                    if (sw > toDate)
                    {
                        fromDate = toDate;
                        toDate = sw;
                    }
                    break;
            }

            // Written back in short-date form; LoadRecords later parses this text with
            // Convert.ToDateTime.
            dtpFromDate.Text = fromDate.ToString("d");
            dtpToDate.Text = toDate.ToString("d");

            return true;
        }

        #region enum

        /// <summary>
        /// Column indexes of the account layout, in the order InitDataGrid_ByAccounts adds the
        /// columns. Values 0 to 6 equal gridMapping_Hidden.
        /// </summary>
        private enum gridMapping_ByAccount
        {
            IsValidTxn = 0, TxnID = 1, TxnAcctID = 2, TxnPayeeID = 3, TxnCatID = 4, TxnAcctName = 5, IsChild = 6, AcctName = 7,
            TxnDate = 8, TxnRefNbr = 9, TxnCount = 10, TxnPayeeName = 11, TxnCatName = 12, DrAmount = 13, CrAmount = 14,
            BalanceAmount = 15, StatusDesc = 16, Spacer = 17
        };

        /// <summary>
        /// Column indexes of the payee layout. TxnPayeeName and AcctName swap places compared with
        /// the account layout, and Income comes before Expense.
        /// </summary>
        private enum gridMapping_ByPayee
        {
            IsValidTxn = 0, TxnID = 1, TxnAcctID = 2, TxnPayeeID = 3, TxnCatID = 4, TxnAcctName = 5, IsChild = 6, TxnPayeeName = 7,
            TxnDate = 8, AcctName = 9, TxnRefNbr = 10, TxnCount = 11, TxnCatName = 12, CrAmount = 13, DrAmount = 14,
            BalanceAmount = 15, StatusDesc = 16, Spacer = 17
        };

        /// <summary>
        /// Column indexes of the category layout, in the order InitDataGrid_ByCategory adds the
        /// columns.
        /// </summary>
        private enum gridMapping_ByCategory
        {
            IsValidTxn = 0, TxnID = 1, TxnAcctID = 2, TxnPayeeID = 3, TxnCatID = 4, TxnAcctName = 5, IsChild = 6, TxnCatName = 7,
            TxnDate = 8, AcctName = 9, TxnRefNbr = 10, TxnCount = 11, TxnPayeeName = 12, CrAmount = 13, DrAmount = 14,
            BalanceAmount = 15, StatusDesc = 16
        };

        /// <summary>
        /// The first seven positions, shared by all three layouts. GetTxnInfo and
        /// dataGrid_MouseDown use them without knowing which report is shown.
        /// </summary>
        private enum gridMapping_Hidden
        {
            IsValidTxn = 0, TxnID = 1, TxnAcctID = 2, TxnPayeeID = 3, TxnCatID = 4, TxnAcctName = 5, IsChild = 6
        };

        #endregion
    }

}
