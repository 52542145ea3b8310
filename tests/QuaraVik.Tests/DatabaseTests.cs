/*
 * Checks the data layer against a freshly created database. It covers the seeded groups,
 * categories and admin user, and the first account ID. It covers how the register reads rows
 * sorted by date, filtered by a date range, and the balance as of a date. It also covers how
 * Verify, Compact, Shrink and Repair handle a healthy file and one whose index page has been
 * overwritten.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, which these tests need because each of them
    /// replaces the global current database.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        [Fact]
        public void NewFileHoldsTheDefaultRowsAndAccountsStartAt10000()
        {
            Books.NewDatabase();
            SqlCeDataReader dr = null;
            List<string> groups = new List<string>();
            using (DataMgr.AccountGroup accountGroups = new DataMgr.AccountGroup())
            {
                accountGroups.GetAllRows(ref dr, "", "AcctGrpID");
                while (dr.Read())
                    groups.Add(dr["AcctGrpName"] + " " + Convert.ToInt32(dr["AcctBalType"]));
                dr.Close();
            }
            // Each group is read as its name and balance type in ID order, and the six defaults
            // must appear in exactly this sequence.
            Assert.Equal(new[] { "Bank 2", "Credit Card 1", "Cash 2", "Asset 2", "Liability 1", "Investment 2" }, groups);

            Dictionary<int, string> tree = new Dictionary<int, string>();
            using (TxnCategory categories = new TxnCategory())
            {
                categories.GetCategoryTree(ref dr, "");
                while (dr.Read())
                    tree.Add((int)dr["TxnCatID"], dr["TxnCatName"] + " " + (int)dr["ParentTxnCatID"]);
                dr.Close();
            }
            // Keys are category IDs and values carry the parent ID. For example, 3 "Auto->Fuel"
            // hangs under 1 "Auto", and top-level rows have parent 0.
            Assert.Equal(41, tree.Count);
            Assert.Equal(new[] { "Auto 0", "Auto->Fuel 1", "Insurance->Auto 6", "Income->Interest 26", "Expense->Interest 28", "Wages->Bonus 38", "Other 0" },
                new[] { tree[1], tree[3], tree[7], tree[27], tree[29], tree[40], tree[41] });

            UserRecord admin = new UserRecord();
            using (Users users = new Users())
                Assert.True(users.GetRow(ref admin, GlobalVariable.DefaultUserName));
            // The default user is seeded with an empty password.
            Assert.Equal("", admin.Password);

            // Account IDs begin at 10000 and rise by one per insert.
            Assert.Equal(10000, Books.Account("Checking", 0));
            Assert.Equal(10001, Books.Account("Savings", 0));
        }

        [Fact]
        public void RegisterSortsAndFiltersByDateAcrossMonthsAndYears()
        {
            Books.NewDatabase();
            int acct = Books.Account("Checking", 100);
            foreach (string date in new[] { "2026-10-05", "2026-01-31", "2025-12-31", "2026-02-10", "2026-01-02" })
                Books.Txn(acct, date, -DateTime.Parse(date).Day, "Shop", 3);

            // As frmTxnMasterSummary loads the register: rows by date, then a range and the balance before it.
            Assert.Equal(new[] { "2025-12-31", "2026-01-02", "2026-01-31", "2026-02-10", "2026-10-05" }, Dates(acct, null));
            // Here FromDate is later than ToDate, yet the pair still selects the rows from 2 Jan
            // to 10 Feb 2026.
            Assert.Equal(new[] { "2026-01-02", "2026-01-31", "2026-02-10" }, Dates(acct, txn =>
            {
                txn.FromDate = new DateTime(2026, 2, 28);
                txn.ToDate = new DateTime(2026, 1, 1);
            }));
            SqlCeDataReader dr = null;
            using (TxnMaster txn = new TxnMaster())
            {
                // The balance as of 31 Jan 2026 counts rows up to that day. That is 100 opening
                // less 31 (31 Dec), 2 (2 Jan) and 31 (31 Jan), which gives 36.
                txn.GetBalanceAsOf(acct, new DateTime(2026, 1, 31).ToString("d"), ref dr);
                Assert.True(dr.Read());
                Assert.Equal(100m - 31 - 2 - 31, (decimal)dr["CurrentBal"]);
                dr.Close();
            }
        }

        [Fact]
        public void VerifyCompactsAndRepairRebuildsADamagedFile()
        {
            // As File > New does: a bare name, kept beside the program.
            string name = "qv-db-" + Guid.NewGuid().ToString("N") + ".dat";
            // The bare name is resolved by the program, and DatabaseFullname then gives the full
            // path that the test damages and finally deletes.
            Books.NewDatabase(name);
            string file = GlobalVariable.DatabaseFullname;
            Database db = new Database();
            try
            {
                int acct = Books.Account("Checking", 50);
                Books.Txn(acct, "2026-03-01", -20, "Shop", 3);

                // Tools > Verify Database.
                Assert.True(db.Verify());
                db.Compact();
                db.Shrink();
                // After compacting and shrinking, no QuaraVik_Compact.dat is left beside the
                // database and the single row is still there.
                Assert.False(File.Exists(GlobalVariable.DatabasePath + "QuaraVik_Compact.dat"));
                Assert.Equal(1, Books.Count(acct));

                // Damage an index page: Verify finds it and Repair rebuilds the file with every row.
                int page = Convert.ToInt32(Books.Scalar("SELECT rootpage FROM sqlite_master WHERE name = 'IDX_TxnMaster_1'"));
                using (FileStream stream = new FileStream(file, FileMode.Open))
                {
                    // Pages are numbered from 1, so page n starts (n - 1) × page size bytes into
                    // the file.
                    stream.Position = (page - 1) * Convert.ToInt64(Books.Scalar("PRAGMA page_size"));
                    stream.Write(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, 0, 8);
                }
                Assert.False(db.Verify());
                Assert.True(db.Repair(true));
                Assert.True(db.Verify());
                // Repair must report success and leave a file that verifies, with no
                // QuaraVik_Repair.dat left beside it.
                Assert.False(File.Exists(GlobalVariable.DatabasePath + "QuaraVik_Repair.dat"));
                // Balance returns current then cleared. Current is 50 - 20 = 30, and cleared stays
                // 50 because the status-0 transaction is not counted as cleared.
                Assert.Equal(new decimal[] { 30, 50 }, Books.Balance(acct));
                // All 41 default categories survive the rebuild.
                Assert.Equal(41, Convert.ToInt32(Books.Scalar("SELECT COUNT(*) FROM TxnCategory")));
            }
            finally
            {
                db.Dispose();
                File.Delete(file);
            }
        }

        /// <summary>
        /// Returns the account's transaction dates ordered by TxnDate as yyyy-MM-dd strings. When
        /// filter is given, it can set date bounds on the TxnMaster before the query runs.
        /// </summary>
        private static string[] Dates(int acct, Action<TxnMaster> filter)
        {
            List<string> dates = new List<string>();
            SqlCeDataReader dr = null;
            using (TxnMaster txn = new TxnMaster())
            {
                if (filter != null)
                    filter(txn);
                txn.GetAllRows(ref dr, string.Format("TxnAcctID = {0} ", acct), "TxnDate", false);
                while (dr.Read())
                    dates.Add(Convert.ToDateTime(dr["TxnDate"]).ToString("yyyy-MM-dd"));
                dr.Close();
            }
            return dates.ToArray();
        }
    }
}
