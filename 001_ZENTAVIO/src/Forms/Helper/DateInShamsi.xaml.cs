/*
 * Binds a nullable Unix-millisecond value to a Persian-calendar date picker and keeps the two in
 * step in both directions. When the picker changes, its year, month, day, hour and minute are read
 * as a Persian date, turned into a local DateTime and stored in DateTimeUnixMs. When the property
 * changes from outside, the milliseconds become a local DateTime and then a Persian date for the
 * picker. The shared _isUpdating flag stops each direction from starting the other again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.Helper;

public partial class DateInShamsi : UserControl
{
    /// <summary>
    /// Set while either direction is writing to the other side, so the change that write raises
    /// returns at once instead of bouncing back.
    /// </summary>
    private bool _isUpdating;

    /// <summary>
    /// Defaults to null, and a null value leaves the picker showing whatever it already had.
    /// </summary>
    public static readonly DependencyProperty DateTimeUnixMsProperty =
        DependencyProperty.Register(nameof(DateTimeUnixMs), typeof(long?), typeof(DateInShamsi),
            new PropertyMetadata(null, OnDateTimeUnixMsChanged));

    public DateInShamsi()
    {
        InitializeComponent();
    }

    private void MyJalaliDatePicker_OnDateChanged(JalaliDatePicker.JalaliDatePickerControl obj)
    {
        if (_isUpdating) return;
        _isUpdating = true;

        try
        {
            // Seconds are not carried: a stored 90,000 ms shows as minute 1 and, if written back
            // from the picker, becomes a whole minute with no seconds.
            var jalaliDateTime = MyJalaliDatePicker.JalaliDate;

            // تبدیل تاریخ شمسی به تاریخ و زمان میلادی
            var miladiDate = new DateTime(
                jalaliDateTime.Year, jalaliDateTime.Month, jalaliDateTime.Day,
                jalaliDateTime.Hour, jalaliDateTime.Minute, 0, new PersianCalendar()
            );

            // Setting the property runs OnDateTimeUnixMsChanged, which returns early because
            // _isUpdating is still true.
            DateTimeUnixMs = MiladiToUnixTimeMilliseconds(miladiDate);
        }
        finally
        {
            _isUpdating = false;
        }
    }

    private static void OnDateTimeUnixMsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Skips null values and any change made while the picker is itself writing the property.
        if (d is DateInShamsi control && e.NewValue != null && !control._isUpdating)
        {
            control._isUpdating = true;
            try
            {
                var unixMs = (long)e.NewValue;

                // تبدیل زمان UNIX به تاریخ میلادی
                var miladiDate = FromUnixTimeMillisecondsToMiladi(unixMs);

                // تبدیل تاریخ میلادی به شمسی
                control.MyJalaliDatePicker.JalaliDate = MiladiToJalali(miladiDate);
            }
            finally
            {
                control._isUpdating = false;
            }
        }
    }


    public long? DateTimeUnixMs
    {
        get => (long?)GetValue(DateTimeUnixMsProperty);
        set => SetValue(DateTimeUnixMsProperty, value);
    }

    // متد برای تبدیل زمان UNIX به تاریخ میلادی
    private static DateTime FromUnixTimeMillisecondsToMiladi(long unixTime)
    {
        // The UTC instant is shifted to the machine's local time, matching
        // MiladiToUnixTimeMilliseconds, which reads its unspecified-kind input as local.
        return DateTimeOffset.FromUnixTimeMilliseconds(unixTime).LocalDateTime;
    }

    // متد برای تبدیل تاریخ میلادی به زمان UNIX
    private static long MiladiToUnixTimeMilliseconds(DateTime miladiDate)
    {
        return new DateTimeOffset(miladiDate).ToUnixTimeMilliseconds();
    }

    public static JalaliDatePicker.JalaliDateTime MiladiToJalali(DateTime miladiDate)
    {
        var calendar = new PersianCalendar();

        var year = calendar.GetYear(miladiDate);
        var month = calendar.GetMonth(miladiDate);
        var day = calendar.GetDayOfMonth(miladiDate);
        var hour = calendar.GetHour(miladiDate);
        var minute = calendar.GetMinute(miladiDate);
        var second = calendar.GetSecond(miladiDate);

        // The picker value keeps only minute precision; seconds are dropped.
        var jalali = new JalaliDatePicker.JalaliDateTime(year, month, day, hour, minute);
        return jalali;
    }
}
