/*
 * Converts an invoice model and its items into the tax library's DTO graph, made of one header, a
 * list of body items and one payment, setting every DTO property by name through reflection.
 * MapToInvoiceDto fills the header from the invoice and copies its shipping-good entries. It hands
 * each item to MapToInvoiceBodyDto, builds one PaymentDto from payment fields held on the invoice
 * itself, and attaches all three to a new InvoiceDto. Amounts pass through TruncateDecimal or
 * TruncateLongDecimal, which drop digits beyond a fixed number of places without rounding. The two
 * test variants fill a reduced header and body, partly with fixed values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json;
using System.Media;
using System.Net.Http;
using System.Windows;
using ZENTAVIO.BaseModels;
using System.Windows.Controls;

namespace ZENTAVIO.MoaddyanServices.OldWebServer
{
    /// <summary>
    /// Maps internal models to DTOs
    /// </summary>
    public class Map
    {
        #region Mapping Methods

        /// <summary>
        /// Maps InvoiceModel to InvoiceDto
        /// </summary>
        public static TaxCollectData.Library.Dto.Content.InvoiceDto MapToInvoiceDto(InvoiceModel invoice)
        {
            // Create Header
            var headerType = typeof(TaxCollectData.Library.Dto.Content.InvoiceHeaderDto);
            // The DTO types are created with new here and with Activator.CreateInstance elsewhere,
            // and both ways need a public parameterless constructor.
            var header = new TaxCollectData.Library.Dto.Content.InvoiceHeaderDto();

            // GetProperty matches the name case-sensitively and returns null for an unknown name,
            // so a renamed DTO property makes the SetValue call throw NullReferenceException.
            // SetValue also throws ArgumentException if the model property's type cannot be
            // assigned to the DTO property, while a null model value is stored as null.
            headerType.GetProperty("Taxid").SetValue(header, invoice.Taxid);
            headerType.GetProperty("Indatim").SetValue(header, invoice.Indatim);
            headerType.GetProperty("Indati2m").SetValue(header, invoice.Indati2m);
            headerType.GetProperty("Inty").SetValue(header, invoice.Inty);
            headerType.GetProperty("Inno").SetValue(header, invoice.Inno);
            headerType.GetProperty("Irtaxid").SetValue(header, invoice.Irtaxid);
            headerType.GetProperty("Inp").SetValue(header, invoice.Inp);
            headerType.GetProperty("Ins").SetValue(header, invoice.Ins);
            headerType.GetProperty("Tins").SetValue(header, invoice.Tins);
            headerType.GetProperty("Tob").SetValue(header, invoice.Tob);
            headerType.GetProperty("Bid").SetValue(header, invoice.Bid);
            headerType.GetProperty("Tinb").SetValue(header, invoice.Tinb);
            headerType.GetProperty("Sbc").SetValue(header, invoice.Sbc);
            headerType.GetProperty("Bpc").SetValue(header, invoice.Bpc);
            headerType.GetProperty("Bbc").SetValue(header, invoice.Bbc);
            headerType.GetProperty("Ft").SetValue(header, invoice.Ft);
            headerType.GetProperty("Bpn").SetValue(header, invoice.Bpn);
            headerType.GetProperty("Scln").SetValue(header, invoice.Scln);
            headerType.GetProperty("Scc").SetValue(header, invoice.Scc);
            headerType.GetProperty("Cdcn").SetValue(header, invoice.Cdcn);
            headerType.GetProperty("Cdcd").SetValue(header, invoice.Cdcd);
            headerType.GetProperty("Crn").SetValue(header, invoice.Crn);
            headerType.GetProperty("Billid").SetValue(header, invoice.Billid);

            // Monetary totals are cut to whole units toward zero, so 1234.99 becomes 1234 and -5.7
            // becomes -5. A null total stays null.
            headerType.GetProperty("Tprdis").SetValue(header, TruncateDecimal(invoice.Tprdis, 0));
            headerType.GetProperty("Tdis").SetValue(header, TruncateDecimal(invoice.Tdis, 0));

            headerType.GetProperty("Tadis").SetValue(header, TruncateDecimal(invoice.Tadis, 0));
            headerType.GetProperty("Tvam").SetValue(header, TruncateDecimal(invoice.Tvam, 0));
            headerType.GetProperty("Todam").SetValue(header, TruncateDecimal(invoice.Todam, 0));
            headerType.GetProperty("Tbill").SetValue(header, TruncateDecimal(invoice.Tbill, 0));
            // Net weight keeps 8 places and the currency value on the next lines keeps 4, for
            // example 2.123456789 becomes 2.12345678 and 10.12349 becomes 10.1234.
            headerType.GetProperty("Tonw").SetValue(header, TruncateDecimal(invoice.Tonw, 8));
            headerType.GetProperty("Torv").SetValue(header, TruncateDecimal(invoice.Torv, 0));
            headerType.GetProperty("Tocv").SetValue(header, TruncateDecimal(invoice.Tocv, 4));
            // Setm is copied without truncation, like the identifier and code fields around it.
            headerType.GetProperty("Setm").SetValue(header, invoice.Setm);

            headerType.GetProperty("Cap").SetValue(header, TruncateDecimal(invoice.Cap, 0));
            headerType.GetProperty("Insp").SetValue(header, TruncateDecimal(invoice.Insp, 0));
            headerType.GetProperty("Tvop").SetValue(header, TruncateDecimal(invoice.Tvop, 0));
            headerType.GetProperty("Tax17").SetValue(header, TruncateDecimal(invoice.Tax17, 0));

            headerType.GetProperty("Tinc").SetValue(header, invoice.Tinc);
            headerType.GetProperty("Lno").SetValue(header, invoice.Lno);
            headerType.GetProperty("Lrno").SetValue(header, invoice.Lrno);
            headerType.GetProperty("Ocu").SetValue(header, invoice.Ocu);
            headerType.GetProperty("Oci").SetValue(header, invoice.Oci);
            headerType.GetProperty("Dco").SetValue(header, invoice.Dco);
            headerType.GetProperty("Dci").SetValue(header, invoice.Dci);
            headerType.GetProperty("Tid").SetValue(header, invoice.Tid);
            headerType.GetProperty("Rid").SetValue(header, invoice.Rid);
            headerType.GetProperty("Lt").SetValue(header, invoice.Lt);
            headerType.GetProperty("Cno").SetValue(header, invoice.Cno);
            headerType.GetProperty("Did").SetValue(header, invoice.Did);
            headerType.GetProperty("Asn").SetValue(header, invoice.Asn);
            headerType.GetProperty("Asd").SetValue(header, invoice.Asd);
            headerType.GetProperty("In").SetValue(header, invoice.In);
            headerType.GetProperty("An").SetValue(header, invoice.An);
            headerType.GetProperty("Insr").SetValue(header, invoice.Insr);
            headerType.GetProperty("Nti1").SetValue(header, invoice.Nti1);
            headerType.GetProperty("Nti2").SetValue(header, invoice.Nti2);


            // نکته: اگر فیلد Sg خالی باشد و در مدل، مقدار ندارد، باید null در DTO قرار بگیرد، نه یک لیست خالی برای نادیده گرفته شدن در JSON
            if (invoice.Sg != null)
            {
                // Each shipping-good entry copies only Sgid and Sgt. A non-null but empty Sg gives
                // an empty DTO list rather than null.
                var sgType = typeof(TaxCollectData.Library.Dto.Content.ShippingGoodDto);
                var sgList = new List<TaxCollectData.Library.Dto.Content.ShippingGoodDto>();
                foreach (var sg in invoice.Sg)
                {
                    var sgDto = (TaxCollectData.Library.Dto.Content.ShippingGoodDto)Activator.CreateInstance(sgType);
                    sgType.GetProperty("Sgid").SetValue(sgDto, sg.Sgid);
                    sgType.GetProperty("Sgt").SetValue(sgDto, sg.Sgt);
                    sgList.Add(sgDto);
                }
                headerType.GetProperty("Sg").SetValue(header, sgList);
            }
            else
            {
                // Null is set explicitly so that any list the DTO constructor may create is
                // replaced.
                headerType.GetProperty("Sg").SetValue(header, null);
            }


            // Items keep their model order. An empty InvoiceItems gives an empty Body, and a null
            // one makes the foreach throw NullReferenceException.
            var invoiceItems = new List<TaxCollectData.Library.Dto.Content.InvoiceBodyDto>();
            foreach (var item in invoice.InvoiceItems)
            {
                var dtoItem = MapToInvoiceBodyDto(item);
                invoiceItems.Add(dtoItem);
            }

            // Create Payment
            var payment = new TaxCollectData.Library.Dto.Content.PaymentDto();
            // The payment fields come from the invoice model itself, so the result always carries
            // exactly one payment, even when every payment field is null.
            Type type = typeof(TaxCollectData.Library.Dto.Content.PaymentDto);
            type.GetProperty("Iinn").SetValue(payment, invoice.Iinn);
            type.GetProperty("Acn").SetValue(payment, invoice.Acn);
            type.GetProperty("Trmn").SetValue(payment, invoice.Trmn);
            type.GetProperty("Pmt").SetValue(payment, invoice.Pmt);
            type.GetProperty("Trn").SetValue(payment, invoice.Trn);
            type.GetProperty("Pcn").SetValue(payment, invoice.Pcn);
            type.GetProperty("Pid").SetValue(payment, invoice.Pid);
            type.GetProperty("Pdt").SetValue(payment, invoice.Pdt);
            type.GetProperty("Pv").SetValue(payment, invoice.Pv);

            // Create the main InvoiceDto with header, body and payments
            Type dtoType = typeof(TaxCollectData.Library.Dto.Content.InvoiceDto);
            var invoiceDto = (TaxCollectData.Library.Dto.Content.InvoiceDto)Activator.CreateInstance(dtoType);
            dtoType.GetProperty("Header").SetValue(invoiceDto, header);
            dtoType.GetProperty("Body").SetValue(invoiceDto, invoiceItems);
            // Payments is always a one-element list that wraps the payment built above.
            var payList = new List<TaxCollectData.Library.Dto.Content.PaymentDto> { payment };
            dtoType.GetProperty("Payments").SetValue(invoiceDto, payList);

            return (TaxCollectData.Library.Dto.Content.InvoiceDto)invoiceDto;
        }

        /// <summary>
        /// Maps InvoiceItemModel to InvoiceBodyDto
        /// </summary>
        public static TaxCollectData.Library.Dto.Content.InvoiceBodyDto MapToInvoiceBodyDto(InvoiceItemModel invoiceItem)
        {
            var bodyType = typeof(TaxCollectData.Library.Dto.Content.InvoiceBodyDto);
            // Every body DTO is built through the same reflection path as the header, so the same
            // rules on property names and types apply.
            var body = (TaxCollectData.Library.Dto.Content.InvoiceBodyDto)Activator.CreateInstance(bodyType);

            bodyType.GetProperty("Sstid").SetValue(body, invoiceItem.Sstid);
            bodyType.GetProperty("Sstt").SetValue(body, invoiceItem.Sstt);
            // Quantity, weight, fee and exchange rate keep 8 places and currency fee keeps 4, for
            // example a fee of 1500.123456789 becomes 1500.12345678.
            bodyType.GetProperty("Am").SetValue(body, TruncateDecimal(invoiceItem.Am, 8));
            bodyType.GetProperty("Mu").SetValue(body, invoiceItem.Mu);
            bodyType.GetProperty("Nw").SetValue(body, TruncateDecimal(invoiceItem.Nw, 8));

            bodyType.GetProperty("Fee").SetValue(body, TruncateDecimal(invoiceItem.Fee, 8));
            bodyType.GetProperty("Cfee").SetValue(body, TruncateDecimal(invoiceItem.Cfee, 4));
            bodyType.GetProperty("Cut").SetValue(body, invoiceItem.Cut);
            bodyType.GetProperty("Exr").SetValue(body, TruncateDecimal(invoiceItem.Exr, 8));

            // Rial value of the service keeps no fraction and its currency value keeps 4 places.
            bodyType.GetProperty("Ssrv").SetValue(body, TruncateDecimal(invoiceItem.Ssrv, 0));
            bodyType.GetProperty("Sscv").SetValue(body, TruncateDecimal(invoiceItem.Sscv, 4));

            bodyType.GetProperty("Prdis").SetValue(body, TruncateDecimal(invoiceItem.Prdis, 0));
            bodyType.GetProperty("Dis").SetValue(body, TruncateDecimal(invoiceItem.Dis, 0));
            bodyType.GetProperty("Adis").SetValue(body, TruncateDecimal(invoiceItem.Adis, 0));

            // Rates such as Vra, Odr and Olr keep 2 places, so 9.999 becomes 9.99, while the
            // matching amounts Vam, Odam and Olam are cut to whole units.
            bodyType.GetProperty("Vra").SetValue(body, TruncateDecimal(invoiceItem.Vra, 2));
            bodyType.GetProperty("Vam").SetValue(body, TruncateDecimal(invoiceItem.Vam, 0));
            bodyType.GetProperty("Odt").SetValue(body, invoiceItem.Odt);
            bodyType.GetProperty("Odr").SetValue(body, TruncateDecimal(invoiceItem.Odr, 2));
            bodyType.GetProperty("Odam").SetValue(body, TruncateDecimal(invoiceItem.Odam, 0));
            bodyType.GetProperty("Olt").SetValue(body, invoiceItem.Olt);
            bodyType.GetProperty("Olr").SetValue(body, TruncateDecimal(invoiceItem.Olr, 2));
            bodyType.GetProperty("Olam").SetValue(body, TruncateDecimal(invoiceItem.Olam, 0));

            bodyType.GetProperty("Consfee").SetValue(body, TruncateDecimal(invoiceItem.Consfee, 0));
            bodyType.GetProperty("Spro").SetValue(body, TruncateDecimal(invoiceItem.Spro, 0));
            bodyType.GetProperty("Bros").SetValue(body, TruncateDecimal(invoiceItem.Bros, 0));
            bodyType.GetProperty("Tcpbs").SetValue(body, TruncateDecimal(invoiceItem.Tcpbs, 0));

            bodyType.GetProperty("Cop").SetValue(body, TruncateDecimal(invoiceItem.Cop, 0));
            bodyType.GetProperty("Vop").SetValue(body, TruncateDecimal(invoiceItem.Vop, 0));

            // Bsrn and Sovat are passed through unchanged.
            bodyType.GetProperty("Bsrn").SetValue(body, invoiceItem.Bsrn);

            bodyType.GetProperty("Tsstam").SetValue(body, TruncateDecimal(invoiceItem.Tsstam, 0));

            bodyType.GetProperty("Cui").SetValue(body, TruncateDecimal(invoiceItem.Cui, 2));
            bodyType.GetProperty("Cpr").SetValue(body, TruncateDecimal(invoiceItem.Cpr, 8));

            bodyType.GetProperty("Sovat").SetValue(body, invoiceItem.Sovat);

            // Vba is a long? in the model and goes through TruncateLongDecimal, which returns the
            // same integral value as a decimal (12345 stays 12345) or null.
            bodyType.GetProperty("Vba").SetValue(body, TruncateLongDecimal(invoiceItem.Vba, 4));
            return (TaxCollectData.Library.Dto.Content.InvoiceBodyDto)body;
        }

        #endregion

        #region Test Methods (For Debugging)

        /// <summary>
        /// تابع تست: Map کردن InvoiceModel به InvoiceDto (نسخه حداقل)
        /// </summary>
        public static TaxCollectData.Library.Dto.Content.InvoiceDto MapToInvoiceDto_Test(InvoiceModel invoice)
        {
            // The test uses a fixed invoice number of 1019 and the current local time as Unix
            // milliseconds for both invoice dates.
            long taxInvoiceIdDec = 1019;
            var time = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
            // The tax id is generated from the literal string shown, the fixed invoice number and
            // the current time, so two calls in different moments can give different ids.
            var taxid = TaxCollectData.Library.Business.TaxApiService.Instance.TaxIdGenerator.GenerateTaxId(
                "XXXXXX",
                taxInvoiceIdDec,
                DateTime.Now
            );

            // سرایند فاکتور
            var header = new TaxCollectData.Library.Dto.Content.InvoiceHeaderDto();
            var headerType = typeof(TaxCollectData.Library.Dto.Content.InvoiceHeaderDto);
            headerType.GetProperty("Taxid").SetValue(header, taxid);
            headerType.GetProperty("Indatim").SetValue(header, time);
            headerType.GetProperty("Indati2m").SetValue(header, time);
            headerType.GetProperty("Inty").SetValue(header, 1);
            // The invoice number is written as uppercase hexadecimal padded to 10 characters: 1019
            // becomes "3FB" and then "00000003FB".
            headerType.GetProperty("Inno").SetValue(header, (taxInvoiceIdDec).ToString("X").PadLeft(10, '0'));
            headerType.GetProperty("Inp").SetValue(header, 1);
            headerType.GetProperty("Ins").SetValue(header, 1);
            headerType.GetProperty("Tins").SetValue(header, "11111111111");
            headerType.GetProperty("Tob").SetValue(header, 2);
            headerType.GetProperty("Tinb").SetValue(header, "22222222222");
            // The header totals are fixed and do not depend on the model. Tbill of 1100000 equals
            // Tadis of 1000000 plus Tvam of 100000.
            headerType.GetProperty("Tprdis").SetValue(header, 1000000m);
            headerType.GetProperty("Tdis").SetValue(header, 0m); // مقدار صفر در مدل
            headerType.GetProperty("Tadis").SetValue(header, 1000000m);
            headerType.GetProperty("Tvam").SetValue(header, 100000m);
            headerType.GetProperty("Todam").SetValue(header, 0m); // مقدار صفر در مدل
            headerType.GetProperty("Tbill").SetValue(header, 1100000m);
            headerType.GetProperty("Setm").SetValue(header, 1);

            // A modal message box shows the first item's Dis and blocks the calling thread until
            // it is closed. The indexing throws if InvoiceItems is empty, and this indexing also
            // occurs below.
            System.Windows.MessageBox.Show(
                invoice.InvoiceItems[0].Dis.ToString()
            );

            // اقلام فاکتور
            var invoiceItem = new TaxCollectData.Library.Dto.Content.InvoiceBodyDto();
            var bodyType = typeof(TaxCollectData.Library.Dto.Content.InvoiceBodyDto);
            // Sstid is fixed. The other amounts come from the first model item only, without
            // truncation, and Dis is forced to zero whatever the model holds.
            bodyType.GetProperty("Sstid").SetValue(invoiceItem, "2330001031092");
            bodyType.GetProperty("Am").SetValue(invoiceItem, invoice.InvoiceItems[0].Am);
            bodyType.GetProperty("Fee").SetValue(invoiceItem, invoice.InvoiceItems[0].Fee);
            bodyType.GetProperty("Prdis").SetValue(invoiceItem, invoice.InvoiceItems[0].Prdis);
            bodyType.GetProperty("Dis").SetValue(invoiceItem, 0m); // مقدار صفر در مدل
            bodyType.GetProperty("Adis").SetValue(invoiceItem, invoice.InvoiceItems[0].Adis);
            bodyType.GetProperty("Vra").SetValue(invoiceItem, invoice.InvoiceItems[0].Vra);
            bodyType.GetProperty("Vam").SetValue(invoiceItem, invoice.InvoiceItems[0].Vam);
            bodyType.GetProperty("Tsstam").SetValue(invoiceItem, invoice.InvoiceItems[0].Tsstam);

            // ساخت لیست اقلام
            var invoiceItems = new List<TaxCollectData.Library.Dto.Content.InvoiceBodyDto>();
            invoiceItems.Add(invoiceItem);



            // ساختن شیء نهایی DTO
            var invoiceDto = new TaxCollectData.Library.Dto.Content.InvoiceDto();
            // Payments is not set on the test DTO, so it keeps whatever value the InvoiceDto
            // constructor leaves.
            Type dtoType = typeof(TaxCollectData.Library.Dto.Content.InvoiceDto);
            dtoType.GetProperty("Header").SetValue(invoiceDto, header);
            dtoType.GetProperty("Body").SetValue(invoiceDto, invoiceItems);

            return invoiceDto;
        }

        /// <summary>
        /// تابع تست: Map کردن InvoiceItemModel به InvoiceBodyDto
        /// </summary>
        public static TaxCollectData.Library.Dto.Content.InvoiceBodyDto MapToInvoiceBodyDto_Test(InvoiceItemModel invoiceItem)
        {
            // The test body copies ten fields straight from the model, with no truncation, and
            // leaves every other DTO property at its default.
            var body = new TaxCollectData.Library.Dto.Content.InvoiceBodyDto();
            var bodyType = typeof(TaxCollectData.Library.Dto.Content.InvoiceBodyDto);

            bodyType.GetProperty("Sstid").SetValue(body, invoiceItem.Sstid);
            bodyType.GetProperty("Sstt").SetValue(body, invoiceItem.Sstt);
            bodyType.GetProperty("Am").SetValue(body, invoiceItem.Am);
            bodyType.GetProperty("Fee").SetValue(body, invoiceItem.Fee);
            bodyType.GetProperty("Prdis").SetValue(body, invoiceItem.Prdis);
            bodyType.GetProperty("Dis").SetValue(body, invoiceItem.Dis);
            bodyType.GetProperty("Adis").SetValue(body, invoiceItem.Adis);
            bodyType.GetProperty("Vra").SetValue(body, invoiceItem.Vra);
            bodyType.GetProperty("Vam").SetValue(body, invoiceItem.Vam);
            bodyType.GetProperty("Tsstam").SetValue(body, invoiceItem.Tsstam);

            return body;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Truncates decimal to specified decimal places without rounding
        /// </summary>
        public static decimal? TruncateDecimal(decimal? value, int decimalPlaces)
        {
            // A null input returns null at once, so optional amounts stay null in the DTO and are
            // not turned into zero.
            if (!value.HasValue) return null;

            // The multiplier is 10 raised to decimalPlaces, built by the loop. Zero or negative
            // places leave it at 1, which cuts the value to a whole number.
            decimal multiplier = 1;
            for (int i = 0; i < decimalPlaces; i++)
            {
                multiplier *= 10;
            }

            // Math.Truncate drops the fraction toward zero before dividing back, for example
            // 3.14159 with 2 places gives 314.159, then 314, then 3.14. If the product exceeds the
            // decimal range, about 7.9e28, decimal arithmetic throws OverflowException.
            return Math.Truncate(value.Value * multiplier) / multiplier;
        }

        /// <summary>
        /// Works like TruncateDecimal for a nullable long, returning the value as a decimal? and
        /// null for null.
        /// </summary>
        public static decimal? TruncateLongDecimal(long? value, int decimalPlaces)
        {
            if (!value.HasValue) return null;

            decimal multiplier = 1;
            for (int i = 0; i < decimalPlaces; i++)
            {
                multiplier *= 10;
            }

            // The long is converted to decimal for the multiplication. Because a long has no
            // fraction, truncating and dividing back returns the original value for any
            // non-negative decimalPlaces.
            return Math.Truncate(value.Value * multiplier) / multiplier;
        }

        #endregion
    }
}
