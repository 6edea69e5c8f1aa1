/*
 * Code-behind for the wizard's first page; it only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.InvoiceFromExcel.View
{
    public partial class ChoiceTypePatternOfInvoiceInExcelView : UserControl
    {
        public ChoiceTypePatternOfInvoiceInExcelView()
        {            
            InitializeComponent();
        }
    }
}
