using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.Helper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.MoaddyanServices.NewWebServer;

namespace ZENTAVIO.Tests
{
    /// <summary>Tax id, keys, mapping, send and inquiry against the stand-in server, PDF.</summary>
    [Collection("serial")]
    public class TaxTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("tax").FullName;
        private static readonly DateTime Date = new DateTime(2024, 5, 10, 10, 30, 1);

        /// <summary>
        /// The environment variable is process-wide, which is why this class belongs to the serial
        /// collection and does not run in parallel with others.
        /// </summary>
        public TaxTests() => Environment.SetEnvironmentVariable("TAX_STANDIN_DIR", dir);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TAX_STANDIN_DIR", null);
            Directory.Delete(dir, true);
        }

        // Verhoeff computed from the group D5 and the generator of its permutation, apart from the stand-in's tables.
        private static int Verhoeff(string digits)
        {
            // Digits are read from the right. The digit at position i is passed (i + 1) % 8 times
            // through this permutation, since it has order 8.
            int[] p1 = { 1, 5, 7, 6, 2, 8, 3, 0, 9, 4 };
            // Multiplication in D5: 0 to 4 are rotations and 5 to 9 are reflections.
            int D(int j, int k) => j < 5 ? (k < 5 ? (j + k) % 5 : 5 + (j + k) % 5) : (k < 5 ? 5 + (j - k + 5) % 5 : (j - k + 5) % 5);
            int c = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int d = digits[digits.Length - 1 - i] - '0';
                for (int n = 0; n < (i + 1) % 8; n++) d = p1[d];
                c = D(c, d);
            }
            // The check digit is the inverse of c in D5. A rotation c becomes (5 - c) % 5, and
            // reflections are their own inverse.
            return c < 5 ? (5 - c) % 5 : c;
        }

        private CompanyModel Company(string memoryId, string tins, bool register = true, RSA otherKey = null)
        {
            using RSA rsa = RSA.Create(2048);
            using X509Certificate2 cert = new CertificateRequest("CN=" + memoryId, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            var company = new CompanyModel
            {
                Tins = tins, CLIENT_ID = memoryId, BaseUlr = "https://standin.invalid/",
                PrivatFilePath = Path.Combine(dir, memoryId + ".txt"), CertificatePath = Path.Combine(dir, memoryId + ".crt")
            };
            // Passing otherKey writes a private key that does not pair with the certificate, which
            // is what the mismatch test needs.
            File.WriteAllText(company.PrivatFilePath, (otherKey ?? rsa).ExportPkcs8PrivateKeyPem());
            File.WriteAllText(company.CertificatePath, cert.ExportCertificatePem());
            // Only registered memories appear in the fiscal lookup; unregistered companies are
            // enough for the key and mapping tests.
            if (register)
                AddEntry("fiscal-memories.json", new { MemoryId = memoryId, EconomicCode = tins, NameTrade = "Co " + memoryId, FiscalStatus = "ACTIVE", NationalId = "10100000001", company.CertificatePath });
            return company;
        }

        private void AddEntry(string file, object entry)
        {
            string path = Path.Combine(dir, file);
            // Deserializing to List<object> keeps the earlier entries as JSON elements, so they
            // serialize back unchanged when the new entry is appended.
            var list = File.Exists(path) ? JsonSerializer.Deserialize<List<object>>(File.ReadAllText(path)) : new List<object>();
            list.Add(entry);
            File.WriteAllText(path, JsonSerializer.Serialize(list));
        }

        /// <summary>
        /// Each item gets a distinct 13-digit Sstid ending in its index. Am 2 × Fee 1000 gives
        /// Prdis 2000, and Vam is 200.6 so the rounding can be checked.
        /// </summary>
        private static InvoiceModel Invoice(CompanyModel company, params string[] items) => new InvoiceModel
        {
            Inno = "0000000001", Tins = company.Tins, Inty = 1, Inp = 1, Ins = 1, TinbName = "Buyer",
            Indatim = new DateTimeOffset(Date).ToUnixTimeMilliseconds(), Taxid = Services.TgGenerateTaxId(company.CLIENT_ID, 1, Date),
            InvoiceItems = items.Select((s, i) => new InvoiceItemModel { Sstid = "271000013862" + i, Sstt = s, Am = 2, Fee = 1000, Prdis = 2000, Vra = 10, Vam = 200.6m, Tsstam = 2200 }).ToList()
        };

        [Fact]
        public void TaxId_HasMemoryDaysSerialAndVerhoeffDigit()
        {
            string taxId = Services.TgGenerateTaxId("A1B2C3", 6699, Date);
            // The day count uses the UTC date, so the expected value does not depend on the
            // machine's time zone.
            long days = (new DateTimeOffset(Date).UtcDateTime.Date - DateTime.UnixEpoch).Days;

            Assert.Equal(22, taxId.Length);
            // 21 leading characters: the memory id, the day count as five hex digits, and serial
            // 6699 as hex 1A2B zero-padded to ten characters.
            Assert.Equal("A1B2C3" + days.ToString("X5") + "0000001A2B", taxId[..21]);
            // The last character is the Verhoeff digit over a decimal string built from the memory
            // id, the day count padded to six digits and the serial padded to twelve.
            Assert.Equal(Verhoeff("651662673" + days.ToString("D6") + "000000006699"), taxId[21] - '0');
            Assert.NotNull(ZENTAVIO.Utility.DateConverter.calculateTaxid("A1B2C3", "6699", Date));
        }

        [Fact]
        public void ConfigTaxApiService_RefusesKeyOfAnotherCertificate_AcceptsItsPair()
        {
            using RSA stranger = RSA.Create(2048);
            var (refused, message) = ServicePrivateKeyFilePath.ConfigTaxApiService(Company("A11111", "10100000000001", false, stranger));
            Assert.True(refused);
            Assert.Contains("همخوانی ندارد", message);

            Assert.Equal((false, (string)null), ServicePrivateKeyFilePath.ConfigTaxApiService(Company("B22222", "10100000000002", false)));
        }

        [Fact]
        public void MapToInvoiceDto_CarriesHeaderItemsPaymentAndWaybillGoods_AndPrintShowsThem()
        {
            InvoiceModel invoice = Invoice(Company("A11111", "10100000000001", false), "ItemAlpha", "ItemBeta");
            invoice.Iinn = "123456"; invoice.Pmt = 2; invoice.Pv = 4400; invoice.Tbill = 4401.5m;
            // Paid at the moment of issue (1403/02/21 10:30 is Date); the customs declaration the same day.
            invoice.Pdt_1 = invoice.Cdcd_1 = "1403/02/21"; invoice.Pdt_2 = "10:30";
            invoice.Sg = new ObservableCollection<ShippingGood> { new ShippingGood { Sgid = "SG1", Sgt = "Wheat" }, new ShippingGood { Sgid = "SG2", Sgt = "Rice" } };

            var dto = Map.MapToInvoiceDto(invoice);

            Assert.Equal((invoice.Taxid, "0000000001", "10100000000001", invoice.Indatim, (int?)1), (dto.Header.taxid, dto.Header.inno, dto.Header.tins, dto.Header.indatim, dto.Header.inp));
            // Amounts are sent as whole numbers: 4401.5 becomes 4402, and below Vam 200.6 becomes
            // 201.
            Assert.Equal((long?)4402, dto.Header.tbill);
            Assert.Equal(new[] { "ItemAlpha", "ItemBeta" }, dto.Body.Select(b => b.sstt));
            Assert.Equal((long?)201, dto.Body[0].vam);
            Assert.Equal(("123456", (int?)2, (long?)4400), (dto.Payments.Single().iinn, dto.Payments[0].pmt, dto.Payments[0].pv));
            // The payment date and time equal the issue moment, so pdt carries the same
            // milliseconds as Indatim.
            Assert.Equal(invoice.Indatim, dto.Payments[0].pdt);
            // cdcd is the declaration date as a whole number of days since the Unix epoch.
            Assert.Equal((Date.Date - DateTime.UnixEpoch).Days, dto.Header.cdcd);
            Assert.Equal(new[] { "SG1:Wheat", "SG2:Rice" }, dto.Header.sg.Select(g => g.sgid + ":" + g.sgt));

            string printed = ZENTAVIO.MoaddyanServices.NewWebServer.Print.PrintInvoice(dto);
            Assert.Contains("Sgid: SG2, Sgt: Rice", printed);
            Assert.Contains("Sstt: ItemBeta", printed);
        }

        [Fact]
        public void Company_ChecksConnection_AndLooksUpBuyer()
        {
            CompanyModel company = Company("A11111", "10100000000001");
            AddEntry("taxpayers.json", new { EconomicCode = "10100000000001", NameTrade = "Seller Co", TaxpayerStatus = "ACTIVE" });
            AddEntry("taxpayers.json", new { EconomicCode = "14000000000009", NameTrade = "Buyer Co", TaxpayerStatus = "ACTIVE", PostalcodeTaxpayer = "1111111111" });

            var (isError, _, seller, fiscal) = ServicePrivateKeyFilePath.TgGetFiscalInformation(company);
            Assert.False(isError);
            Assert.Equal(("Seller Co", company.Tins, "ACTIVE"), (seller.NameTrade, fiscal.EconomicCode, fiscal.FiscalStatus));

            Assert.Equal("1111111111", ServicePrivateKeyFilePath.GetEconomicCodeInfo(company, "14000000000009").Item3.PostalcodeTaxpayer);
            Assert.Null(ServicePrivateKeyFilePath.GetEconomicCodeInfo(company, "14000000000000").Item3);
        }

        [Fact]
        public void SentInvoices_InquiredAfterConfig_GoodSucceeds_WrongTaxIdFails()
        {
            CompanyModel a = Company("A11111", "10100000000001"), b = Company("B22222", "10100000000002");
            InvoiceModel good = Invoice(a, "ItemAlpha"), bad = Invoice(b, "ItemBeta");
            // Adds one to the final check digit (wrapping 9 to 0), so the id keeps its form but
            // fails the Verhoeff check.
            bad.Taxid = bad.Taxid[..21] + (char)('0' + (bad.Taxid[21] - '0' + 1) % 10);

            var (errA, _, sentA) = ServicePrivateKeyFilePath.TgSendInvoice(a, good);
            var (errB, _, sentB) = ServicePrivateKeyFilePath.TgSendInvoice(b, bad);
            // Sending succeeds for both; the wrong check digit shows up only in the later inquiry.
            Assert.False(errA || errB);

            // As the invoice list does before a bulk inquiry: configure, then inquire.
            Assert.False(ServicePrivateKeyFilePath.ConfigTaxApiService(a).Item1);
            var (isError, _, result) = ServicePrivateKeyFilePath.InquiryByRefrencenumber(a, sentA.ReferenceNumber);
            Assert.False(isError);
            Assert.Equal(("SUCCESS", good.Taxid, sentA.Uid), (result.Status, result.FiscalId, result.Uid));
            Assert.Empty(result.Data.Error);

            Assert.False(ServicePrivateKeyFilePath.ConfigTaxApiService(b).Item1);
            result = ServicePrivateKeyFilePath.InquiryByUid(b, sentB.Uid).Item3;
            Assert.Equal("FAILED", result.Status);
            Assert.Contains(result.Data.Error, e => e.Message.Contains("رقم کنترلی"));
        }

        private class KeptDocument : Document
        {
            /// <summary>
            /// Records every element added, so the table widths can be read back after the document
            /// is closed.
            /// </summary>
            public readonly List<IElement> Added = new List<IElement>();
            public KeptDocument() : base(iTextSharp.text.PageSize.A4.Rotate(), 30, 30, 30, 30) { }
            public override bool Add(IElement element) { Added.Add(element); return base.Add(element); }
        }

        [Fact]
        public void InvoiceDocument_WritesOneRowPerItem()
        {
            string path = Path.Combine(dir, "invoice.pdf");
            var doc = new InvoiceDocument(Invoice(Company("A11111", "10100000000001", false), "ItemAlpha", "ItemBeta"), new CompanyModel { Name = "Seller" });
            // GeneratePdf's own body can't run here (its catch names CustomMessageBox, a WPF window), so its
            // steps run in its order: embedded font, footer event, the sections.
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // The sections are private instance methods, so they are invoked through reflection in
            // the order GeneratePdf uses.
            object Run(string name, params object[] args) => typeof(InvoiceDocument).GetMethod(name, flags).Invoke(doc, args);
            Run("InitializeFonts");
            var document = new KeptDocument();
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var writer = PdfWriter.GetInstance(document, stream);
                writer.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
                // The footer event is a private nested type and takes the font loaded by
                // InitializeFonts, so that call must come first.
                writer.PageEvent = (IPdfPageEvent)Activator.CreateInstance(typeof(InvoiceDocument).GetNestedType("FooterEvent", BindingFlags.NonPublic),
                    typeof(InvoiceDocument).GetField("vazirFont", flags).GetValue(doc));
                document.Open();
                foreach (string section in new[] { "AddHeader", "AddInvoiceDetails", "AddSellerInfo", "AddBuyerInfo", "AddItemsTable", "AddSummary", "AddSignatures" })
                    Run(section, document);
                document.Close();
            }

            var reader = new PdfReader(path);
            // Identity-H text: map glyph ids back to characters through the font's ToUnicode map.
            var map = new Dictionary<int, char>();
            for (int i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream s)
                    foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(s)), @"<([0-9a-fA-F]{4})> ?<([0-9a-fA-F]{4})> ?<([0-9a-fA-F]{4})>"))
                        for (int g = Convert.ToInt32(m.Groups[1].Value, 16), u = Convert.ToInt32(m.Groups[3].Value, 16); g <= Convert.ToInt32(m.Groups[2].Value, 16); g++, u++)
                            map[g] = (char)u;
            string Text(byte[] content)
            {
                var text = new StringBuilder();
                var tokens = new PrTokeniser(content);
                while (tokens.NextToken())
                    if (tokens.TokenType == PrTokeniser.TK_STRING)
                        for (int k = 0; k + 1 < tokens.StringValue.Length; k += 2)
                            text.Append(map.GetValueOrDefault(tokens.StringValue[k] << 8 | tokens.StringValue[k + 1], '?'));
                return text.ToString();
            }
            var page = Text(reader.GetPageContent(1));

            // Exactly one match per description shows that each item got a single row.
            Assert.Single(Regex.Matches(page, "ItemAlpha"));
            Assert.Single(Regex.Matches(page, "ItemBeta"));
            // Widths run from the leftmost column: the row number, the last width, is the narrowest, the description the widest.
            float[] widths = document.Added.OfType<PdfPTable>().Single(t => t.NumberOfColumns == 11).RelativeWidths;
            Assert.Equal((10, 8), (Array.IndexOf(widths, widths.Min()), Array.IndexOf(widths, widths.Max())));
            // The footer's "of N" total is the shared template, the page's only form XObject.
            var xobjects = reader.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
            // Single() asserts the page holds exactly one XObject; its text must be the total page
            // count.
            Assert.Equal(reader.NumberOfPages.ToString(), Text(PdfReader.GetStreamBytes((PrStream)xobjects.GetAsStream(xobjects.Keys.Single()))));
        }
    }
}
