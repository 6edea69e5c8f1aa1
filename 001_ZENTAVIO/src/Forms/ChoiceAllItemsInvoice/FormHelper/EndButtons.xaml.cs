/*
 * Code-behind that only loads the control's XAML-defined content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper {
    public partial class EndButtons : UserControl {
        public EndButtons() {
            InitializeComponent();
        }
    }
}
