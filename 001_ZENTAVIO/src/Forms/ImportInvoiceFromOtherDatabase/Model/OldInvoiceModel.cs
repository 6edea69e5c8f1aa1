/*
 * Describes one invoice row read from an older database as a flat set of mostly nullable
 * properties. Going by their labels, these cover an int key, identifiers, issue and creation
 * moments, buyer and seller details, decimal totals, settlement and payment details, and send
 * status, plus a list of item rows. Most properties carry a TgDisplayName label, the same
 * attribute the customer import model uses for the Persian titles its grid columns read through
 * ModelsHelper.GetDisplayName.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model
{
   public class OldInvoiceModel
    {

        /// <summary>
        /// Marked explicitly because Invoices_Id does not follow EF Core's key convention of Id or
        /// the type name plus Id.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int  Invoices_Id{ get; set; }
        #region شماره/کد

        [TgDisplayName("شماره منحصربه فرد مالیاتی")]
        public string? Taxid { get; set; } = null;


        #endregion

        #region تاریخ
        /// <summary>
        /// The issue moment is kept three ways: as a long Unix value here, and as separate date and
        /// time strings in Indatim_1 and Indatim_2. Nothing in this class keeps the three in step.
        /// </summary>
        [TgDisplayName(" تاریخ و زمان صدور یونیکس")]
         public long ? Indatim { get; set; }=null;
         [TgDisplayName("تاریخ صدور")]
        public string? Indatim_1 { get; set; } = null;
         [TgDisplayName("زمان صدور")]
        public string? Indatim_2 { get; set; } = null;
         /// <summary>
         /// The creation moment uses the same three-part layout.
         /// </summary>
         [TgDisplayName(" تاریخ و زمان ایجاد یونیکس")]
        public long? Indati2m { get; set; }=null;
         [TgDisplayName("تاریخ ایجاد")]
        public string? Indati2m_1 { get; set; } = null;
         [TgDisplayName("زمان ایجاد")]
        public string? Indati2m_2 { get; set; }=null;
        #endregion

        /// <summary>
        /// Type, pattern and subject are stored as int codes. This class holds no list of their
        /// allowed values.
        /// </summary>
        [TgDisplayName("نوع صورتحساب")]
        public int? Inty { get; set; }=null;
        [TgDisplayName("سریال صورتحساب")]
        public string? Inno { get; set; }=null;
        [TgDisplayName("شماره مالیاتی صورتحساب مرجع")]
        public string? Irtaxid { get; set; }=null;
        [TgDisplayName("الگو صورتحساب")]
        public int? Inp { get; set; }=null;
        [TgDisplayName("موضوع صورتحساب")]
        public int? Ins { get; set; }=null;
        /// <summary>
        /// Tins, Tinb and Sbc are declared as string without ?, unlike most text fields here.
        /// </summary>
        [TgDisplayName("شماره اقتصادی فروشنده")]
        public string Tins { get; set; }=null;
        [TgDisplayName("نوع شخص خریدار")]
        public int? Tob { get; set; }=null;
        [TgDisplayName("شماره/شناسه ملی خریدار")]
        public string? Bid { get; set; }=null;
        [TgDisplayName("شماره اقتصادی خریدار")]
        public string Tinb { get; set; } = null;
        [TgDisplayName("کد شعبه فروشنده")]
        public string Sbc { get; set; } = null;
        [TgDisplayName("کد پستی خریدار")]
        public string? Bpc { get; set; } = null;
        [TgDisplayName("کد شعبه خریدار")]
        public string? Bbc { get; set; } = null;
        [TgDisplayName("نوع پرواز")]
        public int? Ft { get; set; }=null;
        [TgDisplayName("شماره گذرنامه خریدار")]
        public string? Bpn { get; set; }=null;
        [TgDisplayName("شماره پروانه گمرکی")]
        public string? Scln { get; set; }=null;
        [TgDisplayName("کد گمرک محل اظهار فروشنده")]
        public string? Scc { get; set; }=null;
        [TgDisplayName("شماره قرارداد پیمانکاری")]
        public string? Crn { get; set; }=null;
        [TgDisplayName("شماره اشتراک/ شناسه قبض بهره بردار")]
        public string? Billid { get; set; }=null;
        /// <summary>
        /// Amounts are decimal? so an absent total stays null rather than reading as 0.
        /// </summary>
        [TgDisplayName("مجموع مبلغ قبل از کسر تخفیف")]
        public decimal? Tprdis { get; set; }=null;
        [TgDisplayName("مجموع تخفیفات")]
        public decimal? Tdis { get; set; }=null;
        [TgDisplayName("مجموع مبلغ پس از تخفیف")]
        public decimal? Tadis { get; set; }=null;
        [TgDisplayName("مجموع مالیات بر ارزش افزوده")]
        public decimal? Tvam { get; set; }=null;
        [TgDisplayName("مجموع سایر مالیات، عوارض و وجوه قانونی")]
        public decimal? Todam { get; set; }=null;
        [TgDisplayName("مجموع صورتحساب")]
        public decimal? Tbill { get; set; }=null;
        [TgDisplayName("روش تسویه")]
        public int? Setm { get; set; }=null;
        /// <summary>
        /// Cash and credit amounts are separate columns; nothing here checks them against Tbill.
        /// </summary>
        [TgDisplayName("مبلغ پرداختی نقدی")]
        public decimal? Cap { get; set; }=null;
        [TgDisplayName("مبلغ نسیه")]
        public decimal? Insp { get; set; }=null;
        [TgDisplayName("مجموع سهم مالیات بر ارزش افزوده از پرداخت")]
        public decimal? Tvop { get; set; }=null;
        [TgDisplayName("مالیات موضوع ماده 17")]
        public decimal? Tax17 { get; set; } = null;
        [TgDisplayName("شماره کوتاژ اظهارنامه گمرکی")]
        public string? Cdcn { get; set; }=null;
        /// <summary>
        /// This Unix date is an int?, while the other Unix fields in this class are long?.
        /// </summary>
        [TgDisplayName("تاریخ کوتاژ اظهارنامه گمرکی یونیکس")]
        public int? Cdcd { get; set; }=null;
        [TgDisplayName("تاریخ کوتاژ اظهارنامه گمرکی")]
        public string? Cdcd_1 { get; set; }=null;
        [TgDisplayName("مجموع وزن خالص")]
        public decimal? Tonw { get; set; }=null;
        [TgDisplayName("مجموع ارزش ریالی")]
        public decimal? Torv { get; set; }=null;
        [TgDisplayName("مجموع ارزش ارزی")]
        public decimal? Tocv { get; set; }=null;
        [TgDisplayName("شماره سوییچ پرداخت")]
        public string? Iinn { get; set; }=null;
        [TgDisplayName("شماره پذیرنده فروشگاهی")]
        public string? Acn { get; set; }=null;
        [TgDisplayName("شماره پایانه")]
        public string? Trmn { get; set; }=null;
        [TgDisplayName("روش پرداخت")]
        public int? Pmt { get; set; }=null;
        [TgDisplayName("شماره پیگیری / شماره مرجع")]
        public string? Trn { get; set; }=null;
        [TgDisplayName("شماره کارت پرداخت کننده صورتحساب")]
        public string? Pcn { get; set; }=null;
        [TgDisplayName("پرداخت کننده صورتحساب شماره/شناسه ملی ")]
        public string? Pid { get; set; }=null;
        /// <summary>
        /// The payment moment follows the same pattern of a long value plus date and time strings
        /// as the issue time.
        /// </summary>
        [TgDisplayName("تاریخ پرداخت یونیکس")]
        public long? Pdt { get; set; }=null;
        [TgDisplayName("تاریخ پرداخت")]
        public string? Pdt_1 { get; set; }=null;
        [TgDisplayName("زمان پرداخت")]
        public string? Pdt_2 { get; set; }=null;
        /// <summary>
        /// The payment amount is a long?, not a decimal like the totals above.
        /// </summary>
        [TgDisplayName("مبلغ پرداخت")]
        public long? Pv { get; set; }=null;
        [TgDisplayName("رفرنس نامبر")]
        public string? RefrenceNumber { get; set; }=null;
        [TgDisplayName("وضعیت ارسال")]
        public string? SendStatus { get; set; }=null;
        [TgDisplayName("نتیجه ارسال")]
        public string? ResultStatus { get; set; }=null;
        /// <summary>
        /// A nullable string with no TgDisplayName, unlike the labelled fields.
        /// </summary>
        public string? Companies_Id { get; set; }=null;

        /// <summary>
        /// Item rows for this invoice. EF Core treats this list as a navigation to
        /// OldInvoiceItemModel. It stays null until something assigns it, such as EF Core loading
        /// the related items.
        /// </summary>
        public List<OldInvoiceItemModel>? Items { get; set; }
    }
}
