/*
 * Checks DateUtils period arithmetic. GetStartOfPeriod moves a date down to the start of its
 * period of the given number of months, counted from January, then shifts it by whole periods. The
 * current-period helpers are checked against today.
 */
using System;
using QuaraVik;
using Xunit;

namespace QuaraVik.Tests
{
    public class DateUtilsTests
    {
        [Theory]
        [InlineData("2026-01-15", 1, -1, "2025-12-01")]
        [InlineData("2026-03-31", 3, 0, "2026-01-01")]
        [InlineData("2026-04-01", 3, -1, "2026-01-01")]
        [InlineData("2026-12-31", 3, 1, "2027-01-01")]
        [InlineData("2026-06-30", 6, 0, "2026-01-01")]
        [InlineData("2026-02-10", 6, -1, "2025-07-01")]
        public void PeriodStartsAtItsEdges(string date, int months, int periodsToAdd, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), DateUtils.GetStartOfPeriod(DateTime.Parse(date), months, periodsToAdd));
        }

        [Fact]
        public void CurrentPeriodsHoldToday()
        {
            DateTime today = DateTime.Today;
            Assert.InRange(today, DateUtils.GetStartOfCurrentQuarter(), DateUtils.GetEndOfCurrentQuarter());
            // The end of the last month must be the day before the start of the current one.
            Assert.Equal(DateUtils.GetStartOfCurrentMonth().AddDays(-1), DateUtils.GetEndOfLastMonth());
            Assert.Equal(DateUtils.GetStartOfCurrentSemiannual().AddDays(-1), DateUtils.GetEndOfLastSemiannual());
            Assert.Equal(new DateTime(today.Year, 12, 31), DateUtils.GetEndOfYear(today.Year));
        }
    }
}
