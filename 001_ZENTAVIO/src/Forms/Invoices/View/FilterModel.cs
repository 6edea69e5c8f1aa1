/*
 * Holds the filter values for the invoice list and raises PropertyChanged from every setter, so
 * bound controls and listeners see each change. Two text date fields, Indatim_1Min and
 * Indatim_1Max, take a Persian calendar date. On each change they convert it to Unix milliseconds
 * and write the result into IndatimMin or IndatimMax. Writing a text date therefore also updates
 * its numeric partner and raises a second notification. IsAnyPropertySet tells whether any filter
 * field holds a value.
 */
#pragma warning disable
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace ZENTAVIO.Forms.Invoices.View
{
    public class FilterModel : INotifyPropertyChanged
    {
        #region Properties
        private string? _sendStatus = null;
        public string? SendStatus
        {
            get => _sendStatus;
            set
            {
                _sendStatus = value;
                OnPropertyChanged(nameof(SendStatus));
            }
        }

        private string? _sendResult = null;
        public string? SendResult
        {
            get => _sendResult;
            set
            {
                _sendResult = value;
                OnPropertyChanged(nameof(SendResult));
            }
        }
        private Int64? _innoDecimal = null;
        public Int64? InnoDecimal
        {
            get => _innoDecimal;
            set
            {
                _innoDecimal = value;
                OnPropertyChanged(nameof(InnoDecimal));
            }
        }
        private string? _tins = null;
        public string? Tins
        {
            get => _tins;
            set
            {
                _tins = value;
                OnPropertyChanged(nameof(Tins));
            }
        }
        private Int64? _indatimMin = null;
        public Int64? IndatimMin
        {
            get => _indatimMin;
            set
            {
                _indatimMin = value;
                OnPropertyChanged(nameof(IndatimMin));
            }
        }
        private Int64? _indatimMax = null;
        public Int64? IndatimMax
        {
            get => _indatimMax;
            set
            {
                _indatimMax = value;
                OnPropertyChanged(nameof(IndatimMax));
            }
        }
        public string? indatim_1Min = null;
        public string? Indatim_1Min
        {
            get => indatim_1Min;
            set
            {
                // Only a changed value reaches the body, so writing the same text again neither
                // notifies nor converts. Text that cannot be parsed sets IndatimMin to null while
                // the text itself stays set.
                if (indatim_1Min != value)
                {
                    indatim_1Min = value;
                    OnPropertyChanged(nameof(Indatim_1Min));
                    IndatimMin = ConvertIndatimToUnixTimeMilliseconds(Indatim_1Min);
                }
            }
        }
        public string? indatim_1Max = null;
        public string? Indatim_1Max
        {
            get => indatim_1Max;
            set
            {
                // This mirrors the Min setter: a real change stores the text, notifies, and then
                // overwrites IndatimMax with the converted value, which may be null.
                if (indatim_1Max != value)
                {
                    indatim_1Max = value;
                    OnPropertyChanged(nameof(Indatim_1Max));
                    IndatimMax = ConvertIndatimToUnixTimeMilliseconds(Indatim_1Max);
                }
            }
        }



        #endregion

        #region Methodes

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns true as soon as any field is non-null or non-empty. The text date fields are
        /// checked on their own, so unparseable date text still counts as a set filter even though
        /// its numeric value is null.
        /// </summary>
        public bool IsAnyPropertySet()
        {
            return !(string.IsNullOrEmpty(SendStatus)
             && string.IsNullOrEmpty(SendResult)
             && InnoDecimal == null && string.IsNullOrEmpty(Tins)
             && IndatimMin == null
             && IndatimMax == null && string.IsNullOrEmpty(Indatim_1Min)
             && string.IsNullOrEmpty(Indatim_1Max)
            );
        }

        /// <summary>
        /// Returns null for null or empty input, or for any parse or range failure, because the
        /// catch swallows every exception.
        /// </summary>
        private Int64? ConvertIndatimToUnixTimeMilliseconds(string Indatim_1)
        {
            string Indatim_2 = "00:01";
            if (string.IsNullOrEmpty(Indatim_1) || string.IsNullOrEmpty(Indatim_2))
            {
                return null;
            }
            try
            {
                // The date is read by fixed character positions, and the separators are never
                // checked. For "1402/05/10" this gives year 1402, month 05 and day 10. Input
                // shorter than ten characters throws and ends up as null.
                string year = Indatim_1.Substring(0, 4);
                string month = Indatim_1.Substring(5, 2);
                string day = Indatim_1.Substring(8, 2);
                string hour = Indatim_2.Substring(0, 2);
                string minute = Indatim_2.Substring(3, 2);
                PersianCalendar persianCalendar = new PersianCalendar();
                // The time of day is fixed at 00:01 with one second, taken from Indatim_2. Because
                // the DateTime is built with PersianCalendar, its Year, Month and Day come back as
                // Gregorian values.
                DateTime persianDateTime = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), 1, persianCalendar);
                string CyearDatetime = persianDateTime.Year.ToString();
                string CmonthDatetime = persianDateTime.Month.ToString();
                string CdayDatetime = persianDateTime.Day.ToString();
                GregorianCalendar gregorianCalendar = new GregorianCalendar();
                // This rebuilds the same Gregorian date and time from those parts.
                DateTime datetime = new DateTime(int.Parse(CyearDatetime), int.Parse(CmonthDatetime), int.Parse(CdayDatetime), int.Parse(hour), int.Parse(minute), 1, gregorianCalendar);
                // The DateTime has Unspecified kind, so the cast to DateTimeOffset applies the
                // machine's local offset before the Unix milliseconds are computed.
                return ((DateTimeOffset)datetime).ToUnixTimeMilliseconds();
            }
            catch
            {
                return null;
            }



        }
        #endregion
    }
}
#pragma warning restore
