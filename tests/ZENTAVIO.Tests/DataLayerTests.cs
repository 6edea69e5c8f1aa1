using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JalaliDatePicker;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Tests
{
    public class DataLayerTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("zentavio-db").FullName;
        private readonly AppDbContext _context;
        private readonly InvoiceRepository _repository;

        public DataLayerTests()
        {
            _context = NewContext(Path.Combine(_dir, "test.db"));
            _context.Database.EnsureCreated();
            _repository = new InvoiceRepository(_context);
        }

        private static AppDbContext NewContext(string file) =>
            new AppDbContext(new DbContextOptionsBuilder<AppDbContext>().UseSqlite($"Data Source={file};Pooling=False").Options);

        public void Dispose()
        {
            _context.Dispose();
            Directory.Delete(_dir, true);
        }

        private InvoiceModel AddInvoice(long inno, long indatim, string status, string result, int ins = 1,
            decimal tbill = 100, string taxid = null, string irtaxid = null, string tins = "111")
        {
            var invoice = new InvoiceModel
            {
                Tins = tins, Indatim = indatim, Ins = ins,
                SendStatus = status, SendResult = result, Tbill = tbill, Tvam = tbill / 10, Taxid = taxid, Irtaxid = irtaxid,
                Company = new CompanyModel { Name = "c" + inno, Tins = tins, CLIENT_ID = "A1B2C3" + inno, BaseUlr = "u", PrivatFilePath = "p" }
            };
            _context.Invoices.Add(invoice);
            // Written through EF (to the backing field): the property's setter recomputes the tax id.
            _context.Entry(invoice).Property(i => i.InnoDecimal).CurrentValue = inno;
            _context.SaveChanges();
            return invoice;
        }

        [Fact]
        public void SchemaUpdaterBringsNewDatabaseToItsVersionWithBackup()
        {
            string file = Path.Combine(_dir, "fresh.db");
            using (var context = NewContext(file))
                context.Database.EnsureCreated();

            DatabaseSchemaUpdater.ApplyPendingUpdates(file);
            DatabaseSchemaUpdater.ApplyPendingUpdates(file);

            using var connection = new SqliteConnection($"Data Source={file};Pooling=False");
            connection.Open();
            using var version = connection.CreateCommand();
            version.CommandText = "PRAGMA user_version;";
            Assert.Equal(1L, (long)version.ExecuteScalar());
            Assert.Single(Directory.GetFiles(_dir, "fresh.db.before-schema-update-*.bak"));
        }

        [Fact]
        public void SchemaUpdaterAddsMissingColumnsToAnOlderFile()
        {
            string file = Path.Combine(_dir, "old.db");
            using (var connection = new SqliteConnection($"Data Source={file};Pooling=False"))
            {
                connection.Open();
                using var create = connection.CreateCommand();
                create.CommandText = "CREATE TABLE Invoices (InvoiceId INTEGER PRIMARY KEY); CREATE TABLE InvoiceItems (InvoiceItemId INTEGER PRIMARY KEY);";
                create.ExecuteNonQuery();
            }

            DatabaseSchemaUpdater.ApplyPendingUpdates(file);

            using var check = new SqliteConnection($"Data Source={file};Pooling=False");
            check.Open();
            using var columns = check.CreateCommand();
            columns.CommandText = "SELECT COUNT(*) FROM pragma_table_info('InvoiceItems') WHERE name = 'Vba';";
            Assert.Equal(1L, (long)columns.ExecuteScalar());
        }

        [Fact]
        public void StatusCountsFollowTheDateRange()
        {
            AddInvoice(1, 1000, UtilityConstant.InvoiceSended, UtilityConstant.FAILED);
            AddInvoice(2, 2000, UtilityConstant.InvoiceSended, UtilityConstant.IN_PROGRESS);
            AddInvoice(3, 3000, UtilityConstant.InvoiceSended, UtilityConstant.NOT_FOUND);
            AddInvoice(4, 4000, UtilityConstant.InvoiceSended, UtilityConstant.SUCCESS);
            AddInvoice(5, 5000, UtilityConstant.InvoiceNotSended, null);
            AddInvoice(6, 6000, UtilityConstant.InvoiceEditNotSended, UtilityConstant.FAILED);
            AddInvoice(7, 1000, UtilityConstant.InvoiceNotSended, null, tins: "222");
            AddInvoice(8, 3000, null, null);

            var all = _repository.GetInvoiceStatusCounts("111");
            Assert.Equal((1, 1, 1, 1, 3), all);

            var range = _repository.GetInvoiceStatusCounts("111", 2000, 5000);
            Assert.Equal((0, 1, 1, 1, 2), range);
        }

        [Fact]
        public void StatusListsSelectTheirInvoices()
        {
            AddInvoice(1, 1000, UtilityConstant.InvoiceSended, UtilityConstant.FAILED);
            AddInvoice(2, 2000, UtilityConstant.InvoiceSended, UtilityConstant.IN_PROGRESS);
            AddInvoice(3, 3000, UtilityConstant.InvoiceSended, UtilityConstant.NOT_FOUND);
            AddInvoice(4, 4000, UtilityConstant.InvoiceNotSended, null);
            AddInvoice(5, 5000, UtilityConstant.InvoiceEditNotSended, null);
            AddInvoice(6, 6000, UtilityConstant.InvoiceSended, UtilityConstant.SUCCESS);
            AddInvoice(7, 500, null, null);

            Assert.Equal(new long?[] { 1 }, _repository.GetFailedInvoices("111").Select(i => i.InnoDecimal));
            Assert.Equal(new long?[] { 2 }, _repository.GetInProgressInvoices("111").Select(i => i.InnoDecimal));
            Assert.Equal(new long?[] { 3 }, _repository.GetNotFoundInvoices("111").Select(i => i.InnoDecimal));
            Assert.Equal(new long?[] { 4, 5, 7 }, _repository.GetNotSendInvoices("111").Select(i => i.InnoDecimal).OrderBy(i => i));
            Assert.Equal(new long?[] { 6 }, _repository.FindByCondition(i => i.Indatim > 5500).Select(i => i.InnoDecimal));
            Assert.Empty(_repository.GetNotSendInvoices("222"));
        }

        [Fact]
        public void CardDataCountsEachSubjectAndTheNetChain()
        {
            string sent = UtilityConstant.InvoiceSended, ok = UtilityConstant.SUCCESS;
            AddInvoice(1, 1000, sent, ok, ins: 1, tbill: 100, taxid: "A");
            AddInvoice(2, 1000, sent, ok, ins: 2, tbill: 120, taxid: "B", irtaxid: "A");
            AddInvoice(3, 1000, sent, ok, ins: 1, tbill: 50, taxid: "C");
            AddInvoice(4, 1000, sent, ok, ins: 3, tbill: 50, taxid: "D", irtaxid: "C");
            AddInvoice(5, 1000, sent, ok, ins: 1, tbill: 30, taxid: "E");
            AddInvoice(6, 1000, sent, UtilityConstant.FAILED, ins: 1, tbill: 999, taxid: "F");
            AddInvoice(7, 9000, sent, ok, ins: 4, tbill: 10, taxid: "G", irtaxid: "E");

            var card = _repository.GetInvoiceCardData("111", null, 5000);

            Assert.Equal(3, card.AsliCount);
            Assert.Equal(180, card.AsliTbill);
            Assert.Equal(1, card.EslahiCount);
            Assert.Equal(1, card.EbtalCount);
            Assert.Equal(0, card.BargashtCount);
            Assert.Equal(2, card.KhalesCount);
            Assert.Equal(150, card.KhalesTbill);
        }

        [Fact]
        public void TopInvoicesAreTheLargestAndSmallestSent()
        {
            string sent = UtilityConstant.InvoiceSended, ok = UtilityConstant.SUCCESS;
            AddInvoice(1, 1000, sent, ok, tbill: 300, taxid: "MAX");
            AddInvoice(2, 2000, sent, ok, tbill: 20, taxid: "MIN");
            AddInvoice(3, 3000, sent, ok, tbill: 150, taxid: "MID");
            AddInvoice(4, 4000, UtilityConstant.InvoiceNotSended, null, tbill: 5000, taxid: "NOT");

            var summary = _repository.GetTopInvoiceSummary("111");

            Assert.Equal("MAX", summary.MaxTbillInvoice.Taxid);
            Assert.Equal("MIN", summary.MinTbillInvoice.Taxid);
            Assert.Equal("MID", _repository.GetTopInvoiceSummary("111", 2500, 3500).MaxTbillInvoice.Taxid);
        }

        [Fact]
        public void InvoiceSerialIsUniquePerClientAlsoWhenEditing()
        {
            var first = AddInvoice(1, 1000, UtilityConstant.InvoiceNotSended, null);
            var second = AddInvoice(2, 2000, UtilityConstant.InvoiceNotSended, null);
            // Written through EF, as InnoDecimal in AddInvoice: the setter recomputes the tax id.
            _context.Entry(first).Property(i => i.CLIENT_ID).CurrentValue = "A11111";
            _context.Entry(second).Property(i => i.CLIENT_ID).CurrentValue = "A11111";
            _context.SaveChanges();
            var validator = new InvoiceValidator();

            Assert.NotNull(validator.ValidateInnoDecimal("1", _repository, "A11111", false, 0));
            Assert.Null(validator.ValidateInnoDecimal("2", _repository, "A11111", true, second.InvoiceId));
            Assert.NotNull(validator.ValidateInnoDecimal("1", _repository, "A11111", true, second.InvoiceId));
        }

        [Fact]
        public void InvoiceWithWaybillGoodsAndItemsSavesAndReadsBack()
        {
            var invoice = AddInvoice(1, 1000, UtilityConstant.InvoiceNotSended, null);
            invoice.InvoiceItems = new() { new InvoiceItemModel { Sstid = "2710000138624", Sstt = "a", Am = 1, Fee = 10 },
                                           new InvoiceItemModel { Sstid = "2710000138625", Sstt = "b", Am = 2, Fee = 20 } };
            invoice.Sg = new ObservableCollection<ShippingGood> { new() { Sgid = "1111", Sgt = "x" }, new() { Sgid = "2222", Sgt = "y" } };
            _context.SaveChanges();

            using var other = NewContext(Path.Combine(_dir, "test.db"));
            var read = other.Invoices.Include(i => i.InvoiceItems).Single(i => i.InvoiceId == invoice.InvoiceId);

            Assert.Equal(new[] { "1111", "2222" }, read.Sg.Select(s => s.Sgid).OrderBy(s => s));
            Assert.Equal(new[] { "a", "b" }, read.InvoiceItems.Select(i => i.Sstt).OrderBy(s => s));
        }

        [Fact]
        public void JalaliDatesConvertBothWays()
        {
            var nowruz = new JalaliDateTime(1403, 1, 1, 10, 30);
            Assert.Equal(new DateTime(2024, 3, 20, 10, 30, 0), nowruz.GregorianDate);

            var back = new JalaliDateTime(new DateTime(2024, 3, 19));
            Assert.Equal((1402, 12, 29), (back.Year, back.Month, back.Day));

            var monthEnd = new JalaliDateTime(1402, 6, 31, 0, 0).AddMonths(1);
            Assert.Equal((1402, 7, 30), (monthEnd.Year, monthEnd.Month, monthEnd.Day));
            var overYear = new JalaliDateTime(1402, 11, 5, 0, 0).AddMonths(3);
            Assert.Equal((1403, 2, 5), (overYear.Year, overYear.Month, overYear.Day));
            var backOverYear = new JalaliDateTime(1403, 1, 10, 0, 0).AddMonths(-2);
            Assert.Equal((1402, 11, 10), (backOverYear.Year, backOverYear.Month, backOverYear.Day));
            Assert.Equal((1, 1, 1), (JalaliDateTime.MinValue.Year, JalaliDateTime.MinValue.Month, JalaliDateTime.MinValue.Day));

            // The control's closest valid day in Gregorian mode: February 31 of a non-leap year is the 28th.
            var logic = typeof(JalaliDateTime).Assembly.GetType("JalaliDatePicker.Logic");
            logic.GetField("IsJalaliCalendar").SetValue(null, false);
            try { Assert.Equal("28", logic.GetMethod("GetClosestValidDay").Invoke(null, new object[] { "2023", "02", "31" })); }
            finally { logic.GetField("IsJalaliCalendar").SetValue(null, true); }

            Assert.Throws<Exception>(() => new JalaliDateTime(1402, 7, 31, 0, 0));
        }
    }
}
