/*
 * Shows a message in a modal window whose OK button closes it. The static ShowDialog creates the
 * window and blocks until it closes.
 */
using System.Windows;

namespace ZENTAVIO.CustomerMassageBox
{
    public partial class MessageBoxWithScroll : Window
    {
        /// <summary>
        /// The message is put into the MessageText element as given.
        /// </summary>
        public MessageBoxWithScroll(string message)
        {
            InitializeComponent();
            MessageText.Text = message;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public static void ShowDialog(string message)
        {
            MessageBoxWithScroll DailogMessageBox = new MessageBoxWithScroll(message);         
            DailogMessageBox.ShowDialog();
        }
    }
}
