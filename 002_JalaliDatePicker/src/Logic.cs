using System;
using System.Windows.Input;
using System.Globalization;

namespace JalaliDatePicker
{
    internal static class Logic
    {
        /// <summary>
        /// Shared by all callers; when false, digits stay Latin and year, month and day are treated
        /// as Gregorian throughout.
        /// </summary>
        public static bool IsJalaliCalendar = true;
        /// <summary>
        /// Enum for day names
        /// </summary>
        public enum DayName
        {
            /// <summary>
            /// Numbered from Saturday, the first day of the Persian week, so the value is the
            /// column offset in a week that starts on Saturday.
            /// </summary>
            Saturday = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 3,
            Wednesday = 4,
            Thursday = 5,
            Friday = 6
        };

        /// <summary>
        /// Converts english number to persian number
        /// </summary>
        /// <param name="input">Input</param>
        /// <returns>Parameter converted to persian number</returns>
        public static string Eng2PerNumbers(string input)
        {
            // With Latin digits the input comes back unchanged.
            if (IsJalaliCalendar)
            {
                return input.Replace('0', '۰').Replace('1', '۱').Replace('2', '۲')
                    .Replace('3', '۳').Replace('4', '۴').Replace('5', '۵')
                    .Replace('6', '۶').Replace('7', '۷').Replace('8', '۸')
                    .Replace('9', '۹');
            }
            return input;
        }

        /// <summary>
        /// Converts persian number to english number
        /// </summary>
        /// <param name="input">Input</param>
        /// <returns>Parameter converted to english number</returns>
        public static string Per2EngNumbers(string input)
        {
            // Persian digits are mapped back to Latin so Convert.ToInt32 can parse them; other
            // characters pass through.
            if (IsJalaliCalendar)
            {
                return input.Replace('۰', '0').Replace('۱', '1').Replace('۲', '2')
                    .Replace('۳', '3').Replace('۴', '4').Replace('۵', '5')
                    .Replace('۶', '6').Replace('۷', '7').Replace('۸', '8')
                    .Replace('۹', '9');
            }
            return input;
        }

        /// <summary>
        /// Gets numbers of keyboard(Not Special Keys)
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Number of key</returns>
        public static string GetNumberOfKey(Key key)
        {
            // Top-row and numeric-keypad digits map to the same character; any other key gives an
            // empty string.
            if (key == Key.D0 || key == Key.NumPad0)
                return "0";
            else if (key == Key.D1 || key == Key.NumPad1)
                return "1";
            else if (key == Key.D2 || key == Key.NumPad2)
                return "2";
            else if (key == Key.D3 || key == Key.NumPad3)
                return "3";
            else if (key == Key.D4 || key == Key.NumPad4)
                return "4";
            else if (key == Key.D5 || key == Key.NumPad5)
                return "5";
            else if (key == Key.D6 || key == Key.NumPad6)
                return "6";
            else if (key == Key.D7 || key == Key.NumPad7)
                return "7";
            else if (key == Key.D8 || key == Key.NumPad8)
                return "8";
            else if (key == Key.D9 || key == Key.NumPad9)
                return "9";
            else
                return "";
        }

        /// <summary>
        /// Returns Jalali Year Of Gregorian Date
        /// </summary>
        /// <param name="date">Gregorian Date</param>
        /// <returns>Jalali Year</returns>
        public static string GetJalaliYear(DateTime date)
        {
            PersianCalendar PC = new PersianCalendar();
            string year = PC.GetYear(date).ToString();

            return Logic.Eng2PerNumbers(year);
        }

        /// <summary>
        /// Returns Jalali Month Of Gregorian Date
        /// </summary>
        /// <param name="date">Gregorian Date</param>
        /// <returns>Jalali Month</returns>
        public static string GetJalaliMonth(DateTime date)
        {
            PersianCalendar PC = new PersianCalendar();
            string month = PC.GetMonth(date).ToString();

            // Pads to two digits before the digit conversion, so "7" becomes "07".
            if (month.Length == 1)
                month = "0" + month;

            return Logic.Eng2PerNumbers(month);
        }

