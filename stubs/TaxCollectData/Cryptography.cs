// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System.Security.Cryptography.X509Certificates;

namespace TaxCollectData.Library.Abstraction.Cryptography
{
    /// <summary>Signs what the client sends (RSA, SHA-256, PKCS#1 v1.5) with the memory's private key.</summary>
    public interface ISignatory
    {
        byte[] Sign(byte[] data);

        /// <summary>The certificate sent beside each signature, so the server can match it to its registry.</summary>
        X509Certificate2 Certificate { get; }
    }

    /// <summary>Transport encryption of a request's payload.</summary>
    public interface IEncryptor
    {
        byte[] Encrypt(byte[] data);
    }
}
