using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Data.Sqlite;
using Xunit;
using ZENTAVIO.Forms.GhovahiElectro;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.Model;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Tests
{
    public class CompanyGoodsCustomersTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("zentavio-comp-").FullName;

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void OldRows_MapToCurrentModels()
        {
            var company = MappingUtility.MapToCompanyModel(new OldCompanyModel
            { Companies_Id = "7", Company_Name = "آلفا", Tins = "10101010101", Sbc = "12", Scln = "s", Crn = "c", ClienId = "A1B2C3" });
            Assert.Equal(("آلفا", "10101010101", "A1B2C3", "12", "s", "c"), (company.Name, company.Tins, company.CLIENT_ID, company.Sbc, company.Scln, company.Crn));
            // Missing unique-index fields become "" so the import's duplicate lookup compares them.
            Assert.Equal(("", ""), (company.BaseUlr, company.PrivatFilePath));

            var goods = MappingUtility.MapToKalaKedmatModel(new OldKalaKedmatModel { Products_Id = "x", Sstid = "1234567890123", Sstt = "پیچ", Vra = 10m });
            Assert.Equal(("1234567890123", "پیچ", 10m), (goods.Sstid, goods.Sstt, goods.Vra));

            var customer = MappingUtility.MapToCustomerModel(new OldCustomerModel { Customer_Name = "رضا", Tinb = "12345678901", Bid = "0012345678", Bpc = "1234567890", Bbc = "0001" });
            Assert.Equal(("رضا", "12345678901", "0012345678", "1234567890", "0001"), (customer.Name, customer.Tinb, customer.Bid, customer.Bpc, customer.Bbc));
        }

        [Fact]
        public void GoodsAndCustomersImports_ReadOldDatabaseFile()
        {
            string path = Path.Combine(dir, "old.db");
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = @"
CREATE TABLE tbl_Customers(Customers_Id INTEGER PRIMARY KEY, Bpc TEXT, Bid TEXT, Tinb TEXT, Customer_Name TEXT, Bbc TEXT, Bpn TEXT, Billid TEXT);
CREATE TABLE tbl_Products(Products_Id TEXT PRIMARY KEY, Sstid TEXT, Sstt TEXT, Vra NUMERIC);
CREATE TABLE tbl_Companies(Companies_Id TEXT PRIMARY KEY, Company_Name TEXT, Tins TEXT, BaseUlr TEXT, Sbc TEXT, Scln TEXT, Crn TEXT, ClienId TEXT, FilePath TEXT);";
                command.ExecuteNonQuery();
            }
            using (var old = new OldKalaKedmatDatabaseService.AppDbContextOld(path))
            {
                old.tbl_Products.AddRange(new OldKalaKedmatModel { Products_Id = "p1", Sstid = "1234567890123", Sstt = "پیچ", Vra = 9 },
                    new OldKalaKedmatModel { Products_Id = "p2", Sstid = "2345678901234", Sstt = "مهره", Vra = 10.5m },
                    new OldKalaKedmatModel { Products_Id = "p3", Sstid = "3456789012345", Sstt = "ناقص" });
                old.SaveChanges();
            }
            using (var old = new OldCustomerDatabaseService.AppDbContextOld(path))
            {
                old.tbl_Customers.AddRange(new OldCustomerModel { Customers_Id = 1, Bpc = "1234567890", Bid = "0012345678", Tinb = "12345678901", Customer_Name = "رضا" },
                    new OldCustomerModel { Customers_Id = 2, Customer_Name = "بی نام" });
                old.SaveChanges();
            }

            using (var old = new OldKalaKedmatDatabaseService.AppDbContextOld(path))
            {
                var goods = old.tbl_Products.ToList().OrderBy(p => p.Products_Id).Select(MappingUtility.MapToKalaKedmatModel).ToList();
                Assert.Equal(new decimal?[] { 9m, 10.5m, null }, goods.Select(g => g.Vra));
                Assert.Equal("مهره", goods[1].Sstt);
            }
            using (var old = new OldCustomerDatabaseService.AppDbContextOld(path))
            {
                var customers = old.tbl_Customers.OrderBy(c => c.Customers_Id).ToList().Select(MappingUtility.MapToCustomerModel).ToList();
                Assert.Equal(("رضا", "12345678901"), (customers[0].Name, customers[0].Tinb));
                Assert.Null(customers[1].Tinb); // the import lists this one as incomplete
            }
        }

        [Fact]
        public void KeysAndCsrPage_WritesKeyPairAndRequestOfTypedApplicant()
        {
            string[] paths = KeyAndCsrFiles.Write(dir, "Alpha Trading Co", " 10101010101 ", "Non-Governmental");
            Assert.Equal(new[] { "10101010101_PrivateKey.txt", "10101010101_PublicKey.txt", "10101010101.csr" }, paths.Select(Path.GetFileName));

            string keyPem = File.ReadAllText(paths[0]);
            Assert.StartsWith("-----BEGIN PRIVATE KEY-----", keyPem);
            using var key = RSA.Create();
            key.ImportFromPem(keyPem);
            Assert.Equal(2048, key.KeySize);

            var request = CertificateRequest.LoadSigningRequestPem(File.ReadAllText(paths[2]), HashAlgorithmName.SHA256);
            string subject = request.SubjectName.Name;
            Assert.Contains("CN=Alpha Trading Co", subject);
            Assert.Contains("10101010101", subject);
            Assert.Contains("O=Non-Governmental", subject);
            Assert.Contains("C=IR", subject);
            Assert.Equal(key.ExportSubjectPublicKeyInfo(), request.PublicKey.ExportSubjectPublicKeyInfo());
            using (var publicKey = RSA.Create())
            {
                publicKey.ImportFromPem(File.ReadAllText(paths[1]));
                Assert.Equal(key.ExportSubjectPublicKeyInfo(), publicKey.ExportSubjectPublicKeyInfo());
            }
        }

        [Fact]
        public void GoodsEditDialog_TakesDotRateUnderCommaCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var type = typeof(BaseModels.KalaKedmatModel).Assembly.GetType("ZENTAVIO.Forms.KalaKedmat.ViewModel.AddEditKalaKedmatViewModel");
                var goods = new BaseModels.KalaKedmatModel { Sstid = "1234567890123", Vra = 12.5m };
                // Edit mode; the unit of work's context is never opened here.
                var dialog = (NotifyDataErrorBase)Activator.CreateInstance(type, new Database.UnitOfWork(new Database.AppDbContext()), goods);

                // The stored rate is shown with a dot and passes the rate check; a typed dot rate is taken.
                Assert.Equal("12.5", type.GetProperty("VraString").GetValue(dialog));
                Assert.False(dialog.HasErrors);
                type.GetProperty("VraString").SetValue(dialog, "9.25");
                Assert.False(dialog.HasErrors);
                Assert.Equal(9.25m, goods.Vra);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
