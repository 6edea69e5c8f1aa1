/*
 * Invoice breakdown card control. Its data arrives as an InvoiceCardModel set on its DataContext
 * by the home view. The only code here is a help button that opens a fixed explanation of how the
 * net column is computed.
 */
using System.Windows;
using System.Windows.Controls;




namespace ZENTAVIO.Forms.Home.viewHelper
{
    public partial class InvoiceCardView : UserControl
    {
        public InvoiceCardView()
        {
            InitializeComponent();
        }

        private void ShowTableExplanation_Click(object sender, RoutedEventArgs e)
        {
            // The text lists the rules for each invoice kind, by INS value, that decide whether it
            // counts toward the net totals. It is shown through CustomMessageBox with the shared
            // ParentWindow.
            var message = "📋 راهنمای جدول تحلیل صورتحساب‌های موفق:\n\n" +
              "📊 ستون خالص: مجموع ارزش افزوده و مجموع فروش صورتحساب‌هایی که شرایط زیر را داشته باشند.\n\n" +
              "🔹 صورتحساب اصلی (INS=1):\n" +
              "   • در صورتی در محاسبه خالص وارد می‌شود که شماره مالیاتی آن در هیچ صورتحساب ابطالی، اصلاحی یا برگشتی به عنوان شماره مالیاتی مرجع درج نشده باشد.\n\n" +
              "🔹 صورتحساب اصلاحی (INS=2):\n" +
              "   • در صورتی در محاسبه خالص وارد می‌شود که شماره مالیاتی آن در هیچ صورتحساب ابطالی، اصلاحی یا برگشتی دیگری به عنوان شماره مالیاتی مرجع درج نشده باشد.\n\n" +
              "🔹 صورتحساب برگشت از فروش (INS=4):\n" +
              "   • در صورتی در محاسبه خالص وارد می‌شود که شماره مالیاتی آن در هیچ صورتحساب ابطالی، اصلاحی یا برگشتی دیگری به عنوان شماره مالیاتی مرجع درج نشده باشد.\n\n" +
              "🔸 صورتحساب ابطالی (INS=3):\n" +
              "   • هرگز در محاسبه خالص وارد نمی‌شود.\n\n" +
              "⚠️ نکته مهم:\n" +
              "   • این گزارش بر اساس اطلاعات ثبت‌شده در نرم‌افزار تهیه شده است.\n" +
              "   • برای تصمیم‌گیری نهایی و اطمینان از صحت اطلاعات، همواره داده‌های موجود در کارپوشه سازمان امور مالیاتی به عنوان مرجع اصلی ملاک عمل قرار گیرد.";

            CustomerMassageBox.CustomMessageBox.ShowDialog(
                message,
                "راهنمای جدول",
                "",
                Utility.UtilityConstant.ParentWindow
            );
        }
    }
}
