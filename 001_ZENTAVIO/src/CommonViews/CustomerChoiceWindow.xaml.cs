/*
 * Lets the user choose a customer from a list supplied by a view model built on the given customer
 * repository. Checkbox clicks set the view model's SelectedCustomer, and the OK and Cancel buttons
 * close the window with a matching DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.Database;

namespace ZENTAVIO.CommonViews {
    /// <summary>
    /// CustomerChoiceWindow.xaml
    /// </summary>
    public partial class CustomerChoiceWindow : Window {
        public CustomeChoiceViewModel ViewModel { get; private set; }
        public CustomerChoiceWindow(ICustomerRepository customerRepository) {
            InitializeComponent();
            ViewModel = new CustomeChoiceViewModel(customerRepository);
            DataContext = ViewModel;
        }

        private void okButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Any click assigns the clicked row, including one that unchecks it. The row does not
        /// become null on uncheck.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            if (sender is CheckBox checkBox && checkBox.DataContext is CustomerModel customerModel) {
                if (DataContext is CustomeChoiceViewModel itemsViewModel) {
                    itemsViewModel.SelectedCustomer = customerModel;
                }
            }
        }
    }
}
