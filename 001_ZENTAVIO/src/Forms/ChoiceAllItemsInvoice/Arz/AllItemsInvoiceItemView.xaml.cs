/*
 * Code-behind for a user control that does nothing beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Arz;

public partial class AllItemsInvoiceItemView : UserControl
{
    public AllItemsInvoiceItemView()
    {
        InitializeComponent();
    }
}
