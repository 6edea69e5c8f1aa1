/*
 * Entry points for the tax system that check the seller company's data before calling
 * ServicePrivateKeyFilePath to read fiscal or economic-code information, send invoices, inquire
 * their status, build tax identifiers or configure the API. Sending runs through CheckStatus, then
 * SendInvoice_CheckDeadTime, which checks the company and the connection and only then sends.
 * SendInvoiceAnalizeResponse writes the send result onto the invoice and saves it through the
 * repository, and SendInvoice_CheckCompany shows the outcome and may start an inquiry. In the
 * returned tuples a true first item means failure, and the string carries the message to show.
 */
using System;
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.Database;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices.NewWebServer;
using ZENTAVIO.Utility;

namespace ZENTAVIO.MoaddyanServices
{
    public class Services
    {
        #region بررسی صحت اطلاعات - ذخیره وضعیت

        /// <summary>
        /// بررسی صحت اطلاعات - ذخیره وضعیت
        /// </summary>
        public static void CheckConnectionToServerAndShowInfo(CompanyModel _company, Window _parentWindow)
        {
            // && short-circuits, so an incomplete company shows its error dialog and the
            // connection check is skipped.
            if (IsCompanyOkShowError(_company) && Helper.IsInternetAvailableShowError())
            {
                ServicePrivateKeyFilePath.ShowFiscalInformation(_company, _parentWindow);
            }
        }

        public static string GetEconomicCodeInformationAndShowInfo(string economicCode, CompanyModel _company, Window _parentWindow)
        {
            if (IsCompanyOkShowError(_company) && Helper.IsInternetAvailableShowError())
            {
                return   ServicePrivateKeyFilePath.GetEconomicCodeInfoWithBusyCursor(_company , economicCode, _parentWindow) ;
            }

            // Reached when either check fails, so callers get null instead of information text.
            return null ;
        }




        #endregion

        #region روش تمام شده فردا اگر برسه به آن


        #region متد ارسال صورتحساب 
        public static void SendInvoice_ChechSendStatus(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository , bool InquiryAndShowMessageBox=true)
        {
            // Hands SendInvoice_CheckCompany to CheckStatus as the function to run, along with the
            // flag that controls the follow-up inquiry.
            CheckStatus.CheckSendStatusAndDoFunc(invoice, _company, invoiceRepository, InquiryAndShowMessageBox, SendInvoice_CheckCompany);
        }

        private static void SendInvoice_CheckCompany(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository, bool InquiryAndShowMessageBox)
        {
            // A null company gets a plain MessageBox, and nothing is sent.
            if (_company == null)
                MessageBox.Show("error in ZENTAVIO.MoaddyanServices.Services.SendInvoice_CheckCompanyشرکت فروشنده یافت نشد");
            else
            {
                // isError true means the send failed, and message then holds the error text for the
                // dialog.
                var (isError, message) = SendInvoiceAnalizeResponse(invoice, _company, invoiceRepository);
                if (isError)
                {
                    CustomMessageBox.Show(message, "خطا", "E", UtilityConstant.ParentWindow);
                    return;
                }

                // With the flag false, a successful send ends here with no dialog and no inquiry.
                if (InquiryAndShowMessageBox==false)
                {
                    return;
                }
                SendInvoiceMessageBox.ShowDialog(message, "پیام", "پیگیری صورتحساب", "Green");
                // The inquiry runs right after the dialog closes, using the invoice whose Uid and
                // ReferenceNumber were just saved.
                ServicePrivateKeyFilePath.InquiryInvoiceShowInfo(invoice, _company, invoiceRepository, true);
            }
        }

