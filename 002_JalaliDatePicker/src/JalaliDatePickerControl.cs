/*
 * A WPF user control for entering a date and time in five separate digit boxes (year, month, day,
 * hour and minute), in either the Jalali or the Gregorian calendar, with a popup month grid for
 * picking a day. Each box's PreviewKeyDown handler takes digits one at a time, decides when that
 * part is complete and moves focus onward, while the arrow keys step the date through
 * JalaliDateTime or DateTime. The box texts are the only store of the value: the public date
 * properties parse them back, CorrectBoxesFormat pads and clamps them, and
 * UserControl_KeyDown_ForUpdateDayOfWeek recomputes the day name and raises OnDateChanged. The
 * popup keeps its displayed year and month in two string fields, redraws a fixed set of 42 buttons
 * for that month, and writes into the boxes only when a day is clicked. Digit conversion, calendar
 * rules and the calendar switch itself are reached through Logic.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace JalaliDatePicker
{
    /// <summary>
    /// Interaction logic for JalaliDatePickerControl.xaml
    /// </summary>
    public partial class JalaliDatePickerControl : UserControl
    {
        /// <summary>
        /// Read and written through CalendarType; the setter treats any value other than Jalali as
        /// Gregorian.
        /// </summary>
        public enum ControlCalendarType { Jalali, Gregorian };
        /// <summary>
        /// Chosen through FocusOn to pick which box receives focus and starts the tab order.
        /// </summary>
        public enum ControlPart { Year, Month, Day, Hour, Minute };

        /// <summary>
        /// Painted on a box while it has focus; Block_LostFocus clears it back to null.
        /// </summary>
        private Brush focusBrush = Brushes.SkyBlue;
        /// <summary>
        /// Marks popup cells that belong to the previous or next month. The click handler and
        /// HighlightSelectedDay recognise such cells by comparing Background against this exact
        /// instance, so replacing the brush while the popup is drawn would break that recognition.
        /// </summary>
        private Brush noneMonthDaysBrush = Brushes.LightGray;
        /// <summary>
        /// Applied by HighlightSelectedDay to the cell whose day matches the day box, when the
        /// popup shows the month in the boxes.
        /// </summary>
        private Brush currentMonthDayBrush = Brushes.Orange;

        /// <summary>
        /// True right after a box gains focus, so the first digit typed clears the box instead of
        /// appending to its old text. Any digit, Back or Delete sets it back to false.
        /// </summary>
        private bool rewriteFlag = true;

        /// <summary>
        /// Six rows of seven buttons, laid out once by InitialPickerDayControls and relabelled by
        /// RedrawPicker for each month shown.
        /// </summary>
        private Button[] PickerDaysControl;
        /// <summary>
        /// Year and month currently shown in the popup, held as text as the boxes hold them. They
        /// start as copies of the boxes in PickerBtn_Click, move with the next and previous
        /// buttons, and reach the boxes only through a day click.
        /// </summary>
        private string pickerCurrentActiveYear;
        private string pickerCurrentActiveMonth;

        /// <summary>
        /// InitialDateTimeToNow runs before the day buttons exist; it only touches the boxes, and
        /// OnDateChanged has no subscribers yet, so nothing is raised.
        /// </summary>
        public JalaliDatePickerControl()
        {
            InitializeComponent();
            InitialDateTimeToNow();
            InitialPickerDayControls();
        }

        /// <summary>
        /// Parses the five boxes into a DateTime with seconds fixed at 0. It only works in
        /// Gregorian mode; in Jalali mode the getter returns DateTime.MinValue and the setter does
        /// nothing.
        /// </summary>
        public DateTime GregorianDate
        {
            get
            {
                // int.Parse throws if a box is empty or holds non-digits, so this assumes
                // CorrectBoxesFormat has already filled every box.
                if (!Logic.IsJalaliCalendar)
                    return new DateTime(int.Parse(Logic.Per2EngNumbers(this.YearBlock.Text)),
                                        int.Parse(Logic.Per2EngNumbers(this.MonthBlock.Text)),
                                        int.Parse(Logic.Per2EngNumbers(this.DayOfMonthBlock.Text)),
                                        int.Parse(Logic.Per2EngNumbers(this.HourBlock.Text)),
                                        int.Parse(Logic.Per2EngNumbers(this.MinuteBlock.Text)),
                                        0);
                else
                    return DateTime.MinValue;
            }
            set
            {
                // Each part is written unpadded through Eng2PerNumbers; Block_LostFocus then pads
                // the parts, clamps the day, refreshes the day name and raises OnDateChanged.
                if (!Logic.IsJalaliCalendar)
                {
                    YearBlock.Text = Logic.Eng2PerNumbers(value.Year.ToString());
                    MonthBlock.Text = Logic.Eng2PerNumbers(value.Month.ToString());
                    DayOfMonthBlock.Text = Logic.Eng2PerNumbers(value.Day.ToString());
                    HourBlock.Text = Logic.Eng2PerNumbers(value.Hour.ToString());
                    MinuteBlock.Text = Logic.Eng2PerNumbers(value.Minute.ToString());
                    // Block_LostFocus ends by clearing its sender's background, so a throwaway
                    // TextBox is passed to keep the visible boxes untouched while still getting
                    // the formatting and change notification.
                    Block_LostFocus(new TextBox(), null);
                }
            }
        }

        /// <summary>
        /// The Jalali counterpart of GregorianDate: it works only when Logic.IsJalaliCalendar is
        /// true, and otherwise the getter returns JalaliDateTime.MinValue and the setter is
        /// ignored.
        /// </summary>
        public JalaliDateTime JalaliDate
        {
            get
            {
                // JalaliDateTime is built from year, month, day, hour and minute only, so no
                // seconds are carried.
                if (Logic.IsJalaliCalendar)
                    return new JalaliDateTime(int.Parse(Logic.Per2EngNumbers(this.YearBlock.Text)),
                                              int.Parse(Logic.Per2EngNumbers(this.MonthBlock.Text)),
                                              int.Parse(Logic.Per2EngNumbers(this.DayOfMonthBlock.Text)),
                                              int.Parse(Logic.Per2EngNumbers(this.HourBlock.Text)),
                                              int.Parse(Logic.Per2EngNumbers(this.MinuteBlock.Text)));
                else
                    return JalaliDateTime.MinValue;
            }
            set
            {
                // As in GregorianDate, the parts go in unpadded and the Block_LostFocus call
                // normalises them and raises OnDateChanged.
                if (Logic.IsJalaliCalendar)
                {
                    YearBlock.Text = Logic.Eng2PerNumbers(value.Year.ToString());
                    MonthBlock.Text = Logic.Eng2PerNumbers(value.Month.ToString());
                    DayOfMonthBlock.Text = Logic.Eng2PerNumbers(value.Day.ToString());
                    HourBlock.Text = Logic.Eng2PerNumbers(value.Hour.ToString());
                    MinuteBlock.Text = Logic.Eng2PerNumbers(value.Minute.ToString());
                    Block_LostFocus(new TextBox(), null);
                }
            }
        }

        /// <summary>
        /// Write-only. It renumbers TabIndex so tabbing starts at the chosen box and runs through
        /// the later boxes, then the picker button, then wraps to the earlier boxes, and it focuses
        /// that box.
        /// </summary>
        public ControlPart FocusOn
        {
            set
            {
                switch (value)
                {
                    case ControlPart.Year:
                        YearBlock.TabIndex = 1;
                        MonthBlock.TabIndex = 2;
                        DayOfMonthBlock.TabIndex = 3;
                        HourBlock.TabIndex = 4;
                        MinuteBlock.TabIndex = 5;
                        PickerBtn.TabIndex = 6;
                        this.YearBlock.Focus();
                        break;

                    case ControlPart.Month:
                        YearBlock.TabIndex = 6;
                        MonthBlock.TabIndex = 1;
                        DayOfMonthBlock.TabIndex = 2;
                        HourBlock.TabIndex = 3;
                        MinuteBlock.TabIndex = 4;
                        PickerBtn.TabIndex = 5;
                        this.MonthBlock.Focus();
                        break;

                    // For Day the tab order becomes day 1, hour 2, minute 3, picker 4, year 5,
                    // month 6.
                    case ControlPart.Day:
                        YearBlock.TabIndex = 5;
                        MonthBlock.TabIndex = 6;
                        DayOfMonthBlock.TabIndex = 1;
                        HourBlock.TabIndex = 2;
                        MinuteBlock.TabIndex = 3;
                        PickerBtn.TabIndex = 4;
                        this.DayOfMonthBlock.Focus();
                        break;

                    case ControlPart.Hour:
                        YearBlock.TabIndex = 4;
                        MonthBlock.TabIndex = 5;
                        DayOfMonthBlock.TabIndex = 6;
                        HourBlock.TabIndex = 1;
                        MinuteBlock.TabIndex = 2;
                        PickerBtn.TabIndex = 3;
                        this.HourBlock.Focus();
                        break;

                    case ControlPart.Minute:
                        YearBlock.TabIndex = 3;
                        MonthBlock.TabIndex = 4;
                        DayOfMonthBlock.TabIndex = 5;
                        HourBlock.TabIndex = 6;
                        MinuteBlock.TabIndex = 1;
                        PickerBtn.TabIndex = 2;
                        this.MinuteBlock.Focus();
                        break;
                }
            }
        }

        public Visibility PickerVisibility
        {
            get { return this.PickerBtn.Visibility; }
            set { this.PickerBtn.Visibility = value; }
        }

        public Visibility DayNameVisibility
        {
            get { return this.DayOfWeekBlock.Visibility; }
            set { this.DayOfWeekBlock.Visibility = value; }
        }

        public Visibility TimeVisibility
        {
            get { return this.TimeGrid.Visibility; }
            set { this.TimeGrid.Visibility = value; }
        }

        /// <summary>
        /// The calendar choice is kept in Logic.IsJalaliCalendar, not in a field of this control,
        /// and the getter reads it back from there.
        /// </summary>
        public ControlCalendarType CalendarType
        {
            get { return Logic.IsJalaliCalendar ? ControlCalendarType.Jalali : ControlCalendarType.Gregorian; }
            set
            {
                // Switching must happen first, because the layout and the reset below both branch
                // on CalendarType.
                Logic.IsJalaliCalendar = value == ControlCalendarType.Jalali;
                // Reapplies the sample-text sizing, flow direction, weekday labels and arrow
                // images for the new calendar.
                UserControl_Loaded(this, null);
                // The old box contents belong to the previous calendar, so the value is reset to
                // the current moment in the new one.
                InitialDateTimeToNow();
            }
        }

        /// <summary>
        /// Sizes the boxes and popup parts by measuring sample text in their own fonts, then sets
        /// the labels and popup direction for the active calendar. CalendarType calls it as well,
        /// so it must stay safe to run more than once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // One sample width serves as the width of a two-digit box; the year box gets twice
            // that width.
            Size s1 = MeasureControlSize(this.YearBlock, CalendarType == ControlCalendarType.Jalali ? "۵۵۵" : "5555");
            this.YearBlock.Width = 2 * s1.Width;
            this.MonthBlock.Width = s1.Width;
            this.DayOfMonthBlock.Width = s1.Width;
            this.HourBlock.Width = s1.Width;
            this.MinuteBlock.Width = s1.Width;

            // The picker button matches the box text height plus a fixed 16 units of padding.
            this.PickerBtn.Height = s1.Height + 16;

            // Both month arrows take the height of a sample month name measured in the month
            // title's font.
            this.PickerNextMonthBtn.Height = this.PickerPrevMonthBtn.Height = MeasureControlSize(this.PickerMonthTB, CalendarType == ControlCalendarType.Jalali ? "آبان" : "April").Height;
            // The day-name block is sized to a long weekday name so it does not resize as the day
            // changes.
            this.DayOfWeekBlock.Width = MeasureControlSize(this.DayOfWeekBlock, CalendarType == ControlCalendarType.Jalali ? "چهارشنبه" : "Wednesday").Width;

            // In Jalali mode the popup runs right to left, so the grid's first column is on the
            // right.
            PickerPopup.FlowDirection = CalendarType == ControlCalendarType.Jalali ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // The seven header texts go to the same header elements in both calendars; only their
            // text changes.
            if (CalendarType == ControlCalendarType.Jalali)
            {
                SaTB.Text = "شنبه";
                SuTB.Text = "۱شنبه";
                MoTB.Text = "۲شنبه";
                TuTB.Text = "۳شنبه";
                WeTB.Text = "۴شنبه";
                ThTB.Text = "۵شنبه";
                FrTB.Text = "جمعه";

                PickerTodayBtnLbl.Text = "امروز ";

                ((Image)PickerNextMonthBtn.Content).Source = new BitmapImage(new Uri("./Images/left_arrow.png", UriKind.Relative));
                ((Image)PickerPrevMonthBtn.Content).Source = new BitmapImage(new Uri("./Images/right_arrow.png", UriKind.Relative));
            }
            else
            {
                SaTB.Text = "Sat";
                SuTB.Text = "Sun";
                MoTB.Text = "Mon";
                TuTB.Text = "Tue";
                WeTB.Text = "Wed";
                ThTB.Text = "Thu";
                FrTB.Text = "Fri";

                PickerTodayBtnLbl.Text = "Today ";

                ((Image)PickerNextMonthBtn.Content).Source = new BitmapImage(new Uri("./Images/right_arrow.png", UriKind.Relative));
                ((Image)PickerPrevMonthBtn.Content).Source = new BitmapImage(new Uri("./Images/left_arrow.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Loads the current moment into the boxes in the active calendar, normalises them and sets
        /// the Today button label.
        /// </summary>
        private void InitialDateTimeToNow()
        {
            if (CalendarType == ControlCalendarType.Jalali)
            {
                JalaliDateTime jdt = JalaliDateTime.Now;

                this.YearBlock.Text = jdt.YearPersianNumber;
                this.MonthBlock.Text = jdt.MonthPersianNumber;
                this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                this.HourBlock.Text = jdt.HourPersianNumber;
                this.MinuteBlock.Text = jdt.MinutePersianNumber;
            }
            else
            {
                DateTime dt = DateTime.Now;

                YearBlock.Text = dt.Year.ToString();
                MonthBlock.Text = dt.Month.ToString();
                DayOfMonthBlock.Text = dt.Day.ToString();
                // Hour and minute are padded here, while month and day are left for
                // CorrectBoxesFormat, which pads them inside Block_LostFocus below.
                HourBlock.Text = dt.Hour.ToString("00");
                MinuteBlock.Text = dt.Minute.ToString("00");

            }
            // Runs CorrectBoxesFormat, updates the day name and raises OnDateChanged.
            Block_LostFocus(new TextBox(), null);

            // The label is built after the normalising call above, so it shows the padded year,
            // month and day.
            this.PickerTodayBtnTB.Text = this.YearBlock.Text + "/" + this.MonthBlock.Text + "/" + this.DayOfMonthBlock.Text;
        }

        /// <summary>
        /// Raised with this control by UserControl_KeyDown_ForUpdateDayOfWeek. It runs after the
        /// date properties are set, after a box loses focus, after date arrow keys and after a
        /// popup day click, but not after hour or minute arrow keys.
        /// </summary>
        public event Action<JalaliDatePickerControl> OnDateChanged;

        /// <summary>
        /// Creates the 42 day buttons once and gives each one the same click handler. Their labels
        /// and colours are set later by RedrawPicker, so the popup must be redrawn before it is
        /// shown.
        /// </summary>
        private void InitialPickerDayControls()
        {
            PickerDaysControl = new Button[42];
            for (int r = 0; r < 42; r++)
            {
                this.PickerDaysControl[r] = new Button();

                this.PickerDaysUG.Children.Add(PickerDaysControl[r]);

                // Rows are offset by one, so the buttons fill rows 1 to 6 and leave row 0 free;
                // for example r = 9 lands in row 2, column 2.
                Grid.SetRow(PickerDaysControl[r], r / 7 + 1);
                Grid.SetColumn(PickerDaysControl[r], r % 7);
                // The index is only a placeholder label until RedrawPicker writes day numbers.
                this.PickerDaysControl[r].Content = r;

                // A click writes the popup's year and month and the clicked day number into the
                // boxes, then closes the popup.
                this.PickerDaysControl[r].Click += (s, e) =>
                {
                    Button b = (Button)s;

                    // Grey cells hold days of a neighbouring month, so the popup's year and month
                    // are first moved to that month.
                    if (b.Background == this.noneMonthDaysBrush)
                    {
                        int day = Convert.ToInt32(Logic.Per2EngNumbers(b.Content.ToString()));
                        int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveMonth));
                        int cYear = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveYear));

                        // Trailing cells after the month hold small numbers (1, 2, ...) and
                        // leading cells hold the end of the previous month (for example 28 to 31),
                        // so a day below 15 means the next month and any other day means the
                        // previous one, wrapping the year at 12 and 1.
                        if (day < 15)
                        {
                            if (cMonth == 12)
                            {
                                this.pickerCurrentActiveMonth = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
                                this.pickerCurrentActiveYear = Logic.Eng2PerNumbers((cYear + 1).ToString());
                            }
                            else
                            {
                                this.pickerCurrentActiveMonth = Logic.Eng2PerNumbers((cMonth + 1).ToString());
                            }
                        }
                        else
                        {
                            if (cMonth == 1)
                            {
                                this.pickerCurrentActiveMonth = CalendarType == ControlCalendarType.Jalali ? "۱۲" : "12";
                                this.pickerCurrentActiveYear = Logic.Eng2PerNumbers((cYear - 1).ToString());
                            }
                            else
                            {
                                this.pickerCurrentActiveMonth = Logic.Eng2PerNumbers((cMonth - 1).ToString());
                            }
                        }
                    }

                    // From here the same path serves both in-month and neighbouring-month clicks.
                    YearBlock.Text = this.pickerCurrentActiveYear;
                    MonthBlock.Text = this.pickerCurrentActiveMonth;
                    DayOfMonthBlock.Text = b.Content.ToString();

                    // The month field can be one digit after next or previous navigation (for
                    // example 5 instead of 05), so month and day are padded to two characters.
                    if (MonthBlock.Text.Length == 1)
                        MonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + MonthBlock.Text;
                    if (DayOfMonthBlock.Text.Length == 1)
                        DayOfMonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + DayOfMonthBlock.Text;

                    // Refreshes the weekday name and raises OnDateChanged for the new date.
                    UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
                    this.PickerPopup.IsOpen = false;
                };
            }
        }

        /// <summary>
        /// Fills the 42 cells for the given month: the tail of the previous month first, then the
        /// month itself with no background, then the start of the next month in grey.
        /// </summary>
        private void RedrawPicker(int year, int month)
        {
            // The Jalali title reads the month from pickerCurrentActiveMonth rather than the month
            // argument, so callers must set that field to match before calling.
            if (CalendarType == ControlCalendarType.Jalali)
                PickerMonthTB.Text = Logic.GetJalaliMonthName(int.Parse(Logic.Per2EngNumbers(this.pickerCurrentActiveMonth)));
            else
                PickerMonthTB.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);

            PickerMonthTB.Text += " " + this.pickerCurrentActiveYear;

            int lastDayOfPrevMonth;
            int firstDayNameOfMonth;
            int lastDayOfmonth;

            // January (month 1) borrows its leading days from month 12 of the previous year.
            if(month > 1)
                lastDayOfPrevMonth = Logic.LastDayOfMonth(year, month - 1);
            else
                lastDayOfPrevMonth = Logic.LastDayOfMonth(year - 1, 12);

            // The first day's weekday number is used directly as the column of day 1 and as the
            // count of leading cells.
            firstDayNameOfMonth = Convert.ToInt32(Logic.FirstDayNameOfMonth(year, month));
            lastDayOfmonth = Logic.LastDayOfMonth(year, month);

            // Walks backward from the cell before day 1. For example, if day 1 sits in column 3
            // and the previous month has 31 days, cells 2, 1 and 0 get 31, 30 and 29.
            for (int r = firstDayNameOfMonth - 1; r >= 0; r--, lastDayOfPrevMonth--)
            {
                this.PickerDaysControl[r].Content = Logic.Eng2PerNumbers(lastDayOfPrevMonth.ToString());
                this.PickerDaysControl[r].Background = this.noneMonthDaysBrush;
            }

            // Continuing that example with a 30-day month, days 1 to 30 fill cells 3 to 32.
            for (int r = 0; r < lastDayOfmonth; r++)
            {
                this.PickerDaysControl[firstDayNameOfMonth + r].Content = Logic.Eng2PerNumbers((r + 1).ToString());
                this.PickerDaysControl[firstDayNameOfMonth + r].Background = null;
            }

            // The remaining cells, 33 to 41 in that example, get 1 to 9 of the next month, so the
            // grid is always full.
            for (int r = firstDayNameOfMonth + lastDayOfmonth, n = 1; r < 42; r++, n++)
            {
                this.PickerDaysControl[r].Content = Logic.Eng2PerNumbers(n.ToString());
                this.PickerDaysControl[r].Background = this.noneMonthDaysBrush;
            }
        }

        /// <summary>
        /// Returns the rendered width and height of candidate in the font family, style, weight,
        /// stretch and size of a TextBox, or otherwise of a TextBlock. Any other element fails on
        /// the TextBlock cast.
        /// </summary>
        private Size MeasureControlSize(DependencyObject depObj, string candidate)
        {
            FormattedText ft = new FormattedText(candidate, CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                depObj is TextBox ?
                new Typeface(((TextBox)depObj).FontFamily, ((TextBox)depObj).FontStyle, ((TextBox)depObj).FontWeight, ((TextBox)depObj).FontStretch) :
                new Typeface(((TextBlock)depObj).FontFamily, ((TextBlock)depObj).FontStyle, ((TextBlock)depObj).FontWeight, ((TextBlock)depObj).FontStretch),
                depObj is TextBox ? ((TextBox)depObj).FontSize : ((TextBlock)depObj).FontSize,
                Brushes.Black
                );
            // Width comes from the text's measured layout, so font changes made after loading are
            // not reflected until this runs again.
            return new Size(ft.Width, ft.Height);
        }

        /// <summary>
        /// Shows focus with focusBrush and arms rewriteFlag, so the first digit typed replaces the
        /// whole box.
        /// </summary>
        private void Block_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).Background = this.focusBrush;
            rewriteFlag = true;
        }

        /// <summary>
        /// Runs CorrectBoxesFormat, then UserControl_KeyDown_ForUpdateDayOfWeek, so a partly typed
        /// value is completed before it is parsed for the day name.
        /// </summary>
        private void Block_LostFocus(object sender, RoutedEventArgs e)
        {
            CorrectBoxesFormat();
            UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            (sender as TextBox).Background = null;
        }

        /// <summary>
        /// Digits overwrite or append to the year, and focus moves to the month once four
        /// characters are present. Back and Delete edit the text, Up and Down move the whole date
        /// by a year, and Right moves to the month.
        /// </summary>
        private void YearBlock_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string key = Logic.GetNumberOfKey(e.Key);

            if (key != "")
            {
                // The first digit after focusing replaces the old year, for example typing 3 over
                // 1402 starts a new year 3 rather than 14023.
                if (rewriteFlag)
                {
                    YearBlock.Text = "";
                    rewriteFlag = false;
                }

                YearBlock.Text += Logic.Eng2PerNumbers(key);
                // Exactly four characters triggers the move, so a year typed as two digits stays
                // in the box until CorrectBoxesFormat completes it.
                if (YearBlock.Text.Length == 4) MonthBlock.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Back && YearBlock.Text.Length > 0)
            {
                // Removing one character leaves the box possibly empty or short;
                // CorrectBoxesFormat fills it in later.
                YearBlock.Text = YearBlock.Text.Remove(YearBlock.Text.Length - 1);
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                YearBlock.Text = "";
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                // The boxes must hold complete values before parsing, since Convert.ToInt32 would
                // fail on an empty box.
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                if (CalendarType == ControlCalendarType.Jalali)
                {
                    // Stepping goes through the date types, so a day that does not exist in the
                    // target year is handled by AddYears.
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddYears(1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddYears(1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                // Down stops at a floor: a Jalali year of 1300 or less, or a Gregorian year of
                // 2000 or less, is left unchanged.
                if (CalendarType == ControlCalendarType.Jalali && cYear > 1300)
                {
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddYears(-1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian && cYear > 2000)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddYears(-1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Right)
            {
                this.MonthBlock.Focus();
            }
        }

        /// <summary>
        /// A month needs one or two digits. A first digit of 2 to 9 completes it at once, while 0
        /// or 1 waits for a second digit. Completing a month clamps the day to that month and moves
        /// focus to the day box.
        /// </summary>
        private void MonthBlock_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string key = Logic.GetNumberOfKey(e.Key);

            if (key != "")
            {
                int nkey = Convert.ToInt32(key);

                if (rewriteFlag)
                {
                    MonthBlock.Text = "";
                    rewriteFlag = false;
                }

                // For example typing 5 gives 05 and jumps to the day box, while typing 1 waits.
                if (MonthBlock.Text.Length == 0 && nkey > 1)
                {
                    MonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + Logic.Eng2PerNumbers(key);
                    // The day already in the box may not exist in the new month, for example 31 in
                    // a 30-day month, so it is replaced by the closest valid day.
                    DayOfMonthBlock.Text = Logic.GetClosestValidDay(YearBlock.Text, MonthBlock.Text, DayOfMonthBlock.Text);
                    DayOfMonthBlock.Focus();
                }
                else if (MonthBlock.Text.Length == 0)
                {
                    // A lone 0 or 1 stays in the box waiting for the second digit.
                    MonthBlock.Text = Logic.Eng2PerNumbers(key);
                }
                else if ((Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text)) == 1 && nkey <= 2) || (Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text)) == 0 && nkey > 0))
                {
                    // After 1 only 0, 1 or 2 are accepted (10 to 12), and after 0 only 1 to 9; any
                    // other second digit is ignored and focus stays.
                    MonthBlock.Text += Logic.Eng2PerNumbers(key);
                    DayOfMonthBlock.Text = Logic.GetClosestValidDay(YearBlock.Text, MonthBlock.Text, DayOfMonthBlock.Text);
                    DayOfMonthBlock.Focus();
                }
            }
            else if (e.Key == System.Windows.Input.Key.Back && MonthBlock.Text.Length > 0)
            {
                MonthBlock.Text = MonthBlock.Text.Remove(MonthBlock.Text.Length - 1);
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                MonthBlock.Text = "";
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                // Up and Down move the date by one month through AddMonths; unlike the year box,
                // there is no lower bound here.
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                if (CalendarType == ControlCalendarType.Jalali)
                {
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddMonths(1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddMonths(1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                if (CalendarType == ControlCalendarType.Jalali)
                {
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddMonths(-1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddMonths(-1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Right)
            {
                this.DayOfMonthBlock.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Left)
            {
                this.YearBlock.Focus();
            }
        }

        /// <summary>
        /// A day needs one or two digits, checked against the month in the boxes. It moves focus to
        /// the hour box once the day is complete.
        /// </summary>
        private void DayOfMonthBlock_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string key = Logic.GetNumberOfKey(e.Key);

            if (key != "")
            {
                int nkey = Convert.ToInt32(key);

                if (rewriteFlag)
                {
                    DayOfMonthBlock.Text = "";
                    rewriteFlag = false;
                }

                // A first digit of 4 to 9 cannot start a two-digit day, so it becomes 04 to 09 and
                // the box is complete.
                if (DayOfMonthBlock.Text.Length == 0 && nkey > 3)
                {
                    DayOfMonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + Logic.Eng2PerNumbers(key);
                    HourBlock.Focus();
                }
                else if (DayOfMonthBlock.Text.Length == 0 && nkey == 3)
                {
                    // A first digit of 3 waits for a second digit only if day 30 exists in this
                    // year and month. Otherwise it becomes 03 and the box is complete.
                    if (Logic.GetClosestValidDay(YearBlock.Text, MonthBlock.Text, "30") == Logic.Eng2PerNumbers("30"))
                    {
                        DayOfMonthBlock.Text = Logic.Eng2PerNumbers(key);
                    }
                    else
                    {
                        DayOfMonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + Logic.Eng2PerNumbers(key);
                        HourBlock.Focus();
                    }
                }
                else if (DayOfMonthBlock.Text.Length == 0)
                {
                    // A first digit of 0, 1 or 2 waits for a second digit.
                    DayOfMonthBlock.Text = Logic.Eng2PerNumbers(key);
                }
                else if ((Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text)) == 0 && nkey > 0) ||
                    Logic.GetClosestValidDay(YearBlock.Text, MonthBlock.Text, DayOfMonthBlock.Text + key) == Logic.Eng2PerNumbers(DayOfMonthBlock.Text + key))
                {
                    // The second digit is accepted only if the combined day passes the check
                    // above. For example, after 3 in a 30-day month, 0 passes, while 1 gives 31,
                    // which comes back changed, so the key is dropped.
                    DayOfMonthBlock.Text += Logic.Eng2PerNumbers(key);
                    HourBlock.Focus();
                }
            }
            else if (e.Key == System.Windows.Input.Key.Back && DayOfMonthBlock.Text.Length > 0)
            {
                DayOfMonthBlock.Text = DayOfMonthBlock.Text.Remove(DayOfMonthBlock.Text.Length - 1);
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                DayOfMonthBlock.Text = "";
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                // Up and Down move one day through AddDays, so month and year roll over as needed.
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                if (CalendarType == ControlCalendarType.Jalali)
                {
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddDays(1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddDays(1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                CorrectBoxesFormat();

                int cYear = Convert.ToInt32(Logic.Per2EngNumbers(YearBlock.Text));
                int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                int cDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));

                if (CalendarType == ControlCalendarType.Jalali)
                {
                    JalaliDateTime jdt = new JalaliDateTime(cYear, cMonth, cDay).AddDays(-1);
                    this.YearBlock.Text = jdt.YearPersianNumber;
                    this.MonthBlock.Text = jdt.MonthPersianNumber;
                    this.DayOfMonthBlock.Text = jdt.DayPersianNumber;
                }
                else if (CalendarType == ControlCalendarType.Gregorian)
                {
                    DateTime dt = new DateTime(cYear, cMonth, cDay).AddDays(-1);
                    this.YearBlock.Text = dt.Year.ToString();
                    this.MonthBlock.Text = dt.Month.ToString("00");
                    this.DayOfMonthBlock.Text = dt.Day.ToString("00");
                }

                UserControl_KeyDown_ForUpdateDayOfWeek(this, null);
            }
            else if (e.Key == System.Windows.Input.Key.Right)
            {
                this.HourBlock.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Left)
            {
                this.MonthBlock.Focus();
            }
        }

        /// <summary>
        /// An hour takes two digits and allows values up to 24. Reaching 24 forces the minutes to
        /// 00, and a completed hour moves focus to the minute box.
        /// </summary>
        private void HourBlock_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string key = Logic.GetNumberOfKey(e.Key);

            if (key != "")
            {
                int nkey = Convert.ToInt32(key);

                if (rewriteFlag)
                {
                    HourBlock.Text = "";
                    rewriteFlag = false;
                }

                if (HourBlock.Text.Length == 0)
                {
                    // A first digit of 3 to 9 becomes 03 to 09 and is already complete; 0, 1 or 2
                    // waits.
                    if (nkey > 2)
                        HourBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + Logic.Eng2PerNumbers(key);
                    else
                        HourBlock.Text = Logic.Eng2PerNumbers(key);
                }
                else if (HourBlock.Text.Length == 1)
                {
                    // After 2 only 0 to 4 are appended, so hours stay within 20 to 24; a larger
                    // digit is ignored and the box keeps one character.
                    if (Convert.ToInt32(Logic.Per2EngNumbers(HourBlock.Text)) == 2)
                    {
                        if (nkey <= 4)
                            HourBlock.Text += Logic.Eng2PerNumbers(key);

                        // Hour 24 is allowed only as 24:00, so the minutes are reset.
                        if (nkey == 4)
                            MinuteBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
                    }
                    else
                    {
                        // After 0 or 1 any digit completes the hour (00 to 19).
                        HourBlock.Text += Logic.Eng2PerNumbers(key);
                    }
                }

                // This length test is what moves focus, so an ignored second digit after 2 leaves
                // the cursor in the hour box.
                if (HourBlock.Text.Length == 2)
                    MinuteBlock.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Back && HourBlock.Text.Length > 0)
            {
                HourBlock.Text = HourBlock.Text.Remove(HourBlock.Text.Length - 1);
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                HourBlock.Text = "";
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                // An empty box counts as 00 before stepping.
                if (HourBlock.Text.Length == 0)
                {
                    HourBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
                }

                int cHour = Convert.ToInt32(Logic.Per2EngNumbers(HourBlock.Text));

                // Up climbs at most to 24 and stops there; 24 does not wrap to 00.
                if (cHour < 24)
                    HourBlock.Text = Logic.Eng2PerNumbers((cHour + 1).ToString());

                // Stepping from 23 to 24 resets the minutes, keeping the 24:00 rule.
                if (cHour == 23)
                    MinuteBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";

                if (HourBlock.Text.Length < 2)
                    HourBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + HourBlock.Text;
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                if (HourBlock.Text.Length == 0)
                {
                    HourBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
                }

                // Down stops at 0 and does not wrap to 24.
                int cHour = Convert.ToInt32(Logic.Per2EngNumbers(HourBlock.Text));

                if (cHour > 0)
                    HourBlock.Text = Logic.Eng2PerNumbers((cHour - 1).ToString());

                if (HourBlock.Text.Length < 2)
                    HourBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + HourBlock.Text;
            }
            else if (e.Key == System.Windows.Input.Key.Right)
            {
                this.MinuteBlock.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Left)
            {
                this.DayOfMonthBlock.Focus();
            }
        }

        /// <summary>
        /// Minutes take two digits in the range 00 to 59 and are locked while the hour is 24. A
        /// completed minute moves focus to the year box, so typing cycles through the boxes.
        /// </summary>
        private void MinuteBlock_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string key = Logic.GetNumberOfKey(e.Key);

            // Digits are accepted only when the hour is empty or below 24. With hour 24 the
            // minutes stay at 00.
            if (key != "" && (HourBlock.Text.Length == 0 || Convert.ToInt32(Logic.Per2EngNumbers(HourBlock.Text)) < 24))
            {
                int nkey = Convert.ToInt32(key);

                if (rewriteFlag)
                {
                    MinuteBlock.Text = "";
                    rewriteFlag = false;
                }

                if (MinuteBlock.Text.Length == 0)
                {
                    // A first digit of 6 to 9 cannot start a valid minute, so it becomes 06 to 09
                    // and is complete.
                    if (nkey > 5)
                        MinuteBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + Logic.Eng2PerNumbers(key);
                    else
                        MinuteBlock.Text = Logic.Eng2PerNumbers(key);
                }
                else if (MinuteBlock.Text.Length == 1)
                {
                    // Any second digit is accepted, since the first digit was at most 5.
                    MinuteBlock.Text += Logic.Eng2PerNumbers(key);
                }

                if (MinuteBlock.Text.Length == 2)
                {
                    // Focus wraps to the year box rather than leaving the control.
                    YearBlock.Focus();
                }
            }
            else if (e.Key == System.Windows.Input.Key.Back && MinuteBlock.Text.Length > 0)
            {
                MinuteBlock.Text = MinuteBlock.Text.Remove(MinuteBlock.Text.Length - 1);
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                MinuteBlock.Text = "";
                rewriteFlag = false;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                if (MinuteBlock.Text.Length == 0)
                {
                    MinuteBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
                }

                // As with typing, Up is blocked when the hour is 24, and it stops at 59 without
                // wrapping.
                if (HourBlock.Text.Length == 0 || Convert.ToInt32(Logic.Per2EngNumbers(HourBlock.Text)) < 24)
                {
                    int cMinute = Convert.ToInt32(Logic.Per2EngNumbers(MinuteBlock.Text));

                    if (cMinute < 59)
                        MinuteBlock.Text = Logic.Eng2PerNumbers((cMinute + 1).ToString());

                    if (MinuteBlock.Text.Length < 2)
                        MinuteBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + MinuteBlock.Text;
                }
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                if (MinuteBlock.Text.Length == 0)
                {
                    MinuteBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
                }

                // Down has no hour check; from 24:00 the minutes are already 00, so it changes
                // nothing.
                int cMinute = Convert.ToInt32(Logic.Per2EngNumbers(MinuteBlock.Text));

                if (cMinute > 0)
                    MinuteBlock.Text = Logic.Eng2PerNumbers((cMinute - 1).ToString());

                if (MinuteBlock.Text.Length < 2)
                    MinuteBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + MinuteBlock.Text;
            }
            else if (e.Key == System.Windows.Input.Key.Left)
            {
                this.HourBlock.Focus();
            }
        }

        /// <summary>
        /// Parses the three date boxes, shows the weekday name for the active calendar and raises
        /// OnDateChanged. The boxes must already hold valid numbers, because an empty box or an
        /// impossible date throws here.
        /// </summary>
        private void UserControl_KeyDown_ForUpdateDayOfWeek(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int year = Convert.ToInt32(Logic.Per2EngNumbers(this.YearBlock.Text));
            int month = Convert.ToInt32(Logic.Per2EngNumbers(this.MonthBlock.Text));
            int day = Convert.ToInt32(Logic.Per2EngNumbers(this.DayOfMonthBlock.Text));

            if (CalendarType == ControlCalendarType.Jalali)
            {
                DayOfWeekBlock.Text = new JalaliDateTime(year, month, day).DayName;
            }
            else
            {
                // The Gregorian name comes from the DayOfWeek enum name, for example Wednesday,
                // and does not depend on the current culture.
                DayOfWeekBlock.Text = new DateTime(year, month, day).DayOfWeek.ToString();
            }

            // Subscribers receive this control and read the value through GregorianDate or
            // JalaliDate, depending on the calendar.
            if (OnDateChanged != null)
                OnDateChanged(this);
        }

        /// <summary>
        /// Opens the popup on the month shown in the boxes, with the selected day highlighted.
        /// </summary>
        private void PickerBtn_Click(object sender, RoutedEventArgs e)
        {
            // The popup is shifted left by the main grid's width plus one, so it lines up under
            // the boxes rather than under the button.
            PickerPopup.HorizontalOffset = -this.MainGrid.ActualWidth - 1;
            PickerPopup.VerticalOffset = PickerBtn.ActualHeight;
            this.pickerCurrentActiveYear = this.YearBlock.Text;
            this.pickerCurrentActiveMonth = this.MonthBlock.Text;

            // Both fields are set before RedrawPicker, since its Jalali title reads
            // pickerCurrentActiveMonth.
            RedrawPicker(int.Parse(Logic.Per2EngNumbers(this.pickerCurrentActiveYear)), int.Parse(Logic.Per2EngNumbers(this.pickerCurrentActiveMonth)));
            HighlightSelectedDay();

            PickerPopup.IsOpen = true;
        }

        /// <summary>
        /// Today resets the whole value, time included, to now and closes the popup.
        /// </summary>
        private void PickerTodayBtn_Click(object sender, RoutedEventArgs e)
        {
            InitialDateTimeToNow();
            PickerPopup.IsOpen = false;
        }

        /// <summary>
        /// Moves the popup to the next month without touching the boxes.
        /// </summary>
        private void PickerNextMonthBtn_Click(object sender, RoutedEventArgs e)
        {
            int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveMonth)) + 1;
            int cYear = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveYear));

            // From month 12, 13 wraps to 1 and the year advances, for example 1402/12 becomes
            // 1403/01.
            if (cMonth > 12)
            {
                cMonth = 1;
                this.pickerCurrentActiveMonth = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
                this.pickerCurrentActiveYear = Logic.Eng2PerNumbers((++cYear).ToString());
            }
            else
            {
                this.pickerCurrentActiveMonth = Logic.Eng2PerNumbers(cMonth.ToString());
            }


            RedrawPicker(cYear, cMonth);
            HighlightSelectedDay();
        }

        /// <summary>
        /// Mirror of the next-month button: month 1 wraps to 12 of the previous year.
        /// </summary>
        private void PickerPrevMonthBtn_Click(object sender, RoutedEventArgs e)
        {
            int cMonth = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveMonth)) - 1;
            int cYear = Convert.ToInt32(Logic.Per2EngNumbers(this.pickerCurrentActiveYear));

            if (cMonth < 1)
            {
                cMonth = 12;
                this.pickerCurrentActiveMonth = CalendarType == ControlCalendarType.Jalali ? "۱۲" : "12";
                this.pickerCurrentActiveYear = Logic.Eng2PerNumbers((--cYear).ToString());
            }
            else
            {
                this.pickerCurrentActiveMonth = Logic.Eng2PerNumbers(cMonth.ToString());
            }

            RedrawPicker(cYear, cMonth);
            HighlightSelectedDay();
        }

        /// <summary>
        /// Colours the selected day's cell only when the popup shows the same year and month as the
        /// boxes, so browsing away leaves no highlight.
        /// </summary>
        private void HighlightSelectedDay()
        {
            // Both sides are compared as numbers, so an unpadded month field such as 5 still
            // matches a box holding 05.
            if (int.Parse(Logic.Per2EngNumbers(pickerCurrentActiveMonth)) == int.Parse(Logic.Per2EngNumbers(this.MonthBlock.Text)) &&
                int.Parse(Logic.Per2EngNumbers(pickerCurrentActiveYear)) == int.Parse(Logic.Per2EngNumbers(this.YearBlock.Text)))
            {
                foreach (var item in PickerDaysControl)
                {
                    // Grey neighbouring-month cells can carry the same number as the selected day,
                    // so they are skipped and only the in-month cell is coloured.
                    if (int.Parse(Logic.Per2EngNumbers(item.Content.ToString())) == int.Parse(Logic.Per2EngNumbers(this.DayOfMonthBlock.Text)) &&
                        item.Background != noneMonthDaysBrush)
                    {
                        item.Background = currentMonthDayBrush;
                    }
                }
            }
        }

        /// <summary>
        /// Fills empty boxes with defaults and pads short ones. A year that is too short gets a
        /// prefix, so in Gregorian mode "5" becomes "2005" and "24" becomes "2024", and in Jalali
        /// mode the prefix is 1300-based. A month or day of a single 0 becomes 01, and other single
        /// digits get a leading zero. A day past the end of the month, such as Esfand 30 after a
        /// leap year is changed to another year, becomes the closest valid day.
        /// </summary>
        private void CorrectBoxesFormat()
        {
            if (YearBlock.Text.Length == 0)
            {
                YearBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۱۳۰۰" : "2000";
            }
            else if (YearBlock.Text.Length == 1)
            {
                YearBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۱۳۰" : "200") + YearBlock.Text;
            }
            else if (YearBlock.Text.Length == 2)
            {
                YearBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۱۳" : "20") + YearBlock.Text;
            }
            else if (YearBlock.Text.Length == 3)
            {
                YearBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۱" : "2") + YearBlock.Text;
            }

            // Month and day are padded before the validity check below, since that check needs the
            // full year, month and day.
            if (MonthBlock.Text.Length == 0)
                MonthBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
            else if (MonthBlock.Text.Length == 1)
            {
                int nMonth = Convert.ToInt32(Logic.Per2EngNumbers(MonthBlock.Text));
                if (nMonth == 0)
                    MonthBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
                else
                    MonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + MonthBlock.Text;
            }

            if (DayOfMonthBlock.Text.Length == 0)
                DayOfMonthBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
            else if (DayOfMonthBlock.Text.Length == 1)
            {
                int nDay = Convert.ToInt32(Logic.Per2EngNumbers(DayOfMonthBlock.Text));
                if (nDay == 0)
                    DayOfMonthBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۱" : "01";
                else
                    DayOfMonthBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + DayOfMonthBlock.Text;
            }
            // Runs only after year, month and day are complete. A month above 12 is not corrected
            // here.
            if (!Logic.IsValidInput(YearBlock.Text, MonthBlock.Text, DayOfMonthBlock.Text))
                DayOfMonthBlock.Text = Logic.GetClosestValidDay(YearBlock.Text, MonthBlock.Text, DayOfMonthBlock.Text);

            // Hour and minute are only filled and padded here, not range-checked; the key handlers
            // are what keep them within range.
            if (HourBlock.Text.Length == 0)
            {
                HourBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
            }
            else if (HourBlock.Text.Length == 1)
            {
                HourBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + HourBlock.Text;
            }

            if (MinuteBlock.Text.Length == 0)
            {
                MinuteBlock.Text = CalendarType == ControlCalendarType.Jalali ? "۰۰" : "00";
            }
            else if (MinuteBlock.Text.Length == 1)
            {
                MinuteBlock.Text = (CalendarType == ControlCalendarType.Jalali ? "۰" : "0") + MinuteBlock.Text;
            }
        }
    }
}
