/*
 * Converts a DateTime to Unix-epoch ticks and gets its week number under the current culture's
 * calendar.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;

namespace LANNELIO
{
    public static class DateTimeExtensions
    {
        public static long ToUnixTicks(this DateTime dateTime)
        {
            // A local DateTime is converted to UTC first; other kinds are handled as if
            // they were UTC.
            DateTime utc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime;
            // The result is in 100-nanosecond ticks, not seconds; a date before 1970 gives a
            // negative value.
            return (utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks;
        }

        public static int GetWeekOfYear(this DateTime time)
        {
            try
            {
                DateTimeFormatInfo dateFormatInfo = DateTimeFormatInfo.CurrentInfo;
                Calendar calendar = dateFormatInfo.Calendar;
                // The week rule and first weekday follow the current culture, so the same date can
                // give different numbers in different cultures.
                return calendar.GetWeekOfYear(time, dateFormatInfo.CalendarWeekRule, dateFormatInfo.FirstDayOfWeek);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error while get week of year.", ELogType.Error);
                // Returns -1 after logging when the calendar call throws.
                return -1;
            }
        }
    }
}