        /// <summary>
        /// Returns Jalali Day Of Gregorian Date
        /// </summary>
        /// <param name="date">Gregorian Date</param>
        /// <returns>Jalali Day</returns>
        public static string GetJalaliDay(DateTime date)
        {
            PersianCalendar PC = new PersianCalendar();
            string day = PC.GetDayOfMonth(date).ToString();

            if (day.Length == 1)
                day = "0" + day;

            return Logic.Eng2PerNumbers(day);
        }

        /// <summary>
        /// Returns persian day name of jalali date
        /// </summary>
        /// <param name="jalaliYear">Jalali Year</param>
        /// <param name="jalaliMonth">Jalali Month</param>
        /// <param name="jalaliDay">Jalali Day</param>
        /// <returns>Persian Day Name</returns>
        public static string GetJalaliDayName(int jalaliYear, int jalaliMonth, int jalaliDay)
        {
            // ToDateTime throws for an invalid date, and the catch turns that into the fixed
            // invalid-date text.
            try
            {
                //Preparing FaCulture
                System.Globalization.CultureInfo FaCulture = new System.Globalization.CultureInfo("fa-IR");

                //Preparing PersianCalendar
                System.Globalization.PersianCalendar PC = new System.Globalization.PersianCalendar();

                //Preparing DateTime
                DateTime Date = PC.ToDateTime(
                    jalaliYear, jalaliMonth, jalaliDay, 0, 0, 0, 0);

                //Return Persian Day Name
                return FaCulture.DateTimeFormat.GetDayName(Date.DayOfWeek);
            }
            catch
            {
                return "نامعتبر";
            }
        }
        
