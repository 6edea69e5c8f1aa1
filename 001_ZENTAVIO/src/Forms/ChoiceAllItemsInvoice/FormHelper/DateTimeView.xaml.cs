/*
 * A WPF user control that ties a Jalali date picker to the invoice's date and time strings on the
 * view model. On load it takes the view model from DataContext. When editing, it parses the stored
 * strings into the picker; otherwise it fills both the picker and the invoice with the current
 * Persian-calendar date and time. Each picker change writes the date back as "yyyy/MM/dd" and
 * "HH:mm", or nulls both when the picker is cleared. On losing focus, it converts the pick to
 * Gregorian and reports whether it falls in a window ending today.
 */
using JalaliDatePicker;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;


namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper {
    public partial class DateTimeView : UserControl {

        /// <summary>
        /// Set from DataContext on Loaded and null until then, so the method that writes the
        /// invoice fields does nothing before load.
        /// </summary>
        private ChoiceAllItemsInvoiceViewModel viewModel;
        /// <summary>
        /// Added to today's date as a day count to get the start of the accepted window, so a
        /// negative value reaches back into the past.
        /// </summary>
        private double MaxValidPastDay = UtilityConstant.MaxValidPastDay;
        public DateTimeView() {
            InitializeComponent();
            Loaded += UserControl_Loaded;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            InitializeDateAndTime();
        }


        // Initialize Date And Time based on Load oR New
        private void InitializeDateAndTime() {
            // The explicit cast throws if DataContext holds another type, while a null DataContext
            // just leaves the control unset.
            viewModel = (ChoiceAllItemsInvoiceViewModel)DataContext;
            if (viewModel == null) return;

            if (viewModel.IsLoadToEdit) {
                LoadDateAndTimeFromViewModel();
            } else {
                InitializeToCurrentDateAndTime();
            }
        }


        //Load Date And Time From ViewModel When IsLoadToEdit
        private void LoadDateAndTimeFromViewModel() {
            if (!string.IsNullOrEmpty(viewModel.Invoice.Indatim_1)) {
                var dateString = viewModel.Invoice.Indatim_1;
                var timeString = viewModel.Invoice.Indatim_2;

                // Expects year/month/day: for example, "1402/07/15" with "09:30" builds 1402-07-15
                // 09:30, and a missing or unparsable time falls back to midnight.
                var dateParts = dateString.Split('/');
                if (dateParts.Length == 3 &&
                    int.TryParse(dateParts[0], out int year) &&
                    int.TryParse(dateParts[1], out int month) &&
                    int.TryParse(dateParts[2], out int day)) {

                    int hour = 0, minute = 0;

                    if (!string.IsNullOrEmpty(timeString)) {
                        if (DateTime.TryParseExact(timeString, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time)) {
                            hour = time.Hour;
                            minute = time.Minute;
                        }
                    }

                    var jalaliDate = new JalaliDateTime(year, month, day, hour, minute);
                    MyJalaliDatePicker.JalaliDate = jalaliDate; // Load
                }
            }
        }


        // (New) Initialize Date And Time to Current DateTime
        private void InitializeToCurrentDateAndTime() {
            try {
                var now = DateTime.Now;
                var calendar = new PersianCalendar();

                var jalaliDate = new JalaliDateTime(
                    calendar.GetYear(now),
                    calendar.GetMonth(now),
                    calendar.GetDayOfMonth(now),
                    calendar.GetHour(now),
                    calendar.GetMinute(now)
                );

                MyJalaliDatePicker.JalaliDate = jalaliDate; // Current DateTime
                // New invoices get the current date and time stored right away, not only shown in
                // the picker.
                SetIndatim_1AndIndatim_2(jalaliDate);
            } catch (Exception) {
            }
        }


        // تنظیم خودکار زمان شمسی 
        private void MyJalaliDatePicker_OnDateChanged(JalaliDatePickerControl obj) {
            // گرفتن تاریخ شمسی انتخاب شده
            SetIndatim_1AndIndatim_2(MyJalaliDatePicker.JalaliDate);
        }

        private void SetIndatim_1AndIndatim_2(JalaliDateTime persianDate) {
            if (viewModel == null) return;

            if (persianDate == null) {  // Cleared

                viewModel.Invoice.Indatim_1 = null;
                viewModel.Invoice.Indatim_2 = null;

            } else {

                // (!) تنظیم مستقیم در viewModel.Invoice.Indatim_1 | Indatim_2
                viewModel.Invoice.Indatim_1 = $"{persianDate.Year:0000}/{persianDate.Month:00}/{persianDate.Day:00}";
                // Zero padding keeps fixed widths, so 1402-7-5 at 9:03 becomes "1402/07/05" and
                // "09:03", the same shape the load path splits on.
                viewModel.Invoice.Indatim_2 = $"{persianDate.Hour:00}:{persianDate.Minute:00}";

            }
        }


        // فقط برای تبدیل به میلادی
        private void MyJalaliDatePicker_LostFocus(object sender, RoutedEventArgs e) {
            // گرفتن تاریخ شمسی انتخاب شده
            JalaliDateTime persianDate = MyJalaliDatePicker.JalaliDate;
            if (persianDate == null) return;

            PersianCalendar persianCalendar = new PersianCalendar();
            // The calendar argument makes the constructor read these numbers as a Persian date and
            // convert them to a Gregorian DateTime.
            DateTime selectedMiladiDate = new DateTime(
                persianDate.Year, persianDate.Month, persianDate.Day,
                persianDate.Hour, persianDate.Minute, 0,
                persianCalendar);

            DateTime currentDate = DateTime.Now.Date;
            DateTime pastThreshold = currentDate.AddDays(MaxValidPastDay);


            // The window runs from the threshold day's midnight up to, but not including,
            // tomorrow's midnight, so any time later today still counts as inside.
            if (selectedMiladiDate >= pastThreshold && selectedMiladiDate < currentDate.AddDays(1)) {
                MessageBox.Show("The selected date and time is within the last 12 days.");
            } else {
                MessageBox.Show("The selected date and time is NOT within the last 12 days.");
            }



            MessageBox.Show($"تاریخ انتخابی شمسی: {selectedMiladiDate:yyyy/MM/dd}\nCorresponding Miladi Date: {currentDate:yyyy/MM/dd}",
                            "Date Selection");
        }
    }
}
