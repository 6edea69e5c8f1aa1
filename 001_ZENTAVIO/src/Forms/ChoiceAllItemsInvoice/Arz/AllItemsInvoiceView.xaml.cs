/*
 * Code-behind for a user control whose only behavior is a help button. The button joins three
 * fixed rule texts into a bulleted list and shows them in the app's custom message box, owned by
 * the shared parent window.
 */
using ZENTAVIO.Database;
using System.Windows.Controls;
using System.Windows;
using ZENTAVIO.CustomerMassageBox;
using System.Text;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Arz;

public partial class AllItemsInvoiceView : UserControl
{
    public AllItemsInvoiceView()
    {
        InitializeComponent();
    }

    private void Help_Click(object sender, RoutedEventArgs e)
    {
        var rules = new[]
        {
            "در صورتحسابهای الکترونیکی با الگوی فروش ارز، در صورتی که نوع شخص خریدار حقیقی یا  اتباع غیر ایرانی باشد، ثبت شماره ملی یا کد فراگیر اتباع غیر ایرانی برای خریدار الزامی است.",
            "در صورتحسابهای الکترونیکی با الگوی فروش ارز، در صورتی که نوع شخص خریدار اتباع غیر ایرانی باشد و فاقد کد فراگیر اتباع غیر ایرانی باشد، ثبت فیلد شماره گذرنامه الزامی است.",
            "در صورتحسابهای الکترونیکی با الگوی فروش ارز، در صورتی که نوع شخص خریدار حقوقی یا مشارکت مدنی باشد، ثبت شماره اقتصادی خریدار الزامی است."
        };
        var sb = new StringBuilder();
        foreach (var item in rules)
        {
            // Each rule is trimmed and given a bullet, so every entry starts cleanly on its own
            // line.
            var trimmed = item.Trim();
            sb.AppendLine("• " + trimmed);
        }
        // AppendLine leaves a line break after the last rule. Trimming it keeps the dialog from
        // ending with an empty line.
        var message = sb.ToString().TrimEnd('\r', '\n');
        var title = "راهنمایی از RC_IITP.IS _V7.3";
        CustomMessageBox.ShowDialog(message, title, " ", UtilityConstant.ParentWindow);
    }
}