        /// <summary>
        /// Checks the Jalali date if is valid
        /// </summary>
        /// <param name="jalaliYear">Jalali Year</param>
        /// <param name="jalaliMonth">Jalali Month</param>
        /// <param name="jalaliDay">Jalali Day</param>
        /// <returns>If is valid return true else return false</returns>
        public static bool IsValidJalaliDate(int jalaliYear, int jalaliMonth, int jalaliDay)
        {
            // Validity is tested by comparing with the exact text GetJalaliDayName returns on
            // failure, so the two strings must stay identical.
            if (GetJalaliDayName(jalaliYear, jalaliMonth, jalaliDay) != "نامعتبر")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks it the inputs are valid or not
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <returns>If is valid return true else return false</returns>
        public static bool IsValidInput(string year, string month, string day)
        {
            // Parse failures and invalid dates both end in the catch and return false.
            try
            {
                int Year = Convert.ToInt32(Logic.Per2EngNumbers(year));
                int Month = Convert.ToInt32(Logic.Per2EngNumbers(month));
                int Day = Convert.ToInt32(Logic.Per2EngNumbers(day));
                // The object is built only so that its validating constructor runs; the instance
                // is discarded.
                if (IsJalaliCalendar)
                    new JalaliDateTime(Year, Month, Day);
                else
                    new DateTime(Year, Month, Day);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Return the first day of month
        /// </summary>
        /// <param name="jalaliYear">Jalali Year</param>
        /// <param name="jalaliMonth">Jalali Month</param>
        /// <returns>First day of month</returns>
        public static DayName FirstDayNameOfMonth(int jalaliYear, int jalaliMonth)
        {
            DateTime dtFirstDayOfMonth;
            if (IsJalaliCalendar)
            {
                PersianCalendar pc = new PersianCalendar();
                // The parameters are read as Gregorian year and month when IsJalaliCalendar is
                // false.
                dtFirstDayOfMonth = pc.ToDateTime(jalaliYear, jalaliMonth, 1, 0, 0, 0, 0);
            }
            else
            {
                dtFirstDayOfMonth = new DateTime(jalaliYear, jalaliMonth, 1);
            }
            // The switch moves the .NET DayOfWeek numbering, which starts on Sunday, to this enum,
            // which starts on Saturday.
            switch (dtFirstDayOfMonth.DayOfWeek)
            {
                case DayOfWeek.Saturday: return DayName.Saturday;
                case DayOfWeek.Sunday: return DayName.Sunday;
                case DayOfWeek.Monday: return DayName.Monday;
                case DayOfWeek.Tuesday: return DayName.Tuesday;
                case DayOfWeek.Wednesday: return DayName.Wednesday;
                case DayOfWeek.Thursday: return DayName.Thursday;
                case DayOfWeek.Friday: return DayName.Friday;

                default: return DayName.Saturday;
            }
        }

        /// <summary>
        /// Returns last day of month
        /// </summary>
        /// <param name="jalaliYear">Jalali Year</param>
        /// <param name="jalaliMonth">Jalali Month</param>
        /// <returns>Last day of month</returns>
        public static int LastDayOfMonth(int jalaliYear, int jalaliMonth)
        {
            if (IsJalaliCalendar)
            {
                // Months 1 to 6 always have 31 days. Months 7 to 11 have 30, and month 12 has 30
                // only when day 30 converts, otherwise 29.
                if (jalaliMonth <= 6)
                    return 31;
                else if (IsValidJalaliDate(jalaliYear, jalaliMonth, 30))
                    return 30;
                else
                    return 29;
            }
            else
            {
                return DateTime.DaysInMonth(jalaliYear, jalaliMonth);
            }
        }

        /// <summary>
        /// Gets persian month name
        /// </summary>
        /// <param name="month">Month</param>
        /// <returns>Persian month name</returns>
        public static string GetJalaliMonthName(int month)
        {
            switch (month)
            {
                case 1: return "فروردین";
                case 2: return "اردیبهشت";
                case 3: return "خرداد";
                case 4: return "تیر";
                case 5: return "مرداد";
                case 6: return "شهریور";
                case 7: return "مهر";
                case 8: return "آبان";
                case 9: return "آذر";
                case 10: return "دی";
                case 11: return "بهمن";
                case 12: return "اسفند";

                default: return "";
            }
        }

        /// <summary>
        /// Converts an input date to valid nearest date
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <param name="day">Day</param>
        /// <returns>A valid date</returns>
        public static string GetClosestValidDay(string year, string month, string day)
        {
            string Day = string.Empty;
            // Parsing is outside any try, so text that is not a number throws to the caller.
            int iYear = Convert.ToInt32(Logic.Per2EngNumbers(year));
            int iMonth = Convert.ToInt32(Logic.Per2EngNumbers(month));
            int iDay = Convert.ToInt32(Logic.Per2EngNumbers(day));

            //Day
            if (IsJalaliCalendar)
            {
                try
                {
                    // Keeps the day if valid; otherwise tries one day back, then takes two days
                    // back without checking. Example: Esfand 31 in a non-leap year gives 30 and
                    // then 29.
                    new JalaliDateTime(iYear, iMonth, iDay);
                    Day = iDay.ToString();
                }
                catch
                {
                    try
                    {
                        new JalaliDateTime(iYear, iMonth, iDay - 1);
                        Day = (iDay - 1).ToString();
                    }
                    catch
                    {
                        Day = (iDay - 2).ToString();
                    }
                }
            }
            else
            {
                try
                {
                    new DateTime(iYear, iMonth, iDay);
                    Day = iDay.ToString();
                }
                catch
                {
                    try
                    {
                        // In Gregorian mode February can be three days short, so after one step
                        // back the month's last day is taken: February 31 in a non-leap year
                        // gives 28.
                        new DateTime(iYear, iMonth, iDay - 1);
                        Day = (iDay - 1).ToString();
                    }
                    catch
                    {
                        Day = DateTime.DaysInMonth(iYear, iMonth).ToString();
                    }
                }
            }

            // The result is not padded, so day 5 comes back as a single digit.
            return Logic.Eng2PerNumbers(Day);
        }
    }
}
