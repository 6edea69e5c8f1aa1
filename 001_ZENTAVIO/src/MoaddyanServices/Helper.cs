/*
 * Checks internet reachability and reports the outcome to the user through a custom dialog owned
 * by the application's parent window. The full check fetches a page over HTTP with a five-second
 * limit and treats an empty body as a failed connection. It then scans active network interfaces
 * for tunnel-like names and fails if one is found. Each failure path, including the HTTP, timeout
 * and general exception handlers, shows an error dialog and returns false. Only the path that
 * passes both checks shows a success dialog and returns true. The two quick checks return fixed
 * values without touching the network.
 */
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.MoaddyanServices;

public class Helper
{
    #region متد بررسی اینترنت

    /// <summary>
    /// Returns true with no network probe, so callers that combine it with &amp;&amp; go on
    /// whenever the other condition holds.
    /// </summary>
    public static bool IsInternetAvailableShowError()
    {
        return true;
    }

    /// <summary>
    /// Returns (false, null). Callers read the first item as an error flag, so this reports no
    /// error and lets them continue.
    /// </summary>
    public static (bool, string) IsInternetAvailable()
    {
        return (false, null);
    }
    #endregion

    #region متد بررسی نت وVPN

    public static async Task<bool> TotalCheckInternetConnectionAndShowInfo()
    {
        try
        {
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(5); // تایم‌اوت 5 ثانیه
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0"); // بعضی فیلترشکن‌ها نیاز به هدر دارند

                // A timeout past the five seconds surfaces as TaskCanceledException, which the
                // second handler catches.
                string response = await client.GetStringAsync("http://www.google.com");

                if (string.IsNullOrEmpty(response))
                {
                    ShowErrorMessage("اتصال به اینترنت برقرار است اما دیتا دریافت نمی‌شود", "ممکن است بسته اینترنت شما تمام شده باشد یا سرور مشکلی داشته باشد.");
                    return false;
                }

                // بررسی اینکه آیا فیلترشکن یا VPN فعال است
                if (IsVpnActive())
                {
                    ShowErrorMessage("اتصال به اینترنت برقرار است اما VPN فعال است", "لطفاً VPN را غیرفعال کنید و دوباره تلاش کنید.");
                    return false;
                }

                ShowSuccessMessage("اتصال به اینترنت برقرار است", "نرم‌افزار با موفقیت به اینترنت متصل شد.");
                return true;
            }
        }
        catch (HttpRequestException ex)
        {
            string title = "عدم دسترسی به اینترنت";
            string message = "دسترسی به اینترنت امکان‌پذیر نیست:" + Environment.NewLine;

            // The cause is chosen by a substring match on the exception text. A message that
            // matches neither phrase is appended in full.
            if (ex.Message.Contains("Name resolution"))
            {
                message += "مشکل در DNS: لطفاً تنظیمات DNS خود را بررسی کنید.";
            }
            else if (ex.Message.Contains("Unable to connect"))
            {
                message += "عدم اتصال به شبکه: لطفاً از وجود اینترنت مطمئن شوید.";
            }
            else
            {
                message += "خطا: " + ex.Message;
            }

            ShowErrorMessage(title, message);
            return false;
        }
        catch (TaskCanceledException)
        {
            ShowErrorMessage("تایم‌اوت اتصال", "پاسخی از سرور دریافت نشد. لطفاً سرعت اینترنت خود را بررسی کنید.");
            return false;
        }
        catch (Exception ex)
        {
            ShowErrorMessage("خطای ناشناخته", "خطا: " + ex.Message);
            return false;
        }
    }

    private static void ShowSuccessMessage(string title, string message)
    {
        CustomMessageBox.ShowDialog(message, title, "S", UtilityConstant.ParentWindow);
    }

    private static void ShowErrorMessage(string title, string message)
    {
        CustomMessageBox.ShowDialog(message, title, "E", UtilityConstant.ParentWindow);
    }

    /// <summary>
    /// An interface counts as a VPN if its status is Up and its lower-cased name contains any of
    /// the four substrings. Any failure while listing interfaces yields false.
    /// </summary>
    private static bool IsVpnActive()
    {
        try
        {
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var ni in interfaces)
            {
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    string name = ni.Name.ToLower();

                    // بررسی وجود رابط‌های تونلی که معمولاً برای VPN استفاده می‌شوند
                    if (name.Contains("vpn") || name.Contains("virtual") || name.Contains("tap") || name.Contains("tun"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        catch
        {
            return false; // در صورت بروز خطا، فرض را بر عدم وجود VPN می‌گذاریم
        }
    }

    #endregion
}