        /// <summary>
        /// بررسی پاسخ سامانه مودیان به ارسال صورتحساب و ذخیره اطلاعات 
        /// </summary>
        public static (bool IsError, string Message) SendInvoiceAnalizeResponse(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository)
        {
            // isError true here means the company, connection or send step stopped before any response
            // existed, so nothing is written to the invoice.
            var (isError, message, sendResponse) = SendInvoice_CheckDeadTime(invoice, _company);
            if (isError)
            {
                return (true, message);
            }
            //else: (اگر آدرس و یوزرنیم و پسورد صحیح باشد)
            if (sendResponse != null)
            {
                // The invoice is marked as sent (in the processing queue until an inquiry) and
                // persisted before error details are examined.
                // Even a send that reports ErrorDetail keeps its Uid and ReferenceNumber, so it
                // can be followed up later.
                invoice.SendStatus = UtilityConstant.InvoiceSended;
                invoice.SendResult = UtilityConstant.IN_PROGRESS;
                invoice.Uid = sendResponse.Uid;
                invoice.ReferenceNumber = sendResponse.ReferenceNumber;
                invoice.ArsalDate = DateTimeHelper.NowDateTimeShamsi();
                invoice.ArsalDateUnix = DateTimeHelper.ConvertShamsiDateTimeToUnix(invoice.ArsalDate);


                //            چنانجه بازگشت یافته دارای نوع داده خطا باشد، به منظور مشخص شدن وضعیت صورتحساب بایستی صورتحساب را مجدداً پیگیری کرد.
                invoiceRepository.Update(invoice);
                // message is rebuilt from the response, and any earlier text from the send step is
                // discarded.
                message = $"Uid= {sendResponse.Uid}" + Environment.NewLine +
                    $"ReferenceNumber= {sendResponse.ReferenceNumber}" +
                    Environment.NewLine;
                var refError = $"ErrorCode= {sendResponse.ErrorCode}" +
                    Environment.NewLine +
                    $"ErrorDetail= {sendResponse.ErrorDetail}" +
                    Environment.NewLine;
                // The error lines are appended when either field is non-null, even if it is empty.
                // For example, ErrorCode "" with ErrorDetail null still adds both lines.
                if(sendResponse.ErrorCode!=null||sendResponse.ErrorDetail!=null)
                    message = message+ refError;


                // Only a non-empty ErrorDetail makes this an error. The invoice has already been
                // saved as sent and in progress, so it keeps that state and its Uid for a later
                // inquiry.
                if (!string.IsNullOrEmpty(sendResponse.ErrorDetail))
                {
                    message = "ارسال صورتحساب به سامانه مودیان با خطا مواجه شد" + Environment.NewLine + message;
                    return (true, message);
                }

                // On success, the guidance text is placed before the Uid and ReferenceNumber block
                // built above.
                message = $"صورتحساب با موفقیت به سامانه مودیان ارسال شد." + Environment.NewLine +
                      $"برای دیدن نتیجه ارسال  (صورتحساب خطا داشت یا نه) روی 'پیگیری صورتحساب' کلیک کنید." + Environment.NewLine + Environment.NewLine +
                      $"دقت بفرمایید صورتحساب با موفقیت به سامانه مودیان تحویل شد، سامانه مودیان با بررسی صورتحساب " + Environment.NewLine +
                      $"اگر خطا نداشته باشد آن را ذخیره می کند و در کارپوشه قابل رویت خواهد بود، در صورت وجود خطا" + Environment.NewLine +
                      $" در صورتحساب، سامانه مودیان آن را رد می کند، بنابراین حتما صورتحساب را پیگری بفرمایید تا " + Environment.NewLine +
                      $"نتیجه ارسال موفق (ُSUCCESS) باشد." + Environment.NewLine + Environment.NewLine +
                      "اطلاعات تکمیلی:" + Environment.NewLine +
                      message;
                invoiceRepository.Update(invoice);
                return (false, message);
            }
            // Reached when no error was flagged but no response came back. The message names the
            // null response.
            string text = $"ارسال صورتحساب به سامانه مودیان با خطا مواجه شد" +
                $"sendResponse = null" +
                $"می باشد";
            return (true, text);
        }


        /// <summary>
        ///  بررسی دیت تایم و ... قبل از ارسال به سامانه مودیان
        /// </summary>
        public static (bool Don, string Doy, SendResponse sendResponse) SendInvoice_CheckDeadTime(InvoiceModel invoice, CompanyModel _company)
        {
            // DeadTime() is scaled by 1000 before the comparison with Indatim. For example,
            // 1,700,000,000 becomes 1,700,000,000,000, and an Indatim of 1,700,000,000,001 exceeds
            // it.
            decimal currentUnixTimestampWith3Digits = BuyersInfo.DeadTime() * 1000;
            var currentUnixTimestampWith3DigitsInvoice = invoice.Indatim;
            if (currentUnixTimestampWith3Digits < currentUnixTimestampWith3DigitsInvoice)
            {
                // When Indatim is the larger value, Tins is cleared and a warning is shown, but
                // the method still goes on to the company check and the send.
                invoice.Tins = null;
                MessageBox.Show("نرم افزار اپدیت لازم دارد، لطفا اپدیت بفرمایید");
            }
            // Don is the error flag from IsCompanyOk. When it is true, Doy is returned with no
            // response, and SendInvoiceAnalizeResponse passes it back as an error.
            var (Don, Doy) = IsCompanyOk(_company);
            if (Don)
                return (Don, Doy, null);
            else
            {
                (Don, Doy) = Helper.IsInternetAvailable();
                if (Don)
                    return (Don, Doy, null);
                else
                {
                    // The send result, with its own error flag and message, is returned unchanged.
                    return ServicePrivateKeyFilePath.TgSendInvoiceWithBusyCursor(_company, invoice);
                }
            }
        }



