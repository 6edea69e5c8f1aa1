using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Xunit;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.ViewModel;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Tests
{
    public class InvoiceListExcelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temporary
        /// directory.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("list-").FullName;

        public void Dispose()
        {
            // Pooled SQLite connections keep the database file open, and deleting the directory
            // while the file is held can fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void OldDatabase_InvoicesWithItems_AreRead_ItemsMapToTheCurrentModel()
        {
            var path = Path.Combine(_dir, "old.db");
            // The writing context is disposed before reading, so the read below comes from the
            // file and not from tracked entities.
            using (var old = new AppDbContextOld(path))
            {
                old.Database.EnsureCreated();
                old.tbl_Invoices.Add(new OldInvoiceModel
                {
                    Inno = "00000000FF", Tins = "10101010101", Companies_Id = "c-1",
                    Items = new List<OldInvoiceItemModel> { new() { Sstid = "2710000138624", Mu = "164", Am = 2, Fee = 500, Vam = 100, Odr = 3 } }
                });
                // A second invoice with no items checks that Include yields an empty list, not
                // null.
                old.tbl_Invoices.Add(new OldInvoiceModel { Inno = "0000000100", Tins = "10101010101", Companies_Id = "c-2" });
                old.SaveChanges();
            }

            using var read = new AppDbContextOld(path);
            // Without Include the Items collections would not be loaded. Ordinal ordering puts
            // "00000000FF" first because '0' sorts before '1' at the eighth character.
            var invoices = read.tbl_Invoices.Include(i => i.Items).OrderBy(i => i.Inno).ToList();
            var items = MappingUtility.MapListToInvoiceItemModel(invoices[0].Items);

            var item = Assert.Single(items);
            Assert.Equal(("2710000138624", 2m, 500m, 100m, 3m), (item.Sstid, item.Am.Value, item.Fee.Value, item.Vam.Value, item.Odr.Value));
            // The unit code is resolved to its display name through the unit list.
            Assert.Equal(UtilityConstant.GetUnits().First(u => u.Code == "164").Name, item.MuName);
            Assert.Empty(invoices[1].Items);
        }

        [Fact]
        public void OldDatabase_ItemsMapAlikeThroughTheReflectionMapper()
        {
            var old = new List<OldInvoiceItemModel> { new() { Sstid = "2710000138624", Mu = "164", Am = 2, Fee = 500, Vam = 100, Odr = 3 } };

            // The reflection-based mapper must produce the same values as the typed mapper used
            // above.
            var item = Assert.Single(MappingUtility.MapListToInvoiceItemModel_(old));

            Assert.Equal(("2710000138624", 2m, 500m, 100m, 3m), (item.Sstid, item.Am.Value, item.Fee.Value, item.Vam.Value, item.Odr.Value));
            Assert.Equal(MappingUtility.MapToInvoiceItemModel(old[0]).MuName, item.MuName);
        }
    }
}
