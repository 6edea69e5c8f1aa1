/*
 * Shows a title and a message in a WPF window, and when it is given a status letter it adds an
 * icon and a colour. The static helpers build the window and show it, either modeless (Show) or
 * modal (ShowDialog). The four-argument constructor stores the icon and colour in properties that
 * raise PropertyChanged, then makes the window its own DataContext so bindings can read them. The
 * two-argument constructor does neither. Helpers that receive a parent window dim it to 0.7
 * opacity and restore it to 1 from the box's Closed handler.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PackIconKind = MaterialDesignThemes.Wpf.PackIconKind;

namespace ZENTAVIO.CustomerMassageBox
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// The DataContext stays unset on this path, so Color keeps "Black" and PackIcon keeps the
        /// enum's default value.
        /// </summary>
        public CustomMessageBox(string message, string title)
        {
            InitializeComponent();
            this.Title = title;
            MessageTitle.Text = title;
            MessageTextBlock.Text = message;
        }

        /// <summary>
        /// DataContext is assigned after PackIcon and Color are set, so bindings pick up the final
        /// values as soon as the context exists.
        /// </summary>
        public CustomMessageBox(string message, string title, PackIconKind icon,string color)
        {
            InitializeComponent();
            this.Title = title;
            MessageTitle.Text = title;
            MessageTextBlock.Text = message;
            PackIcon = icon;
            Color = color;
            this.DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns as soon as the window appears; the box has no Owner and leaves other windows
        /// untouched.
        /// </summary>
        public static void Show(string message, string title)
        {
            var _customMessageBox = new CustomMessageBox(message, title);
            _customMessageBox.Show();
        }

        /// <summary>
        /// A null parent is allowed; the box then appears without dimming anything.
        /// </summary>
        public static void Show(string message, string title, Window parent)
        {
            if (parent != null)
            {
                parent.Opacity = 0.7;
            }

            var customMessageBox = new CustomMessageBox(message, title);

            // بازگرداندن شفافیت پس از بسته شدن پیغام‌نما
            customMessageBox.Closed += (s, e) =>
            {
                if (parent != null)
                {
                    parent.Opacity = 1;
                }
            };
            customMessageBox.Show();
        }

        public static void Show(string message, string title, string status_EWS, Window parent)
        {
            PackIconKind _icon;
            string _color;

            // The match is case-sensitive over exactly two spellings per letter. For example, "w"
            // gives Alert and Orange, while "warn", "" or null falls to the default of MessageText
            // and Black.
            switch (status_EWS)
            {
                case "E":
                case "e":
                    _icon = PackIconKind.AlertCircle;
                    _color = "Red";
                    break;
                case "W":
                case "w":
                    _icon = PackIconKind.Alert;
                    _color = "Orange";
                    break;

                case "S":
                case "s":
                    _icon = PackIconKind.CheckCircle;
                    _color = "Green";
                    break;

                default:
                    _icon = PackIconKind.MessageText;
                    _color = "Black";
                    break;
            }


            if (parent != null)
            {
                parent.Opacity = 0.7;
            }
            // Modeless like the two-argument overload, but it uses the constructor that sets the
            // icon, the colour and the DataContext.
            var customMessageBox = new CustomMessageBox(message, title, _icon, _color);

            // بازگرداندن شفافیت پس از بسته شدن پیغام‌نما
            customMessageBox.Closed += (s, e) =>
            {
                if (parent != null)
                {
                    parent.Opacity = 1;
                }
            };
            customMessageBox.Show();
        }

        public static void ShowDialog(string message, string title, string status_EWS, Window parent)
        {
            // Gap kept on each side of the parent. For example, an 800x600 parent caps the box at
            // 760x560.
            double margin = 20;
            PackIconKind _icon;
            string _color;

            switch (status_EWS)
            {
                case "E":
                case "e":
                    _icon = PackIconKind.AlertCircle;
                    _color = "Red";
                    break;
                case "W":
                case "w":
                    _icon = PackIconKind.Alert;
                    _color = "Orange";
                    break;

                case "S":
                case "s":
                    _icon = PackIconKind.CheckCircle;
                    _color = "Green";
                    break;

                default:
                    _icon = PackIconKind.MessageText;
                    _color = "Black";
                    break;
            }

            var customMessageBox = new CustomMessageBox(message, title, _icon, _color);

            if (parent != null)
            {
                parent.Opacity = 0.7;

                // محاسبه Margin بر اساس اندازه پنجره والد
                double maxWidth = parent.ActualWidth - 2 * margin;
                // The cap uses the parent's rendered size (ActualWidth/ActualHeight), not its
                // requested Width/Height.
                double maxHeight = parent.ActualHeight - 2 * margin;

                customMessageBox.MaxWidth = maxWidth;
                customMessageBox.MaxHeight = maxHeight;

                // تنظیم مکان پیغام‌نما
                customMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Owner must be set for CenterOwner to have a window to centre on.
                customMessageBox.Owner = parent;

                // بازگرداندن شفافیت پس از بسته شدن پیغام‌نما
                customMessageBox.Closed += (s, e) =>
                {
                    if (parent != null)
                    {
                        parent.Opacity = 1;
                    }
                };
                // به‌روزرسانی Margin هنگام تغییر اندازه پنجره والد
                parent.SizeChanged += (s, e) =>
                {
                    // Recomputes the cap with the same 20-unit margin whenever the parent is
                    // resized.
                    customMessageBox.MaxWidth = parent.ActualWidth - 2 * margin;
                    customMessageBox.MaxHeight = parent.ActualHeight - 2 * margin;
                };
            }

            // Blocks until the box closes; by then the Closed handler has already restored the
            // parent's opacity.
            customMessageBox.ShowDialog();
        }

        
        /// <summary>
        /// Copies the displayed message text, so it includes any text the helper passed in.
        /// </summary>
        private void OnCopyButton_Click(object sender, RoutedEventArgs e)
        {
            // متن پیغام را به کلیپ‌بورد می‌فرستیم
            Clipboard.SetText(MessageTextBlock.Text);

            // The confirmation uses the standard WPF MessageBox, not this class.
            MessageBox.Show("متن پیام با موفقیت کپی شد");
        }


        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Called by the property setters so bindings on this window refresh.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        private PackIconKind _icon;
        /// <summary>
        /// Colour used when no status was given, e.g. through the two-argument constructor.
        /// </summary>
        private string _color = "Black";

        /// <summary>
        /// Icon chosen by the status switch in the helpers.
        /// </summary>
        public PackIconKind PackIcon
        {
            get => _icon;
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Colour name as a string; the helpers only assign "Red", "Orange", "Green" or "Black".
        /// </summary>
        public string Color
        {
            get => _color;
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

    }
}
