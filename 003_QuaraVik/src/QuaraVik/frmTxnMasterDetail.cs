/*
 * Loads an account's reference lists and, when TxnID is above 0, one stored transaction with its
 * split rows, then on Save checks the fields, builds a record and inserts or updates it. Load runs
 * LoadReference before LoadRecord because ShowRecord picks combo items by their values and needs
 * the lists filled. Split rows live in _ArrayTxnSplit: they are loaded with the record, replaced
 * when the split dialog returns OK, checked against the amount in ValidateInputs, and passed to
 * SaveRecord only when the category is the split entry. Leaving the payee box may fill type and
 * category from that payee's last transaction, and a typed payee name that is not listed is
 * inserted during the save. After OK, SavedID carries the saved ID back to the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Drawing;
using QuaraVik.DataMgr;


namespace QuaraVik
{
    /// <summary>
    /// Adds or edits one transaction of an account. frmSchedTransferDetail derives from it and
    /// overrides LoadRecord and SaveRecord, so the fields and their checks live only here.
    /// </summary>
    internal class frmTxnMasterDetail : Form
    {
        #region Variable

        /// <summary>
        /// TxnMaster lists a transaction whose TxnCatID is -1 as "--Split--".
        /// </summary>
        private const int SplitCatID = -1;

        /// <summary>
        /// 0 means a new transaction: LoadRecord loads nothing, and ReadRecord copies 0 into the
        /// record so SaveRecord inserts instead of updating.
        /// </summary>
        private int _TxnID = 0;
        /// <summary>
        /// Used to read the account row, to leave the account out of the category list and as
        /// TxnAcctID of the saved record.
        /// </summary>
        private int _AcctID = 0;
        /// <summary>
        /// LoadReference overwrites this from the account row once that row is read, so a name the
        /// caller sets is normally replaced before the edit title and the split dialog use it.
        /// </summary>
        private string _AcctName = "";
        /// <summary>
        /// Set only in Save_Click, after SaveRecord returns without throwing.
        /// </summary>
        private int _SavedID = 0;

        /// <summary>
        /// Payee whose last transaction last filled type and category, so leaving the payee box
        /// unchanged does not fill them again.
        /// </summary>
        private int _PayeeIndex = -1;

        /// <summary>
        /// Split rows, kept only when frmTxnSplitDetail closes with OK.
        /// </summary>
        protected ArrayList _ArrayTxnSplit = new ArrayList();
        #endregion

        #region Properties
        /// <summary>
        /// Read only when the form loads, so it must be set before the form is shown.
        /// </summary>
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

        /// <summary>
        /// Like TxnID, this must be set before the form is shown, because LoadReference and
        /// LoadRecord read it during Load.
        /// </summary>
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

        /// <summary>
        /// The ID saved; stays 0 when the dialog is cancelled.
        /// </summary>
        internal int SavedID
        {
            get
            {
                return _SavedID;
            }
        }

        #endregion

        public frmTxnMasterDetail()
        {
            InitializeComponent();
        }

        private void frmTxnMasterDetail_Load(object sender, EventArgs e)
        {
            // Default for a new transaction; ShowRecord overwrites it when an existing one is
            // loaded.
            dtTxnDate.Value = DateTime.Today;
            txtTxnAmount.SelectAll();
            // LoadRecord still runs when this returns false, because the result is not checked.
            LoadReference();
            LoadRecord();
        }

        #region Event Handling

        #region Save And Cancel

        private void Save_Click(object sender, EventArgs e)
        {
            // ValidateInputs shows its own message and focuses the failing control, so returning
            // here leaves the dialog open for correction.
            if (!ValidateInputs())
            {
                return;
            }

            try
            {
                // ReadRecord can already insert a new payee, so that row stays stored even if
                // SaveRecord then throws.
                TxnMasterRecord record = ReadRecord();
                // Rows kept from an earlier split are dropped once another category is chosen.
                _SavedID = SaveRecord(record, record.TxnCatID == SplitCatID ? _ArrayTxnSplit : null);
                // Set only after a successful save; an exception from ReadRecord or SaveRecord
                // skips it, shows the message and keeps the form open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            this.Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region LoadForm
        /// <summary>
        /// Type captions follow the account's group. The account itself is left out of the
        /// category list, so a transfer cannot point back at it.
        /// </summary>
        private bool LoadReference()
        {
            // One reader serves both the payee and the category queries; the finally block closes
            // whichever is still open.
            SqlCeDataReader rsData = null;
            Account objAccount = null;
            try
            {
                // Its Connection is handed to Payee and TxnCategory, so all three lookups share
                // one connection object.
                objAccount = new Account();
                AccountRecord acctRecord = new AccountRecord();
                objAccount.GetRow(ref acctRecord, _AcctID);
                // A transfer's parent may be opened from the other account's register, so the
                // name comes from the account being edited.
                _AcctName = acctRecord.AcctName;

                string drDesc = "";
                string crDesc = "";
                // Fills the debit and credit captions through the ref parameters, according to the
                // account's group.
                Common.GetTxnTypeDesc(acctRecord.AcctGrpID, ref drDesc, ref crDesc, false);
                // Debit goes in first, so index 0, selected below, makes Debit the default for a
                // new transaction.
                cboTxnType.Items.Add(new ListItem(drDesc, (int)GlobalVariable.TxnType.Debit));
                cboTxnType.Items.Add(new ListItem(crDesc, (int)GlobalVariable.TxnType.Credit));
                cboTxnType.SelectedIndex = 0;

                // Payees come back ordered by PayeeName.
                new Payee(objAccount.Connection).GetAllRows(ref rsData, "", "PayeeName");
                while (rsData.Read())
                {
                    cboPayee.Items.Add(new ListItem((string)rsData["PayeeName"], Convert.ToInt32(rsData["PayeeID"])));
                }
                // Closed before rsData is reused for the category query.
                rsData.Close();

                new TxnCategory(objAccount.Connection).GetCategoryNAccounts(ref rsData, "");
                // The split entry sits at index 0 with value -1. No category is selected by
                // default, so a new transaction starts at index -1, and ReadRecord then stores
                // TxnCatID 0.
                cboTxnCat.Items.Add(new ListItem("--Split--", SplitCatID));
                while (rsData.Read())
                {
                    if (!_AcctID.Equals(Convert.ToInt32(rsData["TxnCatID"])))
                    {
                        cboTxnCat.Items.Add(new ListItem((string)rsData["TxnCatName"], Convert.ToInt32(rsData["TxnCatID"])));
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
                // rsData is still null when the exception happens before the first query.
                if (rsData != null && !rsData.IsClosed)
                {
                    rsData.Close();
                }

                if (objAccount != null)
                {
                    objAccount.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the form from the transaction TxnID of AcctID, with its split rows.
        /// </summary>
        protected virtual bool LoadRecord()
        {
            // Stays "New" when TxnID is 0 or when loading fails.
            this.Text = "Transaction - New";
            if (_TxnID > 0)
            {
                TxnMasterRecord record = new TxnMasterRecord();
                TxnMaster clsTxnMaster = null;
                TxnSplit clsTxnSplit = null;
                try
                {
                    clsTxnMaster = new TxnMaster();
                    // Shares the TxnMaster connection; the finally block disposes it before
                    // clsTxnMaster.
                    clsTxnSplit = new TxnSplit(clsTxnMaster.Connection);
                    // A false result is turned into an exception so that it takes the same message
                    // path as a database error.
                    if (!clsTxnMaster.GetRow(ref record, _AcctID, _TxnID))
                    {
                        throw new Exception("Error in loading transaction.");
                    }
                    _ArrayTxnSplit = new ArrayList();
                    // Fills the fresh list through the ref parameter with the rows of this TxnID.
                    clsTxnSplit.GetRow(ref _ArrayTxnSplit, _TxnID);
                    ShowRecord(record);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
                finally
                {
                    if (clsTxnSplit != null)
                    {
                        clsTxnSplit.Dispose();
                    }
                    if (clsTxnMaster != null)
                    {
                        clsTxnMaster.Dispose();
                    }
                }
                // Reached only after a successful load, because the catch returns false first.
                this.Text = string.Format("Transaction [{0}] - Edit", _AcctName);
            }
            return true;
        }

        /// <summary>
        /// TxnAmount arrives unsigned; its direction is in TxnTypeID.
        /// </summary>
        protected void ShowRecord(TxnMasterRecord record)
        {
            // TxnDate is stored as a string (ReadRecord writes ToShortDateString) and is parsed
            // back with the current culture.
            dtTxnDate.Value = Convert.ToDateTime(record.TxnDate);
            txtRefNbr.Text = record.TxnRefNbr;
            // GetSelectedIndex finds the item by its value, not by its position.
            cboTxnType.SelectedIndex = Common.GetSelectedIndex(cboTxnType, record.TxnTypeID);
            cboPayee.SelectedIndex = Common.GetSelectedIndex(cboPayee, record.TxnPayeeID);
            // Recorded so that leaving the payee box unchanged does not overwrite the loaded type
            // and category in cboPayee_Leave.
            _PayeeIndex = cboPayee.SelectedIndex;
            // "N" adds group separators and two decimals in the current culture, e.g. 1234.5 shows
            // as 1,234.50 under en-US; GetAmount strips the separators again.
            txtTxnAmount.Text = record.TxnAmount.ToString("N");
            cboTxnCat.SelectedIndex = Common.GetSelectedIndex(cboTxnCat, record.TxnCatID);
            txtNotes.Text = record.Notes;
            chkCleared.Checked = (record.StatusID == (int)GlobalVariable.StatusType.Cleared);
            lblModifiedDate.Text = string.Format("Modified: {0}", record.ModifiedDate);
        }

        #endregion

        #region Form Control Use
        private bool ValidateInputs()
        {
            // msg and ctrlTmp track the last check, so the catch can show its message and focus
            // the control it belongs to.
            string msg = "";
            Control ctrlTmp = null;
            try
            {
                ctrlTmp = txtTxnAmount;
                // An empty amount becomes 0.00 and is then checked like any other value.
                if (txtTxnAmount.Text.Trim().Equals(""))
                {
                    txtTxnAmount.Text = "0.00";
                }
                // Result 0 is accepted, 2 gives the positive-amount message and any other value
                // gives the generic one.
                switch (WeltaDor.WM.Utility.Common.ValidateNumber(txtTxnAmount.Text.Trim(), 25, 2))
                {
                    case 0:
                        break;
                    case 2:
                        msg = "Amount should be positive.";
                        throw new Exception(msg);
                    default:
                        msg = "Please enter a valid amount.";
                        throw new Exception(msg);
                }

                ctrlTmp = cboTxnCat;
                // Split checks run only when the split entry is selected; index -1 (no category)
                // skips them.
                if (cboTxnCat.SelectedIndex >= 0 && ((ListItem)cboTxnCat.SelectedItem).Value.Equals(SplitCatID))
                {
                    if (_ArrayTxnSplit.Count == 0)
                    {
                        msg = "There is no split transactions added. Please use Split to add them.";
                        throw new Exception(msg);
                    }
                    // The totals must match exactly, e.g. rows of 10.00 and 5.25 need an amount of
                    // 15.25.
                    decimal splitTotal = 0;
                    foreach (TxnSplitRecord ts in _ArrayTxnSplit)
                    {
                        splitTotal += ts.Amount;
                    }
                    if (splitTotal != GetAmount())
                    {
                        msg = "Split total does not match with transaction amount.";
                        throw new Exception(msg);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrlTmp.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The "N" format shows group separators, so the culture's group separator is stripped
        /// before parsing.
        /// </summary>
        private decimal GetAmount()
        {
            // Convert.ToDecimal uses the current culture, e.g. "1,234.50" becomes "1234.50" and
            // then 1234.50.
            return Convert.ToDecimal(txtTxnAmount.Text.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "").Trim());
        }

        /// <summary>
        /// Reads the fields into a record. A payee name not in the list is added to Payee first.
        /// </summary>
        private TxnMasterRecord ReadRecord()
        {
            TxnMasterRecord record = new TxnMasterRecord();
            // Still 0 for a new transaction, so SaveRecord inserts.
            record.TxnID = _TxnID;
            record.TxnAcctID = _AcctID;
            record.TxnRefNbr = txtRefNbr.Text.Trim();
            // Only the date is kept, as a culture-dependent short date string.
            record.TxnDate = dtTxnDate.Value.ToShortDateString();
            // cboTxnType is a DropDownList set to index 0 during load, so an item is selected
            // whenever LoadReference filled it.
            record.TxnTypeID = (int)((ListItem)cboTxnType.SelectedItem).Value;
            // May write a new Payee row before the transaction itself is saved.
            record.TxnPayeeID = GetPayeeID();
            record.TxnAmount = GetAmount();
            // With no category selected, 0 is stored.
            record.TxnCatID = (cboTxnCat.SelectedIndex >= 0) ? (int)((ListItem)cboTxnCat.SelectedItem).Value : 0;
            record.StatusID = (int)(chkCleared.Checked ? GlobalVariable.StatusType.Cleared : GlobalVariable.StatusType.Uncleared);
            record.Notes = txtNotes.Text.Trim();
            record.ModifiedDate = DateTime.Now.ToString();
            return record;
        }

        private int GetPayeeID()
        {
            // The combo is editable, so its text may match no item.
            string payeeName = cboPayee.Text.Trim();
            // An empty name means no payee, stored as 0.
            if (payeeName.Length == 0)
            {
                return 0;
            }
            // Looks up an existing item by the typed name, so a listed payee is reused and not
            // inserted again.
            int index = Common.GetSelectedIndex(cboPayee, payeeName);
            if (index >= 0)
            {
                return (int)((ListItem)cboPayee.Items[index]).Value;
            }

            Payee clsPayee = null;
            try
            {
                clsPayee = new Payee();
                PayeeRecord payeeRecord = new PayeeRecord();
                payeeRecord.PayeeName = payeeName;
                payeeRecord.Notes = "";
                payeeRecord.ModifiedDate = DateTime.Now.ToString();
                // Insert returns the new ID. There is no catch here, so a failure reaches
                // Save_Click's message box.
                int payeeID = clsPayee.Insert(ref payeeRecord);
                // Listed at once, so a save retried after an error finds it instead of adding it
                // again.
                cboPayee.Items.Add(new ListItem(payeeName, payeeID));
                return payeeID;
            }
            finally
            {
                if (clsPayee != null)
                {
                    clsPayee.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts when TxnID is 0, otherwise updates; returns the transaction's ID.
        /// </summary>
        protected virtual int SaveRecord(TxnMasterRecord record, ArrayList arrayTxnSplit)
        {
            TxnMaster clsTxnMaster = null;
            try
            {
                clsTxnMaster = new TxnMaster();
                // Update's result is not used; the record keeps its own ID, while Insert returns
                // the new one.
                if (record.TxnID > 0)
                {
                    // arrayTxnSplit is null when the category is not the split entry.
                    clsTxnMaster.Update(ref record, arrayTxnSplit);
                    return record.TxnID;
                }
                return clsTxnMaster.Insert(ref record, arrayTxnSplit);
            }
            finally
            {
                if (clsTxnMaster != null)
                {
                    clsTxnMaster.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills type and category from the payee's last transaction when another known payee is
        /// chosen or typed.
        /// </summary>
        private void cboPayee_Leave(object sender, EventArgs e)
        {
            // A name that is not in the list gives -1, so nothing is filled; the payee is added
            // later, at save.
            int index = Common.GetSelectedIndex(cboPayee, cboPayee.Text.Trim());
            // The same payee as the last fill returns at once, so the user's own type and category
            // changes survive re-entering the box.
            if (index < 0 || index == _PayeeIndex)
            {
                return;
            }
            // Updated before the query, so a failed query is not repeated for the same payee.
            _PayeeIndex = index;

            TxnMaster clsTxnMaster = null;
            int txnTypeID = 0;
            int txnCatID = 0;
            try
            {
                clsTxnMaster = new TxnMaster();
                clsTxnMaster.GetPayeeLastTxnInfo((int)((ListItem)cboPayee.Items[index]).Value, ref txnTypeID, ref txnCatID);
                // txnTypeID keeps its initial 0 unless the call sets a value, and then both fields
                // are left as they are.
                if (txnTypeID > 0)
                {
                    cboTxnType.SelectedIndex = Common.GetSelectedIndex(cboTxnType, txnTypeID);
                    cboTxnCat.SelectedIndex = Common.GetSelectedIndex(cboTxnCat, txnCatID);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (clsTxnMaster != null)
                {
                    clsTxnMaster.Dispose();
                }
            }
        }

        /// <summary>
        /// frmTxnSplitDetail edits a copy of the rows, so on Cancel they stay as they were. On OK
        /// the category becomes "--Split--", and the amount follows the split total when the user
        /// chose to adjust it.
        /// </summary>
        private void cmdSplit_Click(object sender, EventArgs e)
        {
            frmTxnSplitDetail frmSplit = new frmTxnSplitDetail();
            try
            {
                frmSplit.TxnID = _TxnID;
                frmSplit.AcctID = _AcctID;
                frmSplit.AcctName = _AcctName;
                // A non-numeric amount is passed as a total of 0 instead of letting GetAmount
                // throw.
                frmSplit.TxnTotal = WeltaDor.WM.Utility.Common.IsNumber(txtTxnAmount.Text.Trim()) ? GetAmount() : 0;
                frmSplit.ArrayTxnSplit = _ArrayTxnSplit;
                if (frmSplit.ShowDialog(this) == DialogResult.OK)
                {
                    // Replaced only on OK, so Cancel keeps the previous rows.
                    _ArrayTxnSplit = frmSplit.ArrayTxnSplit;
                    if (frmSplit.AdjustTotal)
                    {
                        // Same "N" format as ShowRecord, so GetAmount can parse it back.
                        txtTxnAmount.Text = frmSplit.SplitTotal.ToString("N");
                    }
                    // Selected by the value -1, so that Save passes the rows to SaveRecord.
                    cboTxnCat.SelectedIndex = Common.GetSelectedIndex(cboTxnCat, SplitCatID);
                }
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                frmSplit.Dispose();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never creates this, so Dispose skips it while it stays null.
        /// </summary>
        private IContainer components = null;
        private GroupBox groupBox1;
        private Label label1;
        private DateTimePicker dtTxnDate;
        private Label label2;
        private TextBox txtRefNbr;
        private Label label3;
        private ComboBox cboTxnType;
        private CheckBox chkCleared;
        private Label label4;
        private ComboBox cboPayee;
        private Label label5;
        private TextBox txtTxnAmount;
        private Label label6;
        private ComboBox cboTxnCat;
        private Button cmdSplit;
        private Label label7;
        private TextBox txtNotes;
        /// <summary>
        /// Protected, like lblModifiedDate, so that the derived form can use them.
        /// </summary>
        protected GroupBox groupBox2;
        protected Label lblModifiedDate;
        private Button cmdSave;
        private Button cmdCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers cmdSave through AcceptButton, and Esc triggers cmdCancel through
        /// CancelButton, whose DialogResult is Cancel. cboPayee's Leave event is wired to the fill
        /// from the payee's last transaction.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.dtTxnDate = new DateTimePicker();
            this.label2 = new Label();
            this.txtRefNbr = new TextBox();
            this.label3 = new Label();
            this.cboTxnType = new ComboBox();
            this.chkCleared = new CheckBox();
            this.label4 = new Label();
            this.cboPayee = new ComboBox();
            this.label5 = new Label();
            this.txtTxnAmount = new TextBox();
            this.label6 = new Label();
            this.cboTxnCat = new ComboBox();
            this.cmdSplit = new Button();
            this.label7 = new Label();
            this.txtNotes = new TextBox();
            this.groupBox2 = new GroupBox();
            this.lblModifiedDate = new Label();
            this.cmdSave = new Button();
            this.cmdCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.dtTxnDate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtRefNbr);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cboTxnType);
            this.groupBox1.Controls.Add(this.chkCleared);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cboPayee);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtTxnAmount);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cboTxnCat);
            this.groupBox1.Controls.Add(this.cmdSplit);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtNotes);
            this.groupBox1.Location = new Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(457, 196);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(33, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "&Date:";
            // 
            // dtTxnDate
            // 
            this.dtTxnDate.Format = DateTimePickerFormat.Short;
            this.dtTxnDate.Location = new Point(15, 32);
            this.dtTxnDate.Name = "dtTxnDate";
            this.dtTxnDate.Size = new Size(110, 20);
            this.dtTxnDate.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(130, 16);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Re&ference:";
            // 
            // txtRefNbr
            // 
            this.txtRefNbr.Location = new Point(133, 32);
            this.txtRefNbr.MaxLength = 10;
            this.txtRefNbr.Name = "txtRefNbr";
            this.txtRefNbr.Size = new Size(97, 20);
            this.txtRefNbr.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(236, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(34, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "T&ype:";
            // 
            // cboTxnType
            // 
            this.cboTxnType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTxnType.FormattingEnabled = true;
            this.cboTxnType.Location = new Point(239, 31);
            this.cboTxnType.Name = "cboTxnType";
            this.cboTxnType.Size = new Size(108, 21);
            this.cboTxnType.TabIndex = 6;
            // 
            // chkCleared
            // 
            this.chkCleared.AutoSize = true;
            this.chkCleared.Location = new Point(361, 34);
            this.chkCleared.Name = "chkCleared";
            this.chkCleared.Size = new Size(63, 17);
            this.chkCleared.TabIndex = 7;
            this.chkCleared.Text = "Clea&red";
            this.chkCleared.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 60);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "&Payee:";
            // 
            // cboPayee
            // 
            this.cboPayee.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cboPayee.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cboPayee.FormattingEnabled = true;
            this.cboPayee.Location = new Point(15, 76);
            this.cboPayee.MaxLength = 50;
            this.cboPayee.Name = "cboPayee";
            this.cboPayee.Size = new Size(297, 21);
            this.cboPayee.TabIndex = 9;
            this.cboPayee.Leave += new EventHandler(this.cboPayee_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(318, 60);
            this.label5.Name = "label5";
            this.label5.Size = new Size(46, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "&Amount:";
            // 
            // txtTxnAmount
            // 
            this.txtTxnAmount.Location = new Point(321, 76);
            this.txtTxnAmount.MaxLength = 25;
            this.txtTxnAmount.Name = "txtTxnAmount";
            this.txtTxnAmount.Size = new Size(120, 20);
            this.txtTxnAmount.TabIndex = 11;
            this.txtTxnAmount.Text = "0.00";
            this.txtTxnAmount.TextAlign = HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 104);
            this.label6.Name = "label6";
            this.label6.Size = new Size(52, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Ca&tegory:";
            // 
            // cboTxnCat
            // 
            this.cboTxnCat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTxnCat.FormattingEnabled = true;
            this.cboTxnCat.Location = new Point(15, 120);
            this.cboTxnCat.Name = "cboTxnCat";
            this.cboTxnCat.Size = new Size(345, 21);
            this.cboTxnCat.TabIndex = 13;
            // 
            // cmdSplit
            // 
            this.cmdSplit.Location = new Point(366, 119);
            this.cmdSplit.Name = "cmdSplit";
            this.cmdSplit.Size = new Size(75, 23);
            this.cmdSplit.TabIndex = 14;
            this.cmdSplit.Text = "Sp&lit...";
            this.cmdSplit.UseVisualStyleBackColor = true;
            this.cmdSplit.Click += new EventHandler(this.cmdSplit_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(12, 148);
            this.label7.Name = "label7";
            this.label7.Size = new Size(38, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "&Notes:";
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new Point(15, 164);
            this.txtNotes.MaxLength = 100;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new Size(426, 20);
            this.txtNotes.TabIndex = 16;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblModifiedDate);
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new Point(12, 203);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(457, 44);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
            // 
            // lblModifiedDate
            // 
            this.lblModifiedDate.AutoSize = true;
            this.lblModifiedDate.Location = new Point(12, 18);
            this.lblModifiedDate.Name = "lblModifiedDate";
            this.lblModifiedDate.Size = new Size(0, 13);
            this.lblModifiedDate.TabIndex = 31;
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new Point(288, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new Size(75, 23);
            this.cmdSave.TabIndex = 32;
            this.cmdSave.Text = "&Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(369, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 33;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // frmTxnMasterDetail
            // 
            this.AcceptButton = this.cmdSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(482, 256);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTxnMasterDetail";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmTxnMasterDetail";
            this.Load += new EventHandler(this.frmTxnMasterDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
