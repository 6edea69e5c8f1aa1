/*
 * User control code-behind whose only logic is a help button. It builds a numbered, multi-line
 * help message and shows it modally through CustomMessageBox, owned by
 * UtilityConstant.ParentWindow.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceView.xaml
    /// </summary>
    public partial class AllItemsInvoiceView : System.Windows.Controls.UserControl
    {
        public AllItemsInvoiceView()
        {
            InitializeComponent();
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            string[] arrayHelpMessage = new string[]
            {
                $"در صورتحسابهای الکترونیکی با الگوی بلیط هواپیما برای پروازهای داخلی ثبت مشخصات مسافردر صورتحساب الزامی است.{@"•"}چنانچه مسافر شخص ایرانی و یا اتباع غیر ایرانی مقیم ایران باشد؛ ثبت شماره ملی/ کد فراگیراتباع غیر ایرانی {@"•"}در صورتی که مسافر اتباع غیر ایرانی غیر مقیم ایران باشد، شماره گذرنامه خریدار میبایست در صورتحساب ثبت شود.",
                $"در صورتحسابهای الکترونیکی با الگوی بلیط هواپیما، در صورت نیاز به بهرهمندی از اعتبار مالیاتی،میبایست شماره اقتصادی خریدار در صورتحساب درج شود. الزاما مسافر و خریدار بلیط(مالک شماره اقتصادی)یکسان نیستند."
            };
            // Each bullet marker becomes a line break plus a tab before the bullet, so the first
            // message splits into an intro line followed by two indented bullet lines.
            for (int i = 0; i < arrayHelpMessage.Length; i++)
            {
                if (arrayHelpMessage[i].Contains(@"•"))
                {
                    arrayHelpMessage[i] = arrayHelpMessage[i].Replace(@"•", "\r\n\t•");
                }
            }

            var helpMessage = new StringBuilder();
            for (int i = 0; i < arrayHelpMessage.Length; i++)
            {
                // Entries are numbered from 1, producing lines that start with "1- " and "2- " for
                // the two messages.
                helpMessage.AppendLine($"{i + 1}- {arrayHelpMessage[i]}");
            }
            // AppendLine leaves a line break after the last entry; trimming it keeps the dialog
            // from ending with an empty line.
            string messageHelp = helpMessage.ToString().TrimEnd('\r', '\n');
            string title = "راهنمایی از RC_IITP.IS _V7.3";
            string status = " ";

            CustomMessageBox.ShowDialog(messageHelp, title, status, UtilityConstant.ParentWindow);
        }
    }
}
