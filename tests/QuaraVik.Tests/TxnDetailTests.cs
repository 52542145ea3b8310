using System;
using System.Collections;
using System.IO;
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

        public TxnDetailTests()
        {
            string path = Path.Combine(Path.GetTempPath(), "qv-txn-" + Guid.NewGuid().ToString("N") + ".sdf");
            GlobalVariable.IsIntegrated = false;
            GlobalVariable.CurrentDB = path;
            Database db = new Database(path);
            db.Create(path);
            db.Dispose();
            using (Account accounts = new Account())
            {
                AccountRecord record = new AccountRecord();
                record.AcctNbr = record.BankName = record.CcyCode = record.Phone = record.Notes = record.Icon = "";
                record.AcctGrpID = 1;
                record.ModifiedDate = DateTime.Now.ToString();
                record.AcctName = "Checking";
                _Checking = accounts.Insert(ref record);
                record.AcctName = "Savings";
                _Savings = accounts.Insert(ref record);
            }
        }

        [Fact]
        public void WithdrawalLandsWithAmountTypeAndCategory()
        {
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "1,234.50", "Withdrawal", "Auto->Fuel", "Gas Co");

            TxnMasterRecord record = new TxnMasterRecord();
            using (TxnMaster txns = new TxnMaster())
            {
                Assert.True(txns.GetRow(ref record, _Checking, txnID));
            }
            Assert.Equal(1234.50m, record.TxnAmount);
            Assert.Equal((int)GlobalVariable.TxnType.Debit, record.TxnTypeID);
            Assert.Equal(3, record.TxnCatID);                  // seeded Auto->Fuel
            Assert.True(record.TxnPayeeID > 0);                // the new payee was added
            Assert.Equal(-1234.50m, Balance(_Checking));
        }

        [Fact]
        public void TransferMovesBothAccountsAndIsEditedFromTheOtherSide()
        {
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "40", "Withdrawal", "TFR:Savings", "");
            Assert.Equal(-40m, Balance(_Checking));
            Assert.Equal(40m, Balance(_Savings));

            frmTxnMasterDetail form = Open(new frmTxnMasterDetail(), txnID, _Savings);
            Assert.Equal("Deposit", Find<ComboBox>(form, "cboTxnType").Text);
            Assert.Equal(txnID, Save(form, "25", "Deposit", "TFR:Checking", ""));
            Assert.Equal(-25m, Balance(_Checking));
            Assert.Equal(25m, Balance(_Savings));
        }

        [Fact]
        public void SplitKeepsItsRowsWhenSavedAgain()
        {
            ArrayList splits = new ArrayList();
            splits.Add(Split(1, 30));
            splits.Add(Split(_Savings, 20));
            TxnMasterRecord record = new TxnMasterRecord();
            record.TxnAcctID = _Checking;
            record.TxnRefNbr = record.Notes = "";
            record.TxnDate = DateTime.Today.ToShortDateString();
            record.TxnTypeID = (int)GlobalVariable.TxnType.Debit;
            record.TxnAmount = 50;
            record.TxnCatID = -1;
            record.ModifiedDate = DateTime.Now.ToString();
            int txnID;
            using (TxnMaster txns = new TxnMaster())
            {
                txnID = txns.Insert(ref record, splits);
            }

            frmTxnMasterDetail form = Open(new frmTxnMasterDetail(), txnID, _Checking);
            Assert.Equal("--Split--", Find<ComboBox>(form, "cboTxnCat").Text);
            Assert.Equal(txnID, Save(form, "50.00", "Withdrawal", "--Split--", ""));

            ArrayList rows = new ArrayList();
            using (TxnMaster txns = new TxnMaster())
            using (TxnSplit txnSplit = new TxnSplit(txns.Connection))
            {
                Assert.True(txnSplit.GetRow(ref rows, txnID));
            }
            Assert.Equal(2, rows.Count);
            Assert.Contains(rows.ToArray(), r => ((TxnSplitRecord)r).TxnCatName == "TFR:Savings" && ((TxnSplitRecord)r).Amount == 20m);
            Assert.Contains(rows.ToArray(), r => ((TxnSplitRecord)r).TxnCatName == "Auto" && ((TxnSplitRecord)r).Amount == 30m);
            Assert.Equal(-50m, Balance(_Checking));
            Assert.Equal(20m, Balance(_Savings));
        }

        [Fact]
        public void ScheduleMadeFromATransactionCarriesItsFields()
        {
            int txnID = Save(Open(new frmTxnMasterDetail(), 0, _Checking), "75", "Withdrawal", "TFR:Savings", "Landlord");

            frmSchedTransferDetail form = new frmSchedTransferDetail();
            form.TxnID = txnID;
            Open(form, 0, _Checking);
            Find<ComboBox>(form, "cboFrequency").SelectedIndex = (int)ScheduleFrequency.Quarterly;
            Find<NumericUpDown>(form, "nudRepeatUntil").Value = 4;
            Find<CheckBox>(form, "chkAutomatic").Checked = true;
            int schID = Save(form, "75.00", "Withdrawal", "TFR:Savings", "Landlord");
            Assert.Equal(schID, form.SchID);

            SchedTransferRecord record = new SchedTransferRecord();
            using (SchedTransfer schedules = new SchedTransfer())
            {
                Assert.True(schedules.GetRow(ref record, _Checking, schID));
            }
            Assert.Equal(75m, record.SchAmount);
            Assert.Equal(_Savings, record.TxnCatID);
            Assert.True(record.SchPayeeID > 0);
            Assert.Equal((int)ScheduleFrequency.Quarterly, record.SchFrequency);
            Assert.Equal(4, record.SchRepeatUntil);
            Assert.True(record.IsAutomatic);
            Assert.Equal(-75m, Balance(_Checking));            // a schedule posts nothing yet
        }

        private static T Open<T>(T form, int id, int acctID) where T : frmTxnMasterDetail
        {
            if (form is frmSchedTransferDetail)
            {
                (form as frmSchedTransferDetail).SchID = id;
            }
            else
            {
                form.TxnID = id;
            }
            form.AcctID = acctID;
            form.Show();
            return form;
        }

        /// <summary>
        /// Fills amount, type, category and payee, then clicks Save as the user would.
        /// </summary>
        private static int Save(frmTxnMasterDetail form, string amount, string type, string category, string payee)
        {
            Find<TextBox>(form, "txtTxnAmount").Text = amount;
            ComboBox cbo = Find<ComboBox>(form, "cboTxnType");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, type);
            cbo = Find<ComboBox>(form, "cboTxnCat");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, category);
            Find<ComboBox>(form, "cboPayee").Text = payee;
            Find<Button>(form, "cmdSave").PerformClick();
            Assert.True(form.SavedID > 0);
            return form.SavedID;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static TxnSplitRecord Split(int txnCatID, decimal amount)
        {
            TxnSplitRecord split = new TxnSplitRecord();
            split.TxnCatID = txnCatID;
            split.Amount = amount;
            split.Notes = "";
            return split;
        }

        private static decimal Balance(int acctID)
        {
            AccountRecord record = new AccountRecord();
            using (Account accounts = new Account())
            {
                accounts.GetRow(ref record, acctID);
            }
            return record.CurrentBal;
        }
    }
}
