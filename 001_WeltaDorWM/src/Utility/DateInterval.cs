/*
 * Lists seven units of time, from years down to seconds.
 */
namespace WeltaDor.WM.Utility
{
    public enum DateInterval
    {
        Year,
        Month,
        Weekday,
        Day,
        Hour,
        Minute,
        Second
    }
}
