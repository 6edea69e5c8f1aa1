/*
 * Top-records card control. The home view binds it to a TopInvoiceCardModel. Its help button
 * explains which invoices the analysis considers and what the highest-amount, lowest-amount and
 * top-buyer figures mean.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.Home.viewHelper
{
    /// <summary>
    /// UserControl برای کارت رکوردها و شماره اقتصادی برتر
    /// </summary>
    public partial class TopInvoiceCardView : UserControl
    {
        public TopInvoiceCardView()
        {
            InitializeComponent();
        }

        private void ShowTableExplanation_Click(object sender, RoutedEventArgs e)
        {
            // The fixed help text restricts the analysis to invoices that were sent successfully
            // and are not referenced by any correction, cancellation or return invoice. It then
            // names the three figures and their purpose of spotting outlier amounts.
            string message =
                "📋 راهنمای جدول رکوردها و شماره اقتصادی برتر\r\n" +
                "═══════════════════════════════════════════\r\n\r\n" +

                "✅ شرط اولیه:\r\n" +
                "تنها صورتحساب‌هایی در این تحلیل در نظر گرفته می‌شوند که:\r\n" +
                "• ارسال شده باشند\r\n" +
                "• نتیجه ارسال آنها موفق بوده باشد\r\n\r\n" +

                "🔹 تعریف صورتحساب مؤثر:\r\n" +
                "صورتحسابی که شماره مالیاتی آن در فیلد شماره مالیاتی مرجع هیچ صورتحساب دیگری (اصلاحی، ابطالی یا برگشت از فروش) نیامده باشد.\r\n\r\n" +

                "🔸 یعنی:\r\n" +
                "• توسط هیچ صورتحسابی اصلاحی باطل نشده باشد\r\n" +
                "• توسط هیچ صورتحسابی ابطالی باطل نشده باشد\r\n" +
                "• توسط هیچ صورتحسابی برگشت از فروش باطل نشده باشد\r\n\r\n" +

                "📊 تحلیل‌های انجام شده روی این مجموعه:\r\n" +
                "1️⃣ بیشترین مبلغ فروش\r\n" +
                "2️⃣ کمترین مبلغ فروش\r\n" +
                "3️⃣ بیشترین تعداد خرید به ازای هر شماره اقتصادی خریدار\r\n\r\n" +

                "💡 هدف:\r\n" +
                "شناسایی و جلوگیری از ثبت مبالغ پرت و غیرمنطقی (مانند درج صفر اضافی یا ارقام خارج از محدوده معقول) در صورتحساب‌ها، به منظور افزایش دقت داده‌ها و کاهش خطاهای انسانی در فرآیند ثبت اطلاعات مالی.";

            CustomerMassageBox.CustomMessageBox.ShowDialog(
                message,
                "راهنمای جدول رکوردها و شماره اقتصادی برتر",
                "",
                Utility.UtilityConstant.ParentWindow
            );
        }
    }
}
