/*
 * Two help buttons each turn a fixed set of Persian rule texts into one numbered message and show
 * it in CustomMessageBox, owned by the shared parent window. Both handlers follow the same steps:
 * indent bullets, number each text, trim the trailing newline, then show the box.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh
{
    public partial class AllItemsInvoiceView : UserControl
    {
        public AllItemsInvoiceView()
        {
            InitializeComponent();
           
        }

        

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            string[] messages = {
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، فیلد شماره بارنامه معادل شماره بارنامه صادره توسط مراجع ذیربط میباشد",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، چنانچه بارنامه اصلی به هر دلیلی ابطال گردید و به تبع آن بارنامه جدید صادر شد، میبایست به جهت حفظ توالی صدور بارنامه، شماره بارنامه اصلی در صورتحساب جدید در بخش شماره بارنامه مرجع ثبت شود",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، مجموع وزن خالص برابر است با مجموع وزن اقلام حمل شده در بارنامه ",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، نوع بارنامه شامل: جاده ای 1، ریلی 2، هوایی  3، و دریایی  4،است",
    "برای دریافت کدینگ کشورها و شهرها لطفا به انتهای سند دستورالعمل صدور صورتحساب الکترونیکی مراجعه کنید. این سند را می توانید از سایت اداره مالیات و یا پیام دادن در شبکه اجتماعی به شماره 09000000000 دریافت کنید"
};

            // A text containing a bullet character gets a line break and tab before each bullet,
            // so its sub-items start on their own indented lines.
            for (int i = 0; i < messages.Length; i++)
            {
                if (messages[i].Contains("•"))
                {
                    messages[i] = messages[i].Replace("•", "\r\n\t•");
                }
            }


            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < messages.Length; i++)
            {
                // Numbering starts at 1, so the first text becomes "1- ..." and each entry ends
                // with a newline.
                sb.AppendLine($"{i + 1}- {messages[i]}");
            }

            // Trimming drops the newline left by the last AppendLine, so the message does not end
            // with a blank line.
            string str = sb.ToString().TrimEnd('\r', '\n');

            string headline = "راهنمایی از RC_IITP.IS _V7.3";
            // A single-space status is none of E, W or S, so the box shows its plain message icon.
            CustomMessageBox.ShowDialog(str, headline,/*status_EWS:*/" ", Utility.UtilityConstant.ParentWindow);
            
        }

        /// <summary>
        /// Shows the rules for the goods and services listed on the shipping invoice, built the
        /// same way as Help_Click.
        /// </summary>
        private void HelpAghlamBarnameh_Click(object sender, RoutedEventArgs e)
        {
            string[] messages = {
    "شناسه کالا/خدمت صورتحساب درج شده با اطلاعات موجود در بانک اطلاعاتی شناسه کالا/خدمت سازمان امور مالیاتی که از طریق درگاه به نشانی  stuffid.tax.gov.ir قابل دسترس میباشد، مطابقت داشته باشد",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، شناسه های کالا/خدمت شامل شناسه خدمت حمل و سایر خدمات مربوط به حمل بار نظیر بیمه میباشد",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، مقدار مجاز فیلد تعداد/مقدار به ازای هر ردیف شناسه کالا/خدمت 1(یک) است",
    "در صورتحسابهای الکترونیکی با الگوی بارنامه، مبلغ واحد برابر هزینه پایه حمل بار است"
};

            for (int i = 0; i < messages.Length; i++)
            {
                if (messages[i].Contains("•"))
                {
                    messages[i] = messages[i].Replace("•", "\r\n\t•");
                }
            }


            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < messages.Length; i++)
            {
                sb.AppendLine($"{i + 1}- {messages[i]}");
            }

            string str = sb.ToString().TrimEnd('\r', '\n');
            string headline = "راهنمایی از RC_IITP.IS _V7.3";
            // Uses the same single-space status as Help_Click.
            CustomMessageBox.ShowDialog(str, headline,/*status_EWS:*/" ", Utility.UtilityConstant.ParentWindow);
        }
    }
}
