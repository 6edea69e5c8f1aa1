// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System;
using System.Text;
using TaxCollectData.Library.Algorithms;

namespace TaxCollectData.Library.Providers
{
    /// <summary>
    /// Builds the 22-character tax id: 6 memory id + 5 hex days since 1970-01-01 (UTC date)
    /// + 10 hex serial + 1 Verhoeff check digit over the decimal form of the same three parts.
    /// </summary>
    public class TaxIdProvider
    {
        private readonly VerhoeffAlgorithm algorithm;

        public TaxIdProvider(VerhoeffAlgorithm algorithm)
        {
            this.algorithm = algorithm;
        }

        /// <summary>A date of unspecified kind counts as local time.</summary>
        public string GenerateTaxId(string memoryId, long serial, DateTime date)
        {
            if (memoryId == null || memoryId.Length != 6)
                throw new ArgumentException("شناسه یکتای حافظه مالیاتی باید ۶ نویسه باشد: «" + memoryId + "»", nameof(memoryId));
            DateTime utc = date.Kind == DateTimeKind.Utc ? date : date.ToUniversalTime();
            long days = (utc.Date - DateTime.UnixEpoch).Days;
            return memoryId + days.ToString("X5") + serial.ToString("X10") + CheckDigit(memoryId, days, serial);
        }

        /// <summary>Memory id with each non-digit as its ASCII code, days padded to 6, serial to 12.</summary>
        internal int CheckDigit(string memoryId, long days, long serial)
        {
            var digits = new StringBuilder();
            foreach (char c in memoryId)
                digits.Append(char.IsAsciiDigit(c) ? c.ToString() : ((int)c).ToString());
            digits.Append(days.ToString("D6")).Append(serial.ToString("D12"));
            return algorithm.GenerateCheckDigit(digits.ToString());
        }
    }
}
