/*
 * Shows a dialog that fills its fields from a stored account, or starts them blank, and writes
 * them back as an AccountRecord through the Account data manager. The caller sets AcctID and
 * AcctName before showing it. On Load the title is built from them and the group list is filled,
 * and only then is the stored record read, because its group is matched against that list. After a
 * successful save the properties hold the saved ID and name.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Adds (AcctID 0) or edits an account. On OK, AcctID holds the saved account.
    /// </summary>
    public partial class frmAccountDetail : Form
    {
        #region Variable
        /// <summary>
        /// Zero marks a new account; a value above zero is read on Load and updated on Save.
        /// Save_Click replaces zero with the ID that Insert returns.
        /// </summary>
        private int _AcctID = 0;
        /// <summary>
        /// Used only in the edit title; Save_Click sets it to the trimmed saved name.
        /// </summary>
        private string _AcctName = "";
        #endregion

        #region Properties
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
        #endregion

        public frmAccountDetail()
        {
            InitializeComponent();
        }

        private void frmAccountDetail_Load(object sender, EventArgs e)
        {
            InitializeControls();
            if (LoadReference())
            {
                LoadRecord();
            }
        }

        #region Initialization Function
        /// <summary>
        /// Runs on Load, so both properties must be set before the form is shown; ID 7 with the
        /// name Savings gives the title Account [Savings] - Edit.
        /// </summary>
        private void InitializeControls()
        {
            if (_AcctID > 0)
            {
                this.Text = string.Format("Account [{0}] - Edit", _AcctName);
            }
            else
            {
                this.Text = "Account - New";
            }
        }

        /// <summary>
        /// Adds one ListItem per row, holding the group name as text and its ID as value. On error
        /// it shows the message and returns false, and the finally block releases the reader and
        /// the manager on both paths.
        /// </summary>
        private bool LoadReference()
        {
            SqlCeDataReader rsData = null;
            QuaraVik.DataMgr.AccountGroup objAcctGrp = null;
            try
            {
                objAcctGrp = new QuaraVik.DataMgr.AccountGroup();
                objAcctGrp.GetAllRows(ref rsData, "", "AcctGrpID");

                cboAcctGrp.Items.Clear();
                while (rsData.Read())
                {
                    cboAcctGrp.Items.Add(new ListItem((string)rsData["AcctGrpName"], Convert.ToInt32(rsData["AcctGrpID"])));
                }
                // With no rows the index stays -1, so ValidateInputs blocks saving.
                if (cboAcctGrp.Items.Count > 0)
                {
                    cboAcctGrp.SelectedIndex = 0;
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
                if (objAcctGrp != null)
                {
                    objAcctGrp.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing for a new account. If reading fails, the message is shown and the form
        /// stays open.
        /// </summary>
        private bool LoadRecord()
        {
            Account objAccount = null;
            AccountRecord record = new AccountRecord();
            try
            {
                if (_AcctID > 0)
                {
                    objAccount = new Account();
                    objAccount.GetRow(ref record, _AcctID);
                    txtAcctName.Text = record.AcctName;
                    txtAcctNbr.Text = record.AcctNbr;
                    txtBankName.Text = record.BankName;
                    // Finds the list entry whose ID matches the stored group, which needs
                    // LoadReference to have filled the list first.
                    cboAcctGrp.SelectedIndex = Common.GetSelectedIndex(cboAcctGrp, (object)record.AcctGrpID);
                    // Under a culture with comma grouping and two decimal digits, 1234.5 shows as
                    // 1,234.50.
                    txtOpeningBal.Text = record.OpeningBal.ToString("N");
                    txtCcyCode.Text = record.CcyCode;
                    chkIncludeInTotal.Checked = record.IncludeInTotal;
                    txtPhone.Text = record.Phone;
                    txtNotes.Text = record.Notes;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (objAccount != null)
                {
                    objAccount.Dispose();
                }
            }
            return true;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Checks fields in tab order and stops at the first failure. Each check sets ctrl before
        /// testing, so the catch can show strError and move focus to the failing field.
        /// </summary>
        private bool ValidateInputs()
        {
            string strError = "";
            Control ctrl = null;
            try
            {
                ctrl = txtAcctName;
                if (ctrl.Text.Trim().Equals(""))
                {
                    strError = string.Format("Please enter a valid account name.");
                    throw new Exception(strError);
                }

                ctrl = cboAcctGrp;
                if (cboAcctGrp.SelectedIndex == -1)
                {
                    strError = string.Format("Please select the account group.");
                    throw new Exception(strError);
                }

                // Writing 0.00 back to the box gives both the number check and Convert.ToDecimal
                // in Save_Click a value.
                ctrl = txtOpeningBal;
                if (ctrl.Text.Trim().Equals(""))
                {
                    ctrl.Text = "0.00";
                }
                // A negative opening balance (2) is allowed, as for an overdrawn account.
                switch (WeltaDor.WM.Utility.Common.ValidateNumber(ctrl.Text.Trim(), 25, 2))
                {
                    // Results -2, -1 and 1 reject the text, and any other result passes. The
                    // length argument 25 matches the box's MaxLength.
                    case -2:
                    case -1:
                    case 1:
                        strError = string.Format("Please enter a valid opening balance.");
                        throw new Exception(strError);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(strError, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrl.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the record from trimmed field text and the selected group's ID, then updates when
        /// AcctID is above zero and inserts otherwise.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            if (!ValidateInputs())
            {
                return;
            }

            Account objAccount = null;
            AccountRecord record = new AccountRecord();
            try
            {
                objAccount = new Account();
                record.AcctID = _AcctID;
                record.AcctName = txtAcctName.Text.Trim();
                record.AcctNbr = txtAcctNbr.Text.Trim();
                record.BankName = txtBankName.Text.Trim();
                record.AcctGrpID = (int)((ListItem)cboAcctGrp.SelectedItem).Value;
                record.OpeningBal = Convert.ToDecimal(txtOpeningBal.Text.Trim());
                record.CcyCode = txtCcyCode.Text.Trim();
                record.IncludeInTotal = chkIncludeInTotal.Checked;
                record.Phone = txtPhone.Text.Trim();
                record.Notes = txtNotes.Text.Trim();
                // Only Insert writes Icon; Update leaves the stored one.
                record.Icon = "";
                record.ModifiedDate = DateTime.Now.ToString();

                if (_AcctID > 0)
                {
                    objAccount.Update(ref record);
                }
                else
                {
                    // The caller reads the new row's ID through AcctID once the dialog returns OK.
                    _AcctID = objAccount.Insert(ref record);
                }
                _AcctName = record.AcctName;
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
                if (objAccount != null)
                {
                    objAccount.Dispose();
                }
            }
            Close();
        }

        /// <summary>
        /// cmdCancel is also the form's CancelButton and carries DialogResult.Cancel, so Esc ends
        /// up here as well and the caller sees Cancel.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
