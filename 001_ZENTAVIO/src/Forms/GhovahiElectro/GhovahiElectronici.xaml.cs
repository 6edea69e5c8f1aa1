using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.GhovahiElectro
{
    /// <summary>
    /// The "keys and CSR file" page: makes the key pair and the signing request that the tax
    /// system's certificate is asked for with, from the applicant details typed here.
    /// </summary>
    public partial class GhovahiElectronici : UserControl
    {
        public GhovahiElectronici()
        {
            InitializeComponent();
            FolderTextBox.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ZENTAVIO-CSR");
        }

        private void ChoiceFolder_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFolderDialog();
            if (dialog.ShowDialog() == true)
                FolderTextBox.Text = dialog.FolderName;
        }

        private void Create_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string[] paths = KeyAndCsrFiles.Write(FolderTextBox.Text, NameTextBox.Text, NationalIdTextBox.Text, OrganizationTextBox.Text);
                ResultTextBox.Text = string.Join(Environment.NewLine, paths);
                CustomMessageBox.ShowDialog("کلید خصوصی، کلید عمومی و فایل CSR ساخته شد:" + Environment.NewLine + ResultTextBox.Text, "تولید کلید", "S", UtilityConstant.ParentWindow);
            }
            catch (Exception ex)
            {
                CustomMessageBox.ShowDialog(ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }
    }

    /// <summary>
    /// Writes the page's files; kept apart from the page so it runs without WPF.
    /// </summary>
    public static class KeyAndCsrFiles
    {
        /// <summary>
        /// Makes an RSA 2048 key pair and a SHA-256 signing request for the subject
        /// C=IR, O=organization, SERIALNUMBER=nationalId, CN=name, and writes
        /// {nationalId}_PrivateKey.txt (PKCS#8 PEM, the file the company dialog picks),
        /// {nationalId}_PublicKey.txt and {nationalId}.csr into folder. Returns those three paths.
        /// An existing private key file there is never overwritten.
        /// </summary>
        public static string[] Write(string folder, string name, string nationalId, string organization)
        {
            nationalId = nationalId?.Trim();
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(nationalId) || !nationalId.All(char.IsAsciiDigit))
                throw new ArgumentException("نام و شناسه ملی (فقط با رقم) باید وارد شود");
            Directory.CreateDirectory(folder);
            string[] paths =
            {
                Path.Combine(folder, nationalId + "_PrivateKey.txt"),
                Path.Combine(folder, nationalId + "_PublicKey.txt"),
                Path.Combine(folder, nationalId + ".csr"),
            };
            if (File.Exists(paths[0]))
                throw new IOException("برای این شناسه قبلا کلید خصوصی در این پوشه ساخته شده است: " + paths[0]);

            var subject = new X500DistinguishedNameBuilder();
            subject.AddCountryOrRegion("IR");
            if (!string.IsNullOrWhiteSpace(organization))
                subject.AddOrganizationName(organization.Trim());
            subject.Add("2.5.4.5", nationalId, System.Formats.Asn1.UniversalTagNumber.PrintableString);
            subject.AddCommonName(name.Trim());

            using RSA rsa = RSA.Create(2048);
            var request = new CertificateRequest(subject.Build(), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            File.WriteAllText(paths[0], rsa.ExportPkcs8PrivateKeyPem());
            File.WriteAllText(paths[1], rsa.ExportSubjectPublicKeyInfoPem());
            File.WriteAllText(paths[2], request.CreateSigningRequestPem());
            return paths;
        }
    }
}
