using System.Windows;

namespace ZENTAVIO.Forms.Customers.View
{
    /// <summary>
    /// Interaction logic for AddEditMyCustomerWindow.xaml
    /// </summary>
    public partial class AddEditMyCustomerWindow : Window
    {
        public AddEditMyCustomerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model's RequestClose calls this; the value becomes what ShowDialog returns.
        /// </summary>
        public void CloseCommand(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }
}
