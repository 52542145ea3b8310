/*
 * Checks the three ReportDriver reports (by account, payee and category, each as summary or
 * detail) against a small seeded ledger. Each test calls Seed to start a new database and keep the
 * account and payee IDs in fields. It then runs reports through Run, which applies optional
 * filters to a driver and turns every reader row into a space-separated string, so a whole report
 * compares as one array. The expected strings show three things. Transfers count on both accounts.
 * A split counts once per account but once per line by payee and category. TxnAmount is credit
 * minus debit.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// These are set by Seed and used as filter values, so they hold valid IDs only after Seed
        /// has run in the same test.
        /// </summary>
        private int _Checking, _Savings, _Grocer;

        /// <summary>
        /// January: pay 1000, groceries 100. February: dining 40, transfer 300 to savings, a 90 split
        /// (groceries 60, dining 30), pay 50 into savings.
        /// </summary>
        private void Seed()
        {
            // Each call starts from a new database, so the totals asserted below depend only on
            // these rows.
            Books.NewDatabase();
            _Checking = Books.Account("Checking", 0);
            _Savings = Books.Account("Savings", 0);
            Books.Txn(_Checking, "2026-01-10", 1000, "Employer", 39);
            Books.Txn(_Checking, "2026-01-15", -100, "Grocer", 24);
            Books.Txn(_Checking, "2026-02-05", -40, "Cafe", 23);
            // Passing the Savings account ID as the category makes this a transfer. The reports
            // expect it again as a 300 credit on Savings, with no payee row and no category row.
            Books.Txn(_Checking, "2026-02-10", -300, "", _Savings);
            // Category -1 with a split. The account report counts this once as 90, while the payee
            // and category reports see its 60 and 30 lines separately.
            Books.Txn(_Checking, "2026-02-12", -90, "Grocer", -1, 0, Books.Split(24, 60, 23, 30));
            Books.Txn(_Savings, "2026-02-20", 50, "Employer", 39);
            _Grocer = Books.Payee("Grocer");
        }

        [Fact]
        public void SummariesTotalPerAccountPayeeAndCategory()
        {
            Seed();
            // For Checking, debits are 100+40+300+90 = 530 and the credit is 1000, so the net is
            // 1000-530 = 470 over 5 rows. Savings gets the 300 transfer plus the 50 deposit.
            Assert.Equal(new[] { "Checking 5 530 1000 470", "Savings 2 0 350 350" }, Run(0, null));
            // Grocer's count of 3 is the January row plus both split lines.
            Assert.Equal(new[] { "Cafe 1 40 0 -40", "Employer 2 0 1050 1050", "Grocer 3 190 0 -190" }, Run(2, null));
            Assert.Equal(new[] { "Food->Dining 2 70 0 -70", "Food->Grocery 2 160 0 -160", "Wages->Salary 2 0 1050 1050" }, Run(4, null));
        }

        [Fact]
        public void DateRangeAndChosenItemsNarrowReports()
        {
            Seed();
            // February alone drops the 1000 pay and the 100 groceries, so Checking falls to 3
            // rows: 40+300+90 = 430.
            Action<ReportDriver> february = r => { r.FromDate = new DateTime(2026, 2, 1); r.ToDate = new DateTime(2026, 2, 28); };
            Assert.Equal(new[] { "Checking 3 430 0 -430", "Savings 2 0 350 350" }, Run(0, february));
            Assert.Equal(new[] { "Food->Dining 2 70 0 -70", "Food->Grocery 1 60 0 -60", "Wages->Salary 1 0 50 50" }, Run(4, february));
            Assert.Equal(new[] { "Savings 2 0 350 350" }, Run(0, r => r.Account = new List<int> { _Savings }));
            Assert.Equal(new[] { "Grocer 3 190 0 -190" }, Run(2, r => r.Payee = new List<int> { _Grocer }));
            Assert.Equal(new[] { "Food->Dining 2 70 0 -70" }, Run(4, r => r.Category = new List<int> { 23 }));
            // The category filter works per split line, so only the 30 dining line of the Grocer
            // split remains.
            Assert.Equal(new[] { "Cafe 1 40 0 -40", "Grocer 1 30 0 -30" }, Run(2, r => r.Category = new List<int> { 23 }));
            // A threshold of 50 removes only the 40 cafe row, leaving a 490 debit over 4 rows. The
            // 50 deposit to Savings stays, so the bound is inclusive, and the -100, -300 and -90
            // debits pass it by size.
            Assert.Equal(new[] { "Checking 4 490 1000 510", "Savings 2 0 350 350" }, Run(0, r => r.MinAmount = 50));

            // Detail rows: one per transaction (per split line in the payee and category reports).
            Assert.Equal(new[] { "Savings 0 300 300", "Savings 0 50 50" }, Run(1, r => r.Account = new List<int> { _Savings }));
            string[] grocer = Run(3, r => r.Payee = new List<int> { _Grocer });
            // Only positions 1 and 2 are sorted, so the January 100 row must already come first.
            Array.Sort(grocer, 1, 2);   // the two lines of one split come in either order
            Assert.Equal(new[] { "Grocer 100 0 -100", "Grocer 30 0 -30", "Grocer 60 0 -60" }, grocer);
            // Adding the two delegates makes a multicast that Run invokes once, setting the date
            // range and then the category.
            Assert.Equal(new[] { "Food->Dining 40 0 -40", "Food->Dining 30 0 -30" }, Run(5, february + (Action<ReportDriver>)(r => r.Category = new List<int> { 23 })));
        }

        /// <summary>
        /// Runs report 0–5 as frmReports does and reads each row with the form's own casts: name,
        /// count (summaries), debit, credit, amount.
        /// </summary>
        private static string[] Run(int report, Action<ReportDriver> filter)
        {
            List<string> rows = new List<string>();
            // Starts null and is filled by the driver through ref. It is read and closed inside
            // the using block, while the driver is still open.
            SqlCeDataReader dr = null;
            using (ReportDriver driver = new ReportDriver())
            {
                if (filter != null)
                    filter(driver);
                // Reports come in pairs: even numbers are summaries and odd numbers are details,
                // while report/2 picks account, payee or category. For example, 5 is a category
                // detail report.
                bool summary = report % 2 == 0;
                if (report < 2)
                    driver.GetTxnByAccount(ref dr, summary);
                else if (report < 4)
                    driver.GetTxnByPayee(ref dr, summary);
                else
                    driver.GetTxnByCategory(ref dr, summary);
                string nameColumn = report < 2 ? "AcctName" : report < 4 ? "PayeeName" : "TxnCatName";
                // Summary rows carry TxnCount followed by a space, and detail rows omit it. The
                // 0.## format prints 1000.00 as 1000 and 12.50 as 12.5.
                while (dr.Read())
                    rows.Add(string.Format("{0} {1}{2:0.##} {3:0.##} {4:0.##}", (string)dr[nameColumn],
                        summary ? ((int)dr["TxnCount"]).ToString() + " " : "",
                        (decimal)dr["DrAmount"], (decimal)dr["CrAmount"], (decimal)dr["TxnAmount"]));
                dr.Close();
            }
            return rows.ToArray();
        }
    }
}
