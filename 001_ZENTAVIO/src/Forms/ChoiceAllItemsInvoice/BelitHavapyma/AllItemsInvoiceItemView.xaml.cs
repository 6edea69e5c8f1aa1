/*
 * Code-behind that only loads the control's XAML; any behaviour comes from the markup and its
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceItemView.xaml
    /// </summary>
    public partial class AllItemsInvoiceItemView : System.Windows.Controls.UserControl
    {
        public AllItemsInvoiceItemView()
        {
            InitializeComponent();
        }

    }
}
