/*
 * Wraps an Entity Framework Core context that opens a SQLite file at a path given by the caller
 * and exposes that file's tbl_Products table as OldKalaKedmatModel rows.
 */
using Microsoft.EntityFrameworkCore;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper
{
    public class OldKalaKedmatDatabaseService
    {
        public class AppDbContextOld : DbContext
        {
            private string _databasePath;
            public DbSet<OldKalaKedmatModel> tbl_Products { get; set; }
            public AppDbContextOld(string databasePath)
            {
                _databasePath = databasePath;
            }

            protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            {
                optionsBuilder.UseSqlite("Data Source=" + _databasePath);
            }
        }
    }
}
