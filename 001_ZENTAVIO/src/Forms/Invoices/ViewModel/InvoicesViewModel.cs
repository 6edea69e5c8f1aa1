/*
 * Backs a paged, filterable invoice grid. LoadInvoices clears the context's change tracker and
 * builds a query from the unit of work's invoice repository. It narrows that query by Filters,
 * SearchText and the default company, recounts the pages, then fetches one 20-row page untracked
 * into Invoices. Commands act on the one checked row (items, edit, print, inquiry, PDF, delete) or
 * run bulk sends and inquiries over the default company's invoices. Most of them end by calling
 * LoadInvoices, as do search-text and default-company changes.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZENTAVIO;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.Helper;
using ZENTAVIO.Forms.Invoices.View;
using ZENTAVIO.Forms.InvoiceFromExcel;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Invoices.ViewModel
{
    public class InvoicesViewModel : ViewModelBase
    {
        /// <summary>
        /// Criteria read by ApplyFilters. The filter dialog receives this whole view model as its
        /// DataContext, and IsAnyPropertySet decides the filter label afterwards.
        /// </summary>
        public FilterModel Filters { get; set; }

        private int _currentPage;
        private int _totalPages;
        /// <summary>
        /// Rows per page. For example, 45 matching invoices give Ceiling(45 / 20) = 3 pages, and
        /// page 3 skips 40 rows and takes the remaining 5.
        /// </summary>
        private const int PageSize = 20;

        private int _totalInvoicesCount;
        /// <summary>
        /// Starts non-null so UpdateInvoiceCollection can clear and refill the same instance
        /// instead of replacing it.
        /// </summary>
        private ObservableCollection<InvoiceModel> _invoices = new ObservableCollection<InvoiceModel>();
        private readonly IUnitOfWork _unitOfWork;


        public ObservableCollection<InvoiceModel> Invoices
        {
            get => _invoices;
            set
            {
                _invoices = value;
                OnPropertyChanged(nameof(Invoices));
            }
        }

        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                // Mirrors every page change, including clamping in CalculatePagination, into the
                // go-to-page text box value.
                _currentPage = value; 
                PageNumberInput = value.ToString();
                OnPropertyChanged(nameof(CurrentPage));

            }
        }

        public int TotalPages
        {
            get => _totalPages;
            set
            {
                _totalPages = value;
                OnPropertyChanged(nameof(TotalPages));
            }
        }

        public int TotalInvoicesCount
        {
            get => _totalInvoicesCount;
            set
            {
                _totalInvoicesCount = value;
                OnPropertyChanged(nameof(TotalInvoicesCount));
            }
        }

        /// <summary>
        /// Tri-state header value. It is true or false when every row on the current page agrees,
        /// and null when the rows are mixed. It is also null when the page is empty, because
        /// Distinct then yields zero values, not one.
        /// </summary>
        public bool? IsAllItemsSelected
        {
            get
            {

                var unique = Invoices
                    .Select(item => item.IsSelected)
                    .Distinct()
                    .ToList();

                return unique.Count == 1 ? unique.Single() : null;
            }
            set
            {
                // A null value (the indeterminate checkbox state) is ignored, so the rows keep
                // their individual checks.
                if (value.HasValue)
                {
                    // Only the rows of the loaded page are touched, since Invoices never holds
                    // more than one page.
                    SelectAll(value.Value, Invoices);
                    OnPropertyChanged(nameof(IsAllItemsSelected));
                }
            }
        }

        private static void SelectAll(bool select, IEnumerable<InvoiceModel> models)
        {
            foreach (var model in models)
            {
                model.IsSelected = select;
            }
        }

        /// <summary>
        /// Leaves _unitOfWork, Filters and every settable command null; only the commands built on
        /// read are available.
        /// </summary>
        public InvoicesViewModel()
        {
        }

        public InvoicesViewModel(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            // The first page count covers every invoice before any filter. The starting page is
            // two before the last, but at least 1: 100 invoices give 5 pages and page 3, while 30
            // give 2 pages and Max(1, 0) = 1.
            TotalInvoicesCount = _unitOfWork.Invoices.GetAll().Count();
            TotalPages = (int)Math.Ceiling((double)TotalInvoicesCount / PageSize);
            CurrentPage = Math.Max(1, TotalPages - 2);
            PageNumberInput = CurrentPage.ToString();
            // Runs while Filters is still null, which ApplyFilters skips. The load recounts pages
            // for the default company only and clamps the start page to that count, so 5 total
            // pages but 2 company pages end on page 2.
            LoadInvoices();

            PrintWhatSendCommand = new RelayCommand(OnPrintWhatSend);
            FilterInvoiceCommand = new RelayCommand(OnFilterInvoice);
            MoreOptionCommand = new RelayCommand(OnMoreOption);
            SendAllNotSendInvoiceCommand = new RelayCommand(OnSendAllNotSendInvoice);
            SendAllFailedInvoiceCommand = new RelayCommand(OnSendAllFailedInvoice);
            InquiryAllInvoiceInInProgressCommand = new RelayCommand(OnInquiryAllInvoiceInInProgress);
            InquiryAllNotFoundInvoiceCommand = new RelayCommand(OnInquiryAllNotFoundInvoice);
            DeleteInvoiceItemCommand = new RelayCommand(OnDeleteInvoiceItem);
            ConvertToPdfCommand = new RelayCommand(OnConvertToPdf);
            GoToPageCommand = new RelayCommand(GoToPage);
            Filters = new FilterModel();

            // ApplyFilters reads UtilityConstant.DefultCompany at query time, so reloading here
            // rebuilds the page for the new company while keeping the current page and filters.
            DefaultCompanyChangeMessenger.OnDefaultCompanyChanged += (CompanyModel newCompany) =>
            {
                // 1. بارگذاری مجدد داده‌ها

                LoadInvoices();
            };

        }


        #region Pagination

        /// <summary>
        /// These properties build a new RelayCommand on each read. The can-execute delegates enable
        /// or disable the bound paging buttons.
        /// </summary>
        public ICommand NextPageCommand => new RelayCommand(NextPage, CanGoNext);
        public ICommand PreviousPageCommand => new RelayCommand(PreviousPage, CanGoPrevious);
        /// <summary>
        /// CanEditSelectedItem always returns true, so selection is checked only when the command
        /// runs, by CheckSelectedItem.
        /// </summary>
        public ICommand ShowSelectedInvoiceItems => new RelayCommand(OnShowSelectedInvoiceItems, CanEditSelectedItem);
        public ICommand EditInvoice => new RelayCommand(OnEditInvoice, CanEditSelectedItem);
        public ICommand InquiryInvoiceCommand => new RelayCommand(OnInquiryInvoice, CanEditSelectedItem);
        public ICommand PrintWhatSendCommand { get; set; }
        /// <summary>
        /// Label describing the filter state. OnFilterInvoice switches it between two fixed texts
        /// after the filter dialog closes with OK.
        /// </summary>
        private string filterTextOnOff = "فیلتر اعمال نشده";

        public string FilterTextOnOff
        {
            get => filterTextOnOff;
            set
            {
                filterTextOnOff = value;
                OnPropertyChanged(nameof(FilterTextOnOff));
            }
        }
        public ICommand FilterInvoiceCommand { get; set; }


        public ICommand MoreOptionCommand { get; set; }
        public ICommand InquiryAllInvoiceInInProgressCommand { get; set; }
        public ICommand InquiryAllNotFoundInvoiceCommand { get; set; }
        public ICommand SendAllNotSendInvoiceCommand { get; set; }
        public ICommand SendAllFailedInvoiceCommand { get; set; }
        public ICommand DeleteInvoiceItemCommand { get; set; }
        public ICommand ConvertToPdfCommand { get; set; }
        public ICommand GoToPageCommand { get; set; }




        #endregion Pagination
        private string searchText;
        public string SearchText
        {
            get => searchText;
            set
            {
                // Reloads only on a real change, with checks cleared. CurrentPage is not reset but
                // gets clamped: on page 4, a search matching 25 rows gives 2 pages and lands on
                // page 2.
                if (searchText != value)
                {
                    searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                    LoadInvoices();       // with new SearchText
                }
            }
        }

        private bool _isPopupOpen;
        public bool IsPopupOpen
        {
            get => _isPopupOpen;
            set
            {
                _isPopupOpen = value;
                OnPropertyChanged(nameof(IsPopupOpen));
            }
        }


        private string _pageNumberInput = "1";

        public string PageNumberInput
        {
            get => _pageNumberInput;
            set
            {
                _pageNumberInput = value;
                OnPropertyChanged(nameof(PageNumberInput));
            }
        }

        #region Pagination Methods

        private void NextPage()
        {
            // Checked again so a call that bypasses the command's can-execute still cannot move
            // past the last page.
            if (CanGoNext())
            {
                CurrentPage++;
                LoadInvoices();
            }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious())
            {
                CurrentPage--;
                LoadInvoices();
            }
        }

        /// <summary>
        /// When there are no rows TotalPages is 0 and CurrentPage is clamped to 1, so both
        /// navigation commands are disabled.
        /// </summary>
        private bool CanGoNext() => CurrentPage < TotalPages;
        private bool CanGoPrevious() => CurrentPage > 1;
        /// <summary>
        /// Always true, so the three selection commands stay enabled whatever is checked.
        /// </summary>
        private bool CanEditSelectedItem()
        {
            return true;
        }

        private void OnShowSelectedInvoiceItems()
        {
            // Returns null after warning the user unless exactly one row on the page is checked.
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {
                var invoiceItems = selectedItem.InvoiceItems;

                // Shows the InvoiceItems already held on the loaded invoice; no separate query is
                // made here.
                var itemsWindow = new InvoiceItemsWindow(invoiceItems)
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                itemsWindow = (InvoiceItemsWindow)LocationOfChildWindow.SetLocation(itemsWindow, UtilityConstant.ParentWindow);
                itemsWindow.ShowDialog();
            }
        }


        void OnEditInvoice()
        {
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {
                // Only the id is passed, so the edit window works from its own copy. The reload
                // after ShowDialog is what brings its changes into the grid.
                var editWindow = new InvoiceEditWindow(selectedItem.InvoiceId)
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                editWindow = (InvoiceEditWindow)LocationOfChildWindow.SetLocation(editWindow, UtilityConstant.ParentWindow);
                editWindow.ShowDialog();
                // Passing false leaves IsSelected as it comes back from the query instead of
                // forcing every row unchecked.
                LoadInvoices(uncheckedAll: false);
            }
        }

        #endregion Pagination Methods

        #region Invoice Services

        void OnInquiryInvoice()
        {
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {
                Services.InquiryInvoiceWithConfigTaxApiShowInfo(selectedItem, _unitOfWork);
            }

            // Runs even when no single row was selected, so the page is re-read in both cases.
            LoadInvoices(uncheckedAll: false);
        }

        void OnPrintWhatSend()
        {
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {
                #region Print
                var invoiceItem = selectedItem.InvoiceItems;
                selectedItem.InvoiceItems = invoiceItem;

                Services.print(selectedItem);


                #endregion Print
            }

            LoadInvoices(uncheckedAll: false);
        }

        /// <summary>
        /// The dialog edits this view model's own Filters. Only a true DialogResult triggers the
        /// reload and the label update.
        /// </summary>
        void OnFilterInvoice()
        {
            var filterWindow = new FilterWindow();
            filterWindow = (FilterWindow)LocationOfChildWindow.SetLocation(filterWindow, UtilityConstant.ParentWindow);
            filterWindow.DataContext = this;
            filterWindow.ShowDialog();
            if (filterWindow.DialogResult == true)
            {
                LoadInvoices(uncheckedAll: false);
                if (Filters.IsAnyPropertySet())
                {
                    FilterTextOnOff = "فیلتر اعمال شده";
                }
                else
                {
                    FilterTextOnOff = "فیلتر اعمال نشده";
                }
            }
        }

        /// <summary>
        /// Toggles the more-options popup; the bulk handlers below close it when they finish.
        /// </summary>
        void OnMoreOption()
        {
            if (IsPopupOpen == true)
                IsPopupOpen = false;
            else
                IsPopupOpen = true;

        }

        /// <summary>
        /// Sends the default company's failed invoices again. IsCompanyOkShowError gates the run,
        /// and the tax API is configured once before the loop.
        /// </summary>
        void OnSendAllFailedInvoice()
        {
            var company = UtilityConstant.DefultCompany;
            if (Services.IsCompanyOkShowError(company))
            {
                // ToList fixes the list before sending, because each send goes back through the
                // same repository while the loop runs.
                var failedInvoices = _unitOfWork.Invoices.GetFailedInvoices(company.Tins).ToList();
                Services.ConfigTaxApiServiceAndShowInfo(company);
                foreach (var item in failedInvoices)
                {
                    Services.SendInvoice_ChechSendStatus(item, company, _unitOfWork.Invoices, false);
                }
                // Summary is shown with an empty extra message; per-invoice results are not
                // collected in this handler.
                InvoiceStatus.FindInvoicesStatusAndShow(_unitOfWork.Invoices, "");
            }
            IsPopupOpen = false;
            // Full reload with checks cleared, so status changes made by the sends appear in the
            // grid.
            LoadInvoices();
        }

        /// <summary>
        /// Same flow as OnSendAllFailedInvoice, but over invoices the repository reports as not yet
        /// sent.
        /// </summary>
        void OnSendAllNotSendInvoice()
        {
            var company = UtilityConstant.DefultCompany;
            if (Services.IsCompanyOkShowError(company))
            {
                var notSendInvoices = _unitOfWork.Invoices.GetNotSendInvoices(company.Tins).ToList();
                Services.ConfigTaxApiServiceAndShowInfo(company);
                foreach (var item in notSendInvoices)
                {
                    Services.SendInvoice_ChechSendStatus(item,company, _unitOfWork.Invoices, false);

                }
                IsPopupOpen = false;
                InvoiceStatus.FindInvoicesStatusAndShow(_unitOfWork.Invoices, "");

            }
            IsPopupOpen = false;
            LoadInvoices();
        }

        /// <summary>
        /// Runs an inquiry on every in-progress invoice of the default company. Each invoice that
        /// returns an error adds one to the count, and its result text is appended to the details.
        /// </summary>
        void OnInquiryAllInvoiceInInProgress()
        {
            var company = UtilityConstant.DefultCompany;
            if (Services.IsCompanyOkShowError(company))
            {
                var inquiryInvoices = _unitOfWork.Invoices.GetInProgressInvoices(company.Tins).ToList();
                int allInvoices = inquiryInvoices.Count;
                int notFoundInvoices = 0;

                string errorsToShow = "";
                Services.ConfigTaxApiServiceAndShowInfo(company);

                foreach (var invoice in inquiryInvoices)
                {

                    
                    var (hasError, result) = Services.InquiryInvoice_UseInExcel(invoice,company, _unitOfWork.Invoices);

                    if (hasError)
                    {
                        notFoundInvoices++;
                        errorsToShow += result;
                    }
                }
                string messageNotFoundInvoices = "";
                // With no errors the summary gets an empty message. Otherwise it gets the count, a
                // hint, two newlines and the joined error texts; for 3 failures the message starts
                // with the number 3.
                if (notFoundInvoices != 0)
                {
                    messageNotFoundInvoices = $"تعداد کل صورتحسابهایی که پیگیری آنها با خطا مواجعه شد برابر است با {notFoundInvoices}" +
                        $" برای یافتن علت خطا لطفا روی هر صورتحساب کلیک کنید و پیگیری نمایید" + "\n" + "\n" +
                    errorsToShow;
                }
                InvoiceStatus.FindInvoicesStatusAndShow(_unitOfWork.Invoices, messageNotFoundInvoices);

            }
            IsPopupOpen = false;
            LoadInvoices();
        }

        /// <summary>
        /// Like OnInquiryAllInvoiceInInProgress over not-found invoices, except only the error
        /// count reaches the summary and the per-invoice texts are dropped.
        /// </summary>
        void OnInquiryAllNotFoundInvoice()
        {
            var company = UtilityConstant.DefultCompany;
            if (Services.IsCompanyOkShowError(company))
            {
                var notFoundInvoices = _unitOfWork.Invoices.GetNotFoundInvoices(company.Tins).ToList();
                int allInvoices = notFoundInvoices.Count;
                int notFoundInvoicesCount = 0;



                Services.ConfigTaxApiServiceAndShowInfo(company);

                foreach (var invoice in notFoundInvoices)
                {

                    
                    var (hasError, result) = Services.InquiryInvoice_UseInExcel(invoice, company, _unitOfWork.Invoices);

                    if (hasError)
                    {
                        notFoundInvoicesCount++;
                    }
                }
                IsPopupOpen = false;
                string messageNotFoundInvoices = "";
                if (notFoundInvoicesCount != 0)
                {

                    messageNotFoundInvoices = $"تعداد کل صورتحسابهایی که پیگیری آنها با خطا مواجعه شد برابر است با {notFoundInvoicesCount}" +
                        $" برای یافتن علت خطا لطفا روی هر صورتحساب کلیک کنید و پیگیری نمایید";
                }
                InvoiceStatus.FindInvoicesStatusAndShow(_unitOfWork.Invoices,messageNotFoundInvoices);

            }
            IsPopupOpen = false;
            LoadInvoices();
        }

        /// <summary>
        /// Looks only at the current page. With two or more checked rows, or with none, it warns
        /// and returns null. If Invoices is null, both lifted comparisons (null &gt; 1, null &lt;=
        /// 0) are false and null is returned without a message.
        /// </summary>
        private InvoiceModel CheckSelectedItem()
        {
            var selectedItems = Invoices?
                .Where(item => item.IsSelected == true)
                .ToList();

            if (selectedItems?.Count > 1)
            {
                CustomMessageBox.ShowDialog("لطفا فقط یک ایتم انتخاب کنید", "هشدار", "W", UtilityConstant.ParentWindow);
                return null;
            }
            else if (selectedItems?.Count <= 0)
            {
                CustomMessageBox.ShowDialog("لطفا ابتدا یک ایتم انتخاب کنید", "هشدار", "W", UtilityConstant.ParentWindow);
                return null;
            }
            return selectedItems?.FirstOrDefault(item => item.IsSelected == true);
        }

        #endregion Invoice Services

        /// <summary>
        /// Deletion is allowed when SendStatus is empty or the not-sent constant, or when
        /// SendResult is "FAILED" (any case) or the FAILED constant. Anything else gets a warning.
        /// </summary>
        private void OnDeleteInvoiceItem()
        {
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {

                if(string.IsNullOrEmpty(selectedItem.SendStatus) || selectedItem.SendStatus == UtilityConstant.InvoiceNotSended)
                {

                    _unitOfWork.Invoices.Delete(selectedItem.InvoiceId);
                    CustomMessageBox.ShowDialog("صورتحساب با موفقیت خذف شد","","",UtilityConstant.ParentWindow);

                }
                else if (string.Equals(selectedItem.SendResult, "FAILED", StringComparison.OrdinalIgnoreCase) ||
             selectedItem.SendResult == UtilityConstant.FAILED)
                {
                    _unitOfWork.Invoices.Delete(selectedItem.InvoiceId);
                    CustomMessageBox.ShowDialog("صورتحساب با موفقیت خذف شد", "", "", UtilityConstant.ParentWindow);


                }
                else
                {
                    string message = "امکان حذف صورتحساب انتخاب شده نیست." + Environment.NewLine +
                                     "تنها صورتحساب‌هایی قابل حذف هستند که در وضعیت 'ارسال نشده' قرار دارند یا با وجود ارسال، نتیجه‌ی آن 'ناموفق' بوده است.";

                    CustomMessageBox.ShowDialog(message, "هشدار", "W", UtilityConstant.ParentWindow);

                }
            }
            // Runs whether or not anything was deleted, and clears every check on the reloaded
            // page.
            LoadInvoices();




        }


        /// <summary>
        /// Passes the single selected invoice and the default company to PdfService; the grid is
        /// not reloaded afterwards.
        /// </summary>
        void OnConvertToPdf()
        {
            var company = UtilityConstant.DefultCompany;
            var selectedItem = CheckSelectedItem();
            if (selectedItem != null)
            {
                var path = PdfService.CreateInvoicePdfAsync(selectedItem, company,true);
            }
        }

        private void GoToPage()
        {
            // Non-numeric input is ignored, leaving the typed text and the current page as they
            // are.
            if (!int.TryParse(PageNumberInput, out int inputPage))
                return;

            // Out-of-range input is pulled into range: "9" with 5 pages goes to 5, "0" goes to 1,
            // and any number with 0 pages gives 1.
            CurrentPage = Clamp(inputPage, 1, TotalPages);
            LoadInvoices();
        }


        /// <summary>
        /// CalculatePagination must run before GetPagedData, because Skip uses the CurrentPage it
        /// clamps. uncheckedAll true forces every loaded row unchecked.
        /// </summary>
        public void LoadInvoices(bool uncheckedAll = true)
        {
            // Any failure in building, counting or reading the query is caught here, so a load
            // never throws to the command that called it.
            try
            {
                // Rows are loaded untracked; forgetting what earlier sends and inquiries attached
                // lets the next one attach a fresh copy of the same invoice.
                _unitOfWork.Context.ChangeTracker.Clear();
                // 1. ایجاد کوئری پایه
                var query = _unitOfWork.Invoices.GetAll();

                // 2. اعمال فیلترها
                query = ApplyFilters(query);

                // 3. محاسبه صفحات قبل از اکچوال کوئری
                CalculatePagination(query);

                // 4. اکچوال کوئری و بازگشت داده‌ها
                var paginatedInvoices = GetPagedData(query, uncheckedAll);

                // 5. به‌روزرسانی مجموعه داده‌ها
                UpdateInvoiceCollection(paginatedInvoices);

            }
            catch (Exception ex)
            {
                CustomMessageBox.ShowDialog($"خطا در بارگذاری صورتحساب‌ها: \n {ex.Message}", "خطا", "E", UtilityConstant.ParentWindow);
                // Replaces the collection rather than clearing it, so the grid shows no rows after
                // a failed load.
                Invoices = new ObservableCollection<InvoiceModel>();
            }
        }

        /// <summary>
        /// All active criteria are combined with AND. The captured Filters and SearchText values
        /// are read when the query runs, which is inside the same LoadInvoices call.
        /// </summary>
        private IQueryable<InvoiceModel> ApplyFilters(IQueryable<InvoiceModel> query)
        {
            // فیلترهای اصلی
            if (Filters != null)
            {
                // String criteria are exact equality matches and are skipped when blank or
                // whitespace.
                if (!string.IsNullOrWhiteSpace(Filters.SendStatus))
                    query = query.Where(i => i.SendStatus == Filters.SendStatus);

                if (!string.IsNullOrWhiteSpace(Filters.SendResult))
                    query = query.Where(i => i.SendResult == Filters.SendResult);

                if (Filters.InnoDecimal.HasValue)
                    query = query.Where(i => i.InnoDecimal == Filters.InnoDecimal.Value);

                if (!string.IsNullOrWhiteSpace(Filters.Tins))
                    query = query.Where(i => i.Tins == Filters.Tins);

                // Both date bounds are inclusive, and either bound may be set alone.
                if (Filters.IndatimMin.HasValue)
                    query = query.Where(i => i.Indatim >= Filters.IndatimMin.Value);

                if (Filters.IndatimMax.HasValue)
                    query = query.Where(i => i.Indatim <= Filters.IndatimMax.Value);
            }

            // جستجوی متنی
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                // A row matches if any of the seven columns contains the search text; the columns
                // are ORed together.
                query = query.Where(i =>
                    i.Tins.Contains(SearchText) ||
                    i.Tinb.Contains(SearchText) ||
                    i.TinbName.Contains(SearchText) ||
                    i.Taxid.Contains(SearchText) ||
                    i.CLIENT_ID.Contains(SearchText) ||
                    i.Bid.Contains(SearchText) ||
                    i.Crn.Contains(SearchText));
            }

            // فیلترهای شرکت پیش‌فرض
            if (UtilityConstant.DefultCompany != null)
            {
                // Keeps rows tied to the current default company by either Tins or CLIENT_ID.
                // Without a default company, every company's invoices stay in the query.
                query = query.Where(i =>
                    i.Tins == UtilityConstant.DefultCompany.Tins ||
                    i.CLIENT_ID == UtilityConstant.DefultCompany.CLIENT_ID);
            }

            return query;
        }

        private void CalculatePagination(IQueryable<InvoiceModel> query)
        {
            // The count uses the filtered query, so 41 matching rows give Ceiling(41 / 20) = 3
            // pages even if the table holds more.
            TotalInvoicesCount = query.Count();
            TotalPages = (int)Math.Ceiling((double)TotalInvoicesCount / PageSize);
            // When TotalPages is 0, max is below min and Clamp returns 1, so GetPagedData skips
            // no rows.
            CurrentPage = Clamp(CurrentPage, 1, TotalPages);
        }

        /// <summary>
        /// OrderBy(InvoiceId) gives Skip and Take a stable order; page 3 skips 40 rows. The Select
        /// runs after the first ToList, so it changes materialized objects and is not translated to
        /// SQL.
        /// </summary>
        private List<InvoiceModel> GetPagedData(IQueryable<InvoiceModel> query, bool uncheckedAll)
        {
            return query
                .OrderBy(i => i.InvoiceId)
                .Skip((CurrentPage - 1) * PageSize)
                .Take(PageSize)
                .AsNoTracking()
                .ToList()
                .Select(i =>
                {
                    if (uncheckedAll)
                        i.IsSelected = false;
                    return i;
                })
                .ToList();
        }

        /// <summary>
        /// Refilling the existing collection keeps the reference the grid is bound to. Each Add
        /// raises a collection change, so the grid updates row by row.
        /// </summary>
        private void UpdateInvoiceCollection(List<InvoiceModel> invoices)
        {
            // Taken only if Invoices was set to null from outside, since the field starts non-null
            // and the error path assigns a new collection.
            if (Invoices == null)
            {
                Invoices = new ObservableCollection<InvoiceModel>(invoices);
            }
            else
            {
                Invoices.Clear();
                foreach (var invoice in invoices)
                {
                    Invoices.Add(invoice);
                }
            }
        }

        /// <summary>
        /// Examples: Clamp(7, 1, 5) gives 5, Clamp(0, 1, 5) gives 1, and Clamp(3, 1, 5) gives 3.
        /// </summary>
        private int Clamp(int value, int min, int max)
        {
            // When max is below min, min wins, so an empty list stays on page 1.
            return value > max ? Math.Max(max, min) : value < min ? min : value;
        }
    }
}
