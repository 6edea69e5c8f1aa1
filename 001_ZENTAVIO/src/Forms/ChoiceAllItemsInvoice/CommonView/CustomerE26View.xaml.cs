/*
 * Chooses which customer sub-section is visible when the control loads, based on the Invoice held
 * by a ChoiceAllItemsInvoiceViewModel DataContext. When IntyName equals UtilityConstant.NoeAvval,
 * the choice depends on Inp. Otherwise CustomerSubViewVisibility_2 is shown and
 * CustomerSubViewVisibility_1 is hidden. A null or wrong DataContext, or a null Invoice, only
 * produces a message box and leaves the XAML visibilities as they are.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.CommonView
{
    /// <summary>
    /// Interaction logic for CustomerE26View.xaml
    /// </summary>
    public partial class CustomerE26View : UserControl
    {
        public CustomerE26View()
        {
            InitializeComponent();
            // Loaded is used because a DataContext inherited from a parent is not available in the
            // constructor. WPF can raise Loaded again when the control re-enters a visual tree,
            // and the visibilities are then recomputed.
            Loaded += Onload;
        }

        private void Onload(object sender, RoutedEventArgs e)
        {
            if (DataContext is null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
            }
            else if (DataContext is not ChoiceAllItemsInvoiceViewModel viewModel)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }
            else
            {
                if (viewModel.Invoice is not { } invoice)
                {
                    MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                }
                else
                {
                    if (invoice.IntyName == UtilityConstant.NoeAvval)
                    {
                        // Inp values not listed here, such as 2 or 6, match no case, so both
                        // sub-views keep whatever visibility they already had.
                        switch (invoice.Inp)
                        {
                            case 1:
                            case 3:
                            case 4:
                            case 5:
                            case 8:
                                CustomerSubViewVisibility_1.Visibility = Visibility.Visible;
                                CustomerSubViewVisibility_2.Visibility = Visibility.Collapsed;
                                break;
                            case 7:
                            case 11:
                                CustomerSubViewVisibility_1.Visibility = CustomerSubViewVisibility_2.Visibility = Visibility.Collapsed;
                                break;
                        }
                    }
                    else
                    {
                        CustomerSubViewVisibility_1.Visibility = Visibility.Collapsed;
                        CustomerSubViewVisibility_2.Visibility = Visibility.Visible;
                    }

                }
            }
        }
    }
}
