/*
 * Code-behind with no logic beyond InitializeComponent; the control's content and bindings come
 * from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.CommonView
{
    /// <summary>
    /// Interaction logic for TotalSumView1To6.xaml
    /// </summary>
    public partial class TotalSumView1To6 : UserControl
    {
        public TotalSumView1To6()
        {
            InitializeComponent();
        }
    }
}
