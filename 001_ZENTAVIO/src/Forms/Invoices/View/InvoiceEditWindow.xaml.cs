/*
 * A window that hosts a ChoiceAllItemsInvoice control for one invoice. The invoice is given either
 * by its id or by an already loaded model.
 */
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice;

namespace ZENTAVIO.Forms.Invoices.View;

/// <summary>
/// Interaction logic for InvoiceEditWindow.xaml
/// </summary>
public partial class InvoiceEditWindow : Window
{
    public InvoiceEditWindow(int invoiceId)
    {
        InitializeComponent();
        // The hosted control gets only the id here and does any further work with the invoice
        // itself.
        var choiceAllItemsInvoice = new ChoiceAllItemsInvoice.ChoiceAllItemsInvoice(invoiceId);
        contentControl.Content = choiceAllItemsInvoice;
    }

    public InvoiceEditWindow(InvoiceModel invoice)
    {
        InitializeComponent();
        var choiceAllItemsInvoice = new ChoiceAllItemsInvoice.ChoiceAllItemsInvoice(invoice);
        contentControl.Content = choiceAllItemsInvoice;
    }
}
