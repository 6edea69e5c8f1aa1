/*
 * Code-behind for the TotalSumView user control; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for TotalSumView.xaml
    /// </summary>
    public partial class TotalSumView : UserControl
    {
        public TotalSumView()
        {
            InitializeComponent();
        }
    }
}
