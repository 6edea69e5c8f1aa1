/*
 * Shows a modal confirmation box and reports whether the user pressed OK. ShowDialog turns a
 * status letter into an icon and colour with the same mapping as CustomMessageBox. It hands the
 * window to LocationOfChildWindow.SetLocation with the parent, blocks on ShowDialog, and then
 * returns the static SelectedResult. The OK handler sets that result to true and the cancel
 * handler sets it to false; both close the window.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
using PackIconKind = MaterialDesignThemes.Wpf.PackIconKind;

namespace ZENTAVIO.CustomerMassageBox
{
    /// <summary>
    /// Interaction logic for CustomMessageBoxWithButton.xaml
    /// </summary>
    public partial class CustomMessageBoxWithButton : Window
    {
        /// <summary>
        /// Static, so the answer is shared across instances. ShowDialog clears it before each box
        /// and reads it as soon as the modal box closes.
        /// </summary>
        private static bool SelectedResult = false;

        /// <summary>
        /// The window becomes its own DataContext after the icon and colour are set, so bindings
        /// read those two properties.
        /// </summary>
        public CustomMessageBoxWithButton(string message, string title, PackIconKind icon,string color)
        {
            InitializeComponent();
            this.Title = title;
            MessageTitle.Text = title;
            MessageTextBlock.Text = message;
            PackIcon = icon;
            Color = color;
            this.DataContext = this;
        }

        /// <summary>
        /// Returns true only when the OK button closed the box. Cancel or the window frame returns
        /// false.
        /// </summary>
        public static bool ShowDialog(string message, string title, string status_EWS, Window parent)
        {
            PackIconKind _icon;
            string _color;

            // Case-sensitive mapping: e.g. "S" or "s" gives CheckCircle and Green, and any other
            // value, including null, gives MessageText and Black.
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


            CustomMessageBoxWithButton _customMessageBox = new CustomMessageBoxWithButton
                (message, title, _icon, _color);
            // The Window returned by SetLocation is cast back, so it must be a
            // CustomMessageBoxWithButton or the cast throws.
            _customMessageBox = (CustomMessageBoxWithButton)LocationOfChildWindow.SetLocation(_customMessageBox, parent);
            // Blocks until a button or the window frame closes the box; closing through the frame
            // leaves the answer false.
            SelectedResult = false;
            _customMessageBox.ShowDialog();
            return SelectedResult;
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Raised by the PackIcon and Color setters.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        private PackIconKind _icon;
        private string _color = "Black";

        public PackIconKind PackIcon
        {
            get => _icon;
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public string Color
        {
            get => _color;
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the value is in place when ShowDialog returns in the static
            // method.
            SelectedResult = true;
            this.Close();
        }

        /// <summary>
        /// Also stores false explicitly, the same answer as closing through the frame.
        /// </summary>
        private void OkCancel_Click(object sender, RoutedEventArgs e)
        {
            SelectedResult = false;
            this.Close();
        }
    }
}
