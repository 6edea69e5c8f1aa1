/*
 * Row shape of the products table in the older database: a string key, an identifier, a
 * description and an optional rate, with display-name attributes that the preview grid uses as
 * column headers.
 */
using System.ComponentModel.DataAnnotations;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper
{
    public class OldKalaKedmatModel
    {
       [Key]
       public string Products_Id { get; set; }
       [TgDisplayName("شناسه کالا و خدمت")]
       public string Sstid { get; set; }
       [TgDisplayName("شرح کالا و خدمت")]
       public string Sstt { get; set; }
       [TgDisplayName("نرخ مالیات بر ارزش افزوده")]
       public decimal? Vra { get; set; }

    }
}
