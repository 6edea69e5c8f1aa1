/*
 * Home dashboard for the current default company. Year and season combo boxes define a numeric
 * date range, and ApplyFilter uses it to fill three cards, company status, invoice breakdown and
 * top records, each by assigning a fresh model to that card's DataContext. The filter runs on
 * construction, on the refresh button and whenever the default company changes. Status counts and
 * totals come from the invoice repository, with sums built as a filtered query over GetAll.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.Home.Helper;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices;

namespace ZENTAVIO.Forms.Home
{
    /// <summary>
    /// Interaction logic for HomeView.xaml
    /// </summary>
    public partial class HomeView : UserControl
    {
        /// <summary>
        /// Repository access shared by every card refresh. It is injected once through the
        /// constructor.
        /// </summary>
        private IUnitOfWork _unitOfWork;

        public HomeView(IUnitOfWork unitOfWork)
        {
            // Must come before InitYearComboBox, since the combo boxes exist only after the XAML
            // is loaded.
            InitializeComponent();
            _unitOfWork = unitOfWork;

            InitYearComboBox();
            this.DataContext = this;

            // With no default company the cards keep their XAML defaults until the change
            // messenger fires.
            if (Utility.UtilityConstant.DefultCompany != null)
                ApplyFilter();   // نمایش اولیه بر اساس شرکت پیش‌فرض و فیلتر پیش‌فرض

            // Refills every card for the new company. ApplyFilter reads the static default company
            // itself, so the handler ignores its argument.
            DefaultCompanyChangeMessenger.OnDefaultCompanyChanged += (newCompany) =>
            {
                ApplyFilter();
            };
        }

        private void InitYearComboBox()
        {
            // Years are added newest first and down to 1402 inclusive: a current year of 1404
            // gives items 1404, 1403 and 1402. They are boxed ints, which ApplyFilter casts back
            // with (int).
            int currentYear = DateTimeHelper.CurrentShamsiYear();

            // 🔹 پر کردن از سال جاری تا 1402
            for (int y = currentYear; y >= 1402; y--)
                YearComboBox.Items.Add(y);

            // 🔹 انتخاب سال جاری
            YearComboBox.SelectedItem = currentYear;


            int season = DateTimeHelper.CurrentSeason();

            // The season number is used directly as the combo index. ApplyFilter reads the index
            // back as the season, where 0 means the whole year.
            SeasonComboBox.SelectedIndex = season;

        }


        private void FilterChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            ApplyFilter();
        }

        /// <summary>
        /// اجرای فیلتر تاریخ و تغذیه کارت‌ها
        /// </summary>
        private void ApplyFilter()
        {
            if (Utility.UtilityConstant.DefultCompany == null)
                return;

            if (YearComboBox.SelectedItem == null)
                return;

            // Safe to unbox only because InitYearComboBox adds nothing but ints.
            int year = (int)YearComboBox.SelectedItem;
            int season = SeasonComboBox.SelectedIndex;

            long fromDate, toDate;
            // Index 0 selects the whole-year range. Any other index goes to GetSeasonRange as the
            // season number.
            if (season != 0) // فصل مشخص
            {
                (fromDate, toDate) = DateTimeHelper.GetSeasonRange(year, season);
            }
            else // کل سال
            {
                (fromDate, toDate) = DateTimeHelper.GetYearRange(year);
            }

            // All three cards below use the same company Tins and the same fromDate and toDate, so
            // they always describe the same period.
            FillCompanyCard(Utility.UtilityConstant.DefultCompany, _unitOfWork.Invoices, fromDate, toDate);

            // بروزرسانی InvoiceCard با فیلتر
            InvoiceCardModel invoiceCardData = _unitOfWork.Invoices.GetInvoiceCardData(
                Utility.UtilityConstant.DefultCompany.Tins,
                fromDate,
                toDate
            );
            InvoiceCard.DataContext = invoiceCardData;

            CompanyNameText.Text = Utility.UtilityConstant.DefultCompany.Name ?? string.Empty;

            // بروزرسانی کارت رکوردها و شماره اقتصادی برتر با فیلتر
            var topSummary = _unitOfWork.Invoices.GetTopInvoiceSummary(
    Utility.UtilityConstant.DefultCompany.Tins,
    fromDate,
    toDate);
            // The summary is reduced to display strings and flags before binding.
            TopInvoiceCard.DataContext = BuildTopInvoiceCardModel(topSummary);
        }

        /// <summary>
        /// تبدیل TopInvoiceSummary به TopInvoiceCardModel
        /// </summary>
        private TopInvoiceCardModel BuildTopInvoiceCardModel(TopInvoiceSummary summary)
        {
            // Starts with every Has flag false and every string null. Any section whose source is
            // null or has no data stays that way, so the view sees it as empty.
            var model = new TopInvoiceCardModel();

            // حداکثر صورتحساب
            if (summary.MaxTbillInvoice != null && summary.MaxTbillInvoice.HasData)
            {
                model.HasMax = true;
                model.MaxTbillString = summary.MaxTbillInvoice.Tbill.ToString("N0", CultureInfo.InvariantCulture);
                model.MaxInsName = summary.MaxTbillInvoice.InsName;


                model.MaxTaxid = summary.MaxTbillInvoice.Taxid;
            }

            // حداقل صورتحساب
            if (summary.MinTbillInvoice != null && summary.MinTbillInvoice.HasData)
            {
                model.HasMin = true;
                model.MinTbillString = summary.MinTbillInvoice.Tbill.ToString("N0", CultureInfo.InvariantCulture);
                model.MinInsName = summary.MinTbillInvoice.InsName;

                model.MinTaxid = summary.MinTbillInvoice.Taxid;
            }

            // بیشترین تعداد خرید
            if (summary.TopTinb != null && summary.TopTinb.HasData)
            {
                model.HasTinb = true;
                model.TopTinb = summary.TopTinb.Tinb;
                model.TopTinbCount = summary.TopTinb.Count;
            }

            return model;
        }

        /// <summary>
        /// پر کردن کارت شرکت با خلاصه وضعیت صورتحساب‌ها (با اعمال فیلتر تاریخ در صورت وجود)
        /// </summary>
        public void FillCompanyCard(CompanyModel company, IInvoiceRepository _invoiceRepository, long? fromDate = null, long? toDate = null)
        {
            // Builds a new model on every call rather than updating the bound one, so the card
            // rebinds to fresh data.
            CompanyCardModel companyStatus = GetCompanySatatus(company, _invoiceRepository, fromDate, toDate);

            companyStatus.Name = company.Name;
            companyStatus.Tins = company.Tins;

            SelectedCompanyCard.DataContext = companyStatus;
        }

        /// <summary>
        /// نمایش کارت شرکت همراه با پیام دیالوگ خلاصه وضعیت (در حالت تعاملی)
        /// </summary>
        public void FillCompanyCardAndShow(CompanyModel company, IInvoiceRepository _invoiceRepository)
        {
            // Passes no dates, so the counts and totals cover all of the company's invoices.
            CompanyCardModel companyStatus = GetCompanySatatus(company, _invoiceRepository, null, null);

            companyStatus.Name = company.Name;
            companyStatus.Tins = company.Tins;

            SelectedCompanyCard.DataContext = companyStatus;

            // Unlike the card strings, the totals here use "N0" without a culture, so separators
            // follow the current culture.
            string message =
                $"وضعیت شرکت {company.Name}:\n\n" +
                $"✅ صورتحساب‌های موفق: {companyStatus.SuccessCount}\n" +
                $"❌ صورتحساب‌های ناموفق: {companyStatus.FailedCount}\n" +
                $"⌛ در حال پردازش: {companyStatus.InProgressCount}\n" +
                $"🔍 Not Found: {companyStatus.NotFoundCount}\n" +
                $"📤 ارسال نشده: {companyStatus.NotSendCount}\n\n" +
                $"💰 مجموع ارزش افزوده: {companyStatus.TavmTotal?.ToString("N0")} ریال\n" +
                $"💵 مجموع فروش: {companyStatus.TbillTotal?.ToString("N0")} ریال";

            CustomerMassageBox.CustomMessageBox.ShowDialog(
                message,
                "خلاصه وضعیت شرکت",
                "",
                Utility.UtilityConstant.ParentWindow
            );
        }

        /// <summary>
        /// محاسبه و بازگرداندن مدل خلاصه وضعیت صورتحساب‌های یک شرکت (در یک بازه تاریخ اختیاری)
        /// </summary>
        public CompanyCardModel GetCompanySatatus(CompanyModel company, IInvoiceRepository _invoiceRepository, long? fromDate = null, long? toDate = null)
        {
            CompanyCardModel companyStatus = new CompanyCardModel();

            // The deconstruction is positional, so this order has to match the tuple order that
            // GetInvoiceStatusCounts returns.
            var (failed, inProgress, notFound, success, notSend) = _invoiceRepository.GetInvoiceStatusCounts(company.Tins, fromDate, toDate);

            companyStatus.FailedCount = failed;
            companyStatus.NotFoundCount = notFound;
            companyStatus.InProgressCount = inProgress;
            companyStatus.SuccessCount = success;
            companyStatus.NotSendCount = notSend;

            // Both bounds are inclusive and each one is optional: with only fromDate set, the
            // range is open-ended upward.
            var query = _invoiceRepository.GetAll().Where(i => i.Tins == company.Tins);

            if (fromDate != null)
                query = query.Where(i => i.Indatim >= fromDate.Value);

            if (toDate != null)
                query = query.Where(i => i.Indatim <= toDate.Value);

            // The null-coalesce turns a null sum into 0, so the card shows "0". For example, Tvam
            // values 100 and 250 in range give TavmTotal 350.
            companyStatus.TavmTotal = query.Sum(i => i.Tvam) ?? 0;
            companyStatus.TbillTotal = query.Sum(i => i.Tbill) ?? 0;

            return companyStatus;
        }


    }
}
