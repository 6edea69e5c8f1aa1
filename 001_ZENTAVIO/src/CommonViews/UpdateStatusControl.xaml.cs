/*
 * A small status button that compares the running version with the latest version reported by
 * UpdateService, and shows the result as colored text. The control is its own DataContext, so its
 * XAML binds straight to UpdateText and UpdateColor, and each setter raises PropertyChanged.
 * Construction starts a check that is not awaited. Each click starts another unawaited handler
 * that fetches the latest version again. That handler then reports a lookup error, offers to
 * download and install, or says the version is current. A latest-version string that begins with
 * "ERROR" is treated as a failed lookup, not as a version.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.CommonViews
{
    public partial class UpdateStatusControl : UserControl, INotifyPropertyChanged
    {
        // سرویس آپدیت
        private readonly UpdateService _updateService = new UpdateService();

        // متن و رنگ نمایشی وضعیت آپدیت
        private string _updateText = "در حال بررسی...";
        /// <summary>
        /// Shown in the XAML binding; the setter notifies even when the value is unchanged.
        /// </summary>
        public string UpdateText
        {
            get => _updateText;
            set
            {
                _updateText = value;
                OnPropertyChanged(nameof(UpdateText));
            }
        }

        private Brush _updateColor = Brushes.Gray;
        public Brush UpdateColor
        {
            get => _updateColor;
            set
            {
                _updateColor = value;
                OnPropertyChanged(nameof(UpdateColor));
            }
        }

        /// <summary>
        /// The control starts in gray "checking" text until the check started here finishes.
        /// </summary>
        public UpdateStatusControl()
        {
            InitializeComponent();

            // اتصال DataContext به خودش برای استفاده در XAML
            this.DataContext = this;

            // بررسی اولیه وضعیت آپدیت
            _ = CheckStatusAsync();
        }

        // متد بررسی وضعیت نسخه فعلی در مقایسه با نسخه آنلاین
        private async Task CheckStatusAsync()
        {
            // The catch takes any exception, so this unawaited task never ends faulted, and every
            // failure shows as orange text.
            try
            {
                string current = _updateService.GetCurrentVersion();
                string latest = await _updateService.GetLatestVersionAsync();

                if (latest.StartsWith("ERROR"))
                {
                    UpdateText = "کلیک کنید - خطا در اتصال";
                    UpdateColor = Brushes.Orange;
                }
                else if (_updateService.IsNewVersionAvailable(current, latest))
                {
                    UpdateText = $"نسخه {latest} موجود است - کلیک کنید!";
                    UpdateColor = Brushes.Red;
                }
                else
                {
                    // The up-to-date text shows the value returned by BuyersInfo.nextUpdate; the
                    // same text is restored after a click finds no newer version.
                    UpdateText = $"اپدیت بعدی: {BuyersInfo.nextUpdate()} - کلیک کنید";
                    UpdateColor = Brushes.DarkGray;
                }
            }
            catch
            {
                UpdateText = "کلیک کنید - خطای غیرمنتظره";
                UpdateColor = Brushes.Orange;
            }
        }

        // کلیک روی کنترل برای مدیریت عملیات آپدیت
        private void Button_Click(object sender, RoutedEventArgs e)
        {
           
            // The task is discarded, so the click returns at once while the version lookup and any
            // dialogs run afterwards.
            _ = HandleUpdateClickAsync();
        }

        private async Task HandleUpdateClickAsync()
        {
            // The version is fetched again on each click instead of reusing the startup result, so
            // a retry after an error asks the server once more.
            string current = _updateService.GetCurrentVersion();
            string latest = await _updateService.GetLatestVersionAsync();
            string msg = "";

            // A failed lookup shows the error text returned by the service, then sets the retry
            // text, and stops.
            if (latest.StartsWith("ERROR"))
            {
                msg = $"بررسی نسخه جدید از طریق سرور با خطا مواجه شد:\n{latest}\n\n"
                                    + "لطفاً برای دریافت نسخه جدید از طریق پیام در شبکه‌های اجتماعی با شماره 09120000000 تماس بگیرید.";
                CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
                UpdateText = $"کلیک برای تلاش مجدد";
                UpdateColor = Brushes.OrangeRed;
                return;
            }

            if (_updateService.IsNewVersionAvailable(current, latest))
            {
                var result = MessageBox.Show($"نسخه جدید ({latest}) در دسترس است. آیا مایل به بروزرسانی هستید؟", "بروزرسانی", MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Answering No leaves the status text exactly as the startup check left it.
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        UpdateText = "در حال دانلود...";
                        UpdateColor = Brushes.SteelBlue;
                        // The helper receives a factory that takes progress and cancellation, runs
                        // the service download with them, and returns true only for a finished
                        // download. A false result leads to the retry branch below.
                        var ok = DownloadDialogHelper.ShowDownloadDialog(
                                   "دانلود بروزرسانی",
                                   "در حال دریافت فایل، لطفاً منتظر بمانید...",
                                 (progress, cancellation) => _updateService.DownloadInstallerAsync(progress, cancellation)
                                  );
                        // When the download reports false (failed or cancelled), the retry text
                        // is shown as after an error.
                        if (ok)
                        {
                            UpdateText = "در حال نصب...";
                            UpdateColor = Brushes.DarkGreen;
                            msg = "فایل به‌روزرسانی با موفقیت دانلود شد."
                               + "\n\n"
                               + "لطفاً مراحل زیر را برای نصب دنبال کنید:" + "\n"
                                + "۱. در صورتی که پیغام «Windows protected your PC» نمایش داده شد:" + "\n"
                                + "    • روی «More info» کلیک کنید." + "\n"
                                + "    • سپس گزینه «Run anyway» را انتخاب کنید." + "\n\n"
                                + "۲. در پنجره نصب بازشده:" + "\n"
                                +"    • دوبار روی دکمه «Next» کلیک کنید." + "\n"
                                +"    • سپس روی «Install» بزنید." + "\n"
                                +"    • منتظر بمانید تا نصب کامل شود." + "\n"
                                +"    • در پایان، روی «Finish» کلیک کنید." + "\n\n"
                                +"در صورت نمایش پیغام امنیتی یا درخواست دسترسی، گزینه «Yes» را انتخاب نمایید."
                                + Environment.NewLine + Environment.NewLine + _updateService.GetDownloadPath();

                            CustomMessageBox.ShowDialog(msg, "راهنمای نصب", "ادامه", UtilityConstant.ParentWindow);
                            // The installer is launched only after the guide dialog call returns.
                            // Application.Current.Shutdown then ends this application.
                            _updateService.RunInstaller();
                            Application.Current.Shutdown();
                        }
                        else
                        {
                            UpdateText = "کلیک برای تلاش مجدد";
                            UpdateColor = Brushes.OrangeRed;
                        }
                    }
                    catch (Exception ex)
                    {
                        msg = "خطا در دانلود یا اجرای به‌روزرسانی:\n" + ex.Message + Environment.NewLine + Environment.NewLine+
                    "لطفاً برای دریافت نسخه جدید از طریق پیام در شبکه‌های اجتماعی یا تماس با شماره 09120000000 اقدام فرمایید.";
                        CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
                        UpdateText = "کلیک برای تلاش مجدد";
                        UpdateColor = Brushes.OrangeRed;
                    }
                }
            }
            else
            {
                // No newer version: the user is told the version is current, and the gray
                // next-update text is restored.
                msg = $"مطابق با اطلاعات دریافتی از سرور، نسخه‌ی فعلی نرم‌افزار شما به‌روز است.\n\n"
                  + "لطفاً برای دریافت نسخه جدید، از طریق پیام در شبکه‌های اجتماعی با شماره 09120000000 در ارتباط باشید.";
                CustomMessageBox.ShowDialog(msg, "پیام", " ", UtilityConstant.ParentWindow);
                UpdateText = $"اپدیت بعدی: {BuyersInfo.nextUpdate()} - کلیک کنید";
                UpdateColor = Brushes.DarkGray;
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the setters above
        /// pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        #endregion
    }
}
