/*
 * Controls which invoice specification fields are visible and offers a suggested next InnoDecimal
 * value. On Loaded it reads the Invoice from a ChoiceAllItemsInvoiceViewModel DataContext and sets
 * the visibilities from InsName, InpName, IntyName, Inp and SetmName. Afterwards,
 * SetmComboBox_SelectionChanged keeps the two CapInsp sections in step with the view model's
 * SetmName. The suggestion button queries the view model's _invoiceRepository by CLIENT_ID and,
 * once confirmed, writes the result to viewModel.InnoDecimal. Each handler reports a wrong
 * DataContext with a MessageBox and changes nothing else.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.CommonView
{
    /// <summary>
    /// Interaction logic for SpecificationView.xaml
    /// </summary>
    public partial class SpecificationView : System.Windows.Controls.UserControl
    {
        public SpecificationView()
        {
            InitializeComponent();
            Loaded += Onload;
        }
        private void Onload(object sender, RoutedEventArgs e)
        {
            if (DataContext is null)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is not set.");
            }
            else if (DataContext is not ChoiceAllItemsInvoiceViewModel viewModel)
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + DataContext?.GetType().Name);
            }
            else
            {
                if (viewModel.Invoice is not { } invoice)
                {
                    MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "Invoice is not set in the ViewModel.");
                }
                else
                {
                    // These two are set before the IntyName check, so they apply to every invoice
                    // type. IrtaxidVisibility is hidden only when InsName equals
                    // UtilityConstant.Asli, and Tax17Visibility only when InpName equals
                    // UtilityConstant.Saderat.
                    IrtaxidVisibility.Visibility = invoice.InsName == UtilityConstant.Asli ? Visibility.Collapsed : Visibility.Visible;
                    Tax17Visibility.Visibility 
                        = invoice.InpName == UtilityConstant.Saderat ? Visibility.Collapsed : Visibility.Visible;
                    if (invoice.IntyName == UtilityConstant.NoeAvval)
                    {
                        // Cases 1, 2, 3, 4, 6 and 8 show the Setm section and exactly one CapInsp
                        // section. Cases 5, 7 and 11 hide all three. Any other Inp leaves them
                        // unchanged.
                        switch (invoice.Inp)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 8:
                                SetmVisibility.Visibility = Visibility.Visible;
                                // The two CapInsp sections are complementary. When SetmName equals
                                // UtilityConstant.NaghdiNesieh, section 1 shows and section 2
                                // hides; any other value, including null, does the reverse.
                                CapInspVisibility_1.Visibility = invoice.SetmName == UtilityConstant.NaghdiNesieh ? Visibility.Visible : Visibility.Collapsed;
                                CapInspVisibility_2.Visibility = invoice.SetmName == UtilityConstant.NaghdiNesieh ? Visibility.Collapsed : Visibility.Visible;
                                break;
                            case 5:
                            case 7:
                            case 11:
                                SetmVisibility.Visibility = CapInspVisibility_1.Visibility = CapInspVisibility_2.Visibility = Visibility.Collapsed;
                                break;
                        }
                    }
                    else
                    {
                        SetmVisibility.Visibility = CapInspVisibility_1.Visibility = CapInspVisibility_2.Visibility = Visibility.Collapsed;
                    }
                }

            }
        }
        private void SetmComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext is ChoiceAllItemsInvoiceViewModel viewModel)
            {
                // This reads SetmName from the view model rather than from the Invoice, so it
                // follows the combo box's current selection. Unlike Onload, it does not check
                // IntyName or Inp.
                CapInspVisibility_1.Visibility = viewModel.SetmName == UtilityConstant.NaghdiNesieh ? Visibility.Visible : Visibility.Collapsed;
                CapInspVisibility_2.Visibility = viewModel.SetmName == UtilityConstant.NaghdiNesieh ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + this.DataContext?.GetType().Name
                );
            }
        }

        private void suggestionInnoDecimal_Click(object sender, RoutedEventArgs e)
        {

            if (this.DataContext is ChoiceAllItemsInvoiceViewModel viewModel && viewModel.Invoice is { } invoice)
            {
                // A seller must be chosen first: with Tins or CLIENT_ID null, a warning is shown
                // and no number is proposed.
                if (invoice.Tins is null || invoice.CLIENT_ID is null)
                {
                    CustomMessageBox.ShowDialog("لطفا ابتدا شرکت / شخص فروشنده را مشخص نمایید", "هشدار", "W", UtilityConstant.ParentWindow);
                    return;
                }

                var clientInvoices = viewModel._invoiceRepository.FindByCondition(x => x.CLIENT_ID == invoice.CLIENT_ID);
                // With no invoices for this client, or none holding an InnoDecimal, the value
                // falls back to 0 below, so 1 is proposed. If the stored values are 5 and 12, the
                // maximum is 12 and 13 is proposed.
                long? maxInnoDecimal = clientInvoices.Any() ? clientInvoices.Max(x => x.InnoDecimal) : default;
                maxInnoDecimal ??= 0;
                var message = $"{"بزرگ‌ترین مقدار 'سریال صورتحساب داخلی حافظه مالیاتی' برای شناسه یکتای حافظه مالیاتی " + invoice.CLIENT_ID + " که داخل نرم افزار ذخیره است برابر با  " + maxInnoDecimal + Environment.NewLine + $"بنابراین مقدار{maxInnoDecimal + 1} پیشنهاد می شود" + Environment.NewLine +  "اگر قبلا این عدد را برای صورتحساب دیگری استفاده کرده اید لطفا عدد دیگر انتخاب نمایید" + Environment.NewLine + Environment.NewLine + "می خواهید این عدد انتخاب شود؟"}";
                if (CustomMessageBoxWithButton.ShowDialog(message, "پیشنهاد سریال صورتحساب", "", UtilityConstant.ParentWindow))
                {
                    // The suggestion is stored, as a string, only when the user confirms;
                    // declining leaves InnoDecimal unchanged.
                    viewModel.InnoDecimal = (maxInnoDecimal + 1).ToString();
                }
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "DataContext is: " + this.DataContext?.GetType().Name
                );
            }
        }
    }
}
