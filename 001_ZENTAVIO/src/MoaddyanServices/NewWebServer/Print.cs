/*
 * Renders an InvoiceDto as readable text for display or logging. PrintInvoice writes the header,
 * body and payments sections in that fixed order. Each part has its own helper that returns a
 * string, and each helper returns a short marker sentence for a null argument instead of throwing.
 * Header fields are printed one per line, while each body item, payment and shipping good is
 * printed on a single line.
 */
using System.Text;
using TaxCollectData.Library.Dto;

namespace ZENTAVIO.MoaddyanServices.NewWebServer;

public class Print
{
    /// <summary>
    /// A null Body or Payments prints a "No … Data" line, but an empty list prints only the section
    /// heading with nothing under it.
    /// </summary>
    public static string PrintInvoice(InvoiceDto invoice)
    {
        if (invoice == null) return "Invoice is null.";

        var sb = new StringBuilder();

        sb.AppendLine("Invoice Header:");
        // PrintHeader's text already ends with a newline, so AppendLine adds a blank line before
        // the body heading.
        sb.AppendLine(PrintHeader(invoice.Header));

        sb.AppendLine("Invoice Body:");
        if (invoice.Body != null)
        {
            foreach (var bodyItem in invoice.Body)
            {
                sb.AppendLine(PrintBody(bodyItem));
            }
        }
        else
        {
            sb.AppendLine("No Body Data");
        }

        sb.AppendLine("Payments:");
        if (invoice.Payments != null)
        {
            foreach (var payment in invoice.Payments)
            {
                sb.AppendLine(PrintPayment(payment));
            }
        }
        else
        {
            sb.AppendLine("No Payment Data");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Fields are printed in a fixed order of their own, which is not the order Map assigns them.
    /// Null values are interpolated as empty text, so a missing value shows as "Tdis: " with
    /// nothing after it.
    /// </summary>
    private static string PrintHeader(HeaderDto header)
    {
        if (header == null) return "Header is null.";

        var sb = new StringBuilder();
        sb.AppendLine($"Taxid: {header.taxid}");
        sb.AppendLine($"Indatim: {header.indatim}");
        sb.AppendLine($"Indati2m: {header.indati2m}");
        sb.AppendLine($"Inty: {header.inty}");
        sb.AppendLine($"Inno: {header.inno}");
        sb.AppendLine($"Irtaxid: {header.irtaxid}");
        sb.AppendLine($"Inp: {header.inp}");
        sb.AppendLine($"Ins: {header.ins}");
        sb.AppendLine($"Tins: {header.tins}");
        sb.AppendLine($"Tob: {header.tob}");
        sb.AppendLine($"Bid: {header.bid}");
        sb.AppendLine($"Tinb: {header.tinb}");
        sb.AppendLine($"Sbc: {header.sbc}");
        sb.AppendLine($"Bpc: {header.bpc}");
        sb.AppendLine($"Bbc: {header.bbc}");
        sb.AppendLine($"Ft: {header.ft}");
        sb.AppendLine($"Bpn: {header.bpn}");
        sb.AppendLine($"Scln: {header.scln}");
        sb.AppendLine($"Scc: {header.scc}");
        sb.AppendLine($"Crn: {header.crn}");
        sb.AppendLine($"Billid: {header.billid}");
        sb.AppendLine($"Tprdis: {header.tprdis}");
        sb.AppendLine($"Tdis: {header.tdis}");
        sb.AppendLine($"Tadis: {header.tadis}");
        sb.AppendLine($"Tvam: {header.tvam}");
        sb.AppendLine($"Todam: {header.todam}");
        sb.AppendLine($"Tbill: {header.tbill}");
        sb.AppendLine($"Setm: {header.setm}");
        sb.AppendLine($"Cap: {header.cap}");
        sb.AppendLine($"Insp: {header.insp}");
        sb.AppendLine($"Tvop: {header.tvop}");
        sb.AppendLine($"Tax17: {header.tax17}");
        sb.AppendLine($"Cdcn: {header.cdcn}");
        sb.AppendLine($"Cdcd: {header.cdcd}");
        sb.AppendLine($"Tonw: {header.tonw}");
        sb.AppendLine($"Torv: {header.torv}");
        sb.AppendLine($"Tocv: {header.tocv}");
        sb.AppendLine($"Tinc: {header.tinc}");
        sb.AppendLine($"Lno: {header.lno}");
        sb.AppendLine($"Lrno: {header.lrno}");
        sb.AppendLine($"Ocu: {header.ocu}");
        sb.AppendLine($"Oci: {header.oci}");
        sb.AppendLine($"Dco: {header.dco}");
        sb.AppendLine($"Dci: {header.dci}");
        sb.AppendLine($"Tid: {header.tid}");
        sb.AppendLine($"Rid: {header.rid}");
        sb.AppendLine($"Lt: {header.lt}");
        sb.AppendLine($"Cno: {header.cno}");
        sb.AppendLine($"Did: {header.did}");
        sb.AppendLine($"Asn: {header.asn}");
        sb.AppendLine($"Asd: {header.asd}");

        // A null sg leaves out the whole shipping section, while an empty list prints the heading
        // alone.
        if (header.sg != null)
        {
            sb.AppendLine("Shipping Goods:");
            foreach (var sgItem in header.sg)
            {
                sb.AppendLine(PrintShippingGood(sgItem));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The whole item goes on one comma-separated line. Null fields appear as empty text, for
    /// example "Exr: , Prdis: ,".
    /// </summary>
    private static string PrintBody(BodyItemDto body)
    {
        if (body == null) return "Body is null.";

        return $"Sstid: {body.sstid}, Sstt: {body.sstt}, Mu: {body.mu}, Am: {body.am}, " +
               $"Fee: {body.fee}, Cfee: {body.cfee}, Cut: {body.cut}, Exr: {body.exr}, " +
               $"Prdis: {body.prdis}, Dis: {body.dis}, Adis: {body.adis}, Vra: {body.vra}, " +
               $"Vam: {body.vam}, Odt: {body.odt}, Odr: {body.odr}, Odam: {body.odam}, " +
               $"Olt: {body.olt}, Olr: {body.olr}, Olam: {body.olam}, Consfee: {body.consfee}, " +
               $"Spro: {body.spro}, Bros: {body.bros}, Tcpbs: {body.tcpbs}, Cop: {body.cop}, " +
               $"Vop: {body.vop}, Bsrn: {body.bsrn}, Tsstam: {body.tsstam}, Nw: {body.nw}, " +
               $"Ssrv: {body.ssrv}, Sscv: {body.sscv}, Cui: {body.cui}, Cpr: {body.cpr}, Sovat: {body.sovat}";
    }

    /// <summary>
    /// Same one-line layout as PrintBody; Invoice prints one such line for each entry in Payments.
    /// </summary>
    private static string PrintPayment(PaymentItemDto payment)
    {
        if (payment == null) return "Payment is null.";

        return $"Iinn: {payment.iinn}, Acn: {payment.acn}, Trmn: {payment.trmn}, Trn: {payment.trn}, " +
               $"Pcn: {payment.pcn}, Pid: {payment.pid}, Pdt: {payment.pdt}, Pmt: {payment.pmt}, Pv: {payment.pv}";
    }

    /// <summary>
    /// Printed under the header's "Shipping Goods:" heading, one line per good.
    /// </summary>
    private static string PrintShippingGood(ShippingGoodDto shippingGood)
    {
        if (shippingGood == null) return "Shipping Good is null.";

        return $"Sgid: {shippingGood.sgid}, Sgt: {shippingGood.sgt}";
    }
}
