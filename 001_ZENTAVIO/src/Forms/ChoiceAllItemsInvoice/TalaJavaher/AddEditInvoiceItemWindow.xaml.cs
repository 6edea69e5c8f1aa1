/*
 * Code-behind for an invoice item dialog that computes Ojrat, Sod and Hagholamal as percentages of
 * quantity times fee. The default percentages and check states live in SodOjratDefaultDarsad. When
 * a matching view model arrives, the window hooks its RequestClose event and loads those defaults.
 * Amounts are recomputed on lost focus or Enter, and the save button writes edited defaults back.
 * Expanders fit the window into the work area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher
{
    public partial class AddEditInvoiceItemWindow : Window
    {
        public AddEditInvoiceItemWindow()
        {
            InitializeComponent();
            DataContextChanged += ChildWindow_DataContextChanged;
        }

        #region Load & Unload

        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is AddEditInvoiceItemAViewModel viewModel)
            {
                viewModel.RequestClose += ViewModel_RequestClose;
                // Defaults load only after a matching view model is set. A window that never gets
                // one keeps its XAML text.
                SetSodOjradDefault();
            }
            else
                _ = MessageBox.Show("the viewmodel not correctly loaded");
        }

        private void SetSodOjradDefault()
        {
            // "0.#" keeps at most one decimal and drops a zero fraction, so 3 shows as "3" and
            // 2.56 as "2.6".
            txbDarsadOjrat.Text = SodOjratDefaultDarsad.OjratDefaultDarsad.ToString("0.#");
            txbDarsadSod.Text = SodOjratDefaultDarsad.SodDefaultDarsad.ToString("0.#");
            txbDarsadHafholamal.Text = SodOjratDefaultDarsad.HagholamalDefaultDarsad.ToString("0.#");
            CheckBox_Ojrat.IsChecked = SodOjratDefaultDarsad.OjratDefaultChecked;
            CheckBox_DarsadSod.IsChecked = SodOjratDefaultDarsad.SodDefaultChecked;
            CheckBox_Hagholamal.IsChecked = SodOjratDefaultDarsad.HagholamalDefaultChecked;
        }

        private void ViewModel_RequestClose(bool? result)
        {
            DialogResult = result;
            Close();
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustWindowPositionAndSize();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Deferred to Background priority so the size check sees the layout after expansion.
            _ = Dispatcher.BeginInvoke(() => { AdjustWindowPositionAndSize(); }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void AdjustWindowPositionAndSize()
        {
            var workArea = SystemParameters.WorkArea;

            if (Height > workArea.Height)
            {
                Height = workArea.Height;
            }

            if (Top + Height > workArea.Bottom)
            {
                Top = workArea.Bottom - Height;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CalculateSodOjratHagholamal();
        }
        #endregion
        /// <summary>
        /// Enter recomputes without leaving the box. Other keys are not handled here.
        /// </summary>
        private void myTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CalculateSodOjratHagholamal();
            }
        }

        private void CalculateSodOjratHagholamal()
        {

            try
            {
                // Nothing changes unless both quantity and fee parse as decimals in the current
                // culture. Kol is their product.
                if (decimal.TryParse(txb_Am.Text, out decimal Amount) && decimal.TryParse(txb_Fee.Text, out decimal Fee))
                {
                    decimal Kol = Amount * Fee;

                    // Each amount is a percentage of Kol, truncated toward zero. Example: quantity
                    // 2 and fee 1000000 give Kol 2000000, and at 7 percent Ojrat is 140000.
                    if (CheckBox_Ojrat.IsChecked == true)
                        if (decimal.TryParse(txbDarsadOjrat.Text, out decimal Ojrat_drsd))
                            txbOjrat.Text = Math.Truncate((Kol * Ojrat_drsd) / 100).ToString();


                    // Sod is taken on Kol plus the Ojrat box, so it must run after the Ojrat step.
                    // With Ojrat unchecked it uses whatever Ojrat is already typed. If Ojrat does
                    // not parse, Sod stays unchanged. Continuing the example, 10 percent gives
                    // (2000000 + 140000) * 10 / 100 = 214000.
                    if (CheckBox_DarsadSod.IsChecked == true && decimal.TryParse(txbDarsadSod.Text, out decimal Sod_drsd)
                        && decimal.TryParse(txbOjrat.Text, out decimal Ojrat))
                        txbSod.Text = Math.Truncate((Kol + Ojrat) * Sod_drsd / 100).ToString();

                    // Hagholamal ignores Ojrat, so 3 percent of 2000000 gives 60000.
                    if (CheckBox_Hagholamal.IsChecked == true && decimal.TryParse(txbDarsadHafholamal.Text, out decimal Hagholamal_drsd))
                        txbHagholamal.Text = Math.Truncate((Kol * Hagholamal_drsd) / 100).ToString();


                }
            }
            catch
            {
                // Decimal multiplication throws OverflowException for very large inputs. Any
                // exception lands here and only shows a message, and text written by earlier steps
                // stays.
                _ = MessageBox.Show("خطا در محاسبه ایتم ها سود و اجرت \n ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher ");
            }
        }

        private void SaveSodOjratDefaultDarsad_Click(object sender, RoutedEventArgs e)
        {
            // Each percentage is parsed as a double and stored on SodOjratDefaultDarsad as soon as
            // it is valid, even if another one fails. Check states and SaveToJson are applied only
            // when all three parse, so a failure leaves the in-memory values partly changed but
            // unsaved.
            bool allValid = true;
            if (double.TryParse(txbDarsadOjrat.Text, out double ojratDefaultDarsad))
                SodOjratDefaultDarsad.OjratDefaultDarsad = ojratDefaultDarsad;
            else
            {
                _ = MessageBox.Show("لطفاً مقدار معتبر برای درصد اجرت وارد کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Warning);
                allValid = false;
            }

            if (double.TryParse(txbDarsadSod.Text, out double sodDefaultDarsad))
                SodOjratDefaultDarsad.SodDefaultDarsad = sodDefaultDarsad;
            else
            {
                _ = MessageBox.Show("لطفاً مقدار معتبر برای درصد سود وارد کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Warning);
                allValid = false;
            }

            if (double.TryParse(txbDarsadHafholamal.Text, out double hagholamalDefaultDarsad))
                SodOjratDefaultDarsad.HagholamalDefaultDarsad = hagholamalDefaultDarsad;
            else
            {
                _ = MessageBox.Show("لطفاً مقدار معتبر برای درصد حق\u200cالعمل وارد کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Warning);
                allValid = false;
            }

            if (allValid)
            {
                SodOjratDefaultDarsad.OjratDefaultChecked = CheckBox_Ojrat.IsChecked == true;
                SodOjratDefaultDarsad.SodDefaultChecked = CheckBox_DarsadSod.IsChecked == true;
                SodOjratDefaultDarsad.HagholamalDefaultChecked = CheckBox_Hagholamal.IsChecked == true;

                SodOjratDefaultDarsad.SaveToJson();
            }
        }
    }
}
