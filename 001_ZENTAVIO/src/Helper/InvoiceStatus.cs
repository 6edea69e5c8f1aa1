/*
 * Keeps per-status invoice counts for the default company in static fields shared across the
 * application, and can show them as a summary dialog. FindInvoicesStatus overwrites all five
 * counters from one repository query keyed by the company's Tins. FindInvoicesStatusAndShow
 * refreshes the counters before showing them, so the dialog reflects counts taken during that
 * call.
 */
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Helper
{
    public  class InvoiceStatus
    {
        public static int FailedInvoiceCount = 0;
        public static int InProgressInvoiceCount = 0;
        public static int Not_FoundInvoiceCount = 0;
        public static int SuccesInvoiceCount = 0;
        public static int NotSendInvoiceCount = 0;
        public static void FindInvoicesStatus(IInvoiceRepository _invoiceRepository)
        {
            // UtilityConstant.DefultCompany must already be set; a null company fails when its
            // Tins are read.
            CompanyModel company = UtilityConstant.DefultCompany;

            var result = _invoiceRepository.GetInvoiceStatusCounts(company.Tins);
            FailedInvoiceCount =result.FailedCount;
            InProgressInvoiceCount = result.InProgressCount;
            Not_FoundInvoiceCount = result.Not_FoundCount;
            SuccesInvoiceCount = result.SuccesCount;
            NotSendInvoiceCount = result.NotSendCount;


        }
        public static void FindInvoicesStatusAndShow(IInvoiceRepository _invoiceRepository,string _errorstr)
        {
            FindInvoicesStatus(_invoiceRepository);

            // The caller's error text is appended after three line breaks below the counts, and
            // the dialog is parented to UtilityConstant.ParentWindow.
            string message = "خلاصه وضعیت صورتحسابها شرکت " + UtilityConstant.DefultCompany.Tins + " در نرم افزار عبارت است از:\n    "
                      + string.Format("تعداد ناموفق: {0}\n", FailedInvoiceCount) + "    "
                      + string.Format("تعداد (In_Progress) در صف پردازش: {0}\n", InProgressInvoiceCount) + "    "
                      + string.Format("تعداد (NOT_FOUND) یافت‌نشده : {0}\n", Not_FoundInvoiceCount) + "    "
                      + string.Format("تعداد موفق: {0}\n", SuccesInvoiceCount) + "    "
                      + string.Format("تعداد ارسال‌نشده: {0} \n\n\n", NotSendInvoiceCount) + _errorstr;


           CustomerMassageBox.CustomMessageBox.ShowDialog(message,"پیام", " ", UtilityConstant.ParentWindow);

        }

    }
}
