/*
 * Invoice view code-behind whose only logic is the help button. The button shows two numbered
 * guidance paragraphs in the application's custom message box, owned by the parent window.
 */
using System.Text;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;
using System.Windows.Controls;
using System.Windows;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceView.xaml
    /// </summary>
    public partial class AllItemsInvoiceView
    {
        public AllItemsInvoiceView()
        {
            InitializeComponent();
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            string[] lines = new string[]
            {
                "در صورتحسابهای الکترونیکی با الگوی بلیط هواپیما برای پروازهای داخلی ثبت مشخصات مسافردر صورتحساب الزامی است.•چنانچه مسافر شخص ایرانی و یا اتباع غیر ایرانی مقیم ایران باشد؛ ثبت شماره ملی/ کد فراگیراتباع غیر ایرانی •در صورتی که مسافر اتباع غیر ایرانی غیر مقیم ایران باشد، شماره گذرنامه خریدار میبایست در صورتحساب ثبت شود." ,

                "در صورتحسابهای الکترونیکی با الگوی بلیط هواپیما، در صورت نیاز به بهرهمندی از اعتبار مالیاتی،میبایست شماره اقتصادی خریدار در صورتحساب درج شود. الزاما مسافر و خریدار بلیط(مالک شماره اقتصادی)یکسان نیستند."
            };

            // Each "•" becomes a line break plus a tab, so every bullet starts on its own indented
            // line. For example, "A•B" becomes "A\r\n\t•B".
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("•"))
                {
                    lines[i] = lines[i].Replace("•", "\r\n\t•");
                }
            }

            var sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                // Items are numbered from 1, so the second paragraph starts with "2- ".
                sb.AppendLine($"{i + 1}- {lines[i]}");
            }

            // AppendLine leaves a trailing newline after the last item, and this trims it off.
            var message = sb.ToString().TrimEnd('\r', '\n');
            var WinTitle = "راهنمایی از RC_IITP.IS _V7.3";
            CustomMessageBox.ShowDialog(message, WinTitle, " ", UtilityConstant.ParentWindow);
        }
    }
}
