/*
 * Checks a Persian (Shamsi) calendar date typed as yyyy/MM/dd and a time typed as HH:mm when their
 * text boxes lose focus. An invalid entry shows a warning box, and then a queued dispatcher
 * callback puts focus back on the box and selects its text. A flag for each box stops LostFocus
 * from handling that box again while this is pending. Empty text, or text that still contains '_',
 * is not checked.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper
{
    public partial class DateTimeIjadSimpleView : System.Windows.Controls.UserControl
    {
        private static readonly System.Globalization.PersianCalendar Pc =
            new System.Globalization.PersianCalendar();

        private bool _isValidatingDate;
        private bool _isValidatingTime;

        public DateTimeIjadSimpleView()
        {
            InitializeComponent();
        }

        private void TxtDate_LostFocus(object sender, RoutedEventArgs e)
        {
            // The flag is set before the message box and cleared only in the queued callback, so
            // the focus changes caused by the warning and by the refocus are ignored.
            if (_isValidatingDate) return;

            var txt = (TextBox)sender;
            var text = txt.Text;

            if (string.IsNullOrEmpty(text) || text.Contains("_")) return;

            if (!TryParseShamsiDate(text, out _))
            {
                _isValidatingDate = true;
                MessageBox.Show(
                    "تاریخ ثبت صورتحساب واردشده معتبر نیست.",
                    "خطا", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Refocusing is queued at Input priority rather than done inline, so it runs after
                // this LostFocus handler has returned.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    txt.Focus();
                    txt.SelectAll();
                    _isValidatingDate = false;
                }), DispatcherPriority.Input);
                return;
            }
        }

        private void TxtTime_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_isValidatingTime) return;

            var txt = (TextBox)sender;
            var text = txt.Text;

            if (string.IsNullOrEmpty(text) || text.Contains("_")) return;

            if (!TryParseShamsiTime(text, out _))
            {
                _isValidatingTime = true;
                MessageBox.Show(
                    "زمان ثبت صورتحساب واردشده معتبر نیست.",
                    "خطا", MessageBoxButton.OK, MessageBoxImage.Warning);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    txt.Focus();
                    txt.SelectAll();
                    _isValidatingTime = false;
                }), DispatcherPriority.Input);
                return;
            }
        }

        private static bool TryParseShamsiDate(string text, out DateTime result)
        {
            result = default;
            // [0-9] accepts only ASCII digits, and the anchors require the whole text to match, so
            // "1400/1/5" fails because its parts are not two digits.
            var match = Regex.Match(text, @"^([0-9]{4})/([0-9]{2})/([0-9]{2})$");
            if (!match.Success) return false;

            int y = int.Parse(match.Groups[1].Value);
            int m = int.Parse(match.Groups[2].Value);
            int d = int.Parse(match.Groups[3].Value);

            try
            {
                if (m < 1 || m > 12) return false;
                // GetDaysInMonth applies the calendar's month lengths: 31 days in months 1 to 6,
                // 30 in months 7 to 11, and 29 or 30 in month 12 depending on the leap year. A
                // year outside the calendar's range, such as 0000, throws, and the catch returns
                // false.
                if (d < 1 || d > Pc.GetDaysInMonth(y, m)) return false;
                result = Pc.ToDateTime(y, m, d, 0, 0, 0, 0);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }

        private static bool TryParseShamsiTime(string text, out TimeSpan result)
        {
            result = default;
            // Allows hours 00 to 23 and minutes 00 to 59, so both "24:00" and "7:30" are rejected.
            var match = Regex.Match(text, @"^([0-9]{2}):([0-9]{2})$");
            if (!match.Success) return false;

            int h = int.Parse(match.Groups[1].Value);
            int min = int.Parse(match.Groups[2].Value);
            if (h > 23 || min > 59) return false;

            result = new TimeSpan(h, min, 0);
            return true;
        }
    }
}
