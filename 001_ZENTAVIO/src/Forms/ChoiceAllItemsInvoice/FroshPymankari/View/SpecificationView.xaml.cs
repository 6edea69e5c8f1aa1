/*
 * Code-behind that sets which parts of the invoice specification form are visible, using the
 * ChoiceAllItemsInvoiceViewModel found in DataContext, and suggests a serial number for the
 * seller. Visibility is first set in the Loaded handler from the view model's Invoice. Afterwards,
 * the combo box handler updates one pair of sections from the view model's own SetmName. The
 * suggestion button reads the largest stored InnoDecimal for the invoice's CLIENT_ID through the
 * view model's repository. If the user confirms, the button writes the next number back to the
 * view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for SpecificationView.xaml
    /// </summary>
    public partial class SpecificationView : UserControl
    {
        public SpecificationView()
        {
            InitializeComponent();
            // DataContext is read when the control loads rather than here, because it may not be
            // set yet while the control is being constructed.
            Loaded += Onload;
        }
        private void Onload(object sender, RoutedEventArgs e)
        {
            // A null DataContext gets its own message. The wrong-type case is handled separately
            // in the else branch below.
            if (DataContext == null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
                return;
            }

            var vm = DataContext as ChoiceAllItemsInvoiceViewModel;
            if (vm != null)
            {
                if (vm.Invoice == null)
                {
                    MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                    return;
                }
                    // The section is hidden only when InsName equals UtilityConstant.Asli; every
                    // other value, including null, shows it.
                    IrtaxidVisibility.Visibility = (vm.Invoice.InsName == UtilityConstant.Asli) 
                        ? Visibility.Collapsed 
                        : Visibility.Visible;


                    // CapInspVisibility_1 and CapInspVisibility_2 are set as a complementary pair.
                    // When SetmName equals UtilityConstant.NaghdiNesieh, _1 is visible and _2
                    // collapsed; for any other value it is the reverse.
                    CapInspVisibility_1.Visibility = (vm.Invoice.SetmName == UtilityConstant.NaghdiNesieh) 
                        ? Visibility.Visible 
                        : Visibility.Collapsed;

                    CapInspVisibility_2.Visibility = (vm.Invoice.SetmName == UtilityConstant.NaghdiNesieh) 
                        ? Visibility.Collapsed 
                        : Visibility.Visible;

                // This depends on IntyName, not SetmName. It is shown only when IntyName equals
                // UtilityConstant.NoeAvval.
                SetmVisibility.Visibility = (vm.Invoice.IntyName == UtilityConstant.NoeAvval)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }
        }

        private void SetmComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as ChoiceAllItemsInvoiceViewModel;
            if (vm != null)
            {
                // This uses the view model's SetmName, not Invoice.SetmName as Onload does, so a
                // new selection changes the pair without going through the Invoice object.
                CapInspVisibility_1.Visibility = (vm.SetmName == UtilityConstant.NaghdiNesieh) 
                    ? Visibility.Visible 
                    : Visibility.Collapsed;

                CapInspVisibility_2.Visibility = (vm.SetmName == UtilityConstant.NaghdiNesieh) 
                    ? Visibility.Collapsed 
                    : Visibility.Visible;
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }
        }

        private void suggestionInnoDecimal_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ChoiceAllItemsInvoiceViewModel;
            if (viewModel != null && viewModel.Invoice != null)
            {
                // A suggestion needs both Tins and CLIENT_ID; if either is null, a warning dialog
                // is shown and nothing is queried.
                if (viewModel.Invoice.Tins == null || viewModel.Invoice.CLIENT_ID == null)
                {
                    CustomMessageBox.ShowDialog("لطفا ابتدا شرکت / شخص فروشنده را مشخص نمایید", "هشدار", "W", UtilityConstant.ParentWindow);
                    return;
                }

                IInvoiceRepository invoiceRepository = viewModel._invoiceRepository;
                // Max over nullable long values returns null when no stored invoice matches this
                // CLIENT_ID, so the empty case needs no exception handling.
                long? maxInnoDecimal = invoiceRepository.FindByCondition(x => x.CLIENT_ID == viewModel.Invoice.CLIENT_ID)
                .Max(x => x.InnoDecimal);
                if (maxInnoDecimal == null)
                {
                        // With nothing stored, the suggestion becomes 1. For example, stored
                        // values 5 and 12 give a maximum of 12 and a suggestion of 13.
                        maxInnoDecimal = 0;
                }
                        string massage = 
                string.Format(
                    "بزرگ‌ترین مقدار 'سریال صورتحساب داخلی حافظه مالیاتی' برای شناسه یکتای حافظه مالیاتی {0} که داخل نرم افزار ذخیره است برابر با  {1}", 
                    viewModel.Invoice.CLIENT_ID, 
                    maxInnoDecimal) 
                    + Environment.NewLine +
                string.Format("بنابراین مقدار{0} پیشنهاد می شود", maxInnoDecimal + 1) + Environment.NewLine +
                "اگر قبلا این عدد را برای صورتحساب دیگری استفاده کرده اید لطفا عدد دیگر انتخاب نمایید" + Environment.NewLine + Environment.NewLine +
                "می خواهید این عدد انتخاب شود؟";
                // The view model is changed only if the user accepts the dialog. InnoDecimal is a
                // string property, so the number is converted with ToString.
                if (CustomMessageBoxWithButton.ShowDialog(massage, "پیشنهاد سریال صورتحساب", "", UtilityConstant.ParentWindow))
                {
                    viewModel.InnoDecimal = (maxInnoDecimal + 1).ToString();
                }
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }
        }
    }
}
