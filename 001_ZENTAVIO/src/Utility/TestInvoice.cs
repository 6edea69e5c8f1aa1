/*
 * Builds one fixed sample invoice: a header and a single body line with hard-coded amounts, then
 * wraps them in an InvoiceDto. Every property is set through reflection by name. The tax ID comes
 * from the tax library's generator, fed the same invoice number that goes into Inno. The header
 * totals repeat the single line's figures: 2 × 500000 = 1000000 before discount, no discount, 10%
 * gives 100000, and the total is 1100000.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using static ZENTAVIO.BaseModels.Enum.InvoiceEnum;
using static ZENTAVIO.BaseModels.Enum.KalaHizmatType;
using static ZENTAVIO.BaseModels.Enum.SanadEnum;
using static ZENTAVIO.BaseModels.Enum.TaxRateCode;
using static ZENTAVIO.BaseModels.Enum.TaxTypeEnum;
using static ZENTAVIO.BaseModels.Enum.TaxUnitMeasurement;
using TaxCollectData.Library.Dto.Content;
using TaxCollectData.Library.Business;

namespace ZENTAVIO.Utility
{
    public class TestInvoice
    {
        public static InvoiceDto makeInvoiceFrosh()
        {
            Random random = new Random();
           // Feeds both the tax ID generator and the Inno string below, so the two stay in step
           // when this number changes.
           long invoiceNumber = 1015;
            // One timestamp in Unix milliseconds from local now, reused for both Indatim and
            // Indati2m.
            long currentTimeMilliseconds =
                 new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
            // DateTime.Now is read again here, separately from the timestamp above, so the two
            // instants can differ by a few milliseconds.
            string taxId = TaxApiService.Instance.TaxIdGenerator.GenerateTaxId("XXXXXX", invoiceNumber, DateTime.Now);
            InvoiceHeaderDto invoiceHeader = new InvoiceHeaderDto();

            // A misspelled property name makes GetProperty return null and SetValue throw
            // NullReferenceException. A value whose boxed type doesn't match the property makes
            // SetValue throw ArgumentException, hence the explicit (int) and (decimal) casts.
            typeof(InvoiceHeaderDto).GetProperty("Inty").SetValue(invoiceHeader, (int)1);
            typeof(InvoiceHeaderDto).GetProperty("Inp").SetValue(invoiceHeader, (int)1);
            typeof(InvoiceHeaderDto).GetProperty("Ins").SetValue(invoiceHeader, (int)1);
            typeof(InvoiceHeaderDto).GetProperty("Tob").SetValue(invoiceHeader, (int)2);
            // Hex of the number, left-padded with zeros to 10 characters: 1015 is 0x3F7, so this
            // gives "00000003F7".
            typeof(InvoiceHeaderDto).GetProperty("Inno").SetValue(invoiceHeader, (string.Format("{0:X}", invoiceNumber)).PadLeft(10, '0'));

            typeof(InvoiceHeaderDto).GetProperty("Tins").SetValue(invoiceHeader, "10000000001");
            typeof(InvoiceHeaderDto).GetProperty("Tinb").SetValue(invoiceHeader, "10000000002");
            // The header totals must agree with the body: Tadis = Tprdis − Tdis = 1000000, and
            // Tbill = Tadis + Tvam + Todam = 1100000.
            typeof(InvoiceHeaderDto).GetProperty("Tprdis").SetValue(invoiceHeader, (decimal)1000000);
            typeof(InvoiceHeaderDto).GetProperty("Tdis").SetValue(invoiceHeader, decimal.Zero);
            typeof(InvoiceHeaderDto).GetProperty("Tadis").SetValue(invoiceHeader, (decimal)1000000);
            typeof(InvoiceHeaderDto).GetProperty("Tvam").SetValue(invoiceHeader, (decimal)100000);
            typeof(InvoiceHeaderDto).GetProperty("Todam").SetValue(invoiceHeader, decimal.Zero);
            typeof(InvoiceHeaderDto).GetProperty("Tbill").SetValue(invoiceHeader, (decimal)1100000);

            typeof(InvoiceHeaderDto).GetProperty("Setm").SetValue(invoiceHeader, (int)1);

            typeof(InvoiceHeaderDto).GetProperty("Tvop").SetValue(invoiceHeader, decimal.Zero);
            typeof(InvoiceHeaderDto).GetProperty("Tax17").SetValue(invoiceHeader, decimal.Zero);

            typeof(InvoiceHeaderDto).GetProperty("Indatim").SetValue(invoiceHeader, currentTimeMilliseconds);
            typeof(InvoiceHeaderDto).GetProperty("Indati2m").SetValue(invoiceHeader, currentTimeMilliseconds);
            typeof(InvoiceHeaderDto).GetProperty("Taxid").SetValue(invoiceHeader, taxId);

            InvoiceBodyDto invoiceBody = new InvoiceBodyDto();

            typeof(InvoiceBodyDto).GetProperty("Sstid").SetValue(invoiceBody, "2330001031092");
            // Am × Fee gives Prdis: 2 × 500000 = 1000000.
            typeof(InvoiceBodyDto).GetProperty("Am").SetValue(invoiceBody, (decimal)2);
            typeof(InvoiceBodyDto).GetProperty("Fee").SetValue(invoiceBody, (decimal)500000);
            typeof(InvoiceBodyDto).GetProperty("Prdis").SetValue(invoiceBody, (decimal)1000000);
            typeof(InvoiceBodyDto).GetProperty("Dis").SetValue(invoiceBody, decimal.Zero);
            typeof(InvoiceBodyDto).GetProperty("Adis").SetValue(invoiceBody, (decimal)1000000);
            // Vam is Adis × Vra / 100: 1000000 × 10 / 100 = 100000.
            typeof(InvoiceBodyDto).GetProperty("Vra").SetValue(invoiceBody, (decimal)10);
            typeof(InvoiceBodyDto).GetProperty("Vam").SetValue(invoiceBody, (decimal)100000);
            // Tsstam = Adis + Vam = 1100000, which equals the header's Tbill because there is only
            // one line.
            typeof(InvoiceBodyDto).GetProperty("Tsstam").SetValue(invoiceBody, (decimal)1100000);
            List<InvoiceBodyDto> invoiceBodies = new List<InvoiceBodyDto>();
            invoiceBodies.Add(invoiceBody);



            InvoiceDto invoice = new InvoiceDto();

            // Header and the one-item body list are attached the same reflective way; the
            // InvoiceDto is returned without any validation.
            typeof(InvoiceDto).GetProperty("Header").SetValue(invoice, invoiceHeader);
            typeof(InvoiceDto).GetProperty("Body").SetValue(invoice, invoiceBodies);
            return invoice;
        }

    }
}
