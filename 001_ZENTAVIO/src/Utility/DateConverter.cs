/*
 * Provides date helpers: one reads a DateTime's fields as a Persian calendar date and returns the
 * matching Gregorian DateTime. The other checks its arguments and returns null when the client id,
 * invoice number or date is missing.
 */
using System;
using System.Globalization;
using System.Security.Policy;

namespace ZENTAVIO.Utility
{
    public class DateConverter
    {
        /// <summary>
        /// The input's Year, Month and Day are read as Persian values. For example, year 1402,
        /// month 1, day 1 gives 21 March 2023. Seconds and milliseconds are always set to zero.
        /// </summary>
        public static DateTime ConvertPersianToGregorian(DateTime dateInPersian)
        {
            PersianCalendar persianCalendar = new PersianCalendar();

            // Read the date parts as a Persian date and build the Gregorian DateTime
            DateTime gregorianDate = persianCalendar.ToDateTime(
                dateInPersian.Year,
                dateInPersian.Month,
                dateInPersian.Day,
                dateInPersian.Hour,
                dateInPersian.Minute,
                0,0);

            return gregorianDate;
        }
        /// <summary>
        /// Whitespace-only strings count as missing, as do null and empty ones.
        /// </summary>
        public static string calculateTaxid(string CLIENT_ID, string Inno, DateTime? dateInPersian)
        {
            if (string.IsNullOrWhiteSpace(CLIENT_ID))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(Inno))
            {
                return null;
            }
            if (dateInPersian == null)
            {
                return null;
            }
            string taxid = "n";
            

            return taxid;
        }

    }
}
