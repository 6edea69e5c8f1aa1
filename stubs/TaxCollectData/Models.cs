// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System.Collections.Generic;

namespace TaxCollectData.Library.Models
{
    public class InvoiceResponseModel
    {
        public string Uid { get; set; }
        public string ReferenceNumber { get; set; }
    }

    public class InquiryResultModel
    {
        /// <summary>"SUCCESS", "FAILED", "IN_PROGRESS" or "NOT_FOUND".</summary>
        public string Status { get; set; }
        public string Uid { get; set; }
        public string ReferenceNumber { get; set; }
        public string FiscalId { get; set; }
        public string PacketType { get; set; }
        public InvoiceValidationResponseModel Data { get; set; }
    }

    public class InvoiceValidationResponseModel
    {
        public List<ValidationMessageModel> Error { get; set; }
    }

    public class ValidationMessageModel
    {
        public string Message { get; set; }
    }

    public class TaxpayerModel
    {
        public string NameTrade { get; set; }
        public string TaxpayerStatus { get; set; }
        public string TaxpayerType { get; set; }
        public string NationalId { get; set; }
        public string PostalcodeTaxpayer { get; set; }
        public string AddressTaxpayer { get; set; }
    }

    public class FiscalFullInformationModel
    {
        public string NameTrade { get; set; }
        public string FiscalStatus { get; set; }
        public string EconomicCode { get; set; }
        public string NationalId { get; set; }
    }
}
