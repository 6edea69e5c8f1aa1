/*
 * Renders an invoice DTO as a multi-line plain-text listing. The public PrintInvoice entry point
 * writes a header section, then one line per body item and one per payment, handing each part to a
 * private helper. Each helper checks its own argument for null and returns a short message in its
 * place instead of throwing, so a partly filled invoice still yields text. No state is shared
 * between calls, and each method builds its string only from its argument.
 */
using TaxCollectData.Library.Dto.Content;

namespace ZENTAVIO.MoaddyanServices.OldWebServer
{
    public class Print
    {

        /// <summary>
        /// Returns a message in place of the listing when the invoice is null. Otherwise the
        /// sections come out in the order header, body, payments, each under its own label line.
        /// </summary>
        public static string PrintInvoice(InvoiceDto invoice)
        {
            if (invoice == null)
                return "Invoice is null.";

            System.Text.StringBuilder printData = new System.Text.StringBuilder();

            printData.AppendLine("Invoice Header:");
            // PrintHeader's result already ends with a line break, so AppendLine here leaves a
            // blank line before the body label.
            printData.AppendLine(PrintHeader(invoice.Header)); 

            printData.AppendLine("Invoice Body:");

            // Only a null collection gets the placeholder. An empty collection prints the label
            // with nothing under it. A null item inside the collection yields a 'Body is null.'
            // line rather than being skipped.
            if(invoice.Body != null)
            {
                foreach (var item in invoice.Body)
                {
                    printData.AppendLine(PrintBody(item));
                }
            }
            else
            {
                printData.AppendLine("No Body Data");
            }
            printData.AppendLine("Payments:");
            // Follows the same null-versus-empty rule as the body section above.
            if (invoice.Payments != null)
            {
                foreach (var item in invoice.Payments)
                {
                    printData.AppendLine(PrintPayment(item));
                }
            }
            else
            {
                printData.AppendLine("No Payment Data");
            }

            return printData.ToString();
        }

        /// <summary>
        /// Unlike the body and payment helpers, this builds one line per field, so its result spans
        /// many lines and ends with a line break.
        /// </summary>
        private static string PrintHeader(InvoiceHeaderDto header)
        {
            if (header == null)
                return "Header is null.";

            System.Text.StringBuilder headerData = new System.Text.StringBuilder();

            // Each field is written as 'Name: value'. A null value prints as nothing after the
            // colon, because interpolation formats null as an empty string.
            headerData.AppendLine($"Taxid: {header.Taxid}");
            headerData.AppendLine($"Indatim: {header.Indatim}");
            headerData.AppendLine($"Indati2m: {header.Indati2m}");
            headerData.AppendLine($"Inty: {header.Inty}");
            headerData.AppendLine($"Inno: {header.Inno}");
            headerData.AppendLine($"Irtaxid: {header.Irtaxid}");
            headerData.AppendLine($"Inp: {header.Inp}");
            headerData.AppendLine($"Ins: {header.Ins}");
            headerData.AppendLine($"Tins: {header.Tins}");
            headerData.AppendLine($"Tob: {header.Tob}");
            headerData.AppendLine($"Bid: {header.Bid}");
            headerData.AppendLine($"Tinb: {header.Tinb}");
            headerData.AppendLine($"Sbc: {header.Sbc}");
            headerData.AppendLine($"Bpc: {header.Bpc}");
            headerData.AppendLine($"Bbc: {header.Bbc}");
            headerData.AppendLine($"Ft: {header.Ft}");
            headerData.AppendLine($"Bpn: {header.Bpn}");
            headerData.AppendLine($"Scln: {header.Scln}");
            headerData.AppendLine($"Scc: {header.Scc}");
            headerData.AppendLine($"Crn: {header.Crn}");
            headerData.AppendLine($"Billid: {header.Billid}");
            headerData.AppendLine($"Tprdis: {header.Tprdis}");
            headerData.AppendLine($"Tdis: {header.Tdis}");
            headerData.AppendLine($"Tadis: {header.Tadis}");
            headerData.AppendLine($"Tvam: {header.Tvam}");
            headerData.AppendLine($"Todam: {header.Todam}");
            headerData.AppendLine($"Tbill: {header.Tbill}");
            headerData.AppendLine($"Setm: {header.Setm}");
            headerData.AppendLine($"Cap: {header.Cap}");
            headerData.AppendLine($"Insp: {header.Insp}");
            headerData.AppendLine($"Tvop: {header.Tvop}");
            headerData.AppendLine($"Tax17: {header.Tax17}");
            headerData.AppendLine($"Cdcn: {header.Cdcn}");
            headerData.AppendLine($"Cdcd: {header.Cdcd}");
            headerData.AppendLine($"Tonw: {header.Tonw}");
            headerData.AppendLine($"Torv: {header.Torv}");
            headerData.AppendLine($"Tocv: {header.Tocv}");
            headerData.AppendLine($"Tinc: {header.Tinc}");
            headerData.AppendLine($"Lno: {header.Lno}");
            headerData.AppendLine($"Lrno: {header.Lrno}");
            headerData.AppendLine($"Ocu: {header.Ocu}");
            headerData.AppendLine($"Oci: {header.Oci}");
            headerData.AppendLine($"Dco: {header.Dco}");
            headerData.AppendLine($"Dci: {header.Dci}");
            headerData.AppendLine($"Tid: {header.Tid}");
            headerData.AppendLine($"Rid: {header.Rid}");
            headerData.AppendLine($"Lt: {header.Lt}");
            headerData.AppendLine($"Cno: {header.Cno}");
            headerData.AppendLine($"Did: {header.Did}");
            headerData.AppendLine($"Asn: {header.Asn}");
            headerData.AppendLine($"Asd: {header.Asd}");

            // When the list is null, the shipping-goods subsection, label included, is left out
            // entirely. The body and payments sections print a placeholder in that case instead.
            if (header.Sg != null)
            {
                headerData.AppendLine("Shipping Goods:");
                foreach (var item in header.Sg)
                {
                    headerData.AppendLine(PrintShippingGood(item));
                }
            }

            return headerData.ToString();
        }

