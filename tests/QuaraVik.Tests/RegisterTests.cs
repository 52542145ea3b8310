using System;
using System.Collections;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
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
            Books.NewDatabase();
            int checking = Books.Account("Checking", 100), savings = Books.Account("Savings", 0);
            int pay = Books.Txn(checking, "2026-01-05", 500, "Employer", 39);
            Books.Txn(checking, "2026-01-06", -120, "Grocer", 24);
            int transfer = Books.Txn(checking, "2026-01-07", -200, "", savings);
            Assert.Equal(new decimal[] { 280, 100 }, Books.Balance(checking));
            Assert.Equal(new decimal[] { 200, 0 }, Books.Balance(savings));

            // A split with a line to savings: savings gets a child row of +30.
            int split = Books.Txn(checking, "2026-01-08", -90, "Grocer", -1, 0, Books.Split(24, 60m, savings, 30m));
            Assert.Equal(new decimal[] { 190, 100 }, Books.Balance(checking));
            Assert.Equal(new decimal[] { 230, 0 }, Books.Balance(savings));

            using (TxnMaster txn = new TxnMaster())
            {
                txn.UpdateStatus(pay, (int)GlobalVariable.StatusType.Cleared);
                Assert.Equal(new decimal[] { 190, 600 }, Books.Balance(checking));
                Assert.Throws<Exception>(() => txn.UpdateStatus(pay, (int)GlobalVariable.StatusType.Cleared));

                // Editing the transfer from the savings side keeps both sides in step.
                TxnMasterRecord record = new TxnMasterRecord();
                Assert.True(txn.GetRow(ref record, savings, transfer));
                Assert.Equal(checking, record.TxnCatID);
                record.TxnAmount = 250;
                txn.Update(ref record, null);
                Assert.Equal(new decimal[] { 140, 600 }, Books.Balance(checking));
                Assert.Equal(new decimal[] { 280, 0 }, Books.Balance(savings));

                txn.Delete(transfer);
                txn.Delete(split);
            }
            Assert.Equal(new decimal[] { 480, 600 }, Books.Balance(checking));
            Assert.Equal(new decimal[] { 0, 0 }, Books.Balance(savings));

            // Tools > Recalculate Balance rebuilds stored balances from the rows.
            using (Account accounts = new Account())
            {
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
            Books.Txn(acct, "2026-01-05", -30, "Grocer", 24, 1);
            Books.Txn(acct, "2026-01-06", -10, "Grocer", 24, 1);
            Books.Txn(acct, "2026-01-07", 20, "Employer", 39);
            Books.Txn(acct, "2026-02-07", 5, "Employer", 39);

            using (TxnMaster txn = new TxnMaster())
                txn.PurgeClearedTxn(acct);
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
            Assert.Equal(new decimal[] { 100, 95 }, Books.Balance(acct));
            Assert.Equal("Adjustment", Books.Scalar("SELECT PayeeName FROM Payee WHERE PayeeID = (SELECT TxnPayeeID FROM TxnMaster WHERE TxnID = (SELECT MAX(TxnID) FROM TxnMaster))"));
        }

        [Fact]
        public void ExportedQifAndCsvImportBackIntoAnotherAccount()
        {
            Books.NewDatabase();
            int from = Books.Account("Checking", 0);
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
                register.AcctID = to;
                Books.ImportAndSave(register, "Import" + kind, file);
                Assert.Equal(3, Books.Count(to));
                Assert.Equal(339.5m, Books.Balance(to)[0]);
                Assert.Equal(kind == "QIF" ? 500m : 0m, Books.Balance(to)[1]);
                Assert.Equal(-40m, Books.Scalar(string.Format("SELECT t.TxnAmount FROM TxnMaster t JOIN Payee p ON p.PayeeID = t.TxnPayeeID WHERE t.TxnAcctID = {0} AND p.PayeeName = 'Smith, J'", to)));
            }
            Assert.Equal(3L, Convert.ToInt64(Books.Scalar("SELECT COUNT(*) FROM Payee")));

            // A row with a bad amount stops the import with the program's message.
            string bad = Path.Combine(dir, "bad.csv");
            File.WriteAllText(bad, "\"Date\",\"payee\",\"Amount\"\r\n\"1/5/2026\",\"Grocer\",\"12.x0\"\r\n");
            Exception e = Assert.Throws<TargetInvocationException>(() => Books.Call(register, "ImportCSV", bad)).InnerException;
            Assert.Contains("format", e.Message);
        }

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

    /// <summary>
    /// A fresh database in a temp folder with helpers that enter rows as the register does.
    /// </summary>
    internal static class Books
    {
        internal static void NewDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "qv-reg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "books.sdf");
            GlobalVariable.IsIntegrated = false;
            GlobalVariable.CurrentDB = path;
            Database db = new Database(path);
            db.Create(path);
            db.Dispose();
        }

        internal static int Account(string name, decimal opening)
        {
            using (Account accounts = new Account())
            {
                AccountRecord record = new AccountRecord();
                record.AcctName = name;
                record.AcctGrpID = 1;
                record.OpeningBal = opening;
                record.AcctNbr = record.BankName = record.CcyCode = record.Phone = record.Notes = record.Icon = "";
                record.IncludeInTotal = true;
                record.ModifiedDate = DateTime.Now.ToString();
                return accounts.Insert(ref record);
            }
        }

        internal static int Payee(string name)
        {
            if (name.Length == 0)
                return 0;
            using (Payee payees = new Payee())
            {
                int id = payees.GetPayeeID(name);
                if (id > 0)
                    return id;
                PayeeRecord record = new PayeeRecord();
                record.PayeeName = name;
                record.Notes = "";
                record.ModifiedDate = DateTime.Now.ToString();
                return payees.Insert(ref record);
            }
        }

        internal static ArrayList Split(int cat1, decimal amount1, int cat2, decimal amount2)
        {
            ArrayList splits = new ArrayList();
            TxnSplitRecord line = new TxnSplitRecord();
            line.Notes = "";
            line.TxnCatID = cat1;
            line.Amount = amount1;
            splits.Add(line);
            line.TxnCatID = cat2;
            line.Amount = amount2;
            splits.Add(line);
            return splits;
        }

        /// <summary>
        /// Enters a transaction as the detail dialog saves it: the sign picks the type, the amount is
        /// unsigned, a category at or above StartingAcctID is a transfer.
        /// </summary>
        internal static int Txn(int acct, string date, decimal amount, string payee, int cat, int status = 0, ArrayList splits = null)
        {
            TxnMasterRecord record = new TxnMasterRecord();
            record.TxnAcctID = acct;
            record.TxnDate = DateTime.Parse(date).ToString("d");
            record.TxnTypeID = amount < 0 ? (int)GlobalVariable.TxnType.Debit : (int)GlobalVariable.TxnType.Credit;
            record.TxnAmount = Math.Abs(amount);
            record.TxnPayeeID = Payee(payee);
            record.TxnCatID = cat;
            record.StatusID = status;
            record.TxnRefNbr = record.Notes = "";
            record.ModifiedDate = DateTime.Now.ToString();
            using (TxnMaster txn = new TxnMaster())
                return txn.Insert(ref record, splits);
        }

        /// <summary>
        /// Stored current and cleared balance; each must equal the one recomputed from the rows.
        /// </summary>
        internal static decimal[] Balance(int acct)
        {
            SqlCeDataReader dr = null;
            using (TxnMaster txn = new TxnMaster())
            {
                txn.GetBalanceAsOf(acct, "", ref dr);
                Assert.True(dr.Read());
                decimal[] stored = new decimal[] { (decimal)dr["CompleteCurrentBal"], (decimal)dr["CompleteClearedBal"] };
                Assert.Equal(new decimal[] { (decimal)dr["CurrentBal"], (decimal)dr["ClearedBal"] }, stored);
                dr.Close();
                return stored;
            }
        }

        internal static object Scalar(string sql)
        {
            Database db = new Database();
            db.Open();
            try
            {
                SqlCeCommand cmd = new SqlCeCommand(sql, db.Connection);
                return cmd.ExecuteScalar();
            }
            finally
            {
                db.Dispose();
            }
        }

        internal static int Count(int acct = 0)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM TxnMaster" + (acct > 0 ? " WHERE TxnAcctID = " + acct : "")));
        }

        internal static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (m.Name == method && m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                    return m.Invoke(target, args);
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// Runs the register's own import of a file; the preview dialog it opens is confirmed with
        /// its Import button as soon as it shows, and any other dialog (a message) is closed.
        /// </summary>
        internal static void ImportAndSave(frmTxnMasterSummary register, string importMethod, string file)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Visible && f.Modal)
                    {
                        if (f is frmTxnImportPreview)
                            ((Button)f.Controls.Find("cmdSave", true)[0]).PerformClick();
                        else
                            f.Close();
                        return;
                    }
            };
            timer.Start();
            try
            {
                Call(register, importMethod, file);
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
