/*
 * JalaliDateTime stores a Persian (Jalali) date with an hour and a minute, and uses
 * PersianCalendar to convert it to and from DateTime. Constructors that take date parts check them
 * by asking PersianCalendar to build a DateTime, and they throw if that fails. AddDays goes
 * through the Gregorian date. AddMonths and AddYears instead change the fields of a copy and step
 * the day back when the result is not a real date. The display properties give Persian digits,
 * fa-IR day names and a fixed table of month names.
 */
using System;
using System.Globalization;


namespace JalaliDatePicker
{
    public class JalaliDateTime
    {
        /// <summary>
        /// These fields are only set in constructors, or on a new copy inside AddMonths and
        /// AddYears, so no public member changes an instance after it has been returned.
        /// </summary>
        private int _Year;
        private int _Month;
        private int _Day;
        private int _Hour;
        private int _Minute;

        #region Public Properties

        public int Year
        {
            get { return _Year; }
        }

        public string YearPersianNumber
        {
            // Only the year gets no leading zero; month, day, hour and minute are padded to two
            // digits.
            get { return Eng2PerNumbers(_Year.ToString()); }
        }

        public int Month
        {
            get { return _Month; }
        }

        public string MonthPersianNumber
        {
            get
            {
                // A value below 10 gets a Persian zero in front, so month 3 becomes two Persian
                // digits, zero and then three.
                if (_Month >= 10)
                    return Eng2PerNumbers(_Month.ToString());
                else
                    return "۰" + Eng2PerNumbers(_Month.ToString());
            }
        }

        public int Day
        {
            get { return _Day; }
        }

        public string DayPersianNumber
        {
            get
            {
                if (_Day >= 10)
                    return Eng2PerNumbers(_Day.ToString());
                else
                    return "۰" + Eng2PerNumbers(_Day.ToString());
            }
        }

        public int Hour
        {
            get { return _Hour; }
        }

        public string HourPersianNumber
        {
            get
            {
                if (_Hour >= 10)
                    return Eng2PerNumbers(_Hour.ToString());
                else
                    return "۰" + Eng2PerNumbers(_Hour.ToString());
            }
        }

        public int Minute
        {
            get { return _Minute; }
        }

        public string MinutePersianNumber
        {
            get
            {
                if (_Minute >= 10)
                    return Eng2PerNumbers(_Minute.ToString());
                else
                    return "۰" + Eng2PerNumbers(_Minute.ToString());
            }
        }

        public string DayName
        {
            get
            {
                // If PersianCalendar rejects the date, for example day 31 of month 7, ToDateTime
                // throws and the catch returns fixed text in place of a day name.
                try
                {
                    //Preparing FaCulture
                    System.Globalization.CultureInfo FaCulture = new System.Globalization.CultureInfo("fa-IR");

                    //Preparing PersianCalendar
                    System.Globalization.PersianCalendar PC = new System.Globalization.PersianCalendar();

                    //Preparing DateTime
                    DateTime Date = PC.ToDateTime(_Year, _Month, _Day, _Hour, _Minute, 0, 0);

                    //Return Persian Day Name
                    return FaCulture.DateTimeFormat.GetDayName(Date.DayOfWeek);
                }
                catch
                {
                    return "نامعتبر";
                }
            }
        }

        public string MonthName
        {
            get
            {
                switch (_Month)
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

                    // A month outside 1 to 12, such as 0 or 13, gives an empty string and does not
                    // throw.
                    default: return "";
                }
            }
        }

        public DateTime GregorianDate
        {
            get
            {
                PersianCalendar PC = new PersianCalendar();
                // Seconds and milliseconds are always zero here, so the result keeps only the
                // precision this class stores.
                return PC.ToDateTime(_Year, _Month, _Day, _Hour, _Minute, 0, 0);
            }
        }

        public static JalaliDateTime Now
        {
            get
            {
                return new JalaliDateTime(DateTime.Now);
            }
        }

