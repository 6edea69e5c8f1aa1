/*
 * Reads customer rows from an older SQLite file. AppDbContextOld takes the file path in its
 * constructor and applies it in OnConfiguring through EF Core's SQLite provider. Its tbl_Customers
 * set maps each row to an OldCustomerModel, whose properties the import grid turns into columns.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Microsoft.EntityFrameworkCore;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper
{
    public class OldCustomerDatabaseService
    {
        public class AppDbContextOld : DbContext
        {
            private string _databasePath;
            public   DbSet<OldCustomerModel> tbl_Customers { get; set; }

            public AppDbContextOld(string databasePath) // سازنده برای دریافت مسیر فایل
            {
                _databasePath = databasePath;
            }

            /// <summary>
            /// EF Core calls this when the context is first used, so the path must already be set
            /// by then. No options are passed in from outside.
            /// </summary>
            protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            {
                optionsBuilder.UseSqlite($"Data Source={_databasePath}");

            }
        }

    }
    public class OldCustomerModel
    {
        /// <summary>
        /// Needed because Customers_Id does not match EF Core's key naming convention.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int  Customers_Id{ get; set; }
        #region مشخصات خریدار
        [TgDisplayName("کد پستی خریدار")]
        public string? Bpc { get; set; } = null;
        [TgDisplayName("شماره ملی خریدار")]
        public string? Bid { get; set; } = null;
        [TgDisplayName("شماره اقتصادی خریدار")]
        public string Tinb { get; set; } = null;
        [TgDisplayName("اسم خریدار")]
        public string? Customer_Name { get; set; } = null;
        [TgDisplayName("کد شعبه خریدار")]
        public string? Bbc { get; set; } = null;
        [TgDisplayName("شماره گذرنامه خریدار")]
        public string? Bpn { get; set; } = null;
        [TgDisplayName("شماره اشتراک/ شناسه قبض بهره بردار")]
        public string? Billid { get; set; } = null;
        #endregion
    }

}
