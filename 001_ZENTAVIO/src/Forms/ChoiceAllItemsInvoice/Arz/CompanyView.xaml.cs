/*
 * Control that switches between two panels once it is loaded. The choice depends on whether the
 * bound ChoiceAllItemsInvoiceViewModel's invoice has InpName equal to
 * UtilityConstant.GhrardadPimankari. Missing or unexpected data is reported in a plain message box
 * and leaves both panels as declared in XAML. The handler runs on every Loaded event, so the
 * panels are re-evaluated whenever the control re-enters the tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Arz;



public partial class CompanyView : UserControl
{
    public CompanyView()
    {
        InitializeComponent();
        // The check waits for Loaded because by then the control sits in the visual tree and can
        // see a DataContext inherited from its parent.
        this.Loaded += Onload;

    }

    private void Onload(object sender, RoutedEventArgs e)
    {
        // A null DataContext gets its own message here; without this check it would fall to the
        // type-mismatch branch below.
        if (this.DataContext == null)
        {
            MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
            return;
        }

        if (this.DataContext is ChoiceAllItemsInvoiceViewModel viewModel)
        {
            if (viewModel.Invoice == null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                return;
            }
            // The two panels are mutually exclusive. A matching InpName shows CrnNeedVisibility
            // and collapses CrnConVisibility, and any other value does the reverse.
            CrnNeedVisibility.Visibility = viewModel.Invoice.InpName == UtilityConstant.GhrardadPimankari ? Visibility.Visible : Visibility.Collapsed;

            CrnConVisibility.Visibility = viewModel.Invoice.InpName == UtilityConstant.GhrardadPimankari ? Visibility.Collapsed : Visibility.Visible;
        }
        else
        {
            // Reached only when DataContext is set but is some other type; the message names that
            // type.
            MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + this.DataContext?.GetType().Name);
        }
    }
}
