/*
 * A user control that only loads its XAML content.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher;

public partial class AllItemsInvoiceView : UserControl
{
    public AllItemsInvoiceView()
    {
        InitializeComponent();
    }
}
