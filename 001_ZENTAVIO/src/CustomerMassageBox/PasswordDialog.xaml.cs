/*
 * Modal password prompt: OK copies the PasswordBox content into Password and sets DialogResult to
 * true, and Cancel sets it to false. Either assignment closes a window opened with ShowDialog.
 * Password stays null unless OK was pressed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.CustomerMassageBox
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : Window
    {
        public string Password { get; private set; }

        public PasswordDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Read before DialogResult is set, because that assignment closes the window.
            Password = passwordBox.Password;
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
