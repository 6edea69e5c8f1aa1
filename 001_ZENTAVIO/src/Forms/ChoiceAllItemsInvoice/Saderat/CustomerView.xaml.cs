/*
 * Code-behind for the customer view. After the same three DataContext checks as CompanyView, it
 * uses the invoice's IntyName to choose which of two customer sub-views to show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat
{
    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    public partial class CustomerView : UserControl
    {
        public CustomerView()
        {
            InitializeComponent();
            Loaded += Onload;
        }
        private void Onload(object sender, RoutedEventArgs e)
        {
            // A failed check returns before the visibility step, so both sub-views stay as the
            // XAML sets them.
            if (DataContext is null)
            {
                _ = MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." +
                                    Environment.NewLine +
                                    "DataContext is not set.");
                return;
            }

            // Attempt to cast the DataContext to ChoiceAllItemsInvoiceViewModel
            if (!(DataContext is ChoiceAllItemsInvoiceViewModel viewModel))
            {
                _ = MessageBox.Show($"DataContext is not of type ChoiceAllItemsInvoiceViewModel." +
                                    Environment.NewLine +
                                    $"DataContext is: {DataContext?.GetType().Name}");
                return;
            }

            if (viewModel.Invoice is null)
            {
                _ = MessageBox.Show($"DataContext is not of type ChoiceAllItemsInvoiceViewModel." +
                                    Environment.NewLine +
                                    $"Invoice is not set in the ViewModel.");
                return;
            }
            // Exactly one sub-view is visible: the first when IntyName equals
            // UtilityConstant.NoeAvval, the second for any other value, including null. This runs
            // only on Loaded, so a later change to IntyName switches nothing until the view loads
            // again.
            CustomerSubViewVisibility_1.Visibility = viewModel.Invoice.IntyName == UtilityConstant.NoeAvval
                ? Visibility.Visible : Visibility.Collapsed;
            CustomerSubViewVisibility_2.Visibility = viewModel.Invoice.IntyName == UtilityConstant.NoeAvval
                ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
