/*
 * Checks a remote text file for a version newer than the running build. If the user agrees, it
 * downloads an installer to a temporary file, starts it, and shuts the application down.
 * CheckForUpdateAsync drives the flow: GetLatestVersionAsync turns each failure into a string
 * beginning with ERROR, IsError detects that prefix, and IsNewVersionAvailable compares the
 * versions. The installer path is fixed per instance, so downloading, running and GetDownloadPath
 * must use the same object. Exceptions raised during the download or the launch are caught and
 * shown to the user.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Net;
using System.Reflection;
using ZENTAVIO.BuyerInfo;
using System.Threading;

namespace ZENTAVIO.Helper
{
    public class UpdateService
    {
    /// <summary>
    /// One HttpClient is shared by all instances. Its 7-second timeout surfaces as
    /// TaskCanceledException, which is reported as a timeout.
    /// </summary>
    private static readonly HttpClient _httpClient = new HttpClient {
         Timeout = TimeSpan.FromSeconds(7)
     };
    private readonly string versionUrl = "https://updates.example/update/Melrefen/V4.01/version.txt"; // آدرس فایل نسخه در هاست شما
    private readonly string installerUrl = "https://updates.example/update/Melrefen/V4.01/Setup_Melrefen.exe";
    /// <summary>
    /// A fresh GUID in the file name gives each instance its own file in the user's temp folder.
    /// </summary>
    private readonly string tempInstallerPath = Path.Combine(Path.GetTempPath(), "Melrefen_Update_" + Guid.NewGuid().ToString("N") + ".exe"); // نام یکتا برای هر نمونه، تا فایل دیگری به جای نصب‌کننده اجرا نشود
    public async Task CheckForUpdateAsync()
        {
            try
            {
                string currentVersion = GetCurrentVersion();
                string latestVersion = await GetLatestVersionAsync();

                // The error string is checked first; otherwise it would fail version parsing and
                // the user would be told they already have the latest version.
                if( IsError(latestVersion))
                {
                    MessageBox.Show("ارتباط با سرور بروزرسانی ممکن نیست. لطفاً دوباره تلاش کنید.", "بروزرسانی", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (IsNewVersionAvailable(currentVersion, latestVersion))
                {
                    var result = MessageBox.Show($"نسخه جدید ({latestVersion}) در دسترس است. آیا مایل به بروزرسانی هستید؟", "بروزرسانی", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Called with no arguments, this binds to the WebClient overload, because
                        // C# prefers the candidate that needs no optional parameters filled in.
                        await DownloadInstallerAsync();
                        RunInstaller();
                        // Shutdown follows as soon as the installer process starts, without
                        // waiting for it to finish.
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("شما از آخرین نسخه استفاده می‌کنید.", "بروزرسانی",MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در فرآیند بروزرسانی:\nبرای دریافت نسخه جدید با پشتیبانی تماس بگیرید.\n" + ex.Message, "خطا", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    public async Task<string> GetLatestVersionAsync()
    {
        try
        {
            var response = await _httpClient.GetAsync(versionUrl);
            response.EnsureSuccessStatusCode();

            string version = await response.Content.ReadAsStringAsync();
            // Surrounding whitespace, such as a trailing newline, is removed before the text is
            // compared.
            return version.Trim();
        }
        catch (HttpRequestException httpEx)
        {
            return $"ERROR: Network - {httpEx.Message}";
        }
        catch (TaskCanceledException)
        {
            return "ERROR: Timeout.";
        }
        catch (Exception ex)
        {
            return $"ERROR: General - {ex.Message}";
        }
    }

    private bool IsError(string versionText)
    {
        // The prefix test ignores case, so any returned text starting with "error" counts as a
        // failure.
        return versionText.StartsWith("ERROR", StringComparison.OrdinalIgnoreCase);
    }

    public bool IsNewVersionAvailable(string current, string latest)
        {
            // Both strings must parse as System.Version, or false is returned and the caller
            // reports no update. For example, 4.1.10 is newer than 4.1.2 because components
            // compare numerically.
            if (Version.TryParse(current, out var currentVersion) &&
                Version.TryParse(latest, out var latestVersion))
            {
                return latestVersion > currentVersion;
            }
            return false;
        }

        public string GetCurrentVersion()
    {
        return BuyersInfo.Version();
    }

    public async Task DownloadInstallerAsync()
        {
                using (WebClient client = new WebClient())
                {
                    await client.DownloadFileTaskAsync(new Uri(installerUrl), tempInstallerPath);
                }
        }

        public void RunInstaller()
        {
            string assemblyPath = Assembly.GetExecutingAssembly().Location;
            var psi = new ProcessStartInfo
            {
                FileName = tempInstallerPath,
                Arguments = $"\"{assemblyPath}\"",
                UseShellExecute = true
            };
            Process.Start(psi);
        }
        public string GetDownloadPath()
        {
            return tempInstallerPath;
        }

    public async Task DownloadInstallerAsync(IProgress<double> progress = null, CancellationToken cancellationToken = default)
    {
        using (HttpResponseMessage response = await _httpClient.GetAsync(installerUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
        {
            response.EnsureSuccessStatusCode();

            // Without a Content-Length header, totalBytes stays -1 and no progress is reported.
            long totalBytes = response.Content.Headers.ContentLength ?? -1;
            bool canReport = totalBytes != -1;

            // Content is streamed in 8192-byte chunks into a file opened exclusively with
            // FileMode.Create, so an existing file at that path is overwritten.
            using (var contentStream = await response.Content.ReadAsStreamAsync())
            using (var fileStream = new FileStream(tempInstallerPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
            {
                byte[] buffer = new byte[8192];
                long totalRead = 0;
                int read;

                while ((read = await contentStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await fileStream.WriteAsync(buffer, 0, read, cancellationToken);
                    totalRead += read;

                    if (canReport && progress != null)
                    {
                        // Progress is reported as a percentage: 4096 of 16384 bytes reports 25.
                        double percent = (double)totalRead / totalBytes * 100;
                        progress.Report(percent);
                    }
                }
            }
        }
    }
    }
}
