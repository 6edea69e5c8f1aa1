// Part of the stand-in for the tax server (written for this project, not the vendor's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using TaxCollectData.Library.Algorithms;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Factories;
using TaxCollectData.Library.Models;
using TaxCollectData.Library.Providers;

namespace TaxCollectData.StandIn
{
    /// <summary>
    /// The tax server, run in-process. Its state is JSON files in the folder named by the
    /// environment variable TAX_STANDIN_DIR (default: TaxServerStandIn under the working
    /// directory), read afresh on every call: taxpayers.json, fiscal-memories.json, packets.json.
    /// </summary>
    internal static class TaxServerStandIn
    {
        private const string TaxpayersFile = "taxpayers.json";
        private const string MemoriesFile = "fiscal-memories.json";
        private const string PacketsFile = "packets.json";
        private const string Success = "SUCCESS";

        private static readonly object Sync = new object();
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>Checks and stores one signed invoice; returns its reference number.</summary>
        public static string Receive(string memoryId, string uid, byte[] payload, byte[] signature, byte[] certificate)
        {
            lock (Sync)
            {
                string folder = Folder();
                var errors = new List<string>();
                FiscalMemoryEntry memory = Read<FiscalMemoryEntry>(folder, MemoriesFile).FirstOrDefault(m => m.MemoryId == memoryId);
                List<PacketEntry> packets = Read<PacketEntry>(folder, PacketsFile);

                CheckSignature(folder, memoryId, memory, payload, signature, certificate, errors);
                InvoiceDto invoice = null;
                try
                {
                    invoice = JsonSerializer.Deserialize<InvoiceDto>(payload);
                }
                catch (JsonException ex)
                {
                    errors.Add("متن صورتحساب خوانا نیست: " + ex.Message);
                }
                if (invoice != null)
                    CheckInvoice(invoice, memoryId, memory, packets, errors);

                var packet = new PacketEntry
                {
                    Uid = uid,
                    ReferenceNumber = Guid.NewGuid().ToString(),
                    MemoryId = memoryId,
                    TaxId = invoice?.Header?.taxid,
                    PacketType = "INVOICE.V01",
                    Status = errors.Count == 0 ? Success : "FAILED",
                    Errors = errors
                };
                packets.Add(packet);
                File.WriteAllText(Path.Combine(folder, PacketsFile), JsonSerializer.Serialize(packets, Options));
                return packet.ReferenceNumber;
            }
        }

        /// <summary>One result per id, from the packets of the given memory; unknown ids give NOT_FOUND.</summary>
        public static List<InquiryResultModel> Inquire(List<string> ids, bool byUid, string memoryId)
        {
            List<PacketEntry> packets;
            lock (Sync)
                packets = Read<PacketEntry>(Folder(), PacketsFile);

            var results = new List<InquiryResultModel>();
            foreach (string id in ids)
            {
                PacketEntry p = packets.LastOrDefault(x => (byUid ? x.Uid : x.ReferenceNumber) == id && x.MemoryId == memoryId);
                results.Add(p == null
                    ? new InquiryResultModel { Status = "NOT_FOUND", Uid = byUid ? id : null, ReferenceNumber = byUid ? null : id }
                    : new InquiryResultModel
                    {
                        Status = p.Status,
                        Uid = p.Uid,
                        ReferenceNumber = p.ReferenceNumber,
                        FiscalId = p.TaxId,
                        PacketType = p.PacketType,
                        Data = new InvoiceValidationResponseModel
                        {
                            Error = (p.Errors ?? new List<string>()).Select(m => new ValidationMessageModel { Message = m }).ToList()
                        }
                    });
            }
            return results;
        }

        public static TaxpayerModel GetTaxpayer(string economicCode)
        {
            lock (Sync)
                return Read<TaxpayerEntry>(Folder(), TaxpayersFile).FirstOrDefault(x => x.EconomicCode == economicCode);
        }

        public static FiscalFullInformationModel GetFiscalInformation(string memoryId)
        {
            FiscalMemoryEntry m;
            lock (Sync)
                m = Read<FiscalMemoryEntry>(Folder(), MemoriesFile).FirstOrDefault(x => x.MemoryId == memoryId);
            return m == null ? null : new FiscalFullInformationModel
            {
                NameTrade = m.NameTrade,
                FiscalStatus = m.FiscalStatus,
                EconomicCode = m.EconomicCode,
                NationalId = m.NationalId
            };
        }

