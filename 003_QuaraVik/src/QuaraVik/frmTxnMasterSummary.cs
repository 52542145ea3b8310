/*
 * Shows one account's transactions as a register with a running balance, and drives adding,
 * editing, deleting, clearing, scheduling, purging, reconciling, printing, importing and exporting
 * them. AcctID, AcctName and AcctGrpID must be set before Load, which builds the grid and popup
 * menu, sets the filter defaults and calls LoadRecords. Grid row 0 is a frozen balance row with
 * TxnID 0, and most actions move from it to row 1. Actions that change data store _CurrentRow or
 * _TxnID, which the next LoadRecords uses to reselect a row, and call Common.RefreshAllScreens
 * with the MDI parent. Imports parse CSV, XML or QIF into _ArrayTxnImported for a preview dialog;
 * exports write the same formats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO;
using System.Collections;
using System.Web;
using Microsoft.Win32;

namespace QuaraVik
{
    public partial class frmTxnMasterSummary : Form
    {
        /// <summary>
        /// Column positions in dataGrid. Each value is the index of the column that
        /// InitializeDataGrid adds in the same order, so reordering either side shifts every
        /// Cells[(int)...] lookup. Several names also serve, through ToString(), as the column
        /// names read from the data reader in LoadRecords, such as StatusID, TxnID and TxnCatName.
        /// BalanceAmount is index 10, whose grid column is named TxnAmount.
        /// </summary>
        private enum gridMapping
        {
            chkClear,
            TxnID,
            TxnAcctID,
            TxnDate,
            TxnRefNbr,
            TxnPayeeName,
            TxnCatID,
            TxnCatName,
            DrAmount,
            CrAmount,
            BalanceAmount,
            IsChild,  
            StatusID,
            Spacer
        }

        /// <summary>
        /// Positions of fields within an imported row, as read by ParseImportedRecord: 0 date, 1
        /// payee, 2 amount, 3 status. The QIF reader builds its DataTable with its columns in this
        /// same order. Positions 4 and 5 fall into the default case of ParseImportedRecord and are
        /// not read.
        /// </summary>
        enum ImpExpColumnMapping
        {
            TxnDate,
            PayeeName, 
            TxnAmount,
            StatusID,
            TxnRefNbr,
            Notes
        } 

        /// <summary>
        /// Right-click menu built in code by InitializePopupMenu and shared by the grid and each of
        /// its columns; the items below are its entries.
        /// </summary>
        private ContextMenuStrip mnuPopup;
        private ToolStripMenuItem mnuNew;
        private ToolStripMenuItem mnuEdit;
        private ToolStripMenuItem mnuDelete;
        private ToolStripMenuItem mnuClear;
        private ToolStripMenuItem mnuReconcile;
        private ToolStripMenuItem mnuSchedule;
        private ToolStripMenuItem mnuPurge;
        private ToolStripSeparator mnuSep1;
        private ToolStripSeparator mnuSep2;
        private ToolStripSeparator mnuSep3;
        private ToolStripSeparator mnuSep4;
        private ToolStripMenuItem mnuRefresh;
        /// <summary>
        /// Account whose register is shown. It is used in every query, in the registry home-page
        /// check, and is passed to each detail dialog, so it must be set before Load runs.
        /// </summary>
        private int _AcctID;
        /// <summary>
        /// Account name used for the window title, the summary caption, and the print and export
        /// file names.
        /// </summary>
        private string _AcctName;
        /// <summary>
        /// Account group; it selects the withdrawal and deposit labels in InitializeDataGrid and is
        /// passed to the QIF export header.
        /// </summary>
        private int _AcctGrpID;
        /// <summary>
        /// Grid row index to select after the next LoadRecords. Actions set it before a refresh,
        /// and LoadRecords clamps it to the rows that exist.
        /// </summary>
        private int _CurrentRow;
        /// <summary>
        /// ID of the transaction last saved through the detail form. LoadRecords points _CurrentRow
        /// at the row carrying this ID, and that match wins over any earlier _CurrentRow value.
        /// </summary>
        private int _TxnID;
        /// <summary>
        /// Records parsed by the latest import. The list is replaced at the start of each import
        /// and handed to the preview dialog.
        /// </summary>
        private ArrayList _ArrayTxnImported;
      
        /// <summary>
        /// Load reads these three properties for the title and grid setup, so callers assign them
        /// between construction and showing the form.
        /// </summary>
        internal int AcctID
        {
            get { return _AcctID; }
            set { _AcctID = value; }
        }

        internal string AcctName
        {
            get { return _AcctName; }
            set { _AcctName = value; }
        }

        internal int AcctGrpID
        {
            get { return _AcctGrpID; }
            set { _AcctGrpID = value; }
        }

        public frmTxnMasterSummary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title and caption come from _AcctName first. LoadRecords needs the grid columns that
        /// InitializeControls adds, so these calls must run in this order.
        /// </summary>
        private void frmTxnMasterSummary_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("Register for {0}", _AcctName);
            grpSummary.Text = string.Format("{0}", _AcctName);
            InitializeControls();
            LoadRecords();             
        }

        /// <summary>
        /// Puts the filters into their start state: date range on, from 30 days before today to one
        /// year after, and amount range off. The grid must be built before the popup menu, because
        /// InitializePopupMenu attaches the menu to each column that already exists.
        /// </summary>
        private void InitializeControls()
        {
            dtpFromDate.Enabled = dtpToDate.Enabled = false;
            txtMinAmount.Enabled = txtMaxAmount.Enabled = false;
            txtMinAmount.SelectAll();
            txtMaxAmount.SelectAll();
            InitializeDataGrid();
            InitializePopupMenu();
            Boolean isHomePage;
            string strStartUpID;

            try
            {
                // Checking the box fires its CheckStateChanged handler, which re-enables the two
                // date pickers disabled above.
                chkDateRange.Checked = true;
                DateTime dtNow = DateTime.Today;
                // With today as the base, the From picker gets today minus 30 days and the To
                // picker today plus one year, both as short-date text.
                dtpFromDate.Text = dtNow.AddDays(-30).ToString("d");
                dtpToDate.Text = dtNow.AddYears(1).ToString("d");
                // Reads the StartUp registry value under the current user, defaulting to "0". The
                // box is checked only when that value parses to this account's ID. A non-numeric
                // value throws, and the empty catch then leaves the box unchecked.
                strStartUpID = Common.GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, GlobalVariable.RegistrySubKey, "StartUp", "0", true);
                isHomePage = Convert.ToInt32(strStartUpID).Equals(_AcctID);
                // Checking the box fires chkHomePage_CheckedChanged, which writes this same
                // account ID back to the registry.
                chkHomePage.Checked = isHomePage;
            }
            catch 
            { }
        }

        /// <summary>
        /// A grid with exactly one row holds only the balance row. Edit, delete, clear and schedule
        /// therefore stay disabled until a transaction exists, while new, refresh, purge and
        /// reconcile stay available.
        /// </summary>
        private void EnableControls()
        {            
            Boolean isEnable = !(dataGrid.Rows.Count == 1);
            tbrEdit.Enabled = isEnable;
            tbrDelete.Enabled = isEnable;
            mnuEdit.Enabled = isEnable;
            mnuDelete.Enabled = isEnable;
            mnuClear.Enabled = isEnable;
            mnuSchedule.Enabled = isEnable;
            dataGrid.Focus();
        }

        /// <summary>
        /// Builds the right-click menu. Its items reuse the toolbar click handlers, so a menu item
        /// and its toolbar button do the same thing.
        /// </summary>
        private void InitializePopupMenu()
        {
            mnuPopup = new ContextMenuStrip();

            mnuNew = new ToolStripMenuItem();
            mnuNew.Text = "&New";
            mnuNew.Image = QuaraVik.Properties.Resources.New16;
            mnuNew.Click += new System.EventHandler(this.tbrNew_Click);

            mnuEdit = new ToolStripMenuItem();
            mnuEdit.Text = "&Edit";
            mnuEdit.Image = QuaraVik.Properties.Resources.Edit16;
            mnuEdit.Click += new System.EventHandler(this.tbrEdit_Click);

            mnuDelete = new ToolStripMenuItem();
            mnuDelete.Text = "&Delete";
            mnuDelete.Image = QuaraVik.Properties.Resources.Delete16;
            mnuDelete.Click += new System.EventHandler(this.tbrDelete_Click);

            mnuPurge = new ToolStripMenuItem();
            mnuPurge.Text = "&Purge";
            mnuPurge.Click += new EventHandler(tbrPurge_Click);

            mnuClear = new ToolStripMenuItem();
            // The Name lets dataGrid_MouseDown find this item by key and relabel it Clear or
            // Unclear for the row that was clicked.
            mnuClear.Name = "mnuClear";
            mnuClear.Text = "&Clear";
            mnuClear.Click += new System.EventHandler(this.ClearUnclear_Click);

            mnuReconcile = new ToolStripMenuItem();
            mnuReconcile.Text = "Reconci&le";
            mnuReconcile.Click += new System.EventHandler(this.tbrReconcile_Click);

            mnuSchedule = new ToolStripMenuItem();
            mnuSchedule.Text = "&Make a schedule";
            mnuSchedule.Image = QuaraVik.Properties.Resources.Schedules16;
            mnuSchedule.Click += new System.EventHandler(this.CreateSchedule_Click);

            mnuRefresh = new ToolStripMenuItem();
            mnuRefresh.Text = "&Refresh";
            mnuRefresh.Image = QuaraVik.Properties.Resources.Refresh16;
            // F5 is also handled directly in dataGrid_KeyDown.
            mnuRefresh.ShortcutKeys = Keys.F5;
            mnuRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);

            mnuSep1 = new ToolStripSeparator();
            mnuSep2 = new ToolStripSeparator();
            mnuSep3 = new ToolStripSeparator();
            mnuSep4 = new ToolStripSeparator();

            mnuPopup.Items.AddRange(new ToolStripItem[] 
                { 
                    mnuNew, 
                    mnuEdit, 
                    mnuDelete, 
                    mnuSep1,
                    mnuClear,
                    mnuReconcile,
                    mnuPurge,
                    mnuSep2,
                    mnuSchedule,
                    mnuSep3,
                    mnuRefresh
                });
            // Every column gets the same strip because dataGrid_MouseDown reaches the menu through
            // the clicked column's ContextMenuStrip. This loop covers only columns that already
            // exist.
            foreach (DataGridViewColumn col in dataGrid.Columns)
            {
                col.ContextMenuStrip = mnuPopup;
            }
            dataGrid.ContextMenuStrip = mnuPopup;
        }

        /// <summary>
        /// Adds the 13 grid columns in gridMapping order. It hides the ID, account, category ID,
        /// IsChild and status columns, and colours and aligns the three amount columns.
        /// </summary>
        private void InitializeDataGrid()
        {
            dataGrid.Tag = _AcctName;
            dataGrid.MultiSelect = false;            
            DataGridViewCheckBoxColumn chkCol = new DataGridViewCheckBoxColumn();
            chkCol.ToolTipText = "Clear/Unclear";
            chkCol.ReadOnly = false;
            chkCol.HeaderText = "Cleared";
            chkCol.Name = "chkClear";
            chkCol.CellTemplate = new DataGridViewCheckBoxCell(); 

            string drDesc = "";
            string crDesc = "";
            // Fills drDesc and crDesc with the account group's names for the two amount sides.
            // These names then label both the summary totals and the amount column headers.
            Common.GetTxnTypeDesc(_AcctGrpID, ref drDesc, ref crDesc, false);
            lblDrTotalText.Text = string.Format("{0} Total:", drDesc);
            lblCrTotalText.Text = string.Format("{0} Total:", crDesc);
            dataGrid.Columns.Add(chkCol);
            dataGrid.Columns.Add("TxnID", "Txn #");
            dataGrid.Columns.Add("TxnAcctID", "TxnAcctID");
            dataGrid.Columns.Add("TxnDate", "Date");
            dataGrid.Columns.Add("TxnRefNbr", "RefNbr");
            dataGrid.Columns.Add("TxnPayeeName", "Payee");
            dataGrid.Columns.Add("TxnCatID", "TxnCatID");
            dataGrid.Columns.Add("TxnCatName", "Category");
            dataGrid.Columns.Add("DrAmount", string.Format("{0} (-)", drDesc));
            dataGrid.Columns.Add("CrAmount", string.Format("{0} (+)", crDesc));
            // This column is named TxnAmount but holds the running balance at
            // gridMapping.BalanceAmount.
            dataGrid.Columns.Add("TxnAmount", "Balance");                                                
            dataGrid.Columns.Add("IsChild", "IsChild");
            dataGrid.Columns.Add("StatusID", "Status");
            // "N" shows numbers with group separators and the culture's default number of
            // decimals.
            dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping.BalanceAmount].DefaultCellStyle.Format = "N";
            // These columns stay hidden, but they hold the values that later actions read back
            // from the selected row, such as TxnID, IsChild and StatusID.
            dataGrid.Columns[(int)gridMapping.TxnID].Visible = false;
            dataGrid.Columns[(int)gridMapping.TxnAcctID].Visible = false;
            dataGrid.Columns[(int)gridMapping.TxnCatID].Visible = false;
            dataGrid.Columns[(int)gridMapping.IsChild].Visible = false;
            dataGrid.Columns[(int)gridMapping.StatusID].Visible = false;
            dataGrid.Columns[(int)gridMapping.chkClear].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.TxnDate].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGrid.Columns[(int)gridMapping.TxnDate].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGrid.Columns[(int)gridMapping.DrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.CrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.BalanceAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.BalanceAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGrid.Columns[(int)gridMapping.chkClear].Width = 50;
            dataGrid.Columns[(int)gridMapping.TxnDate].Width = 80;
            dataGrid.Columns[(int)gridMapping.TxnRefNbr].Width = 60;
            dataGrid.Columns[(int)gridMapping.TxnPayeeName].Width = 140;
            dataGrid.Columns[(int)gridMapping.TxnCatName].Width = 120;
            dataGrid.Columns[(int)gridMapping.DrAmount].Width = 130;
            dataGrid.Columns[(int)gridMapping.CrAmount].Width = 130;
            dataGrid.Columns[(int)gridMapping.BalanceAmount].Width = 130;
            // Rows are a fixed 20 pixels high and users cannot resize them. The template applies
            // to the rows LoadRecords adds afterwards.
            DataGridViewRow templateRow = dataGrid.RowTemplate;
            templateRow.Height = 20;
            templateRow.MinimumHeight = 20;
            templateRow.Resizable = DataGridViewTriState.False;
            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
            dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.BackColor = Color.Wheat;
            dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGrid.Columns[(int)gridMapping.BalanceAmount].DefaultCellStyle.BackColor = Color.Silver;
            dataGrid.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Rebuilds the grid from the database. It adds a balance row first, then each transaction
        /// of the account in TxnDate order with a running balance, and finally sets the summary
        /// totals and the row selection. Errors are shown in a message box, and controls are
        /// re-enabled in every case.
        /// </summary>
        public Boolean LoadRecords()
        {
            DataMgr.TxnMaster myTxn = null;
            SqlCeDataReader dataReader = null;
            int dataRowID = 0;
            // drTotal and crTotal hold the current row's amounts, while the *TotalAmount variables
            // accumulate the sums shown in the summary box.
            decimal drTotal = 0m;
            decimal crTotal = 0m;
            decimal drTotalAmount = 0m;
            decimal crTotalAmount = 0m;
            decimal balTotalAmount = 0m;

            try
            {
                myTxn = new DataMgr.TxnMaster();
                string fromDateStr = "";
                string fromDateStr2 = "";
                string descStr = "(Opening Balance)";

                // With a date range, the starting balance is taken as of the day before the From
                // date, so transactions on the From date itself appear as rows rather than inside
                // the balance. Without a range, fromDateStr stays empty and the account's opening
                // balance is used.
                if (chkDateRange.Checked)
                {
                    descStr = "(Begining Balance)";
                    fromDateStr = Convert.ToDateTime(dtpFromDate.Text).AddDays(-1).ToString("d");
                    fromDateStr2 = dtpFromDate.Text;
                }

                // Only the first row of the result is read. The column used depends on whether a
                // date range was given.
                if (myTxn.GetBalanceAsOf(_AcctID, fromDateStr, ref dataReader))
                {
                    if (dataReader.Read())
                    {
                       
                        if(fromDateStr2.Length>0)
                        {
                            balTotalAmount = (decimal)dataReader["CurrentBal"];
                        }
                        else
                        {
                            balTotalAmount = (decimal)dataReader["OpeningBal"];
                        } 
                        
                    }
                    // Closed here so that dataReader can be reused for the transaction query
                    // below.
                    dataReader.Close();
                }

                // Convert.ToDateTime(null) gives DateTime.MinValue. MinValue and zero are what the
                // data object holds whenever a filter box is off or its text fails to parse.
                myTxn.FromDate = Convert.ToDateTime(null);
                myTxn.ToDate = Convert.ToDateTime(null);
                myTxn.MinAmount = 0;
                myTxn.MaxAmount = 0;
                
                // Bad date or amount text ends this block early through the empty catch, which
                // keeps any values set before the failure. For example, Min "5" with Max "abc"
                // leaves MinAmount 5 and MaxAmount 0.
                try
                {
                    if (chkDateRange.Checked)
                    {
                        myTxn.FromDate = Convert.ToDateTime(dtpFromDate.Text);
                        myTxn.ToDate = Convert.ToDateTime(dtpToDate.Text);
                    }

                    if (chkAmountRange.Checked)
                    {
                        myTxn.MinAmount = Convert.ToDecimal(txtMinAmount.Text.Trim());
                        myTxn.MaxAmount = Convert.ToDecimal(txtMaxAmount.Text.Trim());
                    } 
                }
                catch
                { }

                // The criteria are a SQL condition built as text from the account ID and the two
                // option boxes, with each added part starting with AND.
                string criteria = string.Format("TxnAcctID = {0} ", _AcctID);

                if (chkTransfersOnly.Checked)
                {
                    // Keeps rows whose category ID is at or above GlobalVariable.StartingAcctID.
                    // In that range a category ID stands for an account, which Open2Edit also
                    // relies on for child rows.
                    criteria += string.Format("AND t.TxnCatID >= {0} ", GlobalVariable.StartingAcctID);
                }

                if (chkUnclearedOnly.Checked)
                {
                    criteria += string.Format("AND StatusID = {0} ", (int)GlobalVariable.StatusType.Uncleared);
                }

                // A false result from the data layer becomes an exception, so the single catch
                // below reports it.
                if (!myTxn.GetAllRows(ref dataReader, criteria, "TxnDate", false))
                {
                    throw new Exception("Error in loading.");
                }

                dataGrid.Rows.Clear();
                DataGridViewRow row;
                // The running balance starts from the balance read above.
                decimal balAmount = balTotalAmount;
                Font fontBold = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9, FontStyle.Bold);
               
                // First row - show the opening balance 
                row = new DataGridViewRow();
                // Row 0 is the balance row. TxnID 0 marks it for the other handlers, and it is
                // bold, light blue and frozen. Its checkbox, IsChild and StatusID cells stay
                // empty, and its date is the From date, or empty when no range is set.
                row = dataGrid.Rows[dataGrid.Rows.Add()];
                row.Cells[(int)gridMapping.TxnID].Value = 0;
                row.Cells[(int)gridMapping.TxnAcctID].Value = _AcctID;        
                row.Cells[(int)gridMapping.TxnDate].Value = fromDateStr2;
                row.Cells[(int)gridMapping.TxnPayeeName].Value = descStr;
                row.Cells[(int)gridMapping.DrAmount].Value = 0m;
                row.Cells[(int)gridMapping.CrAmount].Value = 0m;
                row.Cells[(int)gridMapping.BalanceAmount].Value = balAmount;
                row.DefaultCellStyle.BackColor = Color.LightBlue;              
                if (balAmount < 0) row.Cells[(int)gridMapping.BalanceAmount].Style.ForeColor = Color.Red;
                row.DefaultCellStyle.Font = fontBold;
                row.Frozen = true;
                
                // Loop through each object
                while (dataReader.Read())
                {
                    CheckBox chkClear = new CheckBox();
                    chkClear.Checked = Convert.ToInt16(dataReader[gridMapping.StatusID.ToString()]) == (int)GlobalVariable.StatusType.Cleared ? true : false;
                    // Each row shows both amount sides and adds them to the totals, while the
                    // balance moves by the signed TxnAmount column. For example, a starting
                    // balance of 100 with TxnAmount values -30 and +50 shows balances of 70 and
                    // 120, and 120 becomes the closing balance.
                    dataRowID = (int)dataReader[gridMapping.TxnID.ToString()];
                    drTotal = (decimal)dataReader["DrAmount"];
                    crTotal = (decimal)dataReader["CrAmount"];                    
                    row = new DataGridViewRow();
                    row = dataGrid.Rows[dataGrid.Rows.Add()];
                                        
                    // The checkbox shows true only when StatusID equals the Cleared status.
                    row.Cells[(int)gridMapping.chkClear].Value = Convert.ToInt16(dataReader[gridMapping.StatusID.ToString()]) == (int)GlobalVariable.StatusType.Cleared ? true : false;
                    row.Cells[(int)gridMapping.TxnID].Value = dataRowID;
                    row.Cells[(int)gridMapping.TxnAcctID].Value = (int)dataReader[gridMapping.TxnAcctID.ToString()];
                    row.Cells[(int)gridMapping.TxnDate].Value = Convert.ToDateTime(dataReader[gridMapping.TxnDate.ToString()]).ToString("d");
                    row.Cells[(int)gridMapping.TxnRefNbr].Value = (string)dataReader[gridMapping.TxnRefNbr.ToString()];
                    row.Cells[(int)gridMapping.TxnPayeeName].Value = DBNull.Value.Equals(dataReader["PayeeName"]) ? "" : (string)dataReader["PayeeName"];
                    row.Cells[(int)gridMapping.TxnCatID].Value = (int)dataReader[gridMapping.TxnCatID.ToString()];
                    row.Cells[(int)gridMapping.TxnCatName].Value = DBNull.Value.Equals(dataReader[gridMapping.TxnCatName.ToString()]) ? "" : (string)dataReader[gridMapping.TxnCatName.ToString()];
                    row.Cells[(int)gridMapping.DrAmount].Value = drTotal;
                    row.Cells[(int)gridMapping.CrAmount].Value = crTotal;
                    drTotalAmount += drTotal;
                    crTotalAmount += crTotal;
                    balAmount += (decimal)dataReader["TxnAmount"];
                    // A negative running balance is shown in red.
                    if (balAmount < 0) row.Cells[(int)gridMapping.BalanceAmount].Style.ForeColor = Color.Red;
                    row.Cells[(int)gridMapping.BalanceAmount].Value = balAmount;
                    row.Cells[(int)gridMapping.StatusID].Value = Convert.ToInt16(dataReader[gridMapping.StatusID.ToString()]);
                    row.Cells[(int)gridMapping.IsChild].Value = (bool)dataReader[gridMapping.IsChild.ToString()];

                    // Rows.Count - 1 is the index of the row just added, so the row of the last
                    // saved transaction becomes the one to reselect.
                    if (dataRowID.Equals(_TxnID))
                    {
                        _CurrentRow = dataGrid.Rows.Count - 1;
                    }
                }
                
                // With no transactions, both totals are 0.00 and the closing balance equals the
                // starting balance.
                lblDrTotal.Text = drTotalAmount.ToString("N");
                lblCrTotal.Text = crTotalAmount.ToString("N");
                lblBalTotal.Text = balAmount.ToString("N");
                if (balAmount < 0) lblBalTotal.ForeColor = Color.Red;
                else lblBalTotal.ForeColor = Color.Black;
                dataGrid.Select();
                // Negative values are raised to 0, the balance row.
                if (_CurrentRow < 0)
                {
                    _CurrentRow = 0;
                }

                // If rows were removed since _CurrentRow was set, this check skips selection
                // rather than index past the end. For example, deleting the last of five rows
                // leaves _CurrentRow at 3 with four rows, so the new last row is selected.
                if (dataGrid.Rows.Count > _CurrentRow)
                {                                                              
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    // The current cell is placed in the first displayed scrolling column, because
                    // the grid's current cell has to be one the grid is showing.
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }

                // Writing the data object's values back shows the filter that was actually used,
                // so unparsable amount text turns into 0.00.
                txtMinAmount.Text = myTxn.MinAmount.ToString("N");
                txtMaxAmount.Text = myTxn.MaxAmount.ToString("N");

                // The dates are written back in the same short-date form they were parsed from.
                if (chkDateRange.Checked)
                {
                    dtpFromDate.Text = myTxn.FromDate.ToString("d");
                    dtpToDate.Text = myTxn.ToDate.ToString("d");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // Runs even after an error, so the edit and delete state matches the rows now in
                // the grid. The reader and the data object are released here as well.
                EnableControls();
                if(dataReader != null && !dataReader.IsClosed)
                    dataReader.Close();
                if(myTxn != null)
                    myTxn.Dispose();    
            }
            return true;
        }

        /// <summary>
        /// Double-clicking any cell, including the balance row, opens the editor; Open2Edit moves
        /// away from the balance row itself.
        /// </summary>
        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            Open2Edit();
        }

        /// <summary>
        /// On a right-click over a cell, moves the selection to the row under the pointer before
        /// the popup opens, and labels the Clear item for that row's status. Right-clicks outside
        /// cells leave the selection and the label unchanged.
        /// </summary>
        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // to get the specified point, left, top
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = dataGrid.HitTest(e.X, e.Y);

                // if the area is cell
                if (hitTestInfo.Type == DataGridViewHitTestType.Cell)
                {
                    _CurrentRow = hitTestInfo.RowIndex;                    
                    int txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);

                    // The balance row cannot be acted on, so the target moves to the first
                    // transaction. With no transactions, the handler returns without touching the
                    // selection or the menu label.
                    if (txnID.Equals(0))
                    {
                        if (dataGrid.Rows.Count == 1) return;
                        _CurrentRow = 1;                                                
                        dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];                        
                    }
                    
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);
                    int statusID = Convert.ToInt16(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.StatusID].Value);
                    // Reaches the shared popup through the clicked column. This works because
                    // InitializePopupMenu gave every column the same strip.
                    ToolStripMenuItem mnu = (ToolStripMenuItem)dataGrid.Columns[hitTestInfo.ColumnIndex].ContextMenuStrip.Items["mnuClear"];

                    if (statusID == (int)GlobalVariable.StatusType.Cleared)
                    {
                        mnu.Text = "&Unclear";
                    }
                    else
                    {
                        mnu.Text = "&Clear";
                    }

                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }
            }
        }

        private void tbrNew_Click(object sender, EventArgs e)
        {
            Open2Add();
        }

        private void tbrEdit_Click(object sender, EventArgs e)
        {
            Open2Edit();
        }

        private void tbrDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Opens the detail dialog for a new transaction (TxnID 0) in this account. A SavedID above
        /// zero means a record was saved; its ID goes into _TxnID so that the next LoadRecords
        /// reselects it.
        /// </summary>
        public void Open2Add()
        {
            frmTxnMasterDetail txnDetail = new frmTxnMasterDetail();
            txnDetail.TxnID = 0;
            txnDetail.AcctID = _AcctID;
            txnDetail.AcctName = "";
            txnDetail.ShowDialog(this);

            if (txnDetail.SavedID > 0)
            {
                _TxnID = txnDetail.SavedID;
                Common.RefreshAllScreens(this.MdiParent);
            } 
        }

        /// <summary>
        /// Opens the selected transaction in the detail dialog. It needs at least one transaction
        /// row and moves from the balance row to row 1.
        /// </summary>
        public void Open2Edit()
        {                                   
            if(dataGrid.Rows.Count > 1)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                frmTxnMasterDetail txnDetail = null;

                try
                {                    
                    // The cells hold boxed ints and bools set by LoadRecords, which these direct
                    // casts depend on.
                    int txnID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value;

                    // The balance row's IsChild cell is empty and the cast below would fail on it,
                    // so row 1 is used instead.
                    if (txnID.Equals(0))
                    {
                        _CurrentRow = 1;
                        dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                    }
                                       
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    txnID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value;
                    int acctID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnAcctID].Value;
                    bool isChild = (bool)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.IsChild].Value;

                    // A child row belongs to a transfer. Answering Yes opens the same transaction
                    // ID with the account taken from the row's category column; No is the default
                    // button.
                    if (isChild)
                    {
                        if (MessageBox.Show("This is a child of a transfer transaction and can not be edited.\nDo you want to edit the parent transaction?", "Edit", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            return;
                        }

                        acctID = (int)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnCatID].Value;
                    }

                    txnDetail = new frmTxnMasterDetail();
                    txnDetail.TxnID = txnID;
                    txnDetail.AcctID = acctID;
                    txnDetail.AcctName = _AcctName;
                    txnDetail.ShowDialog(this);

                    if (txnDetail.SavedID > 0)
                    {
                        _TxnID = txnDetail.SavedID;
                        Common.RefreshAllScreens(this.MdiParent);
                    } 
                }
                finally
                {
                    // The dialog is disposed even when the user declines or an exception is
                    // thrown.
                    if (txnDetail != null)
                        txnDetail.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the selected transaction after confirmation. Child rows of a transfer are
        /// refused.
        /// </summary>
        public void Delete()
        {
            if(dataGrid.Rows.Count > 1)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                int txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);

                // This is the same balance-row redirect as in Open2Edit, because that row's
                // IsChild cell is empty.
                if (txnID.Equals(0))
                {
                    _CurrentRow = 1;
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }
                dataGrid.ClearSelection();
                dataGrid.Rows[_CurrentRow].Selected = true;
                txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);
                Boolean isChild = (Boolean)dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.IsChild].Value;

                if (isChild)
                {
                    MessageBox.Show("Child transaction can not be deleted.", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Button2 makes No the default, so pressing Enter cancels.
                if (MessageBox.Show("Are you sure that you want to delete?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // Read again, since the redirect above may have moved the current row.
                _CurrentRow = dataGrid.CurrentRow.Index; 
                DataMgr.TxnMaster myTxn = null;

                try
                {
                    myTxn = new DataMgr.TxnMaster();
                    myTxn.Delete(txnID);
                    // Moves the reselection target up one row, so the row above the deleted one is
                    // selected after the reload.
                    _CurrentRow--;
                    Common.RefreshAllScreens(this.MdiParent);
                }
                catch(Exception e)
                {
                    MessageBox.Show(e.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);                    
                }
                finally
                {
                    if(myTxn != null)
                        myTxn.Dispose();
                }
                                               
            }
        }

        /// <summary>
        /// After a purge that returns OK, the selection goes back to the top row.
        /// </summary>
        private void Open2Purge()
        {
            frmTxnPurge frmPurge = new frmTxnPurge();
            frmPurge.AcctID = _AcctID;
            frmPurge.AcctName = _AcctName;
            if (frmPurge.ShowDialog(this) == DialogResult.OK)
            {
                _CurrentRow = 0;
                Common.RefreshAllScreens(this.MdiParent);
            }
        }

        private void tbrRefresh_Click(object sender, EventArgs e)
        {
            LoadRecords();
        }

        /// <summary>
        /// F5 reloads, Delete deletes and Enter opens the editor. Setting Handled keeps the grid
        /// from also acting on Enter, which would otherwise move to the next row.
        /// </summary>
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
                case Keys.Enter:
                    dataGrid.CurrentRow.Selected = true;
                    e.Handled = true;
                    Open2Edit();
                    break;
            }
        }

        /// <summary>
        /// When the first compared row is the balance row, the comparison is marked handled with
        /// SortResult left at 0. That pair then counts as equal instead of being compared by cell
        /// value.
        /// </summary>
        private void dataGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.RowIndex1 == 0) 
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the whole row highlighted whenever one of its cells gets focus.
        /// </summary>
        private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dataGrid.CurrentRow.Selected = true;
        }

        /// <summary>
        /// Renders the grid to an HTML file named after the account in GlobalVariable.TempPath and
        /// opens it. The file is launched only if both generating and writing succeed, and errors
        /// appear in a message box.
        /// </summary>
        public void Print()
        {
            StringBuilder sbHTML = new StringBuilder();
            string fullPath = string.Format("{0}{1}", GlobalVariable.TempPath, string.Format("{0}.html", _AcctName));

            DataGridPrint print = new DataGridPrint();
            try
            {
                if (print.GenerateHTML(ref sbHTML, dataGrid, _AcctName))
                    if (Common.WriteFile(fullPath, sbHTML.ToString()))
                    {
                        Common.LaunchApplication(fullPath);
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void cmdPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Toggles the selected transaction between Cleared and Uncleared, saves it, and asks for a
        /// refresh. The balance row is refused.
        /// </summary>
        private void ClearUnclearStatus()
        {
            if (dataGrid.Rows.Count > 1)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                
                // Not allowed fot the first row
                if (_CurrentRow == 0)
                {                
                    return;
                }
                
                int txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);

                if (txnID.Equals(0))
                {
                    _CurrentRow = 1;
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }

                dataGrid.ClearSelection();
                dataGrid.Rows[_CurrentRow].Selected = true;
                txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);
                int statusID = Convert.ToInt16(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.StatusID].Value);
                DataMgr.TxnMaster myTxn = null;
                // Any status other than Cleared becomes Cleared, and Cleared becomes Uncleared.
                statusID = statusID == (int)GlobalVariable.StatusType.Cleared ? (int)GlobalVariable.StatusType.Uncleared : (int)GlobalVariable.StatusType.Cleared;

                try
                {
                    myTxn = new DataMgr.TxnMaster();
                    myTxn.UpdateStatus(txnID, statusID);                    
                    Common.RefreshAllScreens(this.MdiParent);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    if (myTxn != null)
                        myTxn.Dispose();
                }            
            }
        }

        private void ClearUnclear_Click(object sender, EventArgs e)
        {
            ClearUnclearStatus();             
        }
        /// <summary>
        /// Opens the schedule dialog for a new schedule (SchID 0) based on the selected
        /// transaction. After OK the selection returns to the top, and a refresh happens only when
        /// the dialog reports a saved schedule ID.
        /// </summary>
        private void CreateSchedule_Click(object sender, EventArgs e)
        {
            if (dataGrid.Rows.Count > 1)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                
                if (_CurrentRow == 0)
                {
                    return;
                }
                
                int txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);

                if (txnID.Equals(0))
                {
                    _CurrentRow = 1;
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
                }

                dataGrid.ClearSelection();
                dataGrid.Rows[_CurrentRow].Selected = true;
                txnID = Convert.ToInt32(dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnID].Value);
                frmSchedTransferDetail frmSchedTransfer = new frmSchedTransferDetail();
                frmSchedTransfer.SchID = 0;
                frmSchedTransfer.AcctID = _AcctID;
                frmSchedTransfer.AcctName = _AcctName;                
                frmSchedTransfer.TxnID = txnID;

                if (frmSchedTransfer.ShowDialog(this) == DialogResult.OK)
                {
                    _CurrentRow = 0;
                    if (frmSchedTransfer.SchID > 0)
                        Common.RefreshAllScreens(this.MdiParent);
                }            
            }
        }

        private void tbrPurge_Click(object sender, EventArgs e)
        {
            Open2Purge();
        }

        /// <summary>
        /// Passes the parsed records, the account and the source file time to the preview dialog,
        /// and an OK result triggers a refresh. Exceptions from the dialog are swallowed here.
        /// </summary>
        private void ShowImportPreview(string fileDateTime)
        {
            frmTxnImportPreview frmPreview = new frmTxnImportPreview();

            try
            {
                frmPreview.AcctID = _AcctID;
                frmPreview.AcctName = _AcctName;
                frmPreview.ArrayTxnImported = _ArrayTxnImported;
                frmPreview.FileDateTime = fileDateTime;

                if (frmPreview.ShowDialog(this) == DialogResult.OK)
                {
                    Common.RefreshAllScreens(this.MdiParent);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks a file and routes it by its last four characters, ignoring case, so the filter
        /// chosen in the dialog does not matter; for example, "data.CSV" goes to ImportCSV. Each
        /// importer rethrows its errors, and all of them are shown here.
        /// </summary>
        public void Import()
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.InitialDirectory = GlobalVariable.ApplicationPath;
                dlgOpen.CheckFileExists = true;
                string filter = "";
                filter = "CSV - Comma Delimited (*.csv)|*.csv";
                filter += "|XML Data (*.xml)|*.xml";
                filter += "|QIF - QuickBooks (*.qif)|*.qif";
                dlgOpen.Filter = filter;
                dlgOpen.Title = string.Format("Import data for {0}", _AcctName);
                dlgOpen.CheckFileExists = true;

                if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                {
                    string filename = dlgOpen.FileName;
                    string fileExtention = filename.Substring(filename.Length - 4);

                    switch (fileExtention.ToUpper())
                    {
                        case ".XML":
                            ImportXML(filename);
                            break;
                        case ".QIF":
                            ImportQIF(filename);
                            break;
                        case ".CSV":
                            ImportCSV(filename);
                            break;
                        default:
                            {
                                throw new Exception("System will support only .xml, .qif, .csv files to be imported.");
                            }
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Loads the file with DataSet.ReadXml and parses the rows of the first table by position.
        /// Progress is rowID * 100 / totalRows, giving 25, 50, 75 and 100 for four rows. With zero
        /// rows the loop never runs, so there is no division, and the empty file is reported
        /// afterwards.
        /// </summary>
        private Boolean ImportXML(string filename)
        {
            DataSet dataSet = new DataSet();
            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                int totalRows = 0;
                int rowID = 0;
                int totalProgress = 0;
                // The file's last write time is passed on to the preview dialog.
                string fileDateTime = File.GetLastWriteTime(filename).ToString();
                dataSet.ReadXml(filename);
                totalRows = dataSet.Tables[0].Rows.Count;                
                // A new list is created for each import, so records from an earlier import are
                // dropped.
                _ArrayTxnImported = new ArrayList();
                
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    rowID++;
                    ImportedTxnMaster txn = new ImportedTxnMaster();
                    if (ParseImportedRecord(rowID, row, ref txn, ImpExpFileType.XML))
                    {
                        _ArrayTxnImported.Add(txn);
                    }
                    totalProgress = rowID * 100 / totalRows;
                    Common.UpdateProgress(frmMdiMain, "Importing XML...", totalProgress);
                }
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);

                if (totalRows == 0)
                {
                    throw new Exception("No data available to be imported.");
                }

                ShowImportPreview(fileDateTime);
                return true;

            }
            catch (Exception e)
            {
                // Rethrowing as a new Exception keeps only the message, which Import shows.
                throw new Exception(e.Message);
            }
            finally
            {
                // The cursor and progress are reset here as well, because the exception path skips
                // the resets inside the try.
                if (dataSet != null)
                    dataSet.Dispose();
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
        }

        /// <summary>
        /// Fills one ImportedTxnMaster from a row's values by position, following
        /// ImpExpColumnMapping. TxnID is the 1-based position in the file, not a database ID, and
        /// the status defaults to Uncleared. Any conversion failure throws and stops the whole
        /// import.
        /// </summary>
        private Boolean ParseImportedRecord(int rowID, DataRow row, ref ImportedTxnMaster record, ImpExpFileType importFileType)
        {
            string payeeName = "";
            decimal amount = 0m;

            try
            {
                record.TxnID = rowID;
                record.TxnAcctID = _AcctID;
                record.StatusID = (int)GlobalVariable.StatusType.Uncleared;

                for (int i = 0; i < row.ItemArray.Length; i++)
                {
                    switch (i)
                    {
                        case (int)ImpExpColumnMapping.TxnDate:
                            {
                                // A date already typed as DateTime is stored as short-date text;
                                // any other value is kept as its string form.
                                if (row[i].GetType() == Type.GetType("System.DateTime"))
                                {
                                    record.TxnDate = Convert.ToDateTime(row[i]).ToString("d");
                                }
                                else
                                {
                                    record.TxnDate = row[i].ToString();
                                }
                                break;
                            }
                        case (int)ImpExpColumnMapping.PayeeName:
                            {
                                payeeName = DBNull.Value.Equals(row[i]) ? "" : row[i].ToString();
                                break;
                            }
                        case (int)ImpExpColumnMapping.TxnAmount:
                            {
                                // Parsed with the current culture, so an empty or non-numeric
                                // amount throws.
                                amount = Convert.ToDecimal(row[i].ToString());
                                break;
                            }
                        case (int)ImpExpColumnMapping.StatusID:
                            {
                                // Only QIF rows set a status; CSV and XML imports stay Uncleared.
                                if (importFileType == ImpExpFileType.QIF)
                                {
                                    record.StatusID = Convert.ToInt16(row[i]);
                                }
                                break;
                            }
                        default:
                            { break; }
                    }
                }

                // The sign picks the type: negative is Debit, and zero or positive is Credit. The
                // signed amount itself is stored unchanged, so -12.50 gives Debit with an amount
                // of -12.50.
                record.TxnTypeID = amount < 0 ? (int)GlobalVariable.TxnType.Debit : (int)GlobalVariable.TxnType.Credit;                
                // The payee is trimmed and cut to its first 100 characters.
                record.TxnPayeeName = payeeName.Trim().Length > 100 ? payeeName.Trim().Substring(0, 100) : payeeName.Trim();
                record.TxnAmount = amount;
                record.TxnPayeeID = 0;
                record.TxnCatID = 0;                
                // Notes record the source format, such as "Imported from CSV file."
                record.Notes = string.Format("Imported from {0} file.", importFileType.ToString());
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }


        }

        /// <summary>
        /// Reads a QIF file line by line. Header lines set pageHeader and accntType through
        /// QIFFormat. After the header, field lines are gathered until a line starting with "^"
        /// closes a record, which QIFFormat turns into a DataRow and ParseImportedRecord turns into
        /// an import record.
        /// </summary>
        private Boolean ImportQIF(string filename)
        {
            ImportedTxnMaster record;
            string lineData = null;
            string pageHeader = "";
            int accntType = 0;
            StreamReader rsr = null;

            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // (1) Read all available records to the ArrayList First
                int rowID = 0;
                int totalProgress = 0;
                string fileDateTime = File.GetLastWriteTime(filename).ToString();
                _ArrayTxnImported = new ArrayList();
                // Open file for reading
                rsr = new StreamReader(filename);
                // Value header and detail
                string groupHeader = "";
                string groupDetail = "";
                // Read first line
                lineData = rsr.ReadLine();
                // The columns follow ImpExpColumnMapping positions 0 to 3, so ParseImportedRecord
                // reads these rows by position just like CSV and XML rows.
                DataTable tabTxn = new DataTable("Detail");
                tabTxn.Columns.Add("TxnDate");
                tabTxn.Columns.Add("PayeeName");
                tabTxn.Columns.Add("TxnAmount");
                tabTxn.Columns.Add("StatusID");
                // To store a record
                DataRow rowTxn = null;
                Boolean isNewRecord = false;
                Boolean isDetailSection = false;
                // Parse till the end of file
                while (lineData != null)
                {
                    // Header part                
                    if (groupHeader.Length > 0)
                    {
                        // While an !Account block is open, each line is appended with a "|"
                        // separator. A "^" line closes the block, reads the account name and type,
                        // and switches to the detail section.
                        groupHeader += string.Format("{0}|", lineData);
                        // Header [Quicken Account]
                        if (lineData.StartsWith("^"))
                        {
                            isDetailSection = true;
                            // Get Account Name
                            QIFFormat.ReadTxnHeader(groupHeader, ref pageHeader, ref accntType);
                            groupHeader = "";
                        }
                    }
                    else if (!isDetailSection)
                    {
                        // [Header]: List of values belonging to !Account and !Type
                        if (lineData.StartsWith("!Account"))
                        {
                            // An !Account line opens a header block that runs until "^".
                            groupHeader += string.Format("{0}|", lineData);
                        }
                        // [Header]: List of values belonging to !Type
                        else if (lineData.StartsWith("!Type:"))
                        {
                            // A !Type: line is a complete header on its own: it sets the type and
                            // starts the detail section at once.
                            groupHeader += string.Format("{0}", lineData);
                            isDetailSection = true;
                            QIFFormat.ReadTxnHeader(groupHeader, ref accntType);
                            groupHeader = "";
                        }
                    }
                    // Detail part
                    if (isDetailSection)
                    {
                        // A record starts with a line that QIFFormat accepts as a field. After
                        // that, every line is added, each wrapped as |line|, until "^". For
                        // example, a first field line L1 followed by "^" gives "|L1||^|".
                        if (groupDetail.Length > 0)
                        {
                            groupDetail += string.Format("|{0}|", lineData);
                            // Each detail line
                            if (lineData.StartsWith("^"))
                            {
                                isNewRecord = true;
                                // Parse the record here
                                rowTxn = tabTxn.NewRow();
                                QIFFormat.ReadTxnRecord(groupDetail, ref rowTxn);
                                groupDetail = "";
                                // rowID counts completed records, so the first record is numbered
                                // 1.
                                rowID++;
                            }
                        }
                        else if (QIFFormat.IsValidQIFField(lineData))
                        {
                            groupDetail += string.Format("|{0}|", lineData);
                        }

                        // Save the record to an array
                        if (isNewRecord)
                        {
                            // The row just parsed is converted with the QIF type, so its status
                            // column is used.
                            record = new ImportedTxnMaster();
                            if (ParseImportedRecord(rowID, rowTxn, ref record, ImpExpFileType.QIF))
                            {
                                _ArrayTxnImported.Add(record);
                            }
                            isNewRecord = false;
                        }
                    }
                    Common.UpdateProgress(frmMdiMain, "Importing QIF...", totalProgress);
                    // Read next line
                    lineData = rsr.ReadLine();
                }
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);

                // If no record was completed, there is nothing to import.
                if (rowID == 0)
                {
                    throw new Exception("No data available to be imported.");
                }

                ShowImportPreview(fileDateTime);
                return true;
            }
            catch (Exception e)
            {
               throw new Exception(e.Message);
            }
            finally
            {
                // The reader is closed on every path, including after parse errors.
                if (rsr != null)
                    rsr.Close();
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
        }

        /// <summary>
        /// Reads the file through Common.ReadCSVFile and parses the rows of its first table by
        /// position. Progress and empty-file handling work the same way as in ImportXML.
        /// </summary>
        private Boolean ImportCSV(string filename)
        {
            DataSet dataSet = null;
            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;

            try
            {
                int totalRows = 0;
                int rowID = 0;
                int totalProgress = 0;
                string errorRows = "";
                string fileDateTime = File.GetLastWriteTime(filename).ToString();
                Common.ReadCSVFile(filename, ref dataSet);
                totalRows = dataSet.Tables[0].Rows.Count;                
                _ArrayTxnImported = new ArrayList();
                Cursor.Current = Cursors.WaitCursor;

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    rowID++;
                    ImportedTxnMaster txn = new ImportedTxnMaster();
                    if(ParseImportedRecord(rowID, row, ref txn, ImpExpFileType.CSV))
                    {
                        _ArrayTxnImported.Add(txn);
                    }
                    else
                    {
                        errorRows += string.Format("Row#{0} - data error.\r\n", rowID);
                    }
                    totalProgress = rowID * 100 / totalRows;
                    Common.UpdateProgress(frmMdiMain, "Importing CSV...", totalProgress);                    
                }
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);

                if (totalRows == 0)
                {
                    throw new Exception("No data available to be imported.");
                }
                // Show the list in the Txn Preview Form
                ShowImportPreview(fileDateTime);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
        }

        /// <summary>
        /// Exports this account's transactions to a file chosen in a save dialog, as CSV,
        /// element-style XML, property-style XML or QIF. The date and amount filters apply as in
        /// LoadRecords, but the transfers-only and uncleared-only options are not part of the
        /// criteria.
        /// </summary>
        public void Export()
        {
            DataMgr.TxnMaster myTxn = null;
            DataSet dsTxn = null;

            try
            {
                // Prepare export data
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.InitialDirectory = GlobalVariable.ApplicationPath;
                // CSV or XML [elements means <date>, properties = date=" ", default is element-based]
                string filter = "";
                filter = "CSV - Comma Delimited (*.csv)|*.csv";
                filter += "|XML - Element style (*.xml)|*.xml";
                filter += "|XML - Property style (*.xml)|*.xml";
                filter += "|QIF - QuickBooks (*.qif)|*.qif";
                dlgSave.Filter = filter;
                // Default file name
                dlgSave.FileName = Common.FixFilename(_AcctName);
                dlgSave.Title = string.Format("Export data from {0}", _AcctName);
                dlgSave.AddExtension = true;

                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                {
                    StringBuilder sbData = new StringBuilder();  
                    myTxn = new DataMgr.TxnMaster();
                    // The filter values are reset, parsed and written back exactly as in
                    // LoadRecords.
                    myTxn.FromDate = Convert.ToDateTime(null); 
                    myTxn.ToDate = Convert.ToDateTime(null);
                    myTxn.MinAmount = 0;
                    myTxn.MaxAmount = 0;
                    
                    try
                    {
                        if (chkDateRange.Checked)
                        {
                            myTxn.FromDate = Convert.ToDateTime(dtpFromDate.Text);
                            myTxn.ToDate = Convert.ToDateTime(dtpToDate.Text);
                        }

                        if (chkAmountRange.Checked)
                        {
                            myTxn.MinAmount = Convert.ToDecimal(txtMinAmount.Text.Trim());
                            myTxn.MaxAmount = Convert.ToDecimal(txtMaxAmount.Text.Trim());
                        } 
                    }
                    catch
                    { }

                    string criteria = string.Format("TxnAcctID = {0}", _AcctID);
                    // The rows come back as a DataSet whose first table feeds the writer chosen
                    // below.
                    myTxn.GetRowsToExport(ref dsTxn, criteria, "", true);
                    txtMinAmount.Text = myTxn.MinAmount.ToString("N");
                    txtMaxAmount.Text = myTxn.MaxAmount.ToString("N");

                    if (chkDateRange.Checked)
                    {
                        dtpFromDate.Text = myTxn.FromDate.ToString("d");
                        dtpToDate.Text = myTxn.ToDate.ToString("d");
                    }

                    // Check for the selected options
                    switch (dlgSave.FilterIndex)
                    {                        
                        // FilterIndex is 1-based, in the order of the filter string: 2 and 3 are
                        // the two XML styles, 4 is QIF, and 1 or any other value is CSV.
                        case 2:
                            sbData = Export2XML(dsTxn.Tables[0], true);
                            break;
                        case 3:
                            sbData = Export2XML(dsTxn.Tables[0], false);
                            break;
                        case 4:
                            {
                                sbData = Export2QIF(dsTxn.Tables[0], false);
                                break;
                            }
                        default:
                            sbData = Export2CSV(dsTxn.Tables[0], true);
                            break;
                    }
                    
                    // Success and both failure cases all end as exceptions, so the one catch shows
                    // every outcome in the same message box.
                    if (sbData.Length > 0)
                    {
                        if (!Common.WriteFile(dlgSave.FileName, sbData.ToString()))
                        {
                            throw new Exception("Unable to write the export file.");
                        }
                        throw new Exception("Export is successfull.");
                    }
                    else
                    {
                        throw new Exception("No data available to export.");
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if(dsTxn != null) 
                    dsTxn.Dispose();
                if(myTxn != null)
                    myTxn.Dispose();
            }
        }

        /// <summary>
        /// Returns the payee name HTML-encoded, which turns characters such as &amp;, &lt; and "
        /// into entities; for example, A &amp; "B" becomes A &amp;amp; &amp;quot;B&amp;quot;.
        /// </summary>
        private string PrepareTxnDesc(string payeeName, string refNbr, string catName, string notes)
        {
            string txnDesc = string.Format("{0}", payeeName);
            txnDesc = HttpUtility.HtmlEncode(txnDesc);
            return txnDesc;
        }

        /// <summary>
        /// Writes one line per row with each field quoted: short date, encoded payee, amount.
        /// Because PrepareTxnDesc encodes double quotes, a quote inside a payee cannot end its
        /// quoted field early. The amount is written in its default string form.
        /// </summary>
        private StringBuilder Export2CSV(DataTable dataTable, Boolean writeHeader)
        {
            StringBuilder sbData = new StringBuilder();
            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                int totalRows = dataTable.Rows.Count;
                int rowID = 0;
                int totalProgress = 0;
                string payeeInfo;                

                if (writeHeader)
                {
                    // An optional header line with the three column titles.
                    sbData.Append(string.Format("\"{0}\",\"{1}\",\"{2}\"\r\n", "Date", "payee", "Amount"));
                }

                foreach (DataRow row in dataTable.Rows)
                {
                    string strPayeeName = DBNull.Value.Equals(row["PayeeName"]) ? "" : (string)row["PayeeName"];
                    string strTxnRefNbr = row[gridMapping.TxnRefNbr.ToString()].ToString() == "" ? "" : (string)row[gridMapping.TxnRefNbr.ToString()];
                    string strCatName = DBNull.Value.Equals(row["TxnCatName"]) ? "" : (string)row["TxnCatName"];
                    string strNotes = row["Notes"].ToString() == "" ? "" : (string)row["Notes"];
                    payeeInfo = PrepareTxnDesc(strPayeeName, strTxnRefNbr, strCatName, strNotes);
                    sbData.Append(string.Format("\"{0}\",\"{1}\",\"{2}\"\r\n", Convert.ToDateTime(row["TxnDate"]).ToString("d"), payeeInfo, row["TxnAmount"]));
					rowID++;
                    // Progress is a percentage of rows written; an empty table skips the loop and
                    // so skips the division.
                    totalProgress = rowID * 100 / totalRows;
                    Common.UpdateProgress(frmMdiMain, "Exporting to CSV...", totalProgress);
                }
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
			finally
            {
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
            return sbData;
        }
    
        /// <summary>
        /// Writes the account's QIF header from QIFFormat, then one QIF record per row.
        /// </summary>
        private StringBuilder Export2QIF(DataTable dataTable, Boolean writeHeader)
        {
            StringBuilder sbData = new StringBuilder();
            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                int totalRows = dataTable.Rows.Count;
                int rowID = 0;
                int totalProgress = 0;
                sbData.Append(string.Format("{0}", QIFFormat.WriteTxnHeader(_AcctName, _AcctGrpID)));

                foreach (DataRow row in dataTable.Rows)
                {
                   sbData.Append(string.Format("{0}", QIFFormat.WriteTxnRecord(row)));
                   rowID++;
                   totalProgress = rowID * 100 / totalRows;
                   Common.UpdateProgress(frmMdiMain, "Exporting to QIF...", totalProgress);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
            return sbData;
        }

        /// <summary>
        /// Starts the XML output with a comment block naming the application, the account and the
        /// export time.
        /// </summary>
        private string GetExportHeader()
        {
            StringBuilder sbHeader = new StringBuilder();
            sbHeader.Append("<!--\r\n");
            sbHeader.Append(string.Format("Exported data:\r\n"));
            sbHeader.Append(string.Format("From: WeltaDor {0}\r\n", GlobalVariable.ApplicationName));
            sbHeader.Append(string.Format("Account: {0}\r\n", _AcctName));
            sbHeader.Append(string.Format("Date: {0}\r\n", DateTime.Now.ToString()));
            sbHeader.Append("-->\r\n");
            return sbHeader.ToString();
        }

        /// <summary>
        /// Wraps all rows in a &lt;Txn&gt; root. Element style writes each record as child
        /// &lt;date&gt;, &lt;payee&gt; and &lt;amount&gt; elements, while property style writes one
        /// empty &lt;record&gt; element with those three as attributes. The payee is HTML-encoded,
        /// so &amp;, &lt; and quotes stay valid in both element text and attribute values.
        /// </summary>
        private StringBuilder Export2XML(DataTable dataTable, Boolean elementBased)
        {
            StringBuilder sbData = new StringBuilder();
            frmMainMDI frmMdiMain = (frmMainMDI)this.MdiParent;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                int totalRows = dataTable.Rows.Count;
                int rowID = 0;
                int totalProgress = 0;
                string payeeInfo;                
                sbData.Append(GetExportHeader());
                sbData.Append("<Txn>\r\n");

                foreach (DataRow row in dataTable.Rows)
                {
                    string strPayeeName = DBNull.Value.Equals(row["PayeeName"]) ? "" : (string)row["PayeeName"];
                    string strTxnRefNbr = row[gridMapping.TxnRefNbr.ToString()].ToString() == "" ? "" : (string)row[gridMapping.TxnRefNbr.ToString()];
                    string strCatName = DBNull.Value.Equals(row["TxnCatName"]) ? "" : (string)row["TxnCatName"];
                    string strNotes = row["Notes"].ToString() == "" ? "" : (string)row["Notes"];
                    payeeInfo = PrepareTxnDesc(strPayeeName, strTxnRefNbr, strCatName, strNotes);
                    if (elementBased)
                    {
                        // element style
                        sbData.Append("<record>\r\n");
                        sbData.Append(string.Format("<date>{0}</date>\r\n", Convert.ToDateTime(row["TxnDate"]).ToString("d")));
                        sbData.Append(string.Format("<payee>{0}</payee>\r\n", payeeInfo == "" ? "" : payeeInfo));
                        sbData.Append(string.Format("<amount>{0}</amount>\r\n", row["TxnAmount"]));
                        sbData.Append("</record>\r\n");
                    }
                    else
                    {                        
                        // property-based
                        sbData.Append(string.Format("<record date=\"{0}\" payee=\"{1}\" amount=\"{2}\" />\r\n", Convert.ToDateTime(row["TxnDate"]).ToString("d"), payeeInfo, row["TxnAmount"]));
                    }
                    rowID++;
                    totalProgress = rowID * 100 / totalRows;
                    Common.UpdateProgress(frmMdiMain, "Exporting to XML...", totalProgress);
                }
                sbData.Append("</Txn>\r\n");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Common.UpdateProgress(frmMdiMain, "", 0);
            }
            return sbData;
        }
        
        private void mnuExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Only the inputs are enabled or disabled here; LoadRecords and Export read Checked
        /// themselves when they run.
        /// </summary>
        private void chkDateRange_CheckedChanged(object sender, EventArgs e)
        {
            dtpFromDate.Enabled = dtpToDate.Enabled = chkDateRange.Checked;
        }

        private void chkAmountRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinAmount.Enabled = txtMaxAmount.Enabled = chkAmountRange.Checked;
        }

        /// <summary>
        /// Sizes the grid panel and the grid from the form's outer size. For example, with the
        /// designer's positions, a 1000×600 form gives a panel 1000 - 0 - 7 - 10 = 983 wide and 600
        /// - 90 - 25 - 40 = 445 high, and a grid 976 by 442.
        /// </summary>
        private void ResizeForm()
        {
            pnlGrid.Width = this.Width - pnlGrid.Left - dataGrid.Left - 10;
            pnlGrid.Height = this.Height - pnlTop.Height - toolStrip1.Height - 40;            
            dataGrid.Width = pnlGrid.Width - dataGrid.Left;
            dataGrid.Height = pnlGrid.Height - dataGrid.Top;
        }

        private void frmTxnMasterSummary_SizeChanged(object sender, EventArgs e)
        {
            ResizeForm();
        }

        /// <summary>
        /// Stores this account's ID as the StartUp registry value under the current user when
        /// checked, or "0" when unchecked. InitializeControls reads the same value to set the box.
        /// </summary>
        private void chkHomePage_CheckedChanged(object sender, EventArgs e)
        {
            string startUpID = "0";

            if(chkHomePage.Checked)
            {
                startUpID = _AcctID.ToString();
            }

            Common.SetRegistryValue(Registry.CurrentUser, GlobalVariable.RegistrySubKey, "StartUp", startUpID, true);
        }

        /// <summary>
        /// Row 0 and the header row (-1) are excluded, and only clicks in the Cleared checkbox
        /// column toggle the status. Errors are swallowed.
        /// </summary>
        private void dataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if(e.RowIndex > 0)
                {
                    if (e.ColumnIndex == (int)gridMapping.chkClear) // Checkbox only
                    {
                        ClearUnclearStatus(); 
                    }   
               }
            }
            catch
            { }
        }

        private void frmTxnMasterSummary_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tells the MDI parent, through Common, that this child is closing.
        /// </summary>
        private void frmTxnMasterSummary_FormClosing(object sender, FormClosingEventArgs e)
        {
            Common.ChildIsClosing(this.MdiParent);
        }

        /// <summary>
        /// Passes the account and the closing balance to the reconcile dialog, and a refresh
        /// follows OK. The balance is parsed back from label text written with the "N" format, so
        /// parsing relies on the same culture; for example, "1,234.56" becomes 1234.56.
        /// </summary>
        public void Reconcile()
        {
            frmReconcile frmRec = new frmReconcile();
            frmRec._AcctID = _AcctID;
            frmRec._CurrBalance = Convert.ToDecimal(lblBalTotal.Text);
            if (frmRec.ShowDialog() == DialogResult.OK)
            {                
                Common.RefreshAllScreens(this.MdiParent);
            }
        }

        private void tbrReconcile_Click(object sender, EventArgs e)
        {
            Reconcile();
        }
    }
}
