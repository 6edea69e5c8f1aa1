/*
 * Maps one item row of the old SQLite database's invoice-items table, read through
 * AppDbContextOld, which links each item to its OldInvoiceModel. Each DisplayName attribute gives
 * the field a Persian label. Every value property is nullable, so a row with missing data loads
 * with nulls instead of failing.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model
{
    public class OldInvoiceItemModel
    {
        /// <summary>
        /// Primary key of the item row itself, separate from the invoice it belongs to.
        /// </summary>
        [Key]
        public int InvoiceItems_Id { get; set; }
        /// <summary>
        /// Foreign key to the parent invoice, set up in AppDbContextOld.OnModelCreating; Include(i
        /// =&gt; i.Items) matches item rows to invoices through this value.
        /// </summary>
        public int Invoices_Id { get; set; }
        [DisplayName("شناسه کالا و خدمت")]
        public string? Sstid { get; set; }
        [DisplayName("شرح کالا و خدمت")]
        public string? Sstt { get; set; }
        [DisplayName("واحد اندازه گیری")]
        public string? Mu { get; set; }
        [DisplayName("تعداد/مقدار")]
        public decimal? Am { get; set; }
        [DisplayName("مبلغ واحد")]
        public decimal? Fee { get; set; }
        [DisplayName("میزان ارز")]
        public decimal? Cfee { get; set; }
        [DisplayName("نوع ارز")]
        public string? Cut { get; set; }
        [DisplayName("نرخ برابری ارز با ریال")]
        public decimal? Exr { get; set; }
        [DisplayName("مبلغ قبل از تخفیف")]
        public decimal? Prdis { get; set; }
        [DisplayName("مبلغ تخفیف")]
        public decimal? Dis { get; set; }
        [DisplayName("مبلغ بعد از تخفیف")]
        public decimal? Adis { get; set; }
        [DisplayName("نرخ مالیات بر ارزش افزوده")]
        public decimal? Vra { get; set; }
        [DisplayName("مبلغ مالیات بر ارزش افزوده")]
        public decimal? Vam { get; set; }
        [DisplayName("موضوع سایر مالیات و عوارض قانونی")]
        public string? Odt { get; set; }
        [DisplayName("نرخ سایر مالیات و عوارض قانونی")]
        public decimal? Odr { get; set; }
        [DisplayName("مبلغ سایر مالیات و عوارض قانونی")]
        public decimal? Odam { get; set; }
        [DisplayName("موضوع سایر وجوه قانونی")]
        public string? Olt { get; set; }
        [DisplayName("نرخ سایر وجوه قانونی")]
        public decimal? Olr { get; set; }
        [DisplayName("مبلغ سایر وجوه قانونی")]
        public decimal? Olam { get; set; }
        [DisplayName("اجرت ساخت")]

        public decimal? Consfee { get; set; }
        [DisplayName("سود فروشنده")]
        public decimal? Spro { get; set; }
        [DisplayName("حق العمل")]
        public decimal? Bros { get; set; }
        [DisplayName("جمع کل اجرت، حق العمل و سود")]
        public decimal? Tcpbs { get; set; }

        [DisplayName("سهم نقدی از پرداخت")]
        public decimal? Cop { get; set; }
        [DisplayName("سهم مالیات بر ارزش افزوده از پرداخت")]
        public decimal? Vop { get; set; }
        [DisplayName("شناسه یکتای ثبت قرارداد حق العمل کاری")]
        public string? Bsrn { get; set; }
        [DisplayName("مبلغ کل کالا/ خدمت")]
        public decimal? Tsstam { get; set; }
        [DisplayName("وزن خالص")]
        public decimal? Nw { get; set; }
        [DisplayName("ارزش ریالی کالا")]
        public decimal? Ssrv { get; set; }
        [DisplayName("ارزش ارزی کالا")]

        public decimal? Sscv { get; set; }
        [DisplayName("کارمزد فروش ارز")]

        public decimal? Pspd { get; set; }

        // ارتباط با صورتحساب
        public OldInvoiceModel Invoice { get; set; }
    }
}
