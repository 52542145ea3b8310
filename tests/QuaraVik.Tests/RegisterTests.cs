/*
 * Tests of the register's bookkeeping run against a new database per test made by
 * Books.NewDatabase, checking stored current and cleared balances after inserts, transfers,
 * splits, edits, deletes, purges and reconciliation. Other tests export an account to QIF and CSV
 * through the register's private methods, import the files into fresh accounts with the preview
 * dialog answered by Books.ImportAndSave, and read single QIF records. Private form methods are
 * reached through Books.Call, so failures inside them arrive wrapped in TargetInvocationException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void TransferSplitAndDeleteMoveBothBalances()
        {
            // The expected balances are current then cleared; nothing is cleared yet, so
            // checking's cleared balance is its opening 100, and current is 100 + 500 - 120 - 200
            // = 280.
            Books.NewDatabase();
            int checking = Books.Account("Checking", 100), savings = Books.Account("Savings", 0);
            int pay = Books.Txn(checking, "2026-01-05", 500, "Employer", 39);
            Books.Txn(checking, "2026-01-06", -120, "Grocer", 24);
            int transfer = Books.Txn(checking, "2026-01-07", -200, "", savings);
            Assert.Equal(new decimal[] { 280, 100 }, Books.Balance(checking));
            // The transfer gives savings a row of +200 that is not cleared.
            Assert.Equal(new decimal[] { 200, 0 }, Books.Balance(savings));

            // A split with a line to savings: savings gets a child row of +30.
            int split = Books.Txn(checking, "2026-01-08", -90, "Grocer", -1, 0, Books.Split(24, 60m, savings, 30m));
            Assert.Equal(new decimal[] { 190, 100 }, Books.Balance(checking));
            Assert.Equal(new decimal[] { 230, 0 }, Books.Balance(savings));

            using (TxnMaster txn = new TxnMaster())
            {
                // Clearing the +500 row raises checking's cleared balance from 100 to 600;
                // clearing it a second time must throw.
                txn.UpdateStatus(pay, (int)GlobalVariable.StatusType.Cleared);
                Assert.Equal(new decimal[] { 190, 600 }, Books.Balance(checking));
                Assert.Throws<Exception>(() => txn.UpdateStatus(pay, (int)GlobalVariable.StatusType.Cleared));

                // Editing the transfer from the savings side keeps both sides in step.
                TxnMasterRecord record = new TxnMasterRecord();
                Assert.True(txn.GetRow(ref record, savings, transfer));
                // Read from the savings side, the transfer's category is the other account,
                // checking.
                Assert.Equal(checking, record.TxnCatID);
                // Raising the transfer from 200 to 250 moves 50 more: checking 190 - 50 = 140,
                // savings 230 + 50 = 280.
                record.TxnAmount = 250;
                txn.Update(ref record, null);
                Assert.Equal(new decimal[] { 140, 600 }, Books.Balance(checking));
                Assert.Equal(new decimal[] { 280, 0 }, Books.Balance(savings));

                // An edit whose split repeats a category is refused whole: the split stays.
                Assert.True(txn.GetRow(ref record, checking, split));
                // The split repeats category 24, so the whole update must throw and both balances
                // stay as before.
                Assert.Throws<Exception>(() => txn.Update(ref record, Books.Split(24, 45m, 24, 45m)));
                Assert.Equal(new decimal[] { 140, 600 }, Books.Balance(checking));
                Assert.Equal(new decimal[] { 280, 0 }, Books.Balance(savings));

                txn.Delete(transfer);
                // Deleting the 250 transfer and the 90 split gives back checking 140 + 250 + 90 =
                // 480, and takes from savings 280 - 250 - 30 = 0.
                txn.Delete(split);
            }
            Assert.Equal(new decimal[] { 480, 600 }, Books.Balance(checking));
            Assert.Equal(new decimal[] { 0, 0 }, Books.Balance(savings));

            // Tools > Recalculate Balance rebuilds stored balances from the rows.
            using (Account accounts = new Account())
            {
                // Stored balances are overwritten with 7 and 7 so the check below can only pass if
                // RecalculateBalance rebuilt them.
                accounts.ResetAccountBalance(checking, 7, 7);
                accounts.RecalculateBalance();
            }
            Assert.Equal(new decimal[] { 480, 600 }, Books.Balance(checking));
        }

        [Fact]
        public void PurgeFoldsClearedRowsIntoOpeningAndReconcileAddsAdjustment()
        {
            Books.NewDatabase();
            int acct = Books.Account("Checking", 100);
            // Status 1 marks the row cleared: opening 100 with -30 and -10 cleared gives a cleared
            // balance of 60, and with +20 and +5 the current balance is 85.
            Books.Txn(acct, "2026-01-05", -30, "Grocer", 24, 1);
            Books.Txn(acct, "2026-01-06", -10, "Grocer", 24, 1);
            Books.Txn(acct, "2026-01-07", 20, "Employer", 39);
            Books.Txn(acct, "2026-02-07", 5, "Employer", 39);

            using (TxnMaster txn = new TxnMaster())
                txn.PurgeClearedTxn(acct);
            // Purging folds the two cleared rows into the opening balance, 100 - 40 = 60, and
            // leaves two rows.
            Assert.Equal(new decimal[] { 85, 60 }, Books.Balance(acct));
            Assert.Equal(60m, Books.Scalar("SELECT OpeningBal FROM Account"));
            Assert.Equal(2, Books.Count());

            // Clear and purge everything up to the end of January.
            using (TxnMaster txn = new TxnMaster())
                txn.ClearNPurgeTxn(acct, new DateTime(2026, 1, 31).ToString("d"));
            Assert.Equal(new decimal[] { 85, 80 }, Books.Balance(acct));
            Assert.Equal(1, Books.Count());

            // Statement says 100: one cleared adjustment of +15 from payee "Adjustment".
            frmReconcile reconcile = new frmReconcile();
            reconcile._AcctID = acct;
            reconcile._CurrBalance = 85;
            Assert.True((bool)Books.Call(reconcile, "CreateTransaction", 15m));
            // The +15 adjustment is cleared, so current goes 85 to 100 and cleared 80 to 95.
            Assert.Equal(new decimal[] { 100, 95 }, Books.Balance(acct));
            Assert.Equal("Adjustment", Books.Scalar("SELECT PayeeName FROM Payee WHERE PayeeID = (SELECT TxnPayeeID FROM TxnMaster WHERE TxnID = (SELECT MAX(TxnID) FROM TxnMaster))"));

            // A statement of 1.100,00 typed under a culture with a decimal comma is 1100.
            reconcile._CurrBalance = 100;
            Books.Find<TextBox>(reconcile, "txtStmtBalance").Text = "1.100,00";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE "." groups thousands and "," is the decimal mark; the culture is put
            // back afterwards so later tests parse as before.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Books.Answering(() => Books.Call(reconcile, "Reconcile"), "Yes");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // With 100 as the current balance, the 1100 statement adds a cleared 1000: current
            // 1100, cleared 95 + 1000 = 1095.
            Assert.Equal(new decimal[] { 1100, 1095 }, Books.Balance(acct));

            // A purge that fails is reported as such and leaves the dialog open.
            GlobalVariable.CurrentDB += ".missing";
            using (frmTxnPurge purge = new frmTxnPurge())
            {
                purge.Show();
                Books.Find<RadioButton>(purge, "rbPurgeCleared").Checked = true;
                List<string> messages = Books.Answering(Books.Find<Button>(purge, "cmdRun").PerformClick, "OK");
                Assert.DoesNotContain("Purge successful.", messages);
                // A failed purge must not close the dialog with OK.
                Assert.NotEqual(DialogResult.OK, purge.DialogResult);
            }
        }

        [Fact]
        public void ExportedQifAndCsvImportBackIntoAnotherAccount()
        {
            Books.NewDatabase();
            int from = Books.Account("Checking", 0);
            // Rows are +500 cleared, -120.5 and -40, so each import should total 339.5; the comma
            // in "Smith, J" checks that the CSV export and import keep it in one field.
            Books.Txn(from, "2026-01-05", 500, "Employer", 39, 1);
            Books.Txn(from, "2026-01-06", -120.5m, "Grocer", 24);
            Books.Txn(from, "2026-02-01", -40, "Smith, J", 23);

            frmTxnMasterSummary register = new frmTxnMasterSummary();
            register.AcctID = from;
            register.AcctName = "Checking";
            register.AcctGrpID = 1;
            DataSet ds = null;
            using (TxnMaster txn = new TxnMaster())
                txn.GetRowsToExport(ref ds, string.Format("TxnAcctID = {0}", from), "TxnDate", true);
            string dir = Path.GetDirectoryName(GlobalVariable.CurrentDB);

            foreach (string kind in new string[] { "QIF", "CSV" })
            {
                string file = Path.Combine(dir, "export." + kind.ToLower());
                object text = kind == "QIF" ? Books.Call(register, "Export2QIF", ds.Tables[0], false) : Books.Call(register, "Export2CSV", ds.Tables[0], true);
                Assert.True(Common.WriteFile(file, text.ToString()));

                int to = Books.Account("Import " + kind, 0);
                // The import goes into the register's current AcctID, so it is switched to the new
                // account first.
                register.AcctID = to;
                Books.ImportAndSave(register, "Import" + kind, file);
                Assert.Equal(3, Books.Count(to));
                Assert.Equal(339.5m, Books.Balance(to)[0]);
                // The QIF import is expected to carry the cleared status of the +500 row and the
                // CSV import not to, leaving its cleared balance 0.
                Assert.Equal(kind == "QIF" ? 500m : 0m, Books.Balance(to)[1]);
                Assert.Equal(-40m, Books.Scalar(string.Format("SELECT t.TxnAmount FROM TxnMaster t JOIN Payee p ON p.PayeeID = t.TxnPayeeID WHERE t.TxnAcctID = {0} AND p.PayeeName = 'Smith, J'", to)));
            }
            // Both imports reused the three payees entered first rather than adding copies.
            Assert.Equal(3L, Convert.ToInt64(Books.Scalar("SELECT COUNT(*) FROM Payee")));

            // A row with a bad amount stops the import with the program's message.
            string bad = Path.Combine(dir, "bad.csv");
            // The amount "12.x0" is not a number.
            File.WriteAllText(bad, "\"Date\",\"payee\",\"Amount\"\r\n\"1/5/2026\",\"Grocer\",\"12.x0\"\r\n");
            // Books.Call goes through reflection, which wraps the thrown exception, so its message
            // is on InnerException.
            Exception e = Assert.Throws<TargetInvocationException>(() => Books.Call(register, "ImportCSV", bad)).InnerException;
            Assert.Contains("format", e.Message);
        }

        [Fact]
        public void ImportedRowEditedBeforeSavingKeepsItsNewPayeeNotesAndStatus()
        {
            Books.NewDatabase();
            frmTxnMasterSummary register = new frmTxnMasterSummary();
            register.AcctID = Books.Account("Checking", 0);
            string file = Path.Combine(Path.GetDirectoryName(GlobalVariable.CurrentDB), "new.qif");
            // One QIF record: D date, T amount -12.50, CX cleared status, P payee, ^ end of
            // record.
            File.WriteAllText(file, "!Type:Bank\r\nD1/15/2026\r\nT-12.50\r\nCX\r\nPCorner Shop\r\n^\r\n");

            bool edited = false;
            Books.Answering(() => Books.Call(register, "ImportQIF", file), "OK", f =>
            {
                if (edited)
                    return;
                // Answering's timer fires every 50 ms while the preview stays modal, so the flag
                // keeps the edit from running twice.
                edited = true;
                // BeginInvoke lets the timer tick return before the edit clicks its buttons on the
                // preview form.
                f.BeginInvoke((Action)delegate
                {
                    Books.Call(f, "cmdEdit_Click", f, EventArgs.Empty);   // as entering the row does; its new payee shows as "--New--"
                    Books.Find<TextBox>(f, "txtTxnAmount").Text = "13.50";
                    Books.Find<Button>(f, "cmdAdd").PerformClick();
                    Books.Find<Button>(f, "cmdSave").PerformClick();
                });
            });

            Assert.Equal("Corner Shop", Books.Scalar("SELECT PayeeName FROM Payee p JOIN TxnMaster t ON t.TxnPayeeID = p.PayeeID"));
            Assert.Equal(13.50m, Convert.ToDecimal(Books.Scalar("SELECT TxnAmount FROM TxnMaster")));
            Assert.Equal("Imported from QIF file.", Books.Scalar("SELECT Notes FROM TxnMaster"));
            // Status 1 is the cleared status read from the record's CX line, kept through the
            // edit.
            Assert.Equal(1, Convert.ToInt32(Books.Scalar("SELECT StatusID FROM TxnMaster")));
        }

        /// <summary>
        /// Each "|" stands for a line break inside the record; the cases cover a T amount with CX,
        /// a U amount with an empty C line, and a thousands separator with C* and no P line, which
        /// gives an empty payee.
        /// </summary>
        [Theory]
        [InlineData("|D1/15/2026||T-12.50||CX||PShop||^|", -12.50, "Shop", 1)]
        [InlineData("|D1/15/2026||U7||C||PShop||^|", 7, "Shop", 0)]
        [InlineData("|D1/15/2026||T1,000.00||C*||^|", 1000, "", 1)]
        public void QifRecordReadsAmountPayeeAndStatus(string record, decimal amount, string payee, int status)
        {
            DataTable table = new DataTable();
            foreach (string name in new string[] { "TxnDate", "PayeeName", "TxnAmount", "StatusID" })
                table.Columns.Add(name);
            DataRow row = table.NewRow();
            Assert.True(QIFFormat.ReadTxnRecord(record, ref row));
            Assert.Equal(new DateTime(2026, 1, 15), Convert.ToDateTime(row["TxnDate"]));
            Assert.Equal(amount, Convert.ToDecimal(row["TxnAmount"]));
            Assert.Equal(payee, row["PayeeName"]);
            Assert.Equal(status, Convert.ToInt32(row["StatusID"]));
        }
    }
}
