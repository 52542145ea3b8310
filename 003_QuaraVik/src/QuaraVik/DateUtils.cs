using System;

namespace QuaraVik
{
    /// <summary>
    /// First and last days of the report periods. A start is at midnight; an end is the last day of
    /// the period at midnight.
    /// </summary>
    static class DateUtils
    {
        public static DateTime GetStartOfCurrentMonth() { return GetStartOfPeriod(DateTime.Today, 1, 0); }
        public static DateTime GetEndOfCurrentMonth() { return GetStartOfPeriod(DateTime.Today, 1, 1).AddDays(-1); }
        public static DateTime GetStartOfLastMonth() { return GetStartOfPeriod(DateTime.Today, 1, -1); }
        public static DateTime GetEndOfLastMonth() { return GetStartOfPeriod(DateTime.Today, 1, 0).AddDays(-1); }

        public static DateTime GetStartOfCurrentQuarter() { return GetStartOfPeriod(DateTime.Today, 3, 0); }
        public static DateTime GetEndOfCurrentQuarter() { return GetStartOfPeriod(DateTime.Today, 3, 1).AddDays(-1); }
        public static DateTime GetStartOfLastQuarter() { return GetStartOfPeriod(DateTime.Today, 3, -1); }
        public static DateTime GetEndOfLastQuarter() { return GetStartOfPeriod(DateTime.Today, 3, 0).AddDays(-1); }

        public static DateTime GetStartOfCurrentSemiannual() { return GetStartOfPeriod(DateTime.Today, 6, 0); }
        public static DateTime GetEndOfCurrentSemiannual() { return GetStartOfPeriod(DateTime.Today, 6, 1).AddDays(-1); }
        public static DateTime GetStartOfLastSemiannual() { return GetStartOfPeriod(DateTime.Today, 6, -1); }
        public static DateTime GetEndOfLastSemiannual() { return GetStartOfPeriod(DateTime.Today, 6, 0).AddDays(-1); }

        public static DateTime GetStartOfYear(int year) { return new DateTime(year, 1, 1); }
        public static DateTime GetEndOfYear(int year) { return new DateTime(year, 12, 31); }

        /// <summary>
        /// Start of the period of the given length in months (1 = month, 3 = quarter, 6 = half
        /// year) that holds the date, moved by periodsToAdd periods.
        /// </summary>
        internal static DateTime GetStartOfPeriod(DateTime date, int months, int periodsToAdd)
        {
            return new DateTime(date.Year, ((date.Month - 1) / months) * months + 1, 1).AddMonths(months * periodsToAdd);
        }
    }
}
