/*
 * Tests scheduled transfers in two layers. The theories call SchedTransfer.PrepareNextTransfer
 * directly on bare records and check the next date and the delete flag it hands back through its
 * ref parameters. The facts start from Books.NewDatabase and two zero-balance accounts, build
 * schedules through Add and drive an open SchedTransfer. They check account balances, pending
 * counts and raw row counts that Count reads over the manager's own connection.
 */
using System;
using System.Data.SqlServerCe;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class ScheduleTests
    {
        [Theory]
        [InlineData((int)ScheduleFrequency.Every_day, "2026-01-31", "2026-02-01")]
        [InlineData((int)ScheduleFrequency.Every_week, "2026-01-31", "2026-02-07")]
        [InlineData((int)ScheduleFrequency.Every_2_weeks, "2026-01-31", "2026-02-14")]
        [InlineData((int)ScheduleFrequency.Twice_a_month, "2026-01-01", "2026-01-16")]
        [InlineData((int)ScheduleFrequency.Twice_a_month, "2026-01-16", "2026-02-01")]
        [InlineData((int)ScheduleFrequency.Every_4_weeks, "2026-01-31", "2026-02-28")]
        [InlineData((int)ScheduleFrequency.Monthly, "2026-01-31", "2026-02-28")]
        [InlineData((int)ScheduleFrequency.End_of_month, "2026-01-31", "2026-02-28")]
        [InlineData((int)ScheduleFrequency.Every_2_months, "2026-01-15", "2026-03-15")]
        [InlineData((int)ScheduleFrequency.Quarterly, "2026-01-15", "2026-04-15")]
        [InlineData((int)ScheduleFrequency.Twice_a_year, "2026-01-15", "2026-07-15")]
        [InlineData((int)ScheduleFrequency.Yearly, "2024-02-29", "2025-02-28")]
        public void NextDateStepsByFrequency(int frequency, string date, string expected)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            record.SchFrequency = frequency;
            // The date is written with the short "d" pattern and read back with
            // Convert.ToDateTime. Both use the current culture, so the round trip matches whatever
            // the locale is.
            record.SchNextDate = DateTime.Parse(date).ToString("d");
            // Starting with delete set to true makes the later Assert.False prove that the method
            // clears the flag for a repeating schedule.
            bool delete = true;
            string next = "";

            // The cases expect month-based steps to clamp to the month's last day, as
            // DateTime.AddMonths does. For example, Monthly from 2026-01-31 gives 2026-02-28, and
            // Yearly from 2024-02-29 gives 2025-02-28.
            Assert.True(SchedTransfer.PrepareNextTransfer(record, ref delete, ref next));
            Assert.False(delete);
            Assert.Equal(DateTime.Parse(expected), Convert.ToDateTime(next));
        }

        /// <summary>
        /// These cases expect Once to always end and Monthly with 0 repeats to run on. With 2
        /// repeats left it continues, and only the last one, 1, ends it.
        /// </summary>
        [Theory]
        [InlineData((int)ScheduleFrequency.Once, 0, true)]
        [InlineData((int)ScheduleFrequency.Monthly, 0, false)]
        [InlineData((int)ScheduleFrequency.Monthly, 2, false)]
        [InlineData((int)ScheduleFrequency.Monthly, 1, true)]
        public void ScheduleEndsAfterItsLastRepeat(int frequency, int repeatsLeft, bool ends)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            record.SchFrequency = frequency;
            record.SchRepeatUntil = repeatsLeft;
            record.SchNextDate = DateTime.Today.ToString("d");
            // Here delete starts false, so a true result can only come from the method.
            bool delete = false;
            string next = "";

            SchedTransfer.PrepareNextTransfer(record, ref delete, ref next);
            Assert.Equal(ends, delete);
        }

        [Fact]
        public void ProcessSkipAndDeleteMoveRegistersAndBalances()
        {
            Books.NewDatabase();
            int checking = Books.Account("Checking", 0), savings = Books.Account("Savings", 0);
            using (SchedTransfer mgr = new SchedTransfer())
            {
                // A transfer of 100 from checking to savings, due today, two repeats.
                int schID = Add(mgr, checking, savings, 100, ScheduleFrequency.Monthly, 2, false, 0, null);
                Assert.Equal(1, mgr.GetPendingScheduleTransfersCount(0));

                // The schedule is owned by checking, yet it is processed through savings; both
                // balances still move by the full 100.
                Assert.True(mgr.Process(savings, schID));   // either side posts the whole transfer
                Assert.Equal(-100m, Books.Balance(checking)[0]);
                Assert.Equal(100m, Books.Balance(savings)[0]);
                Assert.Equal(2, Count(mgr, "TxnMaster"));
                SchedTransferRecord record = new SchedTransferRecord();
                Assert.True(mgr.GetRow(ref record, checking, schID));
                // After posting, the next date moves one month on and the repeat count drops from
                // 2 to 1. The schedule is no longer due, so the pending count falls to 0.
                Assert.Equal(DateTime.Today.AddMonths(1), Convert.ToDateTime(record.SchNextDate));
                Assert.Equal(1, record.SchRepeatUntil);
                Assert.Equal(0, mgr.GetPendingScheduleTransfersCount(0));

                // Skipping the last repeat ends the schedule without posting.
                Assert.True(mgr.Skip(checking, schID));
                Assert.Equal(0, Count(mgr, "SchedTransfer"));
                Assert.Equal(2, Count(mgr, "TxnMaster"));
                Assert.Equal(-100m, Books.Balance(checking)[0]);

                // Skip moves a repeating schedule a month on; Delete removes it and its splits.
                schID = Add(mgr, checking, -1, 40, ScheduleFrequency.Monthly, 0, false, 0, Books.Split(1, 40));
                Assert.True(mgr.Skip(checking, schID));
                Assert.True(mgr.GetRow(ref record, checking, schID));
                Assert.Equal(DateTime.Today.AddMonths(1), Convert.ToDateTime(record.SchNextDate));
                // An edit whose split repeats a category is refused whole: the schedule stays.
                Assert.Throws<Exception>(() => mgr.Update(ref record, Books.Split(1, 20, 1, 20)));
                Assert.Equal(1, Count(mgr, "SchedTransfer"));
                Assert.True(mgr.Delete(schID));
                // Summing both tables checks that Delete removed the schedule's split rows as well
                // as the schedule itself.
                Assert.Equal(0, Count(mgr, "SchedTransfer") + Count(mgr, "SchedSplit"));
                Assert.Equal(-100m, Books.Balance(checking)[0]);
            }
        }

        [Fact]
        public void PendingAutomaticAreProcessedAndOnceIsRemoved()
        {
            Books.NewDatabase();
            int checking = Books.Account("Checking", 0), savings = Books.Account("Savings", 0);
            using (SchedTransfer mgr = new SchedTransfer())
            {
                // The three schedules are a once-only automatic one due today (30), a manual
                // monthly one due today (20) and an automatic monthly one due in five days (10).
                Add(mgr, checking, 1, 30, ScheduleFrequency.Once, 0, true, 0, null);
                Add(mgr, checking, 1, 20, ScheduleFrequency.Monthly, 0, false, 0, null);
                Add(mgr, checking, 1, 10, ScheduleFrequency.Monthly, 0, true, 5, null);
                // Going by these expectations, argument 1 counts only due automatic schedules and
                // 0 counts every due one. The 10 is excluded from both because it is not yet due.
                Assert.Equal(1, mgr.GetPendingScheduleTransfersCount(1));
                Assert.Equal(2, mgr.GetPendingScheduleTransfersCount(0));

                // Only the automatic 30 posts. Being once-only, it is deleted instead of
                // rescheduled.
                Assert.True(mgr.ProcessPendingSchedules(1));
                Assert.Equal(-30m, Books.Balance(checking)[0]);
                Assert.Equal(2, Count(mgr, "SchedTransfer"));       // the once-only one is gone
                Assert.Equal(0, mgr.GetPendingScheduleTransfersCount(1));
                Assert.Equal(1, mgr.GetPendingScheduleTransfersCount(0));

                // The remaining due 20 posts, bringing checking to -50; the 10 stays pending for
                // later.
                Assert.True(mgr.ProcessPendingSchedules());
                Assert.Equal(-50m, Books.Balance(checking)[0]);
                Assert.Equal(0, mgr.GetPendingScheduleTransfersCount(0));
            }
        }

        /// <summary>
        /// Builds a debit schedule due today plus daysAhead and returns the id that Insert gives
        /// back; splits may be null.
        /// </summary>
        private static int Add(SchedTransfer mgr, int acctID, int txnCatID, decimal amount, ScheduleFrequency frequency,
            int repeats, bool automatic, int daysAhead, System.Collections.ArrayList splits)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            record.SchAcctID = acctID;
            record.SchTypeID = (int)GlobalVariable.TxnType.Debit;
            record.SchAmount = amount;
            record.TxnCatID = txnCatID;
            record.SchRefNbr = record.Notes = "";
            record.SchFrequency = (int)frequency;
            record.SchNextDate = DateTime.Today.AddDays(daysAhead).ToString("d");
            record.SchRepeatUntil = repeats;
            record.IsAutomatic = automatic;
            record.ModifiedDate = DateTime.Now.ToString();
            return mgr.Insert(ref record, splits);
        }

        private static int Count(SchedTransfer mgr, string table)
        {
            // The table name is concatenated into the SQL; it only ever receives the constant
            // names used above.
            SqlCeCommand cmd = new SqlCeCommand("SELECT COUNT(*) FROM " + table, mgr.Connection);
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
    }
}
