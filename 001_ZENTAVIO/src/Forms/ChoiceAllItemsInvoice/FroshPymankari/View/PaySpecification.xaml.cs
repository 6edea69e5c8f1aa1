/*
 * Code-behind for the PaySpecification user control; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for PaySpecification.xaml
    /// </summary>
    public partial class PaySpecification : UserControl
    {
        public PaySpecification()
        {
            InitializeComponent();
        }

    }
}
