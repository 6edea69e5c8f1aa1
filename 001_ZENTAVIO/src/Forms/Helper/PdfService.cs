/*
 * Asks the user for a save path with a dialog, checks that the chosen file is not held open by
 * another process, and builds the invoice PDF on a worker thread. After generation it either opens
 * the file in the default viewer or shows a success message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Forms.Helper;

public static class PdfService
{
    /// <summary>
    /// The company may be null; InvoiceDocument then prints a blank seller name.
    /// </summary>
    public static async Task CreateInvoicePdfAsync(InvoiceModel invoice, CompanyModel? company,
        bool openAfterCreate = false)
    {
        var saveFileDialog = new SaveFileDialog
        {
            Title = "ذخیره فایل PDF صورتحساب",
            Filter = "PDF Files (*.pdf)|*.pdf",
            FileName = "صورتحساب.pdf",
            DefaultExt = "pdf"
        };

        // ShowDialog returns null or false on cancel, and only true goes on.
        if (saveFileDialog.ShowDialog() == true)
        {
            var filePath = saveFileDialog.FileName;

            // A file already open elsewhere stops the run here, before any writing is tried.
            if (IsFileLocked(filePath))
            {
                MessageBox.Show("فایل مقصد باز است یا در حال استفاده توسط برنامه دیگری است. لطفاً فایل را ببندید و دوباره امتحان کنید.",
                    "هشدار", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                // No orientation is passed, so the PDF is always landscape.
                var document = new InvoiceDocument(invoice, company);
                await Task.Run(() => document.GeneratePdf(filePath));
                // UseShellExecute lets the operating system open the PDF with its associated
                // program.
                if (openAfterCreate)
                    Process.Start(new ProcessStartInfo { FileName = filePath, UseShellExecute = true });
                else
                    MessageBox.Show("PDF با موفقیت تولید شد", "موفق", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // GeneratePdf catches its own errors, so this mainly catches failures such as
                // starting the viewer.
                MessageBox.Show($"تولید PDF ناموفق بود\n{ex}", "خطا", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// Tries an exclusive read-write open: a missing file returns false, and an IOException such as
    /// a sharing violation returns true.
    /// </summary>
    private static bool IsFileLocked(string filePath)
    {
        try
        {
            if (File.Exists(filePath))
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    stream.Close();
                }

            return false;
        }
        catch (IOException)
        {
            return true;
        }
    }
}