        private static void CheckSignature(string folder, string memoryId, FiscalMemoryEntry memory,
            byte[] payload, byte[] signature, byte[] certificate, List<string> errors)
        {
            if (memory == null)
            {
                errors.Add("حافظه مالیاتی (شناسه یکتا) «" + memoryId + "» در سامانه ثبت نشده است.");
                return;
            }
            if (!string.Equals(memory.FiscalStatus, "ACTIVE", StringComparison.OrdinalIgnoreCase))
                errors.Add("حافظه مالیاتی «" + memoryId + "» فعال نیست (وضعیت: " + memory.FiscalStatus + ").");

            X509Certificate2 registered;
            try
            {
                registered = X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(folder, memory.CertificatePath ?? "")));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is CryptographicException || ex is ArgumentException)
            {
                errors.Add("گواهی ثبت‌شده برای حافظه مالیاتی «" + memoryId + "» خوانده نشد: " + ex.Message);
                return;
            }
            using (registered)
            using (RSA key = registered.GetRSAPublicKey())
            {
                if (!registered.RawData.AsSpan().SequenceEqual(certificate))
                    errors.Add("گواهی امضاکننده با گواهی ثبت‌شده برای حافظه مالیاتی «" + memoryId + "» یکی نیست.");
                else if (key == null || !key.VerifyData(payload, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                    errors.Add("امضای صورتحساب با گواهی ثبت‌شده برای حافظه مالیاتی «" + memoryId + "» تأیید نشد.");
            }
        }

        private static void CheckInvoice(InvoiceDto invoice, string memoryId, FiscalMemoryEntry memory, List<PacketEntry> packets, List<string> errors)
        {
            HeaderDto h = invoice.Header;
            if (h == null)
            {
                errors.Add("سرآیند صورتحساب (header) خالی است.");
                return;
            }
            if (h.inty == null) errors.Add("نوع صورتحساب (inty) خالی است.");
            if (h.inp == null) errors.Add("الگوی صورتحساب (inp) خالی است.");
            if (h.ins == null) errors.Add("موضوع صورتحساب (ins) خالی است.");
            if (h.indatim == null) errors.Add("تاریخ و زمان صدور (indatim) خالی است.");
            if (string.IsNullOrWhiteSpace(h.tins)) errors.Add("شماره اقتصادی فروشنده (tins) خالی است.");
            if (invoice.Body == null || invoice.Body.Count == 0) errors.Add("صورتحساب دست کم یک ردیف کالا/خدمت (body) لازم دارد.");
            if (memory != null && !string.IsNullOrWhiteSpace(h.tins) && memory.EconomicCode != h.tins)
                errors.Add("حافظه مالیاتی «" + memoryId + "» به شماره اقتصادی «" + h.tins + "» تعلق ندارد.");

            string taxId = h.taxid;
            if (taxId == null || taxId.Length != 22)
            {
                errors.Add("شماره مالیاتی (taxid) باید ۲۲ نویسه باشد: «" + taxId + "».");
                return;
            }
            if (!taxId.StartsWith(memoryId ?? "\0", StringComparison.Ordinal))
                errors.Add("شماره مالیاتی (taxid) با شناسه یکتای حافظه مالیاتی «" + memoryId + "» آغاز نمی‌شود.");
            if (!long.TryParse(taxId.AsSpan(6, 5), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out long days)
                || !long.TryParse(taxId.AsSpan(11, 10), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out long serial))
            {
                errors.Add("بخش تاریخ یا سریال شماره مالیاتی (taxid) عدد مبنای ۱۶ نیست.");
                return;
            }
            int checkDigit = new TaxIdProvider(new VerhoeffAlgorithm()).CheckDigit(taxId.Substring(0, 6), days, serial);
            if (taxId[21] != (char)('0' + checkDigit))
                errors.Add("رقم کنترلی شماره مالیاتی (taxid) نادرست است.");
            if (h.indatim != null && days != (DateTimeOffset.FromUnixTimeMilliseconds(h.indatim.Value).UtcDateTime.Date - DateTime.UnixEpoch).Days)
                errors.Add("بخش تاریخ شماره مالیاتی (taxid) با تاریخ صدور (indatim) یکی نیست.");
            if (!long.TryParse((h.inno ?? "").Trim(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out long inno))
                errors.Add("سریال صورتحساب (inno) عدد مبنای ۱۶ نیست: «" + h.inno + "».");
            else if (inno != serial)
                errors.Add("بخش سریال شماره مالیاتی (taxid) با سریال صورتحساب (inno) یکی نیست.");
            if (packets.Any(p => p.Status == Success && p.TaxId == taxId))
                errors.Add("صورتحسابی با این شماره مالیاتی (taxid) پیش‌تر با موفقیت ثبت شده است.");
        }

        private static string Folder()
        {
            string folder = Environment.GetEnvironmentVariable("TAX_STANDIN_DIR");
            if (string.IsNullOrWhiteSpace(folder))
                folder = Path.Combine(Directory.GetCurrentDirectory(), "TaxServerStandIn");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static List<T> Read<T>(string folder, string file)
        {
            string path = Path.Combine(folder, file);
            string text = File.Exists(path) ? File.ReadAllText(path) : "";
            return string.IsNullOrWhiteSpace(text) ? new List<T>() : JsonSerializer.Deserialize<List<T>>(text, Options) ?? new List<T>();
        }

        private sealed class TaxpayerEntry : TaxpayerModel
        {
            public string EconomicCode { get; set; }
        }

        /// <summary>The certificate is a PEM file; its path is relative to the folder or absolute.</summary>
        private sealed class FiscalMemoryEntry
        {
            public string MemoryId { get; set; }
            public string EconomicCode { get; set; }
            public string NameTrade { get; set; }
            public string FiscalStatus { get; set; }
            public string NationalId { get; set; }
            public string CertificatePath { get; set; }
        }

        private sealed class PacketEntry
        {
            public string Uid { get; set; }
            public string ReferenceNumber { get; set; }
            public string MemoryId { get; set; }
            public string TaxId { get; set; }
            public string PacketType { get; set; }
            public string Status { get; set; }
            public List<string> Errors { get; set; }
        }
    }
}
