// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Abstraction.Cryptography;
using TaxCollectData.Library.Properties;

namespace TaxCollectData.Library.Factories
{
    public class Pkcs8SignatoryFactory
    {
        /// <summary>
        /// Loads the PKCS#8 PEM private key ("-----BEGIN PRIVATE KEY-----", RSA) and the PEM X.509
        /// certificate. Throws when a file is missing or unreadable, or when the key is not the
        /// certificate's.
        /// </summary>
        public ISignatory Create(string privateKeyPath, string certificatePath)
        {
            string keyText = File.ReadAllText(CheckPath(privateKeyPath, "کلید خصوصی"));
            string certificateText = File.ReadAllText(CheckPath(certificatePath, "گواهی (certificate)"));

            RSA key = RSA.Create();
            try
            {
                if (!PemEncoding.TryFind(keyText, out PemFields pem) || keyText[pem.Label] != "PRIVATE KEY")
                    throw new CryptographicException("فایل کلید خصوصی «" + privateKeyPath + "» کلید PKCS#8 با سرآغاز -----BEGIN PRIVATE KEY----- ندارد.");
                key.ImportPkcs8PrivateKey(Convert.FromBase64String(keyText[pem.Base64Data]), out _);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
            {
                key.Dispose();
                throw new CryptographicException("کلید خصوصی RSA از فایل «" + privateKeyPath + "» خوانده نشد: " + ex.Message, ex);
            }

            X509Certificate2 certificate;
            try
            {
                certificate = X509Certificate2.CreateFromPem(certificateText);
            }
            catch (CryptographicException ex)
            {
                key.Dispose();
                throw new CryptographicException("گواهی از فایل «" + certificatePath + "» خوانده نشد: " + ex.Message, ex);
            }

            using (RSA certificateKey = certificate.GetRSAPublicKey())
            {
                if (certificateKey == null || !certificateKey.ExportSubjectPublicKeyInfo().SequenceEqual(key.ExportSubjectPublicKeyInfo()))
                {
                    key.Dispose();
                    certificate.Dispose();
                    throw new CryptographicException("کلید خصوصی «" + privateKeyPath + "» با کلید عمومی گواهی «" + certificatePath + "» همخوانی ندارد.");
                }
            }
            return new Pkcs8Signatory(key, certificate);
        }

        private static string CheckPath(string path, string what)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("مسیر فایل " + what + " خالی است.");
            if (!File.Exists(path))
                throw new FileNotFoundException("فایل " + what + " پیدا نشد: " + path, path);
            return path;
        }

        private sealed class Pkcs8Signatory : ISignatory
        {
            private readonly RSA key;

            public Pkcs8Signatory(RSA key, X509Certificate2 certificate)
            {
                this.key = key;
                Certificate = certificate;
            }

            public X509Certificate2 Certificate { get; }

            public byte[] Sign(byte[] data) => key.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
    }

    public class TaxApiFactory
    {
        private readonly TaxProperties properties;

        /// <summary>
        /// The stand-in server runs in this process, so the base url only has to be given, as the
        /// real client needs it; it is not used to reach anything.
        /// </summary>
        public TaxApiFactory(string baseUrl, TaxProperties properties)
        {
            if (string.IsNullOrWhiteSpace(baseUrl))
                throw new ArgumentException("آدرس سرور سامانه (BaseUrl) خالی است.", nameof(baseUrl));
            this.properties = properties;
        }

        public ITaxPublicApi CreatePublicApi(ISignatory signatory) => new TaxPublicApi();

        public ITaxApi CreateApi(ISignatory signatory, IEncryptor encryptor) => new TaxApi(properties, signatory, encryptor);
    }

    public class EncryptorFactory
    {
        public IEncryptor Create(ITaxPublicApi publicApi) => new PassThroughEncryptor();

        /// <summary>
        /// Pass-through: the real client encrypts each payload with the server's public key; the
        /// stand-in server is in the same process and needs no transport encryption.
        /// </summary>
        private sealed class PassThroughEncryptor : IEncryptor
        {
            public byte[] Encrypt(byte[] data) => data;
        }
    }
}
