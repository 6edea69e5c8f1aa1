/*
 * On load, checks that the DataContext is a ChoiceAllItemsInvoiceViewModel with an Invoice. It
 * then shows one of two customer sub-views, chosen by whether Invoice.IntyName equals
 * UtilityConstant.NoeAvval. The choice is made once per Loaded event, so a later change to
 * IntyName does not switch panels until the control loads again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh
{
    public partial class CustomerView : UserControl
    {
        
        public CustomerView()
        {
            InitializeComponent();


            // Subscribe to the Loaded event
            this.Loaded += Onload;
        }

        private void Onload(object sender, RoutedEventArgs e)
        {
            // A null DataContext shows a message and returns early, so both panels keep their XAML
            // visibility.
            if (this.DataContext == null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
                return;
            }
            if (this.DataContext is ChoiceAllItemsInvoiceViewModel viewModel)
            {
                // With an Invoice present, exactly one panel is shown: if IntyName equals
                // NoeAvval, panel 1 is visible and panel 2 collapsed; any other value gives the
                // reverse.
                if (viewModel.Invoice == null)
                {
                    MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                    return;
                }

                // Controls for scenario 1
                CustomerSubViewVisibility_1.Visibility = (viewModel.Invoice.IntyName == UtilityConstant.NoeAvval) ? Visibility.Visible : Visibility.Collapsed;

                // Controls for scenario 2
                CustomerSubViewVisibility_2.Visibility = (viewModel.Invoice.IntyName == UtilityConstant.NoeAvval) ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + this.DataContext?.GetType().Name);
            }
        }

        
    }
}
