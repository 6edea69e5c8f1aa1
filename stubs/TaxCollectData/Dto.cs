// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System;
using System.Collections.Generic;

namespace TaxCollectData.Library.Dto
{
    public class InvoiceDto
    {
        public HeaderDto Header { get; set; }
        public List<BodyItemDto> Body { get; set; }
        public List<PaymentItemDto> Payments { get; set; }
    }

    /// <summary>Invoice header; indatim and indati2m are unix milliseconds, inno the 10-digit hex serial.</summary>
    public class HeaderDto
    {
        public string taxid { get; set; }
        public long? indatim { get; set; }
        public long? indati2m { get; set; }
        public int? inty { get; set; }
        public string inno { get; set; }
        public string irtaxid { get; set; }
        public int? inp { get; set; }
        public int? ins { get; set; }
        public string tins { get; set; }
        public int? tob { get; set; }
        public string bid { get; set; }
        public string tinb { get; set; }
        public string sbc { get; set; }
        public string bpc { get; set; }
        public string bbc { get; set; }
        public int? ft { get; set; }
        public string bpn { get; set; }
        public string scln { get; set; }
        public string scc { get; set; }
        public string cdcn { get; set; }
        public int? cdcd { get; set; }
        public string crn { get; set; }
        public string billid { get; set; }
        public long? tprdis { get; set; }
        public long? tdis { get; set; }
        public long? tadis { get; set; }
        public long? tvam { get; set; }
        public long? todam { get; set; }
        public long? tbill { get; set; }
        public int? setm { get; set; }
        public long? cap { get; set; }
        public long? insp { get; set; }
        public long? tvop { get; set; }
        public long? tax17 { get; set; }
        public decimal? tonw { get; set; }
        public long? torv { get; set; }
        public decimal? tocv { get; set; }
        public string tinc { get; set; }
        public string lno { get; set; }
        public string lrno { get; set; }
        public string ocu { get; set; }
        public string oci { get; set; }
        public string dco { get; set; }
        public string dci { get; set; }
        public string tid { get; set; }
        public string rid { get; set; }
        public byte? lt { get; set; }
        public string cno { get; set; }
        public string did { get; set; }
        public List<ShippingGoodDto> sg { get; set; }
        public string asn { get; set; }
        public int? asd { get; set; }
    }

    public class BodyItemDto
    {
        public string sstid { get; set; }
        public string sstt { get; set; }
        public decimal? am { get; set; }
        public string mu { get; set; }
        public decimal? nw { get; set; }
        public decimal? fee { get; set; }
        public decimal? cfee { get; set; }
        public string cut { get; set; }
        public long? exr { get; set; }
        public long? ssrv { get; set; }
        public decimal? sscv { get; set; }
        public long? prdis { get; set; }
        public long? dis { get; set; }
        public long? adis { get; set; }
        public decimal? vra { get; set; }
        public long? vam { get; set; }
        public string odt { get; set; }
        public decimal? odr { get; set; }
        public long? odam { get; set; }
        public string olt { get; set; }
        public decimal? olr { get; set; }
        public long? olam { get; set; }
        public long? consfee { get; set; }
        public long? spro { get; set; }
        public long? bros { get; set; }
        public long? tcpbs { get; set; }
        public long? cop { get; set; }
        public long? vop { get; set; }
        public string bsrn { get; set; }
        public long? tsstam { get; set; }
        public decimal? cui { get; set; }
        public decimal? cpr { get; set; }
        public long? sovat { get; set; }
    }

    public class PaymentItemDto
    {
        public string iinn { get; set; }
        public string acn { get; set; }
        public string trmn { get; set; }
        public int? pmt { get; set; }
        public string trn { get; set; }
        public string pcn { get; set; }
        public string pid { get; set; }
        public long? pdt { get; set; }
        public long? pv { get; set; }
    }

    public class ShippingGoodDto
    {
        public string sgid { get; set; }
        public string sgt { get; set; }
    }

    /// <summary>The program passes no time range (start and end null), so none is kept.</summary>
    public class InquiryByUidDto
    {
        public InquiryByUidDto(List<string> uids, string memoryId, DateTime? start, DateTime? end)
        {
            Uids = uids;
            MemoryId = memoryId;
        }

        public List<string> Uids { get; }
        public string MemoryId { get; }
    }

    public class InquiryByReferenceNumberDto
    {
        public InquiryByReferenceNumberDto(List<string> referenceNumbers, DateTime? start, DateTime? end)
        {
            ReferenceNumbers = referenceNumbers;
        }

        public List<string> ReferenceNumbers { get; }
    }
}