        private static string PrintBody(InvoiceBodyDto body)
        {
            if (body == null)
                return "Body is null.";

            // All body fields go on a single comma-separated line, so each item takes exactly one
            // line in the invoice listing.
            return $"Sstid: {body.Sstid}, Sstt: {body.Sstt}, Mu: {body.Mu}, Am: {body.Am}, Fee: {body.Fee}, Cfee: {body.Cfee}, Cut: {body.Cut}, Exr: {body.Exr}, Prdis: {body.Prdis}, Dis: {body.Dis}, Adis: {body.Adis}, Vra: {body.Vra}, Vam: {body.Vam}, Odt: {body.Odt}, Odr: {body.Odr}, Odam: {body.Odam}, Olt: {body.Olt}, Olr: {body.Olr}, Olam: {body.Olam}, Consfee: {body.Consfee}, Spro: {body.Spro}, Bros: {body.Bros}, Tcpbs: {body.Tcpbs}, Cop: {body.Cop}, Vop: {body.Vop}, Bsrn: {body.Bsrn}, Tsstam: {body.Tsstam}, Nw: {body.Nw}, Ssrv: {body.Ssrv}, Sscv: {body.Sscv}, Cui: {body.Cui}, Cpr: {body.Cpr}, Sovat: {body.Sovat}";
        }

        private static string PrintPayment(PaymentDto payment)
        {
            if (payment == null)
                return "Payment is null."; 

            // Like PrintBody, this keeps every payment field on one line, so the payments section
            // has one line per payment.
            return $"Iinn: {payment.Iinn}, Acn: {payment.Acn}, Trmn: {payment.Trmn}, Trn: {payment.Trn}, Pcn: {payment.Pcn}, Pid: {payment.Pid}, Pdt: {payment.Pdt}, Pmt: {payment.Pmt}, Pv: {payment.Pv}";
        }

        private static string PrintShippingGood(ShippingGoodDto shippingGood)
        {
            // A null shipping item yields this message as its line, matching the null handling of
            // the other helpers.
            if (shippingGood == null)
                return "Shipping Good is null.";

            return "GoodId:";
        }

    }
}
