/*
 * Code-behind with no logic beyond InitializeComponent; the control's content comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.CommonView
{
    /// <summary>
    /// Interaction logic for CustomerSubView.xaml
    /// </summary>
    public partial class CustomerSubView : UserControl
    {
        public CustomerSubView()
        {
            InitializeComponent();
        }
    }
}
