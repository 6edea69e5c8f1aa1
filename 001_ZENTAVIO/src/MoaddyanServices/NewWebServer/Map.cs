/*
 * Converts an InvoiceModel into the InvoiceDto shape: header fields are copied one to one, while
 * amount fields are turned into whole numbers through ToNullableLong. Each invoice item goes
 * through MapToBodyItemDto, and the shipping goods collection is rebuilt as a list of
 * ShippingGoodDto. The invoice-level payment fields are gathered into a single PaymentItemDto. All
 * members are static and keep no state, so calls can be made in any order.
 */
using System;
using TaxCollectData.Library.Dto;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.MoaddyanServices.NewWebServer
{
    public class Map
    {
        /// <summary>
        /// Builds the header, body and payment parts separately and then joins them into one
        /// InvoiceDto. A null Sg stays null in the header rather than becoming an empty list.
        /// </summary>
        public static InvoiceDto MapToInvoiceDto(InvoiceModel invoice)
        {
            // تبدیل InvoiceModel به InvoiceDto
            var headerDto = new HeaderDto
            {
                taxid = invoice.Taxid,
                indatim = invoice.Indatim,
                indati2m = invoice.Indati2m,
                inty = invoice.Inty,
                inno = invoice.Inno,
                irtaxid = invoice.Irtaxid,
                inp = invoice.Inp,
                ins = invoice.Ins,
                tins = invoice.Tins,
                tob = invoice.Tob,
                bid = invoice.Bid,
                tinb = invoice.Tinb,
                sbc = invoice.Sbc,
                bpc = invoice.Bpc,
                bbc = invoice.Bbc,
                ft = invoice.Ft,
                bpn = invoice.Bpn,
                scln = invoice.Scln,
                scc = invoice.Scc,
                cdcn = invoice.Cdcn,
                cdcd = invoice.Cdcd,
                crn = invoice.Crn,
                billid = invoice.Billid,
                tonw = invoice.Tonw,
                tocv = invoice.Tocv,
                setm = invoice.Setm,
                tinc = invoice.Tinc,
                lno = invoice.Lno,
                lrno = invoice.Lrno,
                ocu = invoice.Ocu,
                oci = invoice.Oci,
                dco = invoice.Dco,
                dci = invoice.Dci,
                tid = invoice.Tid,
                rid = invoice.Rid,
                lt = invoice.Lt,
                cno = invoice.Cno,
                did = invoice.Did,
                asn = invoice.Asn,
                asd = invoice.Asd,
                tprdis = ToNullableLong(invoice.Tprdis),
                tdis = ToNullableLong(invoice.Tdis),
                tadis = ToNullableLong(invoice.Tadis),
                tvam = ToNullableLong(invoice.Tvam),
                todam = ToNullableLong(invoice.Todam),
                tbill = ToNullableLong(invoice.Tbill),
                torv = ToNullableLong(invoice.Torv),
                cap = ToNullableLong(invoice.Cap),
                insp = ToNullableLong(invoice.Insp),
                tvop = ToNullableLong(invoice.Tvop),
                tax17 = ToNullableLong(invoice.Tax17),
                sg = invoice.Sg != null ? ConvertShippingGoods(invoice.Sg) : null
            };

            // نگاشت InvoiceItems به Body
            var bodyItems = new System.Collections.Generic.List<BodyItemDto>();
            // Items are mapped in enumeration order, so Body keeps the model's item order. An
            // empty collection gives an empty Body, and a null InvoiceItems throws before anything
            // is returned.
            foreach (var item in invoice.InvoiceItems)
            {
                // Each item is mapped independently; nothing from the header is passed down into
                // the item.
                var bodyItem = MapToBodyItemDto(item);
                bodyItems.Add(bodyItem);
            }

            // ساختن PaymentDto با استفاده از نیمونه
            var payment = new PaymentItemDto
            {
                iinn = invoice.Iinn,
                acn = invoice.Acn,
                trmn = invoice.Trmn,
                pmt = invoice.Pmt,
                trn = invoice.Trn,
                pcn = invoice.Pcn,
                pid = invoice.Pid,
                pdt = invoice.Pdt,
                pv = invoice.Pv
            };

            // ساختن InvoiceDto
            var invoiceDto = new InvoiceDto
            {
                Header = headerDto,
                Body = bodyItems,
                Payments = new System.Collections.Generic.List<PaymentItemDto> { payment }
            };

            // The result always carries exactly one payment entry, built from the invoice fields
            // even when every one of them is null.
            return invoiceDto;
        }

        /// <summary>
        /// Public so a single item can be mapped on its own; MapToInvoiceDto calls it once per
        /// item. Plain fields are copied as is, and amount fields are rounded to long? by
        /// ToNullableLong.
        /// </summary>
        public static BodyItemDto MapToBodyItemDto(InvoiceItemModel invoiceItem)
        {
            var bodyItem = new BodyItemDto
            {
                sstid = invoiceItem.Sstid,
                sstt = invoiceItem.Sstt,
                am = invoiceItem.Am,
                mu = invoiceItem.Mu,
                nw = invoiceItem.Nw,
                fee = invoiceItem.Fee,
                cfee = invoiceItem.Cfee,
                cut = invoiceItem.Cut,
                sscv = invoiceItem.Sscv,
                vra = invoiceItem.Vra,
                odt = invoiceItem.Odt,
                odr = invoiceItem.Odr,
                olt = invoiceItem.Olt,
                olr = invoiceItem.Olr,
                bsrn = invoiceItem.Bsrn,
                cui = invoiceItem.Cui,
                cpr = invoiceItem.Cpr,
                sovat = invoiceItem.Sovat,
                exr = ToNullableLong(invoiceItem.Exr),
                ssrv = ToNullableLong(invoiceItem.Ssrv),
                prdis = ToNullableLong(invoiceItem.Prdis),
                dis = ToNullableLong(invoiceItem.Dis),
                adis = ToNullableLong(invoiceItem.Adis),
                vam = ToNullableLong(invoiceItem.Vam),
                odam = ToNullableLong(invoiceItem.Odam),
                olam = ToNullableLong(invoiceItem.Olam),
                consfee = ToNullableLong(invoiceItem.Consfee),
                spro = ToNullableLong(invoiceItem.Spro),
                bros = ToNullableLong(invoiceItem.Bros),
                tcpbs = ToNullableLong(invoiceItem.Tcpbs),
                cop = ToNullableLong(invoiceItem.Cop),
                vop = ToNullableLong(invoiceItem.Vop),
                tsstam = ToNullableLong(invoiceItem.Tsstam)
            };

            // A fresh DTO is returned each call, so callers can change it without touching the
            // model.
            return bodyItem;
        }

        /// <summary>
        /// The caller checks for null first; a null element inside the collection would throw when
        /// its fields are read.
        /// </summary>
        private static System.Collections.Generic.List<ShippingGoodDto> ConvertShippingGoods(System.Collections.ObjectModel.ObservableCollection<ShippingGood> shippingGoods)
        {
            var result = new System.Collections.Generic.List<ShippingGoodDto>();
            // Goods are copied in collection order, and each one keeps only its two fields.
            foreach (var good in shippingGoods)
            {
                var goodDto = new ShippingGoodDto
                {
                    sgid = good.Sgid,
                    sgt = good.Sgt
                };
                result.Add(goodDto);
            }
            return result;
        }

        // متدهای کمکی برای تبدیل نوع‌ها
        private static long? ToNullableLong(object value)
        {
            // Only a boxed decimal produces a number; any other type, such as an int or a string,
            // falls through and yields null rather than being converted.
            if (value == null) return null;
            // Convert.ToInt64 rounds to the nearest integer with ties going to even, so 12.7
            // becomes 13, 2.5 becomes 2 and 3.5 becomes 4. Values outside the long range throw
            // OverflowException.
            if (value is decimal decValue)
                return Convert.ToInt64(decValue);
            // A decimal? that holds a value arrives boxed as a plain decimal, and one without a
            // value arrives as null, so both cases are already decided by the checks above.
            if (value is decimal?)
            {
                decimal? decNullable = (decimal?)value;
                if (decNullable != null)
                    return Convert.ToInt64(decNullable);
            }
            return null;
        }

        /// <summary>
        /// Same rounding and overflow behaviour as the object overload, but it takes the nullable
        /// decimal directly with no type test. For example, null gives null and 99.5 gives 100.
        /// </summary>
        private static long? ToNullableLong(decimal? value)
        {
            return value.HasValue ? Convert.ToInt64(value.Value) : null;
        }
    }
}
