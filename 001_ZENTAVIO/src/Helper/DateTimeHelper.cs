/*
 * Converts between the Persian (Shamsi) calendar and Unix time in milliseconds, and reports the
 * current Persian year and season. Text timestamps use the pattern year/MM/dd HH:mm:ss:
 * NowDateTimeShamsi writes it and ConvertShamsiDateTimeToUnix reads it back. Every DateTime built
 * here has unspecified kind, so wrapping it in DateTimeOffset applies the machine's local offset.
 * The Unix values therefore describe local Persian wall-clock times. Seasons are numbered 1 to 4,
 * three months each.
 */
using System;
using System.Globalization;

namespace ZENTAVIO.Helper
{
    public static class DateTimeHelper
    {
        public static string NowDateTimeShamsi()
        {
            PersianCalendar persianCalendar = new PersianCalendar();
            DateTime currentDateTime = DateTime.Now;

            int year = persianCalendar.GetYear(currentDateTime);
            int month = persianCalendar.GetMonth(currentDateTime);
            int day = persianCalendar.GetDayOfMonth(currentDateTime);
            int hour = persianCalendar.GetHour(currentDateTime);
            int minute = persianCalendar.GetMinute(currentDateTime);
            int second = persianCalendar.GetSecond(currentDateTime);

            // Every field except the year is zero-padded to two digits. This gives the fixed
            // layout that ConvertShamsiDateTimeToUnix splits on space, slash and colon.
            string PersianDateTimeShamsi = $"{year}/{month.ToString("00")}/{day.ToString("00")} {hour.ToString("00")}:{minute.ToString("00")}:{second.ToString("00")}";

            return PersianDateTimeShamsi;
        }

        public static long ConvertShamsiDateTimeToUnix(string shamsiDateTime)
        {
            PersianCalendar persianCalendar = new PersianCalendar();
            // Input needs a date and a time separated by a single space. A missing part throws
            // IndexOutOfRangeException, and a non-numeric field throws FormatException from
            // int.Parse.
            string[] parts = shamsiDateTime.Split(' ');
            string[] dateParts = parts[0].Split('/');
            string[] timeParts = parts[1].Split(':');

            int year = int.Parse(dateParts[0]);
            int month = int.Parse(dateParts[1]);
            int day = int.Parse(dateParts[2]);
            int hour = int.Parse(timeParts[0]);
            int minute = int.Parse(timeParts[1]);
            int second = int.Parse(timeParts[2]);

            // ToDateTime validates the fields and throws ArgumentOutOfRangeException for a value
            // such as month 13.
            DateTime dateTime = persianCalendar.ToDateTime(year, month, day, hour, minute, second, 0);

            return ConvertToUnixTimestamp(dateTime);
        }

        private static long ConvertToUnixTimestamp(DateTime dateTime)
        {
            DateTimeOffset dateTimeOffset = new DateTimeOffset(dateTime);
            return dateTimeOffset.ToUnixTimeMilliseconds();
        }
        public static (long startTime, long endTime) GetSeasonRange(int shamsiYear, int season)
        {
            // Season 3 gives start month 7 and end month 9. A season outside 1 to 4 yields a month
            // the calendar rejects with ArgumentOutOfRangeException.
            int startMonth = (season - 1) * 3 + 1;
            int endMonth = startMonth + 2;

            PersianCalendar persianCalendar = new PersianCalendar();
            // The length of the last month comes from the calendar, so month 12 gets 29 or 30 days
            // depending on whether the year is a leap year.
            int daysInEndMonth = persianCalendar.GetDaysInMonth(shamsiYear, endMonth);

            DateTime startDateTime = new DateTime(shamsiYear, startMonth, 1, 0, 0, 0, persianCalendar);
            // The end time is 23:59:59, so the returned end millisecond marks the start of the
            // final second; the last 999 ms of that day fall outside it.
            DateTime endDateTime = new DateTime(shamsiYear, endMonth, daysInEndMonth, 23, 59, 59, persianCalendar);

            long startUnix = new DateTimeOffset(startDateTime).ToUnixTimeMilliseconds();
            long endUnix = new DateTimeOffset(endDateTime).ToUnixTimeMilliseconds();

            return (startUnix, endUnix);
        }

        public static (long startTime, long endTime) GetYearRange(int shamsiYear)
        {
            PersianCalendar persianCalendar = new PersianCalendar();

            int daysInEndMonth = persianCalendar.GetDaysInMonth(shamsiYear, 12);

            DateTime startDateTime = new DateTime(shamsiYear, 1, 1, 0, 0, 0, persianCalendar);
            DateTime endDateTime = new DateTime(shamsiYear, 12, daysInEndMonth, 23, 59, 59, persianCalendar);

            long startUnix = new DateTimeOffset(startDateTime).ToUnixTimeMilliseconds();
            long endUnix = new DateTimeOffset(endDateTime).ToUnixTimeMilliseconds();

            return (startUnix, endUnix);
        }


        public static int CurrentShamsiYear()
        {
            PersianCalendar persianCalendar = new PersianCalendar();
            DateTime currentDate = DateTime.Now;

            int currentYear = persianCalendar.GetYear(currentDate);

            return currentYear;
        }

        public static int CurrentSeason()
        {
            PersianCalendar persianCalendar = new PersianCalendar();
            DateTime currentDate = DateTime.Now;

              int currentMonth = persianCalendar.GetMonth(currentDate);
             // Integer division maps months 1-3 to season 1, months 4-6 to season 2, and so on;
             // month 8 gives 7 / 3 + 1 = 3.
             int currentSeason = (currentMonth - 1) / 3 + 1;

            return currentSeason;
        }
    }
}
