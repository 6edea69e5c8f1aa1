using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper
{
    /// <summary>
    /// Interaction logic for NaghdNesiehView.xaml
    /// </summary>
    public partial class NaghdNesiehView : UserControl
    {
        public NaghdNesiehView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every entry into txbInsp; while txbCap is still empty it warns and sends focus
        /// back to txbCap.
        /// </summary>
        private void Insp_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.txbCap.Text)) return;
            CustomMessageBox.ShowDialog("لطفا ابتدا مبلغ پرداخت نقدی را پر کنید", "هشدار", "W", UtilityConstant.ParentWindow);

            // Setting this scope's logical focus first keeps it on txbCap when keyboard focus
            // returns to the control.
            FocusManager.SetFocusedElement(this, this.txbCap);
            this.txbCap.Focus();
        }
    }
}
