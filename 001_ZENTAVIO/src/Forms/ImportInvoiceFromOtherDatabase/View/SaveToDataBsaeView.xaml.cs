/*
 * Code-behind for the view shown while invoices are saved; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.View
{
    /// <summary>
    /// Interaction logic for SaveToDataBsaeView.xaml
    /// </summary>
    public partial class SaveToDataBsaeView : UserControl
    {
        public SaveToDataBsaeView()
        {
            InitializeComponent();
        }
    }
}