        /// <summary>
        /// The first day PersianCalendar supports, 1/1/1, since DateTime.MinValue lies before it.
        /// </summary>
        public static JalaliDateTime MinValue
        {
            get
            {
                return new JalaliDateTime(new PersianCalendar().MinSupportedDateTime);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The seconds and any smaller part of gregorianDate are lost; only the hour and the minute
        /// are kept.
        /// </summary>
        public JalaliDateTime(DateTime gregorianDate)
        {
            //Preparing PersianCalender
            PersianCalendar PC = new PersianCalendar();

            //Initializing
            _Year = PC.GetYear(gregorianDate);
            _Month = PC.GetMonth(gregorianDate);
            _Day = PC.GetDayOfMonth(gregorianDate);
            _Hour = gregorianDate.Hour;
            _Minute = gregorianDate.Minute;
        }

        /// <summary>
        /// This copies the fields without running IsValid; AddMonths and AddYears use it to get a
        /// copy they can change.
        /// </summary>
        public JalaliDateTime(JalaliDateTime jalaliDate)
        {
            _Year = jalaliDate._Year;
            _Month = jalaliDate._Month;
            _Day = jalaliDate._Day;
            _Hour = jalaliDate._Hour;
            _Minute = jalaliDate._Minute;
        }

        /// <summary>
        /// The hour and minute come from the local clock, so two instances made from the same date
        /// parts at different times have different times.
        /// </summary>
        public JalaliDateTime(int jalaliYear, int jalaliMonth, int jalaliDay)
        {
            //Initializing
            _Year = jalaliYear;
            _Month = jalaliMonth;
            _Day = jalaliDay;
            _Hour = DateTime.Now.Hour;
            _Minute = DateTime.Now.Minute;

            // The check runs only after all the fields are set, because IsValid reads them.
            if (!this.IsValid())
                throw new Exception("تاریخ معتبر نیست");
        }

        public JalaliDateTime(int jalaliYear, int jalaliMonth, int jalaliDay, int hour, int minute)
        {
            //Initializing
            _Year = jalaliYear;
            _Month = jalaliMonth;
            _Day = jalaliDay;
            _Hour = hour;
            _Minute = minute;

            if (!this.IsValid())
                throw new Exception("تاریخ معتبر نیست");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A date is valid if PersianCalendar.ToDateTime and the fa-IR day name lookup both finish
        /// without an exception; any exception, including one from an hour or minute out of range,
        /// gives false.
        /// </summary>
        private bool IsValid()
        {
            try
            {
                //Preparing FaCulture
                System.Globalization.CultureInfo FaCulture = new System.Globalization.CultureInfo("fa-IR");

                //Preparing PersianCalendar
                System.Globalization.PersianCalendar PC = new System.Globalization.PersianCalendar();

                //Preparing DateTime
                DateTime Date = PC.ToDateTime(_Year, _Month, _Day, _Hour, _Minute, 0, 0);

                //Getting Persian Day Name
                FaCulture.DateTimeFormat.GetDayName(Date.DayOfWeek);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each ASCII digit is replaced, one character at a time, with the Persian digit of the
        /// same value; any other character stays as it is.
        /// </summary>
        private static string Eng2PerNumbers(string input)
        {
            return input.Replace('0', '۰').Replace('1', '۱').Replace('2', '۲')
            .Replace('3', '۳').Replace('4', '۴').Replace('5', '۵')
            .Replace('6', '۶').Replace('7', '۷').Replace('8', '۸')
            .Replace('9', '۹');
        }

        /// <summary>
        /// This tries day - 1 through the validating constructor and, if that throws, returns day -
        /// 2 without checking it. Example: day 31 in a month 12 that has 29 days fails at 30, so 29
        /// comes back.
        /// </summary>
        private static int GetClosestValidDay(int year, int month, int day)
        {
            int Day = -1;

            //Day
            try
            {
                new JalaliDateTime(year, month, day - 1);
                Day = day - 1;
            }
            catch
            {
                Day = day - 2;
            }

            return Day;
        }

        #endregion

        #region Public Methods

        public JalaliDateTime AddDays(double value)
        {
            // The value is added to the Gregorian date and then converted back, so a fractional
            // value also moves the time: AddDays(1.5) from 10:00 ends at 22:00 on the next day.
            return new JalaliDateTime(this.GregorianDate.AddDays(value));
        }

        public JalaliDateTime AddMonths(int value)
        {
            JalaliDateTime jd=new JalaliDateTime(this);
            // Example: month 11 plus 3 gives 14, so 1 year and month 2. Month 12 plus 0 gives 12 %
            // 12 = 0, which the next step turns into month 12 of the same year; month 1 minus 2
            // gives -1, which it turns into month 11 of the year before.
            int iYvalue = (jd._Month + value) / 12;
            int iMvalue = (jd._Month + value) % 12;
            if (iMvalue <= 0)
            {
                iYvalue = iYvalue - 1;
                iMvalue += 12;
            }
            jd._Year += iYvalue;
            jd._Month = iMvalue;
            // Jalali months have 31, 30 or 29 days, so at most two steps back are needed. Day 31
            // moved into a 29-day month 12 goes from 31 to 30 to 29.
            if (!jd.IsValid()) jd._Day--;
            if (!jd.IsValid()) jd._Day--;

            return jd;
        }

        public JalaliDateTime AddYears(int value)
        {
            JalaliDateTime jd = new JalaliDateTime(this);

            jd._Year += value;

            // Only the last day of month 12 depends on whether the year is a leap year, so one
            // step back is enough: day 30 of month 12 becomes day 29.
            if (!jd.IsValid()) jd._Day--;
           
            return jd;
        }

        public override string ToString()
        {
            // The result is the day name, the two-digit day, the month name and the year, with
            // spaces between them and all digits in Persian.
            return string.Format("{0} {1} {2} {3}", DayName, DayPersianNumber, MonthName, YearPersianNumber);
        }

        #endregion
    }
}
