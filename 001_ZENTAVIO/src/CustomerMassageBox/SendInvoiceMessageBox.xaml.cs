/*
 * Shows a message window for a sent invoice, with a title, copyable message text, and a button
 * caption and icon colour bound from XAML. Static helpers build the window either modelessly or as
 * a blocking dialog. One overload dims a parent window while the box is open.
 */
using System.Windows;

namespace ZENTAVIO.CustomerMassageBox {
    /// <summary>
    /// SendInvoiceMessageBox.xaml
    /// </summary>
    public partial class SendInvoiceMessageBox : Window {
        /// <summary>
        /// Bound from XAML through DataContext = this; set only in the constructor before
        /// DataContext, since no change notification is raised and later assignments do not reach
        /// the view.
        /// </summary>
        public string ButtonContent { get; set; }
        /// <summary>
        /// Holds a colour name; the static helpers pass "Green" unless another value is given.
        /// </summary>
        public string IconColor { get; set; }
        public SendInvoiceMessageBox(string message, string title, string buttonContent, string iconColor) {
            InitializeComponent();
            Title = title;

            MessageTitle.Text = title;
            MessageTextBlock.Text = message;

            ButtonContent = buttonContent;
            IconColor = iconColor;
            DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Opens modelessly and returns at once; nothing is returned to the caller about how the
        /// box was closed.
        /// </summary>
        public static void Show(string message, string title, string buttonContent = "پیگیری صورتحساب", string iconColor = "Green") {
            var messageBox = new SendInvoiceMessageBox(message, title, buttonContent, iconColor);
            messageBox.Show();
        }
        /// <summary>
        /// Blocks until the window closes.
        /// </summary>
        public static void ShowDialog(string message, string title, string buttonContent = "پیگیری صورتحساب", string iconColor = "Green") {
            var messageBox = new SendInvoiceMessageBox(message, title, buttonContent, iconColor);
            messageBox.ShowDialog();
        }

        /// <summary>
        /// A non-null parent drops to 0.7 opacity while the box is open and goes back to 1 when it
        /// closes. The parent stays usable because the box is modeless. A null parent is simply not
        /// dimmed.
        /// </summary>
        public static void Show(string message, string title, Window parent, string buttonContent = "پیگیری صورتحساب", string iconColor = "Green") {
            if (parent != null) {
                parent.Opacity = 0.7;
            }

            var messageBox = new SendInvoiceMessageBox(message, title, buttonContent, iconColor);
            messageBox.Closed += (s, e) => {
                if (parent != null) {
                    parent.Opacity = 1;
                }
            };
            messageBox.Show();
        }

        /// <summary>
        /// Copies the message as it is shown in the text block, not the title.
        /// </summary>
        private void OnCopyButton_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(MessageTextBlock.Text);
        }
    }


}
