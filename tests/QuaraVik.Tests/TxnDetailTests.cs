/*
 * Drives the transaction and scheduled-transfer entry forms as a user would, then reads the stored
 * rows back through TxnMaster, TxnSplit and SchedTransfer and checks account balances. The
 * constructor builds a new database with Checking and Savings for each test. Open sets the record
 * and account IDs before showing a form, and Save fills the fields, clicks Save and returns
 * SavedID. An ID of 0 opens a new record, and reopening a saved ID edits it in place.
 * frmSchedTransferDetail derives from frmTxnMasterDetail, so both helpers serve both forms.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class TxnDetailTests
    {
        private int _Checking;
        private int _Savings;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a new database with
        /// these two accounts.
        /// </summary>
        public TxnDetailTests()
        {
            Books.NewDatabase();
            _Checking = Books.Account("Checking", 0);
            _Savings = Books.Account("Savings", 0);
        }

        [Fact]
        public void WithdrawalLandsWithAmountTypeAndCategory()
        {
            // The thousands separator in 1,234.50 is accepted, and an unknown payee name typed
            // into the combo box is created on save.
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "1,234.50", "Withdrawal", "Auto->Fuel", "Gas Co");

            TxnMasterRecord record = new TxnMasterRecord();
            using (TxnMaster txns = new TxnMaster())
            {
                Assert.True(txns.GetRow(ref record, _Checking, txnID));
            }
            Assert.Equal(1234.50m, record.TxnAmount);
            // A withdrawal stores a positive amount with the Debit type, and the sign appears only
            // in the balance.
            Assert.Equal((int)GlobalVariable.TxnType.Debit, record.TxnTypeID);
            Assert.Equal(3, record.TxnCatID);                  // seeded Auto->Fuel
            Assert.True(record.TxnPayeeID > 0);                // the new payee was added
            Assert.Equal(-1234.50m, Books.Balance(_Checking)[0]);
        }

        [Fact]
        public void TransferMovesBothAccountsAndIsEditedFromTheOtherSide()
        {
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "40", "Withdrawal", "TFR:Savings", "");
            Assert.Equal(-40m, Books.Balance(_Checking)[0]);
            Assert.Equal(40m, Books.Balance(_Savings)[0]);

            // Opened from Savings, the same transfer is shown as a Deposit.
            frmTxnMasterDetail form = Open(new frmTxnMasterDetail(), txnID, _Savings);
            Assert.Equal("Deposit", Books.Find<ComboBox>(form, "cboTxnType").Text);
            // Saving returns the same ID, and the balances become -25 and 25 rather than -65 and
            // 65, so the edit replaces both sides of the transfer.
            Assert.Equal(txnID, Save(form, "25", "Deposit", "TFR:Checking", ""));
            Assert.Equal(-25m, Books.Balance(_Checking)[0]);
            Assert.Equal(25m, Books.Balance(_Savings)[0]);
        }

        [Fact]
        public void SplitKeepsItsRowsWhenSavedAgain()
        {
            // Category -1 with a split of 30 to category 1 and 20 to the Savings account. The form
            // must show this as --Split--, and saving it again must keep both lines.
            int txnID = Books.Txn(_Checking, DateTime.Today.ToString("d"), -50, "", -1, 0, Books.Split(1, 30, _Savings, 20));

            frmTxnMasterDetail form = Open(new frmTxnMasterDetail(), txnID, _Checking);
            Assert.Equal("--Split--", Books.Find<ComboBox>(form, "cboTxnCat").Text);
            Assert.Equal(txnID, Save(form, "50.00", "Withdrawal", "--Split--", ""));

            ArrayList rows = new ArrayList();
            using (TxnMaster txns = new TxnMaster())
            using (TxnSplit txnSplit = new TxnSplit(txns.Connection))
            {
                Assert.True(txnSplit.GetRow(ref rows, txnID));
            }
            Assert.Equal(2, rows.Count);
            // A split line whose category is an account ID is read back under the name TFR: plus
            // that account's name.
            Assert.Contains(rows.ToArray(), r => ((TxnSplitRecord)r).TxnCatName == "TFR:Savings" && ((TxnSplitRecord)r).Amount == 20m);
            Assert.Contains(rows.ToArray(), r => ((TxnSplitRecord)r).TxnCatName == "Auto" && ((TxnSplitRecord)r).Amount == 30m);
            Assert.Equal(-50m, Books.Balance(_Checking)[0]);
            // The 20 line moved money into Savings, and saving again did not post it a second
            // time.
            Assert.Equal(20m, Books.Balance(_Savings)[0]);
        }

        [Fact]
        public void ScheduleMadeFromATransactionCarriesItsFields()
        {
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "75", "Withdrawal", "TFR:Savings", "Landlord");

            frmSchedTransferDetail form = new frmSchedTransferDetail();
            // Set before Open, which assigns only SchID on this form, so TxnID still refers to the
            // saved transaction.
            form.TxnID = txnID;
            Open(form, 0, _Checking);
            // The enum value is used as the list index, so the order of the frequency list must
            // match ScheduleFrequency.
            Books.Find<ComboBox>(form, "cboFrequency").SelectedIndex = (int)ScheduleFrequency.Quarterly;
            Type(form, "4");
            Books.Find<CheckBox>(form, "chkAutomatic").Checked = true;
            int schID = Save(form, "75.00", "Withdrawal", "TFR:Savings", "Landlord");
            Assert.Equal(schID, form.SchID);

            SchedTransferRecord record = new SchedTransferRecord();
            using (SchedTransfer schedules = new SchedTransfer())
            {
                Assert.True(schedules.GetRow(ref record, _Checking, schID));
            }
            Assert.Equal(75m, record.SchAmount);
            // For a transfer, the category field holds the target account's ID.
            Assert.Equal(_Savings, record.TxnCatID);
            Assert.True(record.SchPayeeID > 0);
            Assert.Equal((int)ScheduleFrequency.Quarterly, record.SchFrequency);
            Assert.Equal(4, record.SchRepeatUntil);
            Assert.True(record.IsAutomatic);
            Assert.Equal(-75m, Books.Balance(_Checking)[0]);   // a schedule posts nothing yet

            // Edited, a count typed over the one shown is the one saved.
            form = Open(new frmSchedTransferDetail(), schID, _Checking);
            // Save is clicked directly here rather than through the Save helper, so only the
            // repeat count differs from what the form loaded.
            Type(form, "2");
            Books.Find<Button>(form, "cmdSave").PerformClick();
            using (SchedTransfer schedules = new SchedTransfer())
            {
                Assert.True(schedules.GetRow(ref record, _Checking, schID));
            }
            Assert.Equal(2, record.SchRepeatUntil);
        }

        /// <summary>
        /// Enters a repeat count into the field's text box, as typing does.
        /// </summary>
        private static void Type(frmSchedTransferDetail form, string count)
        {
            // Focus comes first, as when a user clicks into the field. The count then goes into
            // the inner TextBox rather than Value, leaving it as uncommitted text, which is the
            // case the edit check relies on. Single throws unless there is exactly one such box.
            NumericUpDown field = Books.Find<NumericUpDown>(form, "nudRepeatUntil");
            field.Focus();
            field.Controls.OfType<TextBox>().Single().Text = count;
        }

        private static T Open<T>(T form, int id, int acctID) where T : frmTxnMasterDetail
        {
            // The schedule form keeps its record in SchID, and TxnID on it is left alone so that a
            // caller can set it first.
            if (form is frmSchedTransferDetail)
            {
                (form as frmSchedTransferDetail).SchID = id;
            }
            else
            {
                form.TxnID = id;
            }
            form.AcctID = acctID;
            // Show comes after both IDs are set, because the tests read loaded field values as
            // soon as it returns.
            form.Show();
            return form;
        }

        /// <summary>
        /// Fills amount, type, category and payee, then clicks Save as the user would.
        /// </summary>
        private static int Save(frmTxnMasterDetail form, string amount, string type, string category, string payee)
        {
            Books.Find<TextBox>(form, "txtTxnAmount").Text = amount;
            ComboBox cbo = Books.Find<ComboBox>(form, "cboTxnType");
            // Type and category are picked by list index from their text, while the payee is set
            // as free text so that a new name can be entered.
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, type);
            cbo = Books.Find<ComboBox>(form, "cboTxnCat");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, category);
            Books.Find<ComboBox>(form, "cboPayee").Text = payee;
            Books.Find<Button>(form, "cmdSave").PerformClick();
            // Fails here if the form did not report a positive saved ID.
            Assert.True(form.SavedID > 0);
            return form.SavedID;
        }
    }
}
