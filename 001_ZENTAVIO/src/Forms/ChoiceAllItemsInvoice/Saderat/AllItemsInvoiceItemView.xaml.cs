/*
 * Only loads the XAML-defined item view and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceItemView.xaml
    /// </summary>
    public partial class AllItemsInvoiceItemView : UserControl
    {
        public AllItemsInvoiceItemView()
        {
            InitializeComponent();
        }
    }
}
