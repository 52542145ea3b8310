/*
 * Dialog that adds or edits a transaction category. Before the dialog is shown, the caller sets
 * TxnCatID (0 for new) and TxnCatName, which is used for the title. On load it sets the title,
 * fills the parent and budget-period lists, and only if that succeeds fills the fields from the
 * stored category. Choosing a parent copies that parent's budget type into the radio buttons and
 * locks them. Save validates the name and amount, writes through TxnCategory Insert or Update,
 * stores the ID, name and parent back in the properties, and closes with DialogResult OK.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Adds (TxnCatID 0) or edits a category. On OK, TxnCatID holds the saved category.
    /// </summary>
    public partial class frmTxnCategoryDetail : Form
    {
        #region Variable
        private int _TxnCatID = 0;
        /// <summary>
        /// This is read for the title before the record loads, and it is refreshed after a save.
        /// </summary>
        private string _TxnCatName = "";
        /// <summary>
        /// 0 means no parent and matches the value of the "--None--" item. A caller may preset it
        /// for a new category, because LoadRecord selects it even when TxnCatID is 0.
        /// </summary>
        private int _ParentTxnCatID = 0;
        #endregion

        #region Properties
        internal int TxnCatID
        {
            get { return _TxnCatID; }
            set { _TxnCatID = value; }
        }

        internal string TxnCatName
        {
            get { return _TxnCatName; }
            set { _TxnCatName = value; }
        }

        internal int ParentTxnCatID
        {
            get { return _ParentTxnCatID; }
            set { _ParentTxnCatID = value; }
        }
        #endregion

        public frmTxnCategoryDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// LoadRecord selects items in lists that LoadReference fills, so it runs only after
        /// LoadReference succeeds.
        /// </summary>
        private void frmTxnCategoryDetail_Load(object sender, EventArgs e)
        {
            InitializeControls();
            if (LoadReference())
            {
                LoadRecord();
            }
        }

        #region Initialization Function
        private void InitializeControls()
        {
            if (_TxnCatID > 0)
            {
                // The title uses the name the caller passed in, because this runs before
                // LoadRecord reads the stored record.
                this.Text = string.Format("Category [{0}] - Edit", _TxnCatName);
            }
            else
            {
                this.Text = "Category - New";
            }
        }

        private bool LoadReference()
        {
            SqlCeDataReader rsData = null;
            TxnCategory objTxnCat = null;
            try
            {
                objTxnCat = new TxnCategory();
                objTxnCat.GetParentCategory(ref rsData, "", "TxnCatName");

                cboParentTxnCat.Items.Clear();
                // The "--None--" item has value 0 and tag 0. LoadRecord falls back to it, and the
                // change handler unlocks the budget type when it is chosen.
                cboParentTxnCat.Items.Add(new ListItem("--None--", 0, 0));
                while (rsData.Read())
                {
                    // A category cannot be its own parent. The parent's budget type rides in Tag.
                    if (!_TxnCatID.Equals((int)rsData["TxnCatID"]))
                    {
                        // The parent's budget type is converted to int here, because the change
                        // handler unboxes Tag as int.
                        cboParentTxnCat.Items.Add(new ListItem((string)rsData["TxnCatName"], (int)rsData["TxnCatID"], Convert.ToInt32(rsData["BudgetType"])));
                    }
                }

                cboBudgetPeriod.Items.Clear();
                foreach (int period in Enum.GetValues(typeof(BudgetPeriod)))
                {
                    cboBudgetPeriod.Items.Add(new ListItem(Common.GetBudgetPeriodDesc(period), period));
                }
                // The first period is the default for a new category; LoadRecord replaces it for a
                // stored one.
                cboBudgetPeriod.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                // The reader is closed even when Read throws. It stays null if GetParentCategory
                // fails before assigning it.
                if (rsData != null && !rsData.IsClosed)
                {
                    rsData.Close();
                }
                if (objTxnCat != null)
                {
                    objTxnCat.Dispose();
                }
            }
            return true;
        }

        private bool LoadRecord()
        {
            TxnCategory objTxnCat = null;
            TxnCategoryRecord record = new TxnCategoryRecord();
            try
            {
                // A new category keeps the designer defaults, Expense and 0.00, but still goes on
                // to select its parent below.
                if (_TxnCatID > 0)
                {
                    objTxnCat = new TxnCategory();
                    objTxnCat.GetRow(ref record, _TxnCatID);
                    txtTxnCatName.Text = record.TxnCatName;
                    _ParentTxnCatID = record.ParentTxnCatID;
                    rbIncome.Checked = record.BudgetType.Equals((int)BudgetType.Income);
                    // For example, 1234.5 is shown as "1,234.50" under an en-US culture.
                    txtBudgetAmount.Text = record.BudgetAmount.ToString("N");
                    cboBudgetPeriod.SelectedIndex = Common.GetSelectedIndex(cboBudgetPeriod, (object)record.BudgetPeriod);
                    txtNotes.Text = record.Notes;
                }
                rbExpense.Checked = !rbIncome.Checked;
                // A negative index from the lookup is raised to 0, the "--None--" item. The
                // selection changes from -1 after Items.Clear, so the change handler runs and can
                // override the type set just above.
                cboParentTxnCat.SelectedIndex = Math.Max(0, Common.GetSelectedIndex(cboParentTxnCat, (object)_ParentTxnCatID));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (objTxnCat != null)
                {
                    objTxnCat.Dispose();
                }
            }
            return true;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// A sub category takes its parent's budget type, as TxnCategory.Update hands a parent's
        /// type down to its children.
        /// </summary>
        private void cboParentTxnCat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListItem oItem = (ListItem)cboParentTxnCat.SelectedItem;
            // Only a real parent, with a value above 0, overwrites the radio buttons from its Tag.
            if ((int)oItem.Value > 0)
            {
                rbIncome.Checked = ((int)oItem.Tag).Equals((int)BudgetType.Income);
                rbExpense.Checked = !rbIncome.Checked;
            }
            // The type can be chosen only for a top-level category.
            pnlBudgetType.Enabled = ((int)oItem.Value == 0);
        }

        private bool ValidateInputs()
        {
            string strError = "";
            Control ctrl = null;
            try
            {
                ctrl = txtTxnCatName;
                if (ctrl.Text.Trim().Equals(""))
                {
                    strError = string.Format("Please enter a valid category.");
                    throw new Exception(strError);
                }

                ctrl = txtBudgetAmount;
                if (ctrl.Text.Trim().Equals(""))
                {
                    // An empty amount becomes 0.00 so that it passes the number check.
                    ctrl.Text = "0.00";
                }
                // Results -2, -1 and 1 are rejected as invalid, and 2 as negative. Any other
                // result passes.
                switch (WeltaDor.WM.Utility.Common.ValidateNumber(ctrl.Text.Trim(), 25, 2))
                {
                    case -2:
                    case -1:
                    case 1:
                        strError = string.Format("Please enter a valid amount.");
                        throw new Exception(strError);
                    case 2:
                        strError = string.Format("Amount should be positive.");
                        throw new Exception(strError);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(strError, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // ctrl is set before each check, so focus goes to the field that failed.
                ctrl.Focus();
                return false;
            }
            return true;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            if (!ValidateInputs())
            {
                return;
            }

            TxnCategory objTxnCat = null;
            TxnCategoryRecord record = new TxnCategoryRecord();
            try
            {
                record.TxnCatID = _TxnCatID;
                record.TxnCatName = txtTxnCatName.Text.Trim();
                record.ParentTxnCatID = (int)((ListItem)cboParentTxnCat.SelectedItem).Value;
                record.BudgetAmount = Convert.ToDecimal(txtBudgetAmount.Text.Trim());
                record.BudgetType = rbIncome.Checked ? (int)BudgetType.Income : (int)BudgetType.Expense;
                record.BudgetPeriod = (int)((ListItem)cboBudgetPeriod.SelectedItem).Value;
                record.Notes = txtNotes.Text.Trim();
                // The modified date is the local time, written with the current culture's format.
                record.ModifiedDate = DateTime.Now.ToString();

                objTxnCat = new TxnCategory();
                if (_TxnCatID > 0)
                {
                    objTxnCat.Update(ref record);
                }
                else
                {
                    // Insert returns the new ID, which the caller reads from TxnCatID after OK.
                    _TxnCatID = objTxnCat.Insert(ref record);
                }
                // The saved name and parent are copied back, so the caller sees what was stored.
                _TxnCatName = record.TxnCatName;
                _ParentTxnCatID = record.ParentTxnCatID;
                // This is set only after a successful write; the error path returns before it and
                // before Close.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The dialog stays open, so the entry can be corrected.
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            finally
            {
                if (objTxnCat != null)
                {
                    objTxnCat.Dispose();
                }
            }
            Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
