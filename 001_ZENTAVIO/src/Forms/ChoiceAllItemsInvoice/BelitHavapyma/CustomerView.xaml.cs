/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma
{
    public partial class CustomerView : UserControl
    {
        public CustomerView()
        {
            InitializeComponent();
        }

        
    }

}
