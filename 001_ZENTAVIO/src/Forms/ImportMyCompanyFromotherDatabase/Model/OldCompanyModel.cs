using System.ComponentModel.DataAnnotations;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.Model
{
    /// <summary>
    /// A row of the old database's companies table, mapped by EF Core. The display names become the
    /// grid's column headers.
    /// </summary>
    public class OldCompanyModel
    {
        [Key]
        public string Companies_Id { get; set; }
        [TgDisplayName("نام شرکت")]
        public string Company_Name { get; set; }
        [TgDisplayName("شماره اقتصادی فروشنده")]
        public string Tins { get; set; }
        [TgDisplayName("آدرس سامانه")]
        public string BaseUlr { get; set; }
        [TgDisplayName("کد شعبه فروشنده")]
        public string Sbc { get; set; }
        [TgDisplayName("شماره پروانه گمرکی فروشنده")]
        public string Scln { get; set; }
        [TgDisplayName("شناسه یکتای ثبت قرارداد فروشنده")]
        public string Crn { get; set; }
        [TgDisplayName("شناسه یکتای حافظه مالیاتی")]
        public string ClienId { get; set; }
        [TgDisplayName("مسیر فایل کلید خصوصی")]
        public string FilePath { get; set; }
    }
}
