/*
 * Code-behind for the item grid view; the constructor only loads the XAML.
 */
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceItemView.xaml
    /// </summary>
    public partial class AllItemsInvoiceItemView
    {
        public AllItemsInvoiceItemView()
        {
            InitializeComponent();
        }
    }
}
