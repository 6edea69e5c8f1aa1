// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System;
using System.Collections.Generic;
using System.Text.Json;
using TaxCollectData.Library.Abstraction.Cryptography;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Models;
using TaxCollectData.Library.Properties;
using TaxCollectData.StandIn;

namespace TaxCollectData.Library.Abstraction.Clients
{
    public interface ITaxApi
    {
        List<InvoiceResponseModel> SendInvoices(List<InvoiceDto> invoices);
        List<InquiryResultModel> InquiryByUid(InquiryByUidDto inquiry);
        List<InquiryResultModel> InquiryByReferenceId(InquiryByReferenceNumberDto inquiry);
        TaxpayerModel GetTaxpayer(string economicCode);
        FiscalFullInformationModel GetFiscalInformation(string memoryId);
    }

    /// <summary>
    /// The server's public part, which the real client asks for the keys of transport encryption.
    /// The stand-in server needs none, so it has no members.
    /// </summary>
    public interface ITaxPublicApi
    {
    }

    internal sealed class TaxPublicApi : ITaxPublicApi
    {
    }

    /// <summary>The client: signs each invoice and hands it to the in-process server stand-in.</summary>
    internal sealed class TaxApi : ITaxApi
    {
        private readonly TaxProperties properties;
        private readonly ISignatory signatory;
        private readonly IEncryptor encryptor;

        public TaxApi(TaxProperties properties, ISignatory signatory, IEncryptor encryptor)
        {
            this.properties = properties;
            this.signatory = signatory;
            this.encryptor = encryptor;
        }

        /// <summary>One packet per invoice: a new uid, the DTO's JSON, its signature and the certificate.</summary>
        public List<InvoiceResponseModel> SendInvoices(List<InvoiceDto> invoices)
        {
            var responses = new List<InvoiceResponseModel>();
            foreach (InvoiceDto invoice in invoices)
            {
                byte[] payload = JsonSerializer.SerializeToUtf8Bytes(invoice);
                byte[] signature = signatory.Sign(payload);
                string uid = Guid.NewGuid().ToString();
                string referenceNumber = TaxServerStandIn.Receive(properties.MemoryId, uid,
                    encryptor.Encrypt(payload), signature, signatory.Certificate.RawData);
                responses.Add(new InvoiceResponseModel { Uid = uid, ReferenceNumber = referenceNumber });
            }
            return responses;
        }

        public List<InquiryResultModel> InquiryByUid(InquiryByUidDto inquiry)
        {
            return TaxServerStandIn.Inquire(inquiry.Uids, true, inquiry.MemoryId ?? properties.MemoryId);
        }

        public List<InquiryResultModel> InquiryByReferenceId(InquiryByReferenceNumberDto inquiry)
        {
            return TaxServerStandIn.Inquire(inquiry.ReferenceNumbers, false, properties.MemoryId);
        }

        public TaxpayerModel GetTaxpayer(string economicCode) => TaxServerStandIn.GetTaxpayer(economicCode);

        public FiscalFullInformationModel GetFiscalInformation(string memoryId) => TaxServerStandIn.GetFiscalInformation(memoryId);
    }
}
