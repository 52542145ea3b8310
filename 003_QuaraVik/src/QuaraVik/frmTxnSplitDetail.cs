/*
 * Edits the list of split records for one transaction in a modal dialog. The caller sets TxnID,
 * AcctID, AcctName, TxnTotal and ArrayTxnSplit before showing it. Load clones the list into a
 * working copy, builds the grid, fills the category combo from the database and shows the records.
 * Add, Edit and Delete change only the working copy and the grid, and CalculateTotal or
 * LoadRecords refresh the total and remaining labels. Save copies the working list back into
 * ArrayTxnSplit, stores the displayed total in SplitTotal and may set AdjustTotal, all exposed as
 * properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Drawing;


namespace QuaraVik
{
    public class frmTxnSplitDetail : Form
    {
        #region Variable

        /// <summary>
        /// Each member's value is the index of its grid column, so the order must match the
        /// Columns.Add calls in InitializeDataGrid; cells are addressed by casting these members to
        /// int.
        /// </summary>
        private enum gridMapping
        {            
            TxnCatID,
            TxnCatName,
            Notes,
            Amount
        };

        private ContextMenuStrip mnuPopup;
        private ToolStripMenuItem mnuEdit;
        private ToolStripMenuItem mnuDelete;

        /// <summary>
        /// Above zero means an existing transaction: InitializeControls then titles the form for
        /// editing, and the ID is copied into each record added.
        /// </summary>
        private int _TxnID = 0;
        /// <summary>
        /// Account the transaction belongs to; LoadReference leaves it out of the category list and
        /// ValidateInputs rejects it as a split target.
        /// </summary>
        private int _AcctID = 0;
        private string _AcctName = "";

        /// <summary>
        /// List handed in and out through ArrayTxnSplit; Load replaces null with an empty list.
        /// </summary>
        private ArrayList _ArrayTxnSplit = null;
        /// <summary>
        /// Working copy that Add, Edit and Delete change and that the grid and totals are built
        /// from. ArrayList.Clone is shallow, so it shares record objects with the list it came
        /// from; this form only reads, removes or newly creates records and never changes one in
        /// place.
        /// </summary>
        private ArrayList _ArrayTxnSplitTemp = null;

        /// <summary>
        /// Amount the splits are measured against; the remaining label shows it minus the split
        /// total.
        /// </summary>
        private decimal _TxnTotal = 0;
        private decimal _SplitTotal = 0;
        /// <summary>
        /// Only ever set to true here, when Save finds the totals differ and the user answers Yes.
        /// </summary>
        private bool _AdjustTotal = false;

        /// <summary>
        /// Row that edit, delete and reselection work on. cmdEdit_Click and a right-click set it,
        /// Delete moves it back one row, and LoadRecords turns -1 into 0 before reselecting.
        /// </summary>
        private int _CurrentRow = -1;
        #endregion

        #region Properties
        internal int TxnID
        {
            get
            {
                return _TxnID;
            }
            set
            {
                _TxnID = value;
            }
        }

        internal int AcctID
        {
            get
            {
                return _AcctID;
            }
            set
            {
                _AcctID = value;
            }
        }

        internal string AcctName
        {
            get
            {
                return _AcctName;
            }
            set
            {
                _AcctName = value;
            }
        }

        internal decimal TxnTotal
        {
            get
            {
                return _TxnTotal;
            }
            set
            {
                _TxnTotal = value;
            }
        }

        internal ArrayList ArrayTxnSplit
        {
            get
            {
                return _ArrayTxnSplit;
            }
            set
            {
                _ArrayTxnSplit = value;
            }
        }

        internal bool AdjustTotal
        {
            get
            {
                return _AdjustTotal;
            }
            set
            {
                _AdjustTotal = value;
            }
        }

        internal decimal SplitTotal
        {
            get
            {
                return _SplitTotal;
            }
            set
            {
                _SplitTotal = value;
            }
        }


        #endregion

        public frmTxnSplitDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the working copy must exist before LoadRecords reads it, and the grid
        /// columns must exist before InitializePopupMenu attaches the menu to each of them.
        /// </summary>
        private void frmTxnSplitDetail_Load(object sender, EventArgs e)
        {
            // Lets the form open with no list handed in, so Clone below always has a list to copy.
            if (_ArrayTxnSplit == null)
            {
                _ArrayTxnSplit = new ArrayList();

            }
            _ArrayTxnSplitTemp = (ArrayList)_ArrayTxnSplit.Clone();
            InitializeControls();
            InitializeDataGrid();
            InitializePopupMenu();
            LoadReference();
            LoadRecords();
        }

        #region Initialization Function

        /// <summary>
        /// Sets the title from whether TxnID is positive: 5 gives the edit title with the account
        /// name, and 0 gives the new title. The tooltip text set here is what ShowTooltip later
        /// reads for the combo.
        /// </summary>
        private void InitializeControls()
        {
            txtTxnAmount.SelectAll();
            toolTip1.SetToolTip(cboTxnCat, "Please select an account starting with 'TFR:' for balance transfer");
            if (_TxnID > 0)
            {
                this.Text = string.Format("Split Transaction [{0}] - Edit", _AcctName);
            }
            else
            {
                this.Text = "Split Transaction - New";
            }
            lblModifiedDate.Text = "";

        }
        /// <summary>
        /// Builds the right-click menu whose Edit and Delete items reuse the button handlers; the
        /// grid columns must already exist when this runs.
        /// </summary>
        private void InitializePopupMenu()
        {
            mnuPopup = new ContextMenuStrip();

            mnuEdit = new ToolStripMenuItem();
            mnuEdit.Text = "&Edit";
            mnuEdit.Click += new EventHandler(this.cmdEdit_Click);

            mnuDelete = new ToolStripMenuItem();
            mnuDelete.Text = "&Delete";
            mnuDelete.Click += new EventHandler(this.cmdDelete_Click);

            mnuPopup.Items.AddRange(new ToolStripItem[] { mnuEdit, mnuDelete });

            // Attached per column, and to the grid itself for runtimes that do not show column menus.
            foreach (DataGridViewColumn dc in dataGrid.Columns)
            {
                dc.ContextMenuStrip = mnuPopup;
            }
            dataGrid.ContextMenuStrip = mnuPopup;

        }

        /// <summary>
        /// Adds the four columns in gridMapping order. Amount shows values in the "N" format, right
        /// aligned. TxnCatID stays hidden while still holding the ID that Edit and Delete read
        /// back.
        /// </summary>
        private void InitializeDataGrid()
        {
            dataGrid.Columns.Add("TxnCatID", "TxnCatID");
            dataGrid.Columns.Add("TxnCatName", "Category");
            dataGrid.Columns.Add("Notes", "Notes");
            dataGrid.Columns.Add("Amount", "Amount");

            dataGrid.Columns[(int)gridMapping.Amount].DefaultCellStyle.Format = "N";
            dataGrid.Columns[(int)gridMapping.Amount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping.TxnCatID].Visible = false;
            dataGrid.Columns[(int)gridMapping.Amount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGrid.Columns[(int)gridMapping.TxnCatName].Width = 200;
            dataGrid.Columns[(int)gridMapping.Notes].Width = 270;
            dataGrid.Columns[(int)gridMapping.Amount].Width = 100;

            dataGrid.RowsDefaultCellStyle.BackColor = Color.Bisque;
            dataGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.Beige;
        }

        #endregion

        #region Event Handling

        #region Save And Cancel

        /// <summary>
        /// Refuses to close with an empty grid. Otherwise the working copy becomes the outgoing
        /// list, and the total is parsed back from its label with group separators removed:
        /// "1,234.50" becomes 1234.50, so the comparison uses the value as displayed. A mismatch
        /// with TxnTotal only asks whether to set AdjustTotal; either answer still closes with OK.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            

            try
            {
                if (dataGrid.Rows.Count == 0)
                {
                    throw new Exception("There is no split transactions added.");
                }

                _ArrayTxnSplit = (ArrayList)_ArrayTxnSplitTemp.Clone();
                decimal splitTotal = Convert.ToDecimal(lblTotAmount.Text.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, ""));
                this._SplitTotal = splitTotal;
                if (splitTotal != _TxnTotal && _ArrayTxnSplit.Count>0)
                {
                    string msg = "Split total does not match with transaction amount.\nDo you want to adjust transaction amount?";
                    if (MessageBox.Show(msg, "Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        _AdjustTotal = true;
                    }
                }
                
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure keeps the dialog open, since return skips Close.
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            this.Close();

        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            _ArrayTxnSplit = (ArrayList)_ArrayTxnSplitTemp.Clone();
            this.Close();
        }

        #endregion

        #region LoadForm
        /// <summary>
        /// Fills the category combo from the reader returned by GetCategoryNAccounts and skips the
        /// row whose ID equals AcctID, so the account cannot be split into itself. Each item keeps
        /// the name as text, the ID as value, and the parent ID. The finally block closes the
        /// reader and disposes the data object whether or not loading failed; errors are shown and
        /// the method returns false.
        /// </summary>
        private bool LoadReference()
        {
            SqlCeDataReader rsData = null;
            QuaraVik.DataMgr.TxnCategory objAccount = null;
            try
            {
                objAccount = new QuaraVik.DataMgr.TxnCategory();
                
                if (!objAccount.GetCategoryNAccounts(ref rsData, ""))
                {
                    throw new Exception("Error in loading.");
                }

                cboTxnCat.Items.Clear();
                while (rsData.Read())
                {
                    if (!_AcctID.Equals(Convert.ToInt32(rsData["TxnCatID"])))
                    {
                        ListItem oItem = new ListItem((string)rsData["TxnCatName"], Convert.ToInt32(rsData["TxnCatID"]), Convert.ToInt32(rsData["ParentTxnCatID"]));
                        cboTxnCat.Items.Add(oItem);
                    }
                    
                }               

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (rsData != null && !rsData.IsClosed)
                {
                    rsData.Close();
                }

                if(objAccount !=null)
                {
                    objAccount.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the grid from the working copy in list order and recomputes the labels:
        /// TxnTotal 100 with splits 30 and 45 shows total 75.00 and remaining 25.00. It then
        /// selects _CurrentRow if that row still exists; with no rows left, the Edit and Delete
        /// buttons are disabled.
        /// </summary>
        private bool LoadRecords()
        {
            decimal amount = 0;
            DataGridViewRow dgRow;
            int i;
            QuaraVik.DataMgr.TxnSplitRecord otsRecord;
            try
            {
                amount = 0;
                dataGrid.Rows.Clear();
                for (i = 0; i < _ArrayTxnSplitTemp.Count; i++)
                {
                    otsRecord = (QuaraVik.DataMgr.TxnSplitRecord)_ArrayTxnSplitTemp[i];
                    dgRow = new DataGridViewRow();

                    dgRow = dataGrid.Rows[dataGrid.Rows.Add()];
                    dgRow.Cells[(int)gridMapping.TxnCatID].Value = otsRecord.TxnCatID;
                    dgRow.Cells[(int)gridMapping.TxnCatName].Value = otsRecord.TxnCatName;
                    dgRow.Cells[(int)gridMapping.Notes].Value = otsRecord.Notes;
                    dgRow.Cells[(int)gridMapping.Amount].Value = otsRecord.Amount;

                    amount += otsRecord.Amount;
                }
                
                lblTotAmount.Text = amount.ToString("N");
                lblRemAmount.Text = (_TxnTotal - amount).ToString("N");
                dataGrid.Select();
                if (_CurrentRow < 0)
                {
                    _CurrentRow = 0;
                }
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    // Uses the first displayed column (the category) because the TxnCatID column
                    // is hidden and cannot become the current cell.
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnCatName];
                }
                else
                {
                    cmdEdit.Enabled = false;
                    cmdDelete.Enabled = false;
                }
 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        #endregion

        #region Form Control Use
        /// <summary>
        /// Checks the combo and the amount box before Add or Apply, keeping in ctrlTmp the control
        /// to focus when a check fails. In add mode (grid enabled), a category already in the
        /// working copy is rejected. In edit mode (grid disabled), the matching record's index is
        /// kept, and that record is removed only after the amount passes, so cmdAdd_Click can
        /// append its replacement.
        /// </summary>
        private bool ValidateInputs()
        {
            string msg = "";

            int result = 0;
            Control ctrlTmp = null;
            try
            {
                ctrlTmp = cboTxnCat;


                if (cboTxnCat.SelectedIndex == -1)
                {
                    msg = string.Format("Please select the category.");
                    throw new Exception(msg);
                }

                ListItem oItem = (ListItem)cboTxnCat.Items[cboTxnCat.SelectedIndex];
                int txnCatID = (int)oItem.Value;
                if (txnCatID.Equals(_AcctID))
                {
                    msg = string.Format("Transfer is not allowed within the same account.");
                    throw new Exception(msg);
                }

                //validate if new category already exists or not
                int index = -1;
                for (int i = 0; i < _ArrayTxnSplitTemp.Count; i++)
                {
                    QuaraVik.DataMgr.TxnSplitRecord ot = (QuaraVik.DataMgr.TxnSplitRecord)_ArrayTxnSplitTemp[i];
                    if (txnCatID.Equals(ot.TxnCatID))
                    {
                        if (dataGrid.Enabled)
                        {
                            msg = string.Format("Category already exists.");
                            throw new Exception(msg);
                        }
                        else
                        {
                            index = i;
                        }
                    }

                }

                ctrlTmp = txtTxnAmount;
                // A blank amount is treated as 0.00 and written back into the box before
                // validation.
                if (txtTxnAmount.Text.Trim().Equals(""))
                {
                    txtTxnAmount.Text = "0.00";

                }
                // The 25 matches the amount box's MaxLength. Return codes -2, -1 and 1 are
                // reported as invalid, 2 as not positive, and any other value passes.
                result = WeltaDor.WM.Utility.Common.ValidateNumber(txtTxnAmount.Text.Trim(), 25, 2);

                switch (result)
                {
                    case -2:
                    case -1:
                        msg = string.Format("Please enter a valid amount.");
                        throw new Exception(msg);
                    case 1:
                        msg = string.Format("Please enter a valid amount.");
                        throw new Exception(msg);
                    case 2:
                        msg = string.Format("Amount should be positive.");
                        throw new Exception(msg);
                    default:
                        if (index >= 0)
                        {
                            _ArrayTxnSplitTemp.RemoveAt(index);
                        }
                        break;
                }





            }
            catch (Exception)
            {
                // Shows the message set before the throw and moves focus to the control whose
                // check failed.
                MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrlTmp.Focus();
                return false;
            }
            return true;
        }
        #endregion        

        /// <summary>
        /// Serves both Add and Apply. In edit mode the grid is disabled, so _CurrentRow still
        /// points at the row cmdEdit_Click loaded, and that row is overwritten in place; otherwise
        /// a new row is appended. Either way a new record is appended to the working copy, so an
        /// edited record moves to the end of the list while its grid row keeps its place until
        /// LoadRecords rebuilds the grid. Afterwards the form returns to add mode.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateInputs())
            {
                return;
            }

            QuaraVik.DataMgr.TxnSplitRecord ts = new QuaraVik.DataMgr.TxnSplitRecord();
            DataGridViewRow dgTmp = new DataGridViewRow();
            if (!dataGrid.Enabled)
            {
                //update item
                dgTmp = dataGrid.Rows[_CurrentRow];
            }
            else
            {
                dgTmp = dataGrid.Rows[dataGrid.Rows.Add()];
            }
            ListItem oItem = (ListItem)cboTxnCat.Items[cboTxnCat.SelectedIndex];


            ts.TxnID = _TxnID;
            ts.TxnCatID = (int)oItem.Value;
            ts.TxnCatName = oItem.Text;
            ts.Notes = txtNotes.Text.Trim();
            // Group separators are stripped because cmdEdit_Click fills this box using the "N"
            // format.
            ts.Amount = Convert.ToDecimal(txtTxnAmount.Text.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "").Trim());

            dgTmp.Cells[(int)gridMapping.TxnCatID].Value = ts.TxnCatID;
            dgTmp.Cells[(int)gridMapping.TxnCatName].Value = ts.TxnCatName;
            dgTmp.Cells[(int)gridMapping.Notes].Value = ts.Notes;
            dgTmp.Cells[(int)gridMapping.Amount].Value = ts.Amount;
          
            _ArrayTxnSplitTemp.Add(ts);
            
            CalculateTotal();
            cmdAdd.Text = "&Add";
            dataGrid.Enabled = true;
            cboTxnCat.Enabled = true;
            cboTxnCat.Focus();
            cmdEdit.Enabled = true;
            cmdDelete.Enabled = true;


        }
        /// <summary>
        /// Sums the working copy rather than the grid and formats both labels with "N"; Save later
        /// parses lblTotAmount back into a number.
        /// </summary>
        private void CalculateTotal()
        {
            decimal amount = 0;
            for (int i = 0; i < _ArrayTxnSplitTemp.Count; i++)
            {
                QuaraVik.DataMgr.TxnSplitRecord ot = (QuaraVik.DataMgr.TxnSplitRecord)_ArrayTxnSplitTemp[i];
                amount += ot.Amount;
            }
            lblTotAmount.Text = amount.ToString("N");
            lblRemAmount.Text = (_TxnTotal - amount).ToString("N");
        }

        /// <summary>
        /// Removes the first record in the working copy whose category ID matches the current row.
        /// Matching by category works because ValidateInputs allows each category only once when
        /// adding. _CurrentRow moves back one so the previous row is reselected: deleting row 2 of
        /// three leaves row 1 selected, and deleting row 0 gives -1, which LoadRecords turns into
        /// 0.
        /// </summary>
        private void Delete()
        {
            if (dataGrid.Rows.Count > 0)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                int iCatID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatID].Value;
                string sNotes = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Notes].Value;
                decimal dAmount = (decimal)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Amount].Value;

                for (int i = 0; i < _ArrayTxnSplitTemp.Count; i++)
                {
                    QuaraVik.DataMgr.TxnSplitRecord ts = (QuaraVik.DataMgr.TxnSplitRecord)_ArrayTxnSplitTemp[i];
                    if (iCatID.Equals(ts.TxnCatID))
                    {
                        _ArrayTxnSplitTemp.RemoveAt(i);
                        _CurrentRow--;
                        break;
                    }
                }

                dataGrid.Rows.RemoveAt(dataGrid.CurrentRow.Index);
                LoadRecords();

            }
        }
        private void cmdDelete_Click(object sender, System.EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Enters edit mode. It copies the current row into the inputs, with the amount in "N"
        /// format that cmdAdd_Click strips again. It relabels Add as Apply and disables the combo
        /// and the grid, so the category and the row cannot change until Apply. The combo lookup by
        /// category ID needs LoadReference to have filled the combo first.
        /// </summary>
        private void cmdEdit_Click(object sender, System.EventArgs e)
        {
            if (dataGrid.Rows.Count > 0)
            {
                try
                {
                    _CurrentRow = dataGrid.CurrentRow.Index;
                    int iCatID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatID].Value;
                    string sNotes = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Notes].Value;
                    decimal dAmount = (decimal)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Amount].Value;
                    cboTxnCat.SelectedIndex = Common.GetSelectedIndex(cboTxnCat, iCatID);
                    txtNotes.Text = sNotes;                    
                    txtTxnAmount.Text = dAmount.ToString("N");
                    cmdAdd.Text = "&Apply";
                    cboTxnCat.Enabled = false;
                    dataGrid.Enabled = false;
                    txtNotes.Focus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

            }
        }

        #region DataGrid Events

        /// <summary>
        /// Runs on every activation, so focus returns to the category combo each time the form
        /// becomes active.
        /// </summary>
        private void frmTxnSplitDetail_Activated(object sender, System.EventArgs e)
        {
            cboTxnCat.Focus();
        }

        #endregion

        #region DataGrid Events

        /// <summary>
        /// Turns focus on a single cell into a whole-row selection.
        /// </summary>
        private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dataGrid.CurrentRow.Selected = true;
        }

        /// <summary>
        /// Opens the clicked row for editing; the edit handler does not use its event arguments, so
        /// null is passed.
        /// </summary>
        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            cmdEdit_Click(cmdEdit, null);
        }

        /// <summary>
        /// A right-click on an unselected cell makes its row current first, because the popup's
        /// Edit and Delete act on CurrentRow. A right-click on an already selected row, or outside
        /// the cells, leaves the current row as it is.
        /// </summary>
        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hti = dataGrid.HitTest(e.X, e.Y);
                if (hti.Type == DataGridViewHitTestType.Cell)
                {
                    if (!dataGrid.Rows[hti.RowIndex].Selected)
                    {
                        _CurrentRow = hti.RowIndex;
                        dataGrid.ClearSelection();
                        dataGrid.Rows[_CurrentRow].Selected = true;
                        dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnCatName];
                    }
                }
                
            }
        }

        /// <summary>
        /// F5 redraws the grid from the working copy; the Delete key does the same as the Delete
        /// button.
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
            }
        }

        #endregion        
      
        #endregion

        #region Helper
        /// <summary>
        /// Shows the control's tooltip text for 2000 ms, 15 pixels right of and above its location
        /// in its parent's coordinates: a control at (15, 38) gets the tip at (30, 23). A control
        /// with no tooltip text shows nothing, and passing false hides the tip.
        /// </summary>
        private void ShowTooltip(object sender, bool show)
        {
                Control c = (Control)sender;
                if (!show)
                {
                    toolTip1.Hide(this);
                    return;
                }
                else
                {
                    Point p = c.Location;
                    p.X += 15;
                    p.Y -= 15;
                    string s = toolTip1.GetToolTip(c);
                    if (s.Length > 0)
                    {
                        toolTip1.Show(s, c.Parent, p, 2000);
                    }
                }
        }
        #endregion



        /// <summary>
        /// Enter and Leave on the combo show and hide its transfer hint.
        /// </summary>
        private void cboTxnCat_Enter(object sender, EventArgs e)
        {
            ShowTooltip(sender, true);
        }

        private void cboTxnCat_Leave(object sender, EventArgs e)
        {
            ShowTooltip(sender, false);
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private GroupBox groupBox1;
        private TextBox txtTxnAmount;
        private ComboBox cboTxnCat;
        private Label label6;
        private Label label5;
        private Label label1;
        private GroupBox groupBox2;
        private Button cmdSave;
        private Button cmdCancel;
        private Label lblModifiedDate;
        private Button cmdAdd;
        private TextBox txtNotes;
        private Button cmdDelete;
        private Button cmdEdit;
        private DataGridView dataGrid;
        private Label lblTotAmount;
        private Label label2;
        private Label label3;
        private Label lblRemAmount;
        private ToolTip toolTip1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Enter triggers cmdAdd as the AcceptButton, and Escape triggers
        /// cmdCancel, whose DialogResult is Cancel. The grid is read-only and blocks users from
        /// adding or deleting rows, so rows change only through this form's code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.groupBox1 = new GroupBox();
            this.label3 = new Label();
            this.lblRemAmount = new Label();
            this.label2 = new Label();
            this.lblTotAmount = new Label();
            this.dataGrid = new DataGridView();
            this.cmdDelete = new Button();
            this.cmdEdit = new Button();
            this.txtNotes = new TextBox();
            this.cmdAdd = new Button();
            this.txtTxnAmount = new TextBox();
            this.cboTxnCat = new ComboBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label1 = new Label();
            this.groupBox2 = new GroupBox();
            this.lblModifiedDate = new Label();
            this.cmdSave = new Button();
            this.cmdCancel = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.dataGrid)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblRemAmount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblTotAmount);
            this.groupBox1.Controls.Add(this.dataGrid);
            this.groupBox1.Controls.Add(this.cmdDelete);
            this.groupBox1.Controls.Add(this.cmdEdit);
            this.groupBox1.Controls.Add(this.txtNotes);
            this.groupBox1.Controls.Add(this.cmdAdd);
            this.groupBox1.Controls.Add(this.txtTxnAmount);
            this.groupBox1.Controls.Add(this.cboTxnCat);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(657, 240);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new Point(439, 216);
            this.label3.Name = "label3";
            this.label3.Size = new Size(75, 14);
            this.label3.TabIndex = 36;
            this.label3.Text = "Remaining:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblRemAmount
            // 
            this.lblRemAmount.Location = new Point(520, 216);
            this.lblRemAmount.Name = "lblRemAmount";
            this.lblRemAmount.Size = new Size(124, 14);
            this.lblRemAmount.TabIndex = 35;
            this.lblRemAmount.Text = "0.00";
            this.lblRemAmount.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new Point(439, 196);
            this.label2.Name = "label2";
            this.label2.Size = new Size(75, 14);
            this.label2.TabIndex = 34;
            this.label2.Text = "Total:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblTotAmount
            // 
            this.lblTotAmount.Location = new Point(520, 196);
            this.lblTotAmount.Name = "lblTotAmount";
            this.lblTotAmount.Size = new Size(124, 14);
            this.lblTotAmount.TabIndex = 33;
            this.lblTotAmount.Text = "0.00";
            this.lblTotAmount.TextAlign = ContentAlignment.MiddleRight;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Location = new Point(15, 65);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new Size(629, 125);
            this.dataGrid.TabIndex = 8;
            this.dataGrid.MouseDown += new MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.CellEnter += new DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new Point(96, 196);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new Size(75, 23);
            this.cmdDelete.TabIndex = 10;
            this.cmdDelete.Text = "&Delete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new EventHandler(this.cmdDelete_Click);
            // 
            // cmdEdit
            // 
            this.cmdEdit.Location = new Point(15, 196);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Size = new Size(75, 23);
            this.cmdEdit.TabIndex = 9;
            this.cmdEdit.Text = "&Edit";
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.Click += new EventHandler(this.cmdEdit_Click);
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new Point(239, 38);
            this.txtNotes.MaxLength = 100;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new Size(188, 20);
            this.txtNotes.TabIndex = 4;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Location = new Point(569, 36);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new Size(75, 23);
            this.cmdAdd.TabIndex = 7;
            this.cmdAdd.Text = "&Add";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new EventHandler(this.cmdAdd_Click);
            // 
            // txtTxnAmount
            // 
            this.txtTxnAmount.Location = new Point(433, 38);
            this.txtTxnAmount.MaxLength = 25;
            this.txtTxnAmount.Name = "txtTxnAmount";
            this.txtTxnAmount.Size = new Size(130, 20);
            this.txtTxnAmount.TabIndex = 6;
            this.txtTxnAmount.Text = "0.00";
            this.txtTxnAmount.TextAlign = HorizontalAlignment.Right;
            // 
            // cboTxnCat
            // 
            this.cboTxnCat.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cboTxnCat.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cboTxnCat.FormattingEnabled = true;
            this.cboTxnCat.Location = new Point(15, 38);
            this.cboTxnCat.Name = "cboTxnCat";
            this.cboTxnCat.Size = new Size(218, 21);
            this.cboTxnCat.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(430, 22);
            this.label6.Name = "label6";
            this.label6.Size = new Size(46, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Amount:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(236, 22);
            this.label5.Name = "label5";
            this.label5.Size = new Size(38, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Notes:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new Size(52, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Ca&tegory:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblModifiedDate);
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new Point(12, 247);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(657, 44);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            // 
            // lblModifiedDate
            // 
            this.lblModifiedDate.AutoSize = true;
            this.lblModifiedDate.Location = new Point(12, 18);
            this.lblModifiedDate.Name = "lblModifiedDate";
            this.lblModifiedDate.Size = new Size(73, 13);
            this.lblModifiedDate.TabIndex = 32;
            this.lblModifiedDate.Text = "Modified Date";
            this.lblModifiedDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new Point(488, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new Size(75, 23);
            this.cmdSave.TabIndex = 11;
            this.cmdSave.Text = "&Save";
            this.cmdSave.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(569, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 12;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // frmTxnSplitDetail
            // 
            this.AcceptButton = this.cmdAdd;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(682, 300);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTxnSplitDetail";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmTxnSplit";
            this.Activated += new EventHandler(this.frmTxnSplitDetail_Activated);
            this.Load += new EventHandler(this.frmTxnSplitDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.dataGrid)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
