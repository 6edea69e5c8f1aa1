/*
 * Code-behind for a user control that only loads its XAML layout and has no logic.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh
{
    public partial class CompanyView : UserControl
    {

        
        public CompanyView()
        {
            InitializeComponent();

          
        }

     

        
    }
}
