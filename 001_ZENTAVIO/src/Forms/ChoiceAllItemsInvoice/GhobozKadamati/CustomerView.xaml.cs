/*
 * On load, picks which of two customer sub-views is visible from whether the bound invoice's
 * IntyName equals UtilityConstant.NoeAvval. A missing or wrongly typed DataContext, or a null
 * Invoice, shows a message box and leaves both sub-views as declared in XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati
{
    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    public partial class CustomerView
    {
        public CustomerView()
        {
            InitializeComponent();
            Loaded += Onload;
        }

        /// <summary>
        /// This runs on Loaded, when the inherited DataContext can be read, and again on each later
        /// load.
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
                    // The same comparison with opposite results makes the two sub-views mutually
                    // exclusive.
                    CustomerSubViewVisibility_1.Visibility = viewModel.Invoice.IntyName == UtilityConstant.NoeAvval ? Visibility.Visible : Visibility.Collapsed;
                    CustomerSubViewVisibility_2.Visibility = viewModel.Invoice.IntyName == UtilityConstant.NoeAvval ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }

        }
    }
}
