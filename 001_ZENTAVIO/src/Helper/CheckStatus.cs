/*
 * Decides from an invoice's send status and send result whether the supplied send action may run,
 * or whether a message is shown instead. The caller passes the action along with its four
 * arguments, and the method forwards them unchanged. The action receives exactly the invoice,
 * company, repository and flag given here. The action runs only when the status is empty, when it
 * equals the not-sent constant, or when the last result was a failure. Every other case ends in a
 * message box, and nothing is sent.
 */
using System;
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Helper
{
    public static class CheckStatus
    {
        /// <summary>
        /// چک می کند که صورتحساب ارسال شده است یا خیر. اگر ارسال نشده باشد تابع ارسال را فراخوانی می کند بااگیومنت های آن
        /// در غیر اینصورت پیام مورد نظر را نمایش می دهد
        /// </summary>
        public static void CheckSendStatusAndDoFunc(InvoiceModel invoice, CompanyModel _company, IInvoiceRepository invoiceRepository, bool ShowMessageBox, Action<InvoiceModel, CompanyModel, IInvoiceRepository, bool> func)
        {
            string message = "";
            // A null invoice only produces an error message: the action is not invoked and no
            // exception is thrown.
            if (invoice == null)
                MessageBox.Show("error in ZENTAVIO.MoaddyanServices.Services.SendInvoice_ChechSendStatus" +
                    "صورتحساب بصورت null می باشد");
            else if (string.IsNullOrEmpty(invoice.SendStatus) || invoice.SendStatus == UtilityConstant.InvoiceNotSended)
            {
                // Send status is checked before SendResult, so an invoice marked as not sent
                // reaches the action whatever result text it still carries.
                func(invoice, _company, invoiceRepository, ShowMessageBox);
            }
            else if (string.Equals(invoice.SendResult, "SUCCESS", StringComparison.OrdinalIgnoreCase) || invoice.SendResult == UtilityConstant.SUCCESS)
            {
                // A successful result blocks resending. Each result is matched case-insensitively
                // against the literal, or exactly against the UtilityConstant value.
                MessageBox.Show("این صورتحساب قبلا ارسال شده و با موفقیت داخل کارپوشه نشسته است لذا امکان ارسال مجدد یا ویرایش نیست. " + Environment.NewLine + "اگر مطمئن هستید داخل کارپوشه نیست، لطفا بعنوان صورتحساب جدید ذخیره کنید و ارسال فرمایید");
            }
            else if (string.Equals(invoice.SendResult, "FAILED", StringComparison.OrdinalIgnoreCase) || invoice.SendResult == UtilityConstant.FAILED)
            {
                // A failed send may be retried, so the same action is invoked as for an unsent
                // invoice.
                func(invoice, _company, invoiceRepository, ShowMessageBox);
            }
            else if (string.Equals(invoice.SendResult, "IN_PROGRESS", StringComparison.OrdinalIgnoreCase) || invoice.SendResult == UtilityConstant.IN_PROGRESS)
            {
                // IN_PROGRESS and NOT_FOUND build a longer guidance text in message before showing
                // it; neither sends anything.
                message = "این صورتحساب قبلا ارسال شده و در وضعیت IN_PROGRESS قرار دارد، یعنی صورتحساب به سامانه مودیان تحویل شده ولی سامانه مودیان هنور آن را بررسی نکرده است" + Environment.NewLine
                       + "لطفا از قسمت صورتحساب ها ، این صورتحساب را کلیک کنید و پیکیری را بزنید تا از سامانه مودیان پیگری شود"
                       + "اگر بیش از چند روز است در این وضعیت قرار دارد و مطمئن هستید هنوز داخل کار پوشه ننشسته است، در قسمت صورتحساب ها از طریق ارسال تکراری دوباره ارسال کنید";
                MessageBox.Show(message);
            }
            else if (string.Equals(invoice.SendResult, "TIMEOUT", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("in TIMEOUT position");
            }
            else if (string.Equals(invoice.SendResult, "NOT_FOUND", StringComparison.OrdinalIgnoreCase))
            {
                message = "این صورتحساب قبلا ارسال شده و در وضعیت NOT_FOUND قرار دارد، یعنی صورتحساب به سامانه مودیان تحویل شده ولی سامانه مودیان ظاهر الان آن را پیدا نمی کند." + Environment.NewLine +
                " اگر تازه صورتحساب را به سامانه مودیان ارسال کرده اید (کمتر از یک روز)، گاها این پیام را در پیگیری دریافت می کنید، در این حالت صبر کنید و بعد از مدتی در قسمت 'صورتحسابها' پیگیری کنید" + Environment.NewLine
              + "لطفا از قسمت صورتحساب ها ، این صورتحساب را کلیک کنید و پیکیری را بزنید تا از سامانه مودیان پیگری شود" + Environment.NewLine
              + "اگر بیش از چند روز است در این وضعیت قرار دارد و مطمئن هستید هنوز داخل کار پوشه ننشسته است، در قسمت صورتحساب ها از طریق ارسال تکراری دوباره ارسال کنید";
                MessageBox.Show(message);
            }
            else
            {
                // Any result not matched above lands here, and the raw status and result are shown
                // so the case can be followed up.
                MessageBox.Show("وضعیت صورتحساب ارسال شد است لطفا به قسمت صورتحسابها رفته و روی صورتحساب کلیک کرده و پیگیری کنید" +
                    "\nin else position  " + invoice.SendStatus + "  " + invoice.SendResult);
            }

        }

    }
}
