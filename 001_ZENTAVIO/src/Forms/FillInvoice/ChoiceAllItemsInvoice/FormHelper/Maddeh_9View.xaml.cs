/*
 * Code-behind for a help control about invoices under article 9. Its only behavior is a button
 * that joins eight fixed help paragraphs and shows them in the app's custom message box. The
 * dialog is owned by the shared parent window.
 */
using ZENTAVIO.Database;
using System.Windows.Controls;
using System.Windows;
using ZENTAVIO.CustomerMassageBox;
using System.Text;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.FillInvoice.ChoiceAllItemsInvoice.FormHelper;

public partial class Maddeh_9View : UserControl
{
    public Maddeh_9View()
    {
        InitializeComponent();
    }

    private void Help_Click(object sender, RoutedEventArgs e)
    {
        var texts = new[]
        {
            "۱- ارسال صورتحساب در مهلت قانونی: اگر صورتحساب الکترونیکی را در مهلت مجاز اعلام‌شده توسط سازمان امور مالیاتی کشور ارسال می‌کنید، فقط «تاریخ و زمان صدور صورتحساب» را تکمیل کنید. در این حالت، «تاریخ و زمان ثبت صورتحساب»  نباید تکمیل شود و چک‌باکس «صورتحساب موضوع ماده ۹» را نیز انتخاب نکنید.",
            "۲- ارسال صورتحساب خارج از مهلت قانونی: اگر صورتحساب الکترونیکی را پس از پایان مهلت مجاز اعلام‌شده توسط سازمان امور مالیاتی کشور ارسال می‌کنید، تکمیل هر سه مورد الزامی است: «تاریخ و زمان صدور صورتحساب»، «تاریخ و زمان ثبت صورتحساب» و انتخاب چک‌باکس «صورتحساب موضوع ماده ۹». در این حالت، «تاریخ و زمان ثبت صورتحساب» باید مطابق قواعد اعلام‌شده توسط سازمان امور مالیاتی کشور ثبت شود.",
            "در صورتحساب‌های اصلی، اصلاحی، برگشت از فروش و ابطالی، «تاریخ و زمان ثبت صورتحساب» نباید از تاریخ و زمان فعلی بیشتر باشد؛ در بررسی این شرط، ابتدا تاریخ و سپس زمان ملاک قرار می‌گیرد.",
            "در صورتحساب‌های اصلی، اصلاحی، برگشت از فروش و ابطالی، «تاریخ و زمان ثبت صورتحساب» باید بزرگ‌تر یا مساوی «تاریخ و زمان صدور صورتحساب» باشد.",
            "در صورتحساب الكترونيكي با موضوع اصلي، اصلاحي، برگشت از فروش يا ابطالي فاصله زماني تاريخ و زمان ثبت صورتحساب تا ارسال آن در سامانه موديان نبايد بيشتر از مهلت مجاز اعلام شده توسط سازمان امور مالياتي كشور باشد",
            "در صورتحساب‌های اصلاحی، برگشت از فروش و ابطالی، چنانچه صورتحساب مرجع و صورتحساب ارجاعی هر دو موضوع ماده ۹ باشند، «تاریخ و زمان ثبت صورتحساب» صورتحساب ارجاعی باید بزرگ‌تر یا مساوی «تاریخ و زمان ثبت صورتحساب» صورتحساب مرجع باشد.",
            "توجه: اگر فاصله زمانی بین صدور صورتحساب الکترونیکی تا ارسال آن به سامانه مودیان کمتر یا مساوی مهلت مجاز باشد، حتی در صورت انتخاب چک‌باکس «صورتحساب موضوع ماده ۹»، صورتحساب به‌عنوان صورتحساب غیرموضوع ماده ۹ پذیرفته می‌شود.",
            "منبع: دستورالعمل صدور صورتحساب الکترونیکی - تیر 1405 - سند «RC_IITP.IS_V7.9»، صفحات ۲۵ تا ۲۸ و صفحه ۹۳."
        };

        var sb = new StringBuilder();
        // Each paragraph is followed by a blank line. The eight texts produce sixteen AppendLine
        // calls, which separate the paragraphs visibly in the dialog.
        for (var i = 0; i < texts.Length; i++)
        {
            sb.AppendLine(texts[i]);
            sb.AppendLine();
        }

        // TrimEnd drops the line breaks after the last paragraph, so the dialog does not end with
        // empty lines.
        var combined = sb.ToString().TrimEnd();
        CustomMessageBox.ShowDialog(combined, " راهنمای تکمیل اطلاعات صورتحساب موضوع ماده ۹", " ", UtilityConstant.ParentWindow);

    }
}
