/*
 * Code-behind for an invoice item dialog. The view model set as DataContext closes it through
 * RequestClose, and the result it passes becomes DialogResult. Expanding or collapsing an expander
 * fits the window back into the screen work area. The help button shows fixed guidance texts as a
 * numbered list in the custom message box.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat
{
    public partial class AddEditInvoiceItemWindow : Window
    {
        public AddEditInvoiceItemWindow()
        {
            InitializeComponent();
            DataContextChanged += ChildWindow_DataContextChanged;
            // VraTxt starts with the text "0" rather than empty.
            VraTxt.Text = "0";
        }

        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a view model of this type gets the close hook. Any other value, including null
            // when DataContext is cleared, just shows a message box, and nothing is left that lets
            // a view model close the window.
            if (e.NewValue is AddEditInvoiceItemAViewModel viewModel)
            {
                viewModel.RequestClose += ViewModel_RequestClose;
            }
            else
                _ = MessageBox.Show("the viewmodel not correctly loaded");
        }

        private void ViewModel_RequestClose(bool? result)
        {
            // DialogResult carries the view model's result back to the caller of ShowDialog.
            DialogResult = result;
            Close();
        }

        #region Load & Unload

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustWindowPositionAndSize();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // The check is queued at Background priority so it runs after WPF's layout pass has
            // applied the expanded size. Collapsing calls it at once.
            _ = Dispatcher.BeginInvoke(() => { AdjustWindowPositionAndSize(); }, DispatcherPriority.Background);
        }

        private void AdjustWindowPositionAndSize()
        {
            // Example: the work area is 1040 high and ends at 1040, and the window is 1200 high at
            // Top 100. Height becomes 1040 and Top becomes 0. The window is only shrunk and moved
            // up, never grown or moved sideways.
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
        #endregion

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            string[] helps =
            [
                "چنانچه شناسه موجود در صورتحساب صادرات با شناسه موجود در اظهارنامه گمرکی مطابقت نداشته باشد،صورتحساب صادره در حکم صورتحساب نوع دوم با الگوی فروش خواهد بود و مودی مشمول جرائم موضوع ماده(9) قانون پایانه های فروشگاهی خواهد بود.",
                "در صورتحسابهای الکترونیکی با الگوی صادرات، منظور از  تعداد/مقدار، تعداد اقلام هر کالا/خدمت در اظهارنامه گمرکی است.",
                "در صورتحسابهای الکترونیکی با الگوی صادرات، در صورتی که شناسه کالا/خدمت مربوط به ارائه خدمت باشد، فیلد وزن خالص اختیاری است.",
                "وزن خالص بر حسب کیلوگرم محاسبه و ثبت میشود. و برابر وزن خالص هر قلم مطابق اظهارنامه گمرکی است.",
                "در صورتحسابهای الکترونیکی با الگوی صادرات، نرخ ارز مورد معامله میبایست با نرخ ارز پروانه گمرکی مطابقت داشته باشد.",
                "ارزش ریالی کالا برابر ارزش ریالی هر قلم کالا/ خدمت بر اساس پروانه گمرکی خواهد بود.",
                "در صورتحسابهای الکترونیکی با الگوی صادرات، ارزش ارزی کالا می بایست دقیقا منطبق با اظهارنامه گمرکی در صورتحساب ثبت شود."

                ];

            for (int i = 0; i < helps.Length; i++)
            {
                // Any bullet in a text is moved onto its own tab-indented line.
                if (helps[i].Contains("•"))
                {
                    helps[i] = helps[i].Replace("•", "\r\n\t•");
                }
            }

            var sb = new StringBuilder();
            for (int i = 0; i < helps.Length; i++)
            {
                sb.AppendLine($"{i + 1}- {helps[i]}");
            }

            // Entries are numbered from 1, one per line, and the newline after the last one is
            // trimmed.
            string message = sb.ToString().TrimEnd('\r', '\n');
            string title = "راهنمایی از RC_IITP.IS _V7.3";
            CustomMessageBox.ShowDialog(message, title, " ", parent: UtilityConstant.ParentWindow);
        }
    }
}
