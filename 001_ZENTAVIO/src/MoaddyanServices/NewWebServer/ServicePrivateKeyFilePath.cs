/*
 * Talks to the tax-collection web API through the TaxCollectData library on behalf of one company:
 * it generates tax ids, sends an invoice, inquires its status, and looks up taxpayer and
 * fiscal-memory records. CreateTaxApi builds the client from the company's client id, base URL,
 * private key and certificate paths. The inquiry methods do not build a client; they use the
 * single static client last stored by ConfigTaxApiService, InquiryInvoiceWithConfigTaxApiShowInfo
 * or TgSendInvoice. InquiryInvoice writes the outcome to the invoice and to static display fields,
 * which ShowInquiryInfo then reads. The validation methods check a company's settings before any
 * of these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Algorithms;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Factories;
using TaxCollectData.Library.Models;
using TaxCollectData.Library.Properties;
using TaxCollectData.Library.Providers;
using TaxCollectData.Library.Abstraction.Cryptography;

namespace ZENTAVIO.MoaddyanServices.NewWebServer
{


    /// <summary>
    /// All members are static, so every caller shares one inquiry client and one set of
    /// last-inquiry fields; two inquiries that overlap would overwrite each other's results.
    /// </summary>
    public class ServicePrivateKeyFilePath
    {
        /// <summary>
        /// These three strings and InquiryResult hold the last inquiry's outcome. InquiryInvoice
        /// writes them and ShowInquiryInfo reads them, so they are valid only right after a
        /// successful InquiryInvoice.
        /// </summary>
        static string ResultStatusInInquiry = "";
        static string DescribeStatusInInquiry = "";
        static string IconColorInInquiry = "";
        /// <summary>
        /// Null until the first inquiry. Its Status, Uid, ReferenceNumber, FiscalId, PacketType and
        /// Data feed the inquiry dialog.
        /// </summary>
        static InquiryResultModel InquiryResult = null;

        /// <summary>
        /// This client is shared by InquiryByUid and InquiryByRefrencenumber, which never create
        /// their own. It is set by ConfigTaxApiService, InquiryInvoiceWithConfigTaxApiShowInfo and
        /// TgSendInvoice, so one of those must have run for the current company before any inquiry.
        /// </summary>
        static ITaxApi taxApi_UseInInquiry = null;

        //------------------------------------------------------------------------------------

        public static string GenerateTaxId(string _CLIENT_ID, long innoDecimal, DateTime sodordateMiladi)
        {
            // A new provider is built on every call. The TaxCollectData provider combines the
            // client id, the decimal invoice number and the Gregorian issue date, and uses the
            // Verhoeff check-digit algorithm.
            var _taxIdProvider = new TaxIdProvider(new VerhoeffAlgorithm());
            return _taxIdProvider.GenerateTaxId(_CLIENT_ID, innoDecimal, sodordateMiladi);
        }

        /// <summary>
        /// Rebuilds the shared client for this company before inquiring, so the inquiry goes out
        /// with this company's keys and not with a client left over from another company.
        /// CreateTaxApi is not wrapped here, so a bad key or certificate path throws to the caller.
        /// </summary>
        public static void InquiryInvoiceWithConfigTaxApiShowInfo(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository, bool delay = false)
        {
            taxApi_UseInInquiry = ServicePrivateKeyFilePath.CreateTaxApi(_company);


            InquiryInvoiceShowInfo(invoice, _company, invoiceRepository, delay);

        }
        /// <summary>
        /// Uses whatever shared client is already set. On error it shows the message and stops. On
        /// success it opens the detail dialog, which reads the static fields InquiryInvoice has
        /// just filled.
        /// </summary>
        public static void InquiryInvoiceShowInfo(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository, bool delay = false)
        {
            var (IsError, Result) = ServicePrivateKeyFilePath.InquiryInvoice(invoice, _company, invoiceRepository, delay);

            // InquiryInvoice returns an error for a failed request, a null result or an invoice
            // with neither a reference number nor a Uid, so ShowInquiryInfo only runs when
            // InquiryResult is non-null.
            if (IsError)
            {
                CustomMessageBox.Show(Result, "خطا", "E", UtilityConstant.ParentWindow);
                return;
            }
            ServicePrivateKeyFilePath.ShowInquiryInfo();
        }
        /// <summary>
        /// Returns (IsError, message). On success the message is empty and the invoice's new
        /// SendResult has already been saved through the repository.
        /// </summary>
        public static (bool, string) InquiryInvoice(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository, bool delay = false)
        {
            bool IsError = false;
            string Result = string.Empty;
            // The reference number takes precedence. The Uid is used only when the reference
            // number is null or empty, and with neither set no request is made.
            if (!String.IsNullOrEmpty(invoice.ReferenceNumber))
            {
                (IsError, Result, InquiryResult) = InquiryByRefrencenumberWithBusyCursor(_company, invoice.ReferenceNumber, delay);

            }
            else if (!String.IsNullOrEmpty(invoice.Uid))
            {
                (IsError, Result, InquiryResult) = InquiryByUidWithBusyCursor(_company, invoice.Uid, delay);
            }
            else
            {
                string msg = "رفرنس نامبر وUidاین صورتحساب خالی است، لذا امکان پیگیری این صورتحساب نیست";
                return (true, msg);
            }

            // An error from the inquiry helpers passes through unchanged. In that case
            // InquiryResult holds null, because the helpers return null as the third item on every
            // error path.
            if (IsError)
            {
                return (true, Result);
            }
            else if (InquiryResult != null)
            {

                // Status is compared without regard to case, so "success" and "SUCCESS" both
                // match. Each known status sets the invoice's SendResult, the status text, a
                // description and an icon colour.
                if (string.Equals(InquiryResult.Status, "SUCCESS", StringComparison.OrdinalIgnoreCase))
                {
                    invoice.SendResult = UtilityConstant.SUCCESS;
                    ResultStatusInInquiry = UtilityConstant.SUCCESS;
                    DescribeStatusInInquiry = "صورتحساب فاقد خطا بود و با موفقیت در کارپوشه ثبت شد. ";

                    IconColorInInquiry = "Green";
                }
                else if (string.Equals(InquiryResult.Status, "FAILED", StringComparison.OrdinalIgnoreCase))
                {
                    invoice.SendResult = UtilityConstant.FAILED;

                    ResultStatusInInquiry = UtilityConstant.FAILED;
                    DescribeStatusInInquiry = "صورتحساب ارسالی دارای خطا بوده و رد شده است";
                    IconColorInInquiry = "Red";
                }
                else if (String.Equals(InquiryResult.Status, "IN_PROGRESS", StringComparison.OrdinalIgnoreCase))
                {
                    invoice.SendResult = UtilityConstant.IN_PROGRESS;

                    ResultStatusInInquiry = UtilityConstant.IN_PROGRESS;
                    DescribeStatusInInquiry = "صورتحساب هنوز اعتبارسنجی نشده و در صف بررسی میباشد. " + Environment.NewLine
                        + "لطفا مدتی بعد دوباره پیگیری بفرمایید";
                    IconColorInInquiry = "Yellow";
                }
                else if (String.Equals(InquiryResult.Status, "TIMEOUT", StringComparison.OrdinalIgnoreCase))
                {
                    invoice.SendResult = "TIMEOUT";

                    ResultStatusInInquiry = "TIMEOUT";
                    DescribeStatusInInquiry = "پردازش صورتحساب بیش از اندازه طول کشیده و در کارپوشه ثبت نشد." + Environment.NewLine
                        + " اگر لحظه اول ارسال این پیام امد، نادیده بگیرید و  چند بعد دوباره پیگیری بفرمایید";
                    IconColorInInquiry = "Orange";
                }

                //NOT_FOUND
                else if (String.Equals(InquiryResult.Status, "NOT_FOUND", StringComparison.OrdinalIgnoreCase))
                {
                    invoice.SendResult = "NOT_FOUND";

                    ResultStatusInInquiry = "NOT_FOUND";
                    DescribeStatusInInquiry = " شماره پیگیری داده شده یافت نشد. " + Environment.NewLine
                        + " اگر لحظه اول ارسال این پیام امد، نادیده بگیرید و  چند لحظه بعد دوباره پیگیری بفرمایید";
                    IconColorInInquiry = "Orange";
                }
                // This line is reached for every non-null result. If the status matches none of
                // the five branches, SendResult and the three display fields keep their earlier
                // values, and the invoice is still saved.
                invoiceRepository.Update(invoice);
                return (false, "");
            }
            else
            {
                // Reached when the helper reported no error but gave back a null model.
                string msg = "پیگیری صورتحساب از سامانه مودیان با خطا مواجه شدInquiryResult = nullمی باشد";
                return (true, msg);
            }

        }

        /// <summary>
        /// Runs InquiryByUid through CursorHelper.ExecuteWithBusyCursor and returns its tuple
        /// unchanged. Unlike the reference-number variant, it passes no parent window.
        /// </summary>
        public static (bool, string, InquiryResultModel) InquiryByUidWithBusyCursor(CompanyModel _company, string uid, bool delay = false)
        {
            var response = ZENTAVIO.Helper.CursorHelper.ExecuteWithBusyCursor(() => InquiryByUid(_company, uid, delay));
            return response;
        }
        /// <summary>
        /// Builds a one-element Uid list with the company's client id and asks the shared client.
        /// It returns (false, null, first model) or (true, message, null).
        /// </summary>
        public static (bool, string, InquiryResultModel) InquiryByUid(CompanyModel _company, string uid, bool delay = false)
        {
            string msg = "استعلام با UID به درستی انجام نشد.";
            // With delay set, the calling thread blocks for 10 000 ms before the request. Inside
            // the busy-cursor wrapper, the cursor stays busy for that time.
            if (delay)
                System.Threading.Thread.Sleep(10000); // 10 ثانیه تاخیر

            try
            {
                var uidList = new List<string> { uid };

                // The two trailing arguments are passed as null. Only the single Uid and the
                // company's CLIENT_ID go into the request.
                var inquiryDto = new InquiryByUidDto(uidList, _company.CLIENT_ID, null, null);

                List<InquiryResultModel> inquiryResponse = taxApi_UseInInquiry.InquiryByUid(inquiryDto);

                // Only the first model is used, because exactly one Uid was sent.
                if (inquiryResponse != null)
                {
                    InquiryResultModel result = inquiryResponse[0];

                    return (false, null, result);
                }

                return (true, msg += "دوباره سعی کنید", null);
            }
            catch (Exception ex)
            {
                // The retry phrase, a newline and the exception text are joined first and then
                // appended to msg. The result is the base message, then the retry phrase, then the
                // full exception.
                var result = msg += "دوباره سعی کنید" + Environment.NewLine + ex.ToString();
                return (true, result, null);
            }
        }

        //------------------------------------------------------------------------------------
        public static (bool, string, InquiryResultModel) InquiryByRefrencenumberWithBusyCursor(CompanyModel _company, string referenceNumber, bool delay = false)
        {
            // Same pattern as the Uid variant, except that UtilityConstant.ParentWindow is also
            // handed to the cursor helper.
            var response = ZENTAVIO.Helper.CursorHelper.ExecuteWithBusyCursor(()
                                => InquiryByRefrencenumber(_company, referenceNumber, delay), UtilityConstant.ParentWindow);
            return response;
        }

        public static (bool, string, InquiryResultModel) InquiryByRefrencenumber(CompanyModel _company, string referenceNumber, bool delay = false)
        {
            if (delay)
                System.Threading.Thread.Sleep(10000); // 10 ثانیه تاخیر

            try
            {
                var refrenceNumList = new List<string> { referenceNumber };
                // Unlike the Uid request, this request carries no client id. The reference number
                // alone identifies the invoice.
                var inquiryDto = new InquiryByReferenceNumberDto(refrenceNumList, null, null);

                List<InquiryResultModel> inquiryResponse = taxApi_UseInInquiry.InquiryByReferenceId(inquiryDto);

                if (inquiryResponse != null)
                {
                    InquiryResultModel result = inquiryResponse[0];

                    return (false, null, result);
                }

                return (true, "استعلام با رفرنس نامبر به درستی انجام نشد. دوباره سعی کنید!", null);

            }
            catch (Exception ex)
            {
                var result = "استعلام با رفرنس نامبر به درستی انجام نشد. دوباره سعی کنید!" + Environment.NewLine + ex.ToString();
                return (true, result, null);
            }
        }
        //------------------------------------------------------------------------------------
        
        public static (bool, string,SendResponse) TgSendInvoiceWithBusyCursor(CompanyModel _company, InvoiceModel invoice)
        {
            var response = CursorHelper.ExecuteWithBusyCursor(() => TgSendInvoice(_company, invoice));
            return response;

        }
        /// <summary>
        /// Builds a fresh client for the company and stores it as the shared inquiry client, so a
        /// follow-up inquiry for the sent invoice reuses it. It then sends a one-invoice batch.
        /// </summary>
        public static (bool, string, SendResponse) TgSendInvoice(CompanyModel _company, InvoiceModel invoice)
        {
            try
            {
                // This assignment runs before mapping and sending. If the send later fails, the
                // shared client has still been replaced with this company's client.
                taxApi_UseInInquiry = ServicePrivateKeyFilePath.CreateTaxApi(_company);
                var dto = Map.MapToInvoiceDto(invoice);
                List<InvoiceDto> listInvoiceDTO = new List<InvoiceDto>() { dto };
                List<InvoiceResponseModel> response = taxApi_UseInInquiry.SendInvoices(listInvoiceDTO);
                
                // First throws on an empty response list. The catch below handles that, like any
                // other failure, and returns an error tuple with no SendResponse.
                var result = response.First();

                 // Only Uid and ReferenceNumber are carried over. These are the two values
                 // InquiryInvoice later needs to look the invoice up.
                 var res=new SendResponse(result.Uid, result.ReferenceNumber,null,null);


                return (false, "", res);
            }
            catch (Exception ex)
            {
                return (true, "صورتحساب به درستی ارسال نشده، لطفا کارپوشه را چک کنید. در صورت موجود نبودن دوباره ارسال نمایید" + Environment.NewLine + ex.ToString(),null);
            }
        }
        //--------------------------------------------------


     
        public static string GetEconomicCodeInfoWithBusyCursor(CompanyModel _company, string economicCode_tinb, Window _parentWindow)
        {
            // Only taxpayerInfo decides the branch. An exception in GetEconomicCodeInfo gives a
            // null taxpayer, so errors and empty answers end in the same warning, and the error
            // text is not shown.
            var (IsError, ErrorResult, taxpayerInfo) = CursorHelper.ExecuteWithBusyCursor(() => GetEconomicCodeInfo(_company, economicCode_tinb));

            

            // On success it shows the multi-line form and returns the comma-joined form. On
            // failure it returns an empty string.
            if (taxpayerInfo != null)
            {
                var (showTaxpayerInfo, taxpayerInfo_OnlyString) = MakeTaxpayerInfo(taxpayerInfo);

                string title_taxpayerInfo = $"اطلاعات خریدار با موفقیت دریافت شد";
                CustomMessageBox.Show(showTaxpayerInfo, title_taxpayerInfo, "S", _parentWindow);
                return taxpayerInfo_OnlyString;
            }
            else
            {
                string msg_std = $"برای شماره اقتصادی {economicCode_tinb} هیچ اطلاعاتی دریافت نشد"
                    + Environment.NewLine + "یا شماره اقتصادی وارد شده اشتباه است یا سامانه در این لحظه پاسخگو نیست"
                    + Environment.NewLine + "اگر از شماره اقتصادی خریدار مطمئن هستید، صورتحساب را بدون استعلام به سامانه مودیان ارسال کنید";

                CustomMessageBox.Show(msg_std, "هشدار", "W", _parentWindow);
                return "";
            }
        }


        /// <summary>
        /// Builds a throwaway client and leaves the shared inquiry client alone. It returns (false,
        /// null, taxpayer) or (true, message with exception text, null).
        /// </summary>
        public static (bool, string, TaxpayerModel) GetEconomicCodeInfo(CompanyModel _company, string economicCode_tinb)
        {
            try
            {
                // Create an instance of ITaxApi using the CreateTaxApi method
                ITaxApi taxApi = ServicePrivateKeyFilePath.CreateTaxApi(_company);

                // Use the TaxApi instance to get taxpayer information
                var taxpayerInfo = taxApi.GetTaxpayer(economicCode_tinb);
                return (false, null, taxpayerInfo);
            }
            catch (Exception ex)
            {
                var result = "استعلام شماره اقتصادی به درستی انجام نشد. دوباره سعی کنید!" + Environment.NewLine + ex.ToString();
                return (true, result, null);
            }
        }

        /// <summary>
        /// Fetches the company's own taxpayer record and fiscal-memory record in one busy-cursor
        /// call. It shows them together, then warns separately if the stored economic code differs
        /// from the one on the server. Any exception thrown here shows only ex.Message.
        /// </summary>
        public static void ShowFiscalInformation(CompanyModel _company, Window _parentWindow)
        {
            try
            {
                // The tuple has four items: error flag, error text, taxpayer and fiscal
                // information. On error, both models are null.
                var (IsError, Result, taxpayerInfo, fiscalInformation) = CursorHelper.ExecuteWithBusyCursor(()
                    => ServicePrivateKeyFilePath.TgGetFiscalInformation(_company));

                if (IsError)
                {
                    
                    CustomMessageBox.Show(Result, "خطا", "E", _parentWindow);
                }
                else
                {
                   

                    if (fiscalInformation != null)
                    {
                        string title = $" ارتباط با سامانه با موفقیت برقرار شد";
                        string fiscalInformationString = "اطلاعات حافظه مالیاتی در سامانه مودیان:" + Environment.NewLine
                            + Environment.NewLine
                            + "شناسه یکتا= " + fiscalInformation.NameTrade + Environment.NewLine
                            + "وضعیت حافظه= " + fiscalInformation.FiscalStatus + Environment.NewLine
                            + "شماره اقتصادی= " + fiscalInformation.EconomicCode + Environment.NewLine
                            + "شناسه/شماره ملی= " + fiscalInformation.NationalId + Environment.NewLine + Environment.NewLine + Environment.NewLine
                            + Environment.NewLine; ;

                        if (taxpayerInfo != null)
                        {
                            var (showTaxpayerInfo, taxpayerInfo_OnlyString) = MakeTaxpayerInfo(taxpayerInfo);

                            fiscalInformationString += showTaxpayerInfo;
                        }

                        CustomMessageBox.Show(fiscalInformationString, title, "S", _parentWindow);

                        // string.Equals is ordinal and case-sensitive, so codes that differ only
                        // in spacing or leading zeros also count as a mismatch. The mismatch
                        // dialog comes after the information box.
                        if (!string.Equals(_company.Tins, fiscalInformation.EconomicCode))
                        {
                            fiscalInformationString = "شماره اقتصادی که در نرم افرار قرار داده اید با شماره اقتصادی داخل کارپوشه همخوانی ندارد "
                                                    + Environment.NewLine + Environment.NewLine;

                            // {0,-25} left-aligns the label in 25 characters and {1,14}
                            // right-aligns the code in 14, so the two codes line up in a column.
                            // Labels longer than 25 characters push the code to the right.
                            fiscalInformationString += string.Format("{0, -25} {1, 14}", "شماره اقتصادی داخل نرم افزار ", _company.Tins) + Environment.NewLine
                                + string.Format("{0, -25} {1, 14}", "شماره اقتصادی داخل کارپوشه مالیاتی ", fiscalInformation.EconomicCode) + Environment.NewLine
                                + Environment.NewLine
                                + "لطفا روی  ویرایش کلیک کنید و شماره اقتصادی را اصلاح نمایید";

                            CustomMessageBox.ShowDialog(fiscalInformationString, "خطا", "E", _parentWindow);
                        }
                    }
                    else
                    {
                        string title = $"خطا در برقراری ارتباط با سامانه";
                        string msg = $"ارتباط با سامانه برقرار نشد" +
                                            "، لطفا موارد زیر را بررسی  و دوباره سعی کنید" + Environment.NewLine + $"1- متصل بودن به اینترنت  را چک کنید " + Environment.NewLine + $"2- از فعال بودن شناسه یکتا در کارپوشه سامانه مودیان مطمئن شوید " + Environment.NewLine + $"3- از درست بودن آدرس فایل کلید خصوصی و مرتبط بودن آن با شناسه یکتا مطمئن شوید  " + Environment.NewLine;
                        msg += Environment.NewLine + $"درصورت نیاز به کمک برای رفع خطا لطفا با شماره 09120000000 تماس بگیرید" + Environment.NewLine + Environment.NewLine;
                        CustomMessageBox.Show(msg, title, "E", _parentWindow);
                    }
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show("ZENTAVIO.MoaddyanServices.OldServicePrivateKeyFilePath.ShowFiscalInformation" + Environment.NewLine + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Two calls on one new client: the taxpayer is looked up by the company's Tins and the
        /// fiscal memory by its CLIENT_ID. If the first call throws, the second never runs and both
        /// come back null.
        /// </summary>
        public static (bool, string, TaxpayerModel, FiscalFullInformationModel) TgGetFiscalInformation(CompanyModel _company)
        {
            try
            {
                // Create an instance of ITaxApi using the CreateTaxApi method
                ITaxApi taxApi = ServicePrivateKeyFilePath.CreateTaxApi(_company);

                // Use the TaxApi instance to get taxpayer information
                var taxpayerInfo = taxApi.GetTaxpayer(_company.Tins);

                // If this throws after GetTaxpayer succeeded, the taxpayer already fetched is
                // discarded, because the catch returns nulls for both.
                var fiscalInformation = taxApi.GetFiscalInformation(_company.CLIENT_ID);

                return (false, null, taxpayerInfo, fiscalInformation);
            }
            catch (Exception ex)
            {
                var result = ex.ToString() + Environment.NewLine + "ZENTAVIO.MoaddyanServices.NewWebServer.TgGetFiscalInformation()";
                return (true, result, null, null);
            }
        }
        /// <summary>
        /// Builds the company's client and keeps it for the inquiries that follow. Any failure
        /// comes back as exception text.
        /// </summary>
        public static (bool, string) ConfigTaxApiService(CompanyModel _company)
        {
            try
            {
                // Unlike the other callers of CreateTaxApi, this one catches construction
                // failures. A caller can therefore test a company's key and certificate paths
                // before any inquiry.
                taxApi_UseInInquiry = ServicePrivateKeyFilePath.CreateTaxApi(_company);
                return (false, null);

            }
            catch (Exception ex)
            {
                return (true, ex.ToString());
            }
        }


        /// <summary>
        /// Each call builds new objects and throws directly on any failure. The order matters: the
        /// signatory comes first, then the public API signed with it, then an encryptor created
        /// from that public API, and last the full API that needs both.
        /// </summary>
        public static ITaxApi CreateTaxApi(CompanyModel _company)
        {
            // The factory is named for PKCS#8. It reads the private-key file at PrivatFilePath
            // together with the certificate at CertificatePath.
            var signatoryFactory = new Pkcs8SignatoryFactory();

            var properties = new TaxProperties(_company.CLIENT_ID);

            var encryptorFactory = new EncryptorFactory();
            var taxApiFactory = new TaxApiFactory(_company.BaseUlr, properties);

            // Both paths come straight from the company record. IsCompanyOk only rejects null
            // values here; it does not check that the files exist.
            ISignatory signatory = signatoryFactory.Create(_company.PrivatFilePath, _company.CertificatePath);

            var taxPublicApi = taxApiFactory.CreatePublicApi(signatory);

            // The encryptor is created from the public API instance. The public API must therefore
            // exist before the full API can be built.
            var encryptor = encryptorFactory.Create(taxPublicApi);
            var taxApi = taxApiFactory.CreateApi(signatory, encryptor);
            return taxApi;
        }


        /// <summary>
        /// Takes a non-null taxpayer and returns two renderings: a labelled multi-line block for
        /// dialogs, and a comma-separated line for storing with the buyer. The callers check for
        /// null before calling.
        /// </summary>
        private static (string, string) MakeTaxpayerInfo(TaxpayerModel taxpayerInfo)
        {
            string showTaxpayerInfo = "اطلاعات پرونده مودی در سامانه مودیان:" + Environment.NewLine
                                                + Environment.NewLine
                                                + "نام مودی / پرونده اقتصادی= " + taxpayerInfo.NameTrade + Environment.NewLine
                                                + "وضعیت مودی= " + taxpayerInfo.TaxpayerStatus + Environment.NewLine
                                                + "نوع مودی= " + taxpayerInfo.TaxpayerType + Environment.NewLine
                                                + "شناسه/شماره ملی مودی= " + taxpayerInfo.NationalId + Environment.NewLine
                                                + "کد پستی مودی= " + taxpayerInfo.PostalcodeTaxpayer + Environment.NewLine
                                                + "آدرس مودی= " + taxpayerInfo.AddressTaxpayer + Environment.NewLine;

            // The field order differs from the block above: NationalId comes last here. Example:
            // "Name, Active, Real, 1234567890, Street 1, 0012345678".
            string taxpayerInfo_OnlyString = taxpayerInfo.NameTrade + ", "
                                       + taxpayerInfo.TaxpayerStatus + ", "
                                       + taxpayerInfo.TaxpayerType + ", "
                                       + taxpayerInfo.PostalcodeTaxpayer + ", "
                                       + taxpayerInfo.AddressTaxpayer + ", "
                                       + taxpayerInfo.NationalId;
            return (showTaxpayerInfo, taxpayerInfo_OnlyString);
        }
        

        /// <summary>
        /// Maps the invoice to the same DTO used for sending, lets the Print class render it, and
        /// shows the returned text in a scrollable dialog.
        /// </summary>
        public static void Print(InvoiceModel invoice)
        {
            var dto = Map.MapToInvoiceDto(invoice);

            string uidStatus = ZENTAVIO.MoaddyanServices.NewWebServer.Print.PrintInvoice(dto);

            MessageBoxWithScroll.ShowDialog(uidStatus);
        }
        /// <summary>
        /// Reads only the static fields, so it must follow a successful InquiryInvoice.
        /// InquiryInvoiceShowInfo guarantees this by returning early on error.
        /// </summary>
        private static void ShowInquiryInfo()
        {


            var form = new ShowInquiryMessageBox();


            form.Status = ResultStatusInInquiry;
            form.DescribeStatus = DescribeStatusInInquiry;


            form.InvoiceUid = InquiryResult.Uid;
            form.ReferenceNumber = InquiryResult.ReferenceNumber;
            form.FiscalId = InquiryResult.FiscalId;

            form.IconColor = IconColorInInquiry;

            // The error list comes from InquiryResult.Data. The raw view below serialises the same
            // Data object as indented JSON.
            form.ErrorData = GetErrorMessages(InquiryResult);
            // Gives the user the raw server fields: status, the indented JSON of Data, and the
            // identifiers and packet type.
            form.MoaddyanData = "Status= " + InquiryResult.Status + Environment.NewLine
                                       + "Data = " + Newtonsoft.Json.JsonConvert.SerializeObject(InquiryResult.Data, Newtonsoft.Json.Formatting.Indented) + Environment.NewLine + Environment.NewLine

                                       + "Uid= " + InquiryResult.Uid + Environment.NewLine
                                       + "ReferenceNumber= " + InquiryResult.ReferenceNumber + Environment.NewLine
                                       + "FiscalId= " + InquiryResult.FiscalId + Environment.NewLine
                                       + "PacketType= " + InquiryResult.PacketType + Environment.NewLine;


            // SetLocation is given the dialog and the main window and returns a Window. That
            // return value is cast back so the typed properties set above stay reachable.
            form = (ShowInquiryMessageBox)ZENTAVIO.Helper.LocationOfChildWindow.SetLocation(form, UtilityConstant.ParentWindow);
            form.ShowDialog();
        }

        /// <summary>
        /// Turns the validation errors into a numbered, newline-joined list. It returns one of
        /// three fixed hints when Data is null, when there are no errors, or when reading the data
        /// throws.
        /// </summary>
        private static string GetErrorMessages(InquiryResultModel inquiryResponse)
        {
            try
            {
                // The null-conditional check also covers a null inquiryResponse, which gives the
                // no-data hint.
                if (inquiryResponse?.Data == null)
                {
                    return "در پیام دریافتی از سامانه مودیان دیتا وجود ندارد، برای اطلاعات بیشتر روی 'مشاهده متن ارسالی سامانه مودیان' کلیک کنید";
                }

                InvoiceValidationResponseModel validationResult = inquiryResponse.Data;

                List<string> errors = new List<string>();

                // اطلاعات خطاها
                if (validationResult.Error != null && validationResult.Error.Any())
                {
                    errors.Add("خطاها:");
                    // Select's index starts at 0, so the number shown is i + 1. With errors "A"
                    // and "B" the output is the header, then "1. A", then "2. B".
                    errors.AddRange(validationResult.Error.Select((e, i) => $"{i + 1}. {e.Message}"));
                }

                // Reached when Error is null or empty. An empty list never produces a bare header.
                if (errors.Count == 0)
                {
                    errors.Add("در پیام دریافتی از سامانه مودیان خطا وجود ندارد، برای اطلاعات بیشتر روی 'مشاهده متن ارسالی سامانه مودیان' کلیک کنید");
                }

                return string.Join(Environment.NewLine, errors);
            }
            catch
            {
                return "پیام دریافتی از سامانه به درستی تبدیل نشد، برای اطلاعات بیشتر روی 'مشاهده متن ارسالی سامانه مودیان' کلیک کنید";
            }
        }

        /// <summary>
        /// Returns (true, message) for a null company, for any of the five required settings being
        /// null, or for a sandbox base URL. Only the sandbox case also shows a dialog here. Empty
        /// strings pass this check, because only null is tested.
        /// </summary>
        public static (bool IsError, string Message) IsCompanyOk(CompanyModel _company)
        {
            if (_company == null)
            {
                string msg = "لطفا ابتدا شرکت فروشنده را انتخاب کنید"
                        + Environment.NewLine + Environment.NewLine
                        + "ZENTAVIO.MoaddyanServices.Helper.IsCompanyOk";
                return (true, msg);
            }
            else if ((_company.Tins == null || _company.CLIENT_ID == null
                || _company.PrivatFilePath == null || _company.CertificatePath == null)
                || _company.BaseUlr == null)
            {
                // Each field is printed with its value, or with a warning text in place of a null
                // value. The lines are separated by literal "\n" rather than Environment.NewLine.
                string msg = "اطلاعات شرکت/شخص (فروشنده) انتخاب شده کافی نیست، ابتدا در قسمت 'شرکت های من' اطلاعات فروشنده را کامل کنید"
                                        + Environment.NewLine + Environment.NewLine;

                msg += " اطلاعات شرکت انتخاب شده: \n\nشماره اقتصادی فروشنده = " + (_company.Tins ?? " شماره اقتصادی فروشنده نمی تواند خالی باشد")
                    + " \nشناسه یکتا = " + (_company.CLIENT_ID  ?? " شناسه یکتا حافطه مالیاتی نمی تواند خالی باشد")
                    + "  \nآدرس کلید خصوصی = " + (_company.PrivatFilePath ?? "آدرس کلید خصوصی نمی تواند خالی باشد") + "  \n" 
                    + "آدرس CertificatePath = " + (_company.CertificatePath ?? "آدرس CertificatePath نمی تواند خالی باشد") + "  \n" 
                    + "BaseUlr = " + (_company.BaseUlr ?? "BaseUlr نمی تواند خالی باشد") + "  \n";

                return (true, msg);
            }
            else if (_company.BaseUlr == UtilityConstant.SandBoxBaseUrl || _company.BaseUlr == UtilityConstant.SandBoxBaseUrl)
            {

                // Reached when BaseUlr equals UtilityConstant.SandBoxBaseUrl. The message is shown
                // and also returned, so a caller that shows the returned text displays it twice.
                string msg = "تنظیمات فعلی شما مربوط به سرور یک است، در حالی که نرم\u200Cافزار در حال ارسال درخواست\u200Cها به سرورهای دوم سامانه مودیان می\u200Cباشد.\n"
            + " برای اصلاح تنظیمات، به بخش «شرکت\u200Cهای من» رفته و گزینه «مناسب\u200Cسازی برای سرورهای دوم» را انتخاب کنید.";

                CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);

                return (true, msg);
            }
            else
            {
                return (false, null);
            }


        }

        /// <summary>
        /// Runs the same three checks as IsCompanyOk, but always shows an error dialog itself and
        /// returns only true or false.
        /// </summary>
        public static bool IsCompanyOkShowError(CompanyModel _company)
        {
            if (_company == null)
            {
                string msg = "لطفا ابتدا شرکت فروشنده را انتخاب کنید"
                        + Environment.NewLine + Environment.NewLine
                        + "ZENTAVIO.MoaddyanServices.Helper.IsCompanyOk";
                CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
            else if ((_company.Tins == null || _company.CLIENT_ID == null
                || _company.PrivatFilePath == null || _company.CertificatePath == null)
                || _company.BaseUlr == null)
            {
                string msg = "اطلاعات شرکت/شخص (فروشنده) انتخاب شده کافی نیست، ابتدا در قسمت 'شرکت های من' اطلاعات فروشنده را کامل کنید"
                                        + Environment.NewLine + Environment.NewLine;

                msg += "اطلاعات فعلی شرکت انتخاب شده:" + Environment.NewLine;
                msg += "شماره اقتصادی فروشنده: " + (_company.Tins ?? "(پر نشده)") + Environment.NewLine;
                msg += "شناسه یکتا: " + (_company.CLIENT_ID ?? "(پر نشده)") + Environment.NewLine;
                msg += "آدرس کلید خصوصی: " + (_company.PrivatFilePath ?? "(پر نشده)") + Environment.NewLine;
                msg += "آدرس CertificatePath: " + (_company.CertificatePath ?? "(پر نشده)") + Environment.NewLine;
                msg += "BaseUrl: " + (_company.BaseUlr ?? "(پر نشده)") + Environment.NewLine + Environment.NewLine;

                // موارد خالی
                var missingItems = new List<string>();
                // IsNullOrWhiteSpace treats null as missing, and this branch is entered only when
                // some field is null, so at least one bullet is always added. Blank but non-null
                // fields get bullets here too.
                if (string.IsNullOrWhiteSpace(_company.Tins)) missingItems.Add("• شماره اقتصادی فروشنده باید پر شود");
                if (string.IsNullOrWhiteSpace(_company.CLIENT_ID)) missingItems.Add("• شناسه یکتای حافظه مالیاتی باید پر شود");
                if (string.IsNullOrWhiteSpace(_company.PrivatFilePath)) missingItems.Add("• آدرس کلید خصوصی باید مشخص شود");
                if (string.IsNullOrWhiteSpace(_company.CertificatePath)) missingItems.Add("• آدرس CertificatePath باید مشخص شود");
                if (string.IsNullOrWhiteSpace(_company.BaseUlr)) missingItems.Add("• BaseUrl باید تعیین شود");

                // Always true in this branch, by the reasoning above.
                if (missingItems.Count > 0)
                {
                    msg += "موارد زیر باید تکمیل شوند:" + Environment.NewLine;
                    foreach (var item in missingItems)
                        msg += item + Environment.NewLine;
                }

                CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
            else if (_company.BaseUlr == UtilityConstant.SandBoxBaseUrl || _company.BaseUlr == UtilityConstant.SandBoxBaseUrl)
            {
                // Same sandbox check and message as in IsCompanyOk, but only shown and not
                // returned.
                string msg = "تنظیمات فعلی شما مربوط به سرور یک است، در حالی که نرم\u200Cافزار در حال ارسال درخواست\u200Cها به سرورهای دوم سامانه مودیان می\u200Cباشد.\n"
            + " برای اصلاح تنظیمات، به بخش «شرکت\u200Cهای من» رفته و گزینه «مناسب\u200Cسازی برای سرورهای دوم» را انتخاب کنید.";
                CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns silently for a null company. Otherwise it lists the five settings, with a
        /// placeholder for any that are null.
        /// </summary>
        public static void ShowCompanyInfoTest(CompanyModel _company)
        {
            if (_company == null) return;

            string msg = "";
            msg += "اطلاعات فعلی شرکت انتخاب شده:" + Environment.NewLine;
            msg += "شماره اقتصادی فروشنده: " + (_company.Tins ?? "(پر نشده)") + Environment.NewLine;
            msg += "شناسه یکتا: " + (_company.CLIENT_ID ?? "(پر نشده)") + Environment.NewLine;
            msg += "آدرس کلید خصوصی: " + (_company.PrivatFilePath ?? "(پر نشده)") + Environment.NewLine;
            msg += "آدرس CertificatePath: " + (_company.CertificatePath ?? "(پر نشده)") + Environment.NewLine;
            msg += "BaseUrl: " + (_company.BaseUlr ?? "(پر نشده)") + Environment.NewLine + Environment.NewLine;

           
                // Uses the standard WPF MessageBox with no owner window, unlike the custom dialogs
                // elsewhere in this class.
                MessageBox.Show(msg);
            
        }

        //=========================================================================
    }
}
