/*
 * Code-behind with no logic beyond InitializeComponent; the control's content and bindings come
 * from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.CommonView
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
