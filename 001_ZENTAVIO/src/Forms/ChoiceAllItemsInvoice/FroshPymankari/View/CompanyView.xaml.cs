/*
 * Shows exactly one of two panels when the view loads. The choice depends on whether the bound
 * invoice's InpName equals UtilityConstant.GhrardadPimankari. If the DataContext is missing, is of
 * another type, or has no Invoice, a message box is shown and neither panel is changed.
 */
using System;
using System.Windows;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for CompanyView.xaml
    /// </summary>
    public partial class CompanyView
    {
        public CompanyView()
        {
            InitializeComponent();
            Loaded += Onload;
        }

        /// <summary>
        /// The check runs on Loaded rather than in the constructor, because by then the inherited
        /// DataContext is available. It runs again each time the view is loaded.
        /// </summary>
        private void Onload(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
                return;
            }

            if (DataContext is ChoiceAllItemsInvoiceViewModel viewModel)
            {
                if (viewModel.Invoice == null)
                {
                    MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                }
                else
                {
                    // The two assignments use the same test with opposite results, so one panel is
                    // Visible and the other is Collapsed.
                    CrnNeedVisibility.Visibility = viewModel.Invoice.InpName == UtilityConstant.GhrardadPimankari ? Visibility.Visible : Visibility.Collapsed;
                    CrnConVisibility.Visibility = viewModel.Invoice.InpName == UtilityConstant.GhrardadPimankari ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }

        }
    }
}
