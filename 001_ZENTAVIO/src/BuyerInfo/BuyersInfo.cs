/*
 * Checks whether a buyer may still be sent to, and shows its purchase details. The buyer is looked
 * up in the shared buyers list by exact AghtesadiNum match. CheckBuyerCompany and
 * FindPurchaseCompanyAndShowInfo both count matches first to warn about duplicates, then use the
 * first match. CheckBuyerCompany turns the stored Persian deadline into Unix milliseconds and
 * compares it with the given indatim. FindPurchaseCompanyAndShowInfo builds an aligned label/value
 * text and appends an expiry note from ChechDeadTimeOfService. All results and errors reach the
 * user through modal CustomMessageBox dialogs parented to UtilityConstant.ParentWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.BuyerInfo
{
    public static partial class BuyersInfo
    {
        /// <summary>
        /// Every lookup in this class reads this list; entries are matched by ordinal string
        /// equality on AghtesadiNum.
        /// </summary>
        private static readonly List<BuyerInfoModel> buyers;
        public static bool CheckBuyerCompany(string tins, long? indatim)
        {
            // More than one match only raises a warning; processing continues with the first match
            // found below.
            int countBuyers = buyers.Count(b => b.AghtesadiNum == tins);
            string message = "";
            if (countBuyers > 1)
            {
                message = $"تعداد شرکت‌/شخص تعریف شده داخل نرم افزار با شماره اقتصادی  {tins} برابر است با: {countBuyers} . برای اصلاح لطفا با شماره 09120000000 تماس بگیرید";
                CustomMessageBox.ShowDialog(
                   message,
                   " هشدار",
                   "w",
                   UtilityConstant.ParentWindow);
            }
            BuyerInfoModel buyerInfo = buyers.FirstOrDefault(b => b.AghtesadiNum == tins);
            if (buyerInfo != null)
            {
                // The deadline becomes 10:10:01 local time on the stored Persian date, in Unix
                // milliseconds, so it is comparable with indatim.
                var (isNull, indatimCorresponding) =
                makeIndatimCorepondingToServiceDeadTimeOfBuyerCompany(buyerInfo.ServiceDeadTime);

                // When conversion failed, the converter has already shown its own dialog; control
                // then falls through to the contact text and returns false.
                if (isNull is false)
                {
                    // A null indatim makes this lifted comparison false, so the else branch
                    // returns true.
                    if (indatim > indatimCorresponding)
                    {
                        message = $"تاریخ خدمات برای شرکت /شخص با شماره اقتصادی {tins} به پایان رسیده است،";
                        message += $" لذا امکان ارسال برای این شرکت فراهم نیست{Environment.NewLine}اطلاعات شرکت/شخص خریداری شده به شرح ذیل می باشد{Environment.NewLine}    شماره اقتصادی خریداری شده = {buyerInfo.AghtesadiNum} \n     خدمات خریداری شده = {TypeOfService(buyerInfo.Service)} \n     تاریخ پایان خدمات = {buyerInfo.ServiceDeadTime}";
                    }
                    else return true;
                }
            }
            else
            {
                message = $"شرکت /شخص با شماره اقتصادی {tins} هنوز خریداری نشده است،";
                message += $" لذا امکان ارسال برای این شرکت فراهم نیست{Environment.NewLine}";
            }

            // Every rejection path reaches this line, so the contact footer is appended whichever
            // reason built the message.
            message += $"{Environment.NewLine}{Environment.NewLine}بسیار خوشحال  می شویم اگر بتوانیم در خدمتتان باشیم. شماره تماس و شبکه های اجتماعی 09120000000";
            CustomerMassageBox.CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
            return false;
        }
        /// <summary>
        /// Maps the stored service code to a display label; any value other than "1", "2" or "3",
        /// including null, gets the default label.
        /// </summary>
        static private string TypeOfService(string str)
        {
            switch (str)
            {
                case "1":
                    return "سطح 1";
                case "2":
                    return "سطح 2";
                case "3":
                    return "سطح 3";
                default:
                    return "خدمات سال اول خرید";

            }
        }
        /// <summary>
        /// Expects yyyy?MM?dd with fixed positions, for example "1404/01/01": characters 0-3 are
        /// the year, 5-6 the month and 8-9 the day.
        /// </summary>
        static private (bool isNull, long indatim) makeIndatimCorepondingToServiceDeadTimeOfBuyerCompany(string serviceDeadTime)
        {
            try
            {
                string inputDate = serviceDeadTime;
                string year = inputDate.Substring(0, 4);
                string month = inputDate.Substring(5, 2);
                string day = inputDate.Substring(8, 2);

                // The time of day is fixed rather than read from the input, so every deadline
                // resolves to 10:10 on its date.
                string inputtime = "10:10";
                string hour = inputtime.Substring(0, 2);
                string minute = inputtime.Substring(3, 2);

                var persian = new System.Globalization.PersianCalendar();
                // Passing PersianCalendar makes the constructor read 1404/01/01 as a Persian date;
                // the resulting DateTime is 21 March 2025 in Gregorian terms.
                DateTime date = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), 1, persian);
                string yearNow = date.Year.ToString();
                string monthNow = date.Month.ToString();
                string dayNow = date.Day.ToString();
                var gregorian = new System.Globalization.GregorianCalendar();
                // Rebuilds the same instant from its Gregorian parts; the Kind is Unspecified, so
                // DateTimeOffset applies the local offset before converting.
                DateTime dateNow = new DateTime(int.Parse(yearNow), int.Parse(monthNow), int.Parse(dayNow), int.Parse(hour), int.Parse(minute), 1, gregorian);

                long indatim = new DateTimeOffset(dateNow).ToUnixTimeMilliseconds();
                return (isNull: false, indatim: indatim);
            }
            catch (Exception ex)
            {
                string message = $"خطا در تبدیل تاریخ خدمات = {serviceDeadTime}{Environment.NewLine}ZENTAVIO.BuyerInfo.BuyersInfo.makeIndatimCorepondingToServiceDeadTimeOfBuyerCompany(){Environment.NewLine}{ex.Message.ToString()}{Environment.NewLine}برای رفع مشکل لطفا با ما در تماس باشد. شماره تماس و شبکه های اجتماعی 09120000000";
                CustomerMassageBox.CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                // isNull true tells the caller to ignore the zero timestamp; short strings,
                // non-numeric parts and invalid dates all end here.
                return (isNull: true, indatim: 0);
            }
        }
        /// <summary>
        /// Unlike CheckBuyerCompany, this never blocks anything; it only displays what is stored
        /// for tins, using empty values when no buyer matches.
        /// </summary>
        static public void FindPurchaseCompanyAndShowInfo(string tins)
        {
            int countBuyers = buyers.Count(b => b.AghtesadiNum == tins);
            string strCount = "";
            if (countBuyers > 1)
            {
                strCount = $"تعداد شرکت‌/شخص تعریف شده داخل نرم افزار با شماره اقتصادی  {tins} برابر است با: {countBuyers} " +
                    $"مورد است.برای بررسی و اصلاح، لطفاً شماره اقتصادی به همراه تصویر این پیام را از طریق شبکه‌های اجتماعی به شماره 09120000000 ارسال فرمایید.";
                CustomerMassageBox.CustomMessageBox.ShowDialog(
                   strCount,
                   " هشدار",
                   "w",
                   UtilityConstant.ParentWindow);

            }
            BuyerInfoModel buyerInfo = buyers.FirstOrDefault(b => b.AghtesadiNum == tins);
            string buyState;
            string buyDate = "";
            string deadtime = "";
            string serviceLevel = "";
            if (buyerInfo != null)
            {
                buyState = $" خریداری شده است";
                buyDate = buyerInfo.BuyDate;
                deadtime = buyerInfo.ServiceDeadTime;
                serviceLevel = TypeOfService(buyerInfo.Service);
            }
            else
            {
                buyState = $"هنوز خرید انجام نشده";

            }

            var strVersion = Version();
            var strNextVersion = nextUpdate();
            // Istrial always returns false here, so the second label is the one shown.
            var version = Istrial() == true ? "دمو" : "اصلی";
            var items = new[]
            {
                (Label: "شماره اقتصادی", Value: tins),
                (Label: "وضعیت خرید", Value: buyState),
                (Label: "تاریخ خرید نرم افزار", Value: buyDate),
                (Label: "تاریخ پایان خدمات", Value: deadtime),
                (Label: "سطح خدمات", Value: serviceLevel),
                (Label: "ورژن نرم افزار", Value: strVersion),
                (Label: "نسخه نرم افزار", Value: version),
                (Label: "تاریخ اپدیت بعدی نرم افزار", Value: strNextVersion)
            };

            // 1) متن طولانی‌ترین برچسب (با کاراکترهای فارسی هم کار می‌کند)
            int maxLabelLen = items.Max(item => item.Label.Length);

            // 2) فضای بین لیبل و عدد
            int alignSpaces = 14;

            // 3) عرض ستون لیبل (حداقل همان طولانی‌ترین + یک فاصله اضافی)
            int labelColumnWidth = maxLabelLen + 5;

            // 4) ایجاد خروجی
            var sb = new StringBuilder();
            sb.AppendLine("اطلاعات نرم افزار برای شرکت / شخص انتخاب شده بصورت زیر می باشد:");
            sb.AppendLine();

            foreach (var item in items)
            {
                // Labels are padded to the longest label length plus 5. With a 26-character
                // longest label, every label is padded to 31 characters, so values start in one
                // column.
                string paddedLabel = item.Label.PadRight(labelColumnWidth);
                // Builds the format "{0} {1,14}", which right-aligns each value in a 14-character
                // field; longer values are not cut, they just push past the column.
                sb.AppendFormat("{0} {1," + alignSpaces + "}", paddedLabel, item.Value)
                  .AppendLine();
            }

            // deadtime is empty when no buyer matched, so parsing fails and the not-saved or
            // not-purchased error text is appended instead.
            var checkdeadtime = ChechDeadTimeOfService(deadtime);

            sb.AppendLine(checkdeadtime);
            string message = sb.ToString();
            CustomerMassageBox.CustomMessageBox.ShowDialog(
                              message,
                              "درباره نرم افزار",
                              "",
                              UtilityConstant.ParentWindow);
        }
        /// <summary>
        /// Fixed value; FindPurchaseCompanyAndShowInfo uses it to choose the edition label.
        /// </summary>
        public static bool Istrial()
        {
            return false;
        }
        public static decimal DeadTime()
        {
            return new decimal(1802552582);
        }
        public static string Version()
        {
            return "4.01.08.13";
        }
        public static string nextUpdate()
        {
            return "بهمن ماه 1405";
        }
        /// <summary>
        /// Callers get either the stored deadline or a not-purchased text through the same string
        /// return, so they cannot tell the two apart by type.
        /// </summary>
        static public string GetServiceDeadTime(string tins)
        {
            BuyerInfoModel buyerInfo = buyers.FirstOrDefault(b => b.AghtesadiNum == tins);
            if (buyerInfo != null)
            {

                return buyerInfo.ServiceDeadTime;
            }
            else
            {
                return $"هنوز خرید انجام نشده";

            }

        }
        /// <summary>
        /// Returns an empty string while the deadline is still ahead, an expiry note once it has
        /// passed, or the parse error with contact text.
        /// </summary>
        static private string ChechDeadTimeOfService(string serviceDeadTime)
        {
            Result<DateTime> persianToGregorian = PersianToGregorian(serviceDeadTime);
            DateTime date = persianToGregorian.Value;
            if (persianToGregorian.IsSuccess)
            {
                DateTime deadTimeService = DateTime.Now;
                // The deadline converts to midnight at the start of its day. The service counts as
                // expired here from that midnight, while CheckBuyerCompany still accepts sends
                // until 10:10:01 that day.
                if (deadTimeService > date)
                {
                    string message = $"{Environment.NewLine}{Environment.NewLine}تاریخ پایان خدمات نرم افزار برای شرکت انتخاب شده فرا رسیده است{Environment.NewLine}" +
                        $"لطفا با شماره 09120000000 تماس حاصل فرمایید و یا در شبکه ها اجتمایی پیام دهید";
                    return message;
                }
                return "";
            }
            string messageErr = $"{Environment.NewLine}{Environment.NewLine}{persianToGregorian.ErrorMessage}{Environment.NewLine}تاریخ پایان خدمات در نرم افزار به درستی ذخیره نشده یا شرکت هنوز خریداری نشده است{Environment.NewLine}" +
                       $"لطفا با شماره 09120000000 تماس حاصل فرمایید و یا در شبکه ها اجتمایی پیام دهید";
            return messageErr;
        }
        /// <summary>
        /// Splits on '/', so "1404/01/01" becomes 2025-03-21 00:00. Missing parts, non-numeric
        /// parts and out-of-range values throw and are returned as a Failure with the exception
        /// text.
        /// </summary>
        static private Result<DateTime> PersianToGregorian(string persianDate)
        {
            try
            {
                var parts = persianDate.Split('/');
                int year = int.Parse(parts[0]);
                int month = int.Parse(parts[1]);
                int day = int.Parse(parts[2]);

                var persianCalendar = new System.Globalization.PersianCalendar();
                DateTime gregorian = persianCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
                return Result<DateTime>.Success(gregorian);

            }
            catch (Exception ex)
            {
                return Result<DateTime>.Failure($"خطا در تبدیل تاریخ: {ex.Message}");

            }
        }

    }
}
