/*
 * Code-behind for a view that checks its DataContext once loaded, in three steps: it must be set,
 * it must be a ChoiceAllItemsInvoiceViewModel, and its Invoice must not be null. The first check
 * that fails shows a message box and stops. Passing all three does nothing further.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat
{
    /// <summary>
    /// Interaction logic for CompanyView.xaml
    /// </summary>
    public partial class CompanyView : UserControl
    {
        public CompanyView()
        {
            InitializeComponent();
            Loaded += Onload;
        }
        private void Onload(object sender, RoutedEventArgs e)
        {
            // Null is tested first, because the type check below would also fail on null but would
            // report an empty type name.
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
        }
    }
}