        /// <summary>
        /// پیگیری صورتحساب از سامانه مودیان
        /// </summary>
        public static void InquiryInvoiceWithConfigTaxApiShowInfo(InvoiceModel invoice, IUnitOfWork unitOfWork)
        {
            // For invoices marked as coming from other software, the user picks the seller in a
            // modal dialog. Otherwise the seller is loaded by the invoice's CompanyId.
            if (invoice.CreateForm == UtilityConstant.OtherSoftware)
            {
                CompanyChoiceWindow window = new CompanyChoiceWindow();
                var viewModel = new CompanyChoiceViewModel(unitOfWork.Companies);
                viewModel.ThisWindow = window;
                viewModel.RequestClose += window.CloseCommand;
                viewModel.TitleText = "";
                viewModel.SubTitleText = "این صورتحساب با نسخه قبلی یا نرم افزار های دیگر ارسال شده، لطفا ابتدا از لیست زیر  شرکت فروشنده را انتخاب کنید";
                window.DataContext = viewModel;
                window.Owner = UtilityConstant.ParentWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // SetLocation's return value replaces window, so the cast requires it to return a
                // CompanyChoiceWindow.
                window = (CompanyChoiceWindow)LocationOfChildWindow.SetLocation(window, UtilityConstant.ParentWindow);

                // Only a dialog result of true goes on. Any other result leaves the invoice
                // untouched.
                if (window.ShowDialog() == true)
                {
                    var companyModel = viewModel.SelectedCompany;
                    // The inquiry runs only for a company that passes the data check.
                    if (IsCompanyOkShowError(companyModel))
                    {
                        ServicePrivateKeyFilePath.InquiryInvoiceWithConfigTaxApiShowInfo(invoice, companyModel, unitOfWork.Invoices);
                    }
                }
            }
            else
            {
                var companyModel = unitOfWork.Companies.GetById(invoice.CompanyId);
                if (IsCompanyOkShowError(companyModel))
                {
                    ServicePrivateKeyFilePath.InquiryInvoiceWithConfigTaxApiShowInfo(invoice, companyModel, unitOfWork.Invoices);
                }
            }
        }

        /// <summary>
        ///  استعلام صورتحساب
        /// </summary>
        /// <returns>
        /// false: همه چیز OKLست
        /// true: خطا دارد
        /// </returns>
        public static (bool, string) InquiryInvoice_UseInExcel(InvoiceModel invoice,  CompanyModel _company, IInvoiceRepository invoiceRepository , bool delay = false)
        {
            // Delegates directly, without the company or connection checks. Per the returns note,
            // false means success.
            return ServicePrivateKeyFilePath.InquiryInvoice(invoice, _company, invoiceRepository, delay);
        }

        #endregion







        public static string TgGenerateTaxId(string _CLIENT_ID, long innoDecimal, DateTime sodordateMiladi)
        {
            return ServicePrivateKeyFilePath.GenerateTaxId(_CLIENT_ID, innoDecimal, sodordateMiladi);
        }
        #region روش های قدیمی قبل از فردا که در قبل از فردا بود ولی منسوب شده است



        public static void print(InvoiceModel invoice)
        {
            ServicePrivateKeyFilePath.Print(invoice);
        }

        public static void ConfigTaxApiServiceToMakeTaxid1(CompanyModel _company)
        {
            // Shows the company error when data is incomplete. The configuration result is not
            // passed back to the caller.
            if (IsCompanyOkShowError(_company))
            {
                ServicePrivateKeyFilePath.ConfigTaxApiService(_company);
            }
        }

        public static bool ConfigTaxApiServiceAndShowInfo(CompanyModel _company)
        {
            var (isError, message) = IsCompanyOk(_company);
            // Company errors use the custom dialog with an explanatory prefix. A configuration
            // failure below uses a plain MessageBox that carries the method name.
            if (isError)
            {
                message = $"اطلاعات این شرکت/ شخص فروشنده در نرم افزار ناقص است، لذا امکان ارسال ندارید. لطفا ابتدا مشکل زیر را برطرف نمایید\n\n\n{message}";
                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
            (isError, message) = ServicePrivateKeyFilePath.ConfigTaxApiService(_company);
            // Here isError true means configuration failed, and message holds the detail.
            if (isError)
            {
                MessageBox.Show($"ZENTAVIO.MoaddyanServices.Services.ConfigTaxApiServiceAndShowInfo() \n " + message);
                return false;
            }
            return true;
        }

        #endregion








        /// <summary>
        /// Returns a bool for use in conditions, while IsCompanyOk below returns the error flag
        /// together with its message.
        /// </summary>
        public static bool IsCompanyOkShowError(CompanyModel _company)
        {
            return ServicePrivateKeyFilePath.IsCompanyOkShowError(_company);
        }

        public static (bool IsError, string Message) IsCompanyOk(CompanyModel _company)
        {
            return ServicePrivateKeyFilePath.IsCompanyOk(_company);
        }
        #endregion

    }


}
