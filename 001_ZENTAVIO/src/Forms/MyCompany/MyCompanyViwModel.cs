/*
 * Backs the page that lists the user's own companies. It loads every company once from the unit of
 * work into an observable collection, filters it through a search text, and runs add, edit,
 * delete, connectivity checks and Excel export through commands. Each row carries an IsSelected
 * check flag that UpdateSelection resets after every dialog, so only SelectedCompany stays
 * checked. The edit, delete and server-check commands are enabled only while some row is checked.
 * Add and edit open AddEditMyCompanyWindow with its view model and dim the parent window while the
 * modal dialog is shown.
 */
using ClosedXML.Excel;
using Microsoft.Win32;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.MyCompany.View;
using ZENTAVIO.Forms.MyCompany.ViewModel;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.MyCompany
{
    public class MyCompanyViwModel : ViewModelBase
    {
        private readonly ICompanyRepository companyRepository;
        private string _searchText;
        /// <summary>
        /// Source list for every grid operation. Rows are added or removed here only after the
        /// database step has succeeded.
        /// </summary>
        public ObservableCollection<CompanyModel> Companies;
        private IUnitOfWork _unitOfWork;
        private CompanyModel _selectedCompany;
        public string showDefultCompany;
        public string _text;
        public bool isSelectedAllCompany;

        /// <summary>
        /// Default collection view over Companies, so any control bound to that default view sees
        /// the same search filter.
        /// </summary>
        public ICollectionView FilteredCompanies { get; set; }
        public MyCompanyViwModel(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            companyRepository = unitOfWork.Companies;

            // The list is read once here. Later changes come only from this page's add and delete
            // handlers, not from a reload.
            Companies = new ObservableCollection<CompanyModel>(companyRepository.GetAll());
            FilteredCompanies = CollectionViewSource.GetDefaultView(Companies);
            FilteredCompanies.Filter = FilterCompanies;

            OpenAddDialogCommand = new RelayCommand(AddItem);
            // CanEditSelectedItem gates edit, delete and the server check. These buttons stay
            // disabled until at least one row is checked.
            OpenEditDialogCommand = new RelayCommand(EditSelectedItem, CanEditSelectedItem);
            DeleteItemCommand = new RelayCommand(DeleteItem, CanEditSelectedItem);
            CheckConnectionToMoaddyanCommand = new RelayCommand(OnCheckConnectionToMoaddyan, CanEditSelectedItem);
            PurchaseStatusCommand = new RelayCommand(OnPurchaseStatus);
            IsAppConnectedToInternetCommand = new RelayCommand(OnIsAppConnectedToInternet);
            ExportCompanyToExcellCommand = new RelayCommand(OnExportCompanyToExcell);
            // SelectedCompany is still null here, so this unchecks every row.
            UpdateSelection();  // به‌روزرسانی وضعیت انتخاب در ابتدا
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refresh re-runs FilterCompanies on every row, so the grid narrows as the user
                // types.
                FilteredCompanies.Refresh();
            }
        }

        public CompanyModel SelectedCompany
        {
            get => _selectedCompany;
            set
            {
                _selectedCompany = value;
                OnPropertyChanged(nameof(SelectedCompany));
                // UpdateSelection checks only the chosen row and unchecks all other rows, hidden
                // ones included, so a click on a row drops any earlier multi-selection.
                UpdateSelection();
                // This first sets the banner to the all-companies text. The next two lines then
                // overwrite it with the chosen name, so a null selection leaves the all-companies
                // text showing.
                IsSelectedAllCompany = false;
                if (SelectedCompany != null)
                    ShowDefultCompany = "شرکت یا شخص پیش فرض: "+ SelectedCompany.Name;
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
        public string ShowDefultCompany
        {
            get => showDefultCompany;
            set
            {
                showDefultCompany = value;
                OnPropertyChanged(nameof(ShowDefultCompany));
            }
        }
        public bool IsSelectedAllCompany
        {
            get => isSelectedAllCompany;
            set
            {
                isSelectedAllCompany = value;
                OnPropertyChanged(nameof(IsSelectedAllCompany));
                // The banner text is set whatever the new value is, even when the flag is set to
                // false.
                ShowDefultCompany = "شرکت یا شخص پیش فرض: همه شرکت های من";
            }
        }
        /// <summary>
        /// A row passes when the search text is blank, or when it is a case-insensitive substring
        /// of Name, Tins or CLIENT_ID. For example, "abc" matches the name "ABCo". Null fields
        /// never match.
        /// </summary>
        private bool FilterCompanies(object obj)
        {
            if (obj is CompanyModel item)
            {
                if (string.IsNullOrWhiteSpace(SearchText))
                    return true;

                return (item.Name?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                        item.Tins?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                        item.CLIENT_ID?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true);
            }
            // Items that are not CompanyModel are hidden.
            return false;
        }

        #region Command
        public ICommand OpenEditDialogCommand { get; set; }
        public ICommand OpenAddDialogCommand { get; set; }
        public ICommand DeleteItemCommand { get; set; }
        public ICommand CheckConnectionToMoaddyanCommand { get; set; }
        public ICommand PurchaseStatusCommand { get; set; }
        public ICommand IsAppConnectedToInternetCommand { get; set; }
        public ICommand ExportCompanyToExcellCommand { get; set; }

        private void AddItem()
        {
            // The add view model is resolved with the one-argument constructor path, so it starts
            // with a new empty company.
            AddEditMyCompanyViewModel viewModel = App.ServiceProvider.GetRequiredService<AddEditMyCompanyViewModel>();

            AddEditMyCompanyWindow addWindow = new AddEditMyCompanyWindow()
            {
                Owner = UtilityConstant.ParentWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = viewModel,
            };

            // The dialog closes itself by raising RequestClose, which sets the window's
            // DialogResult that ShowDialog returns below.
            viewModel.RequestClose += addWindow.CloseCommand;
            // The parent window is dimmed while the modal dialog is open and restored after it
            // closes, on every path.
            if (UtilityConstant.ParentWindow != null)
                UtilityConstant.ParentWindow.Opacity = 0.5;
            // Only a true result adds the row; the add dialog stores the company through its own
            // context, so the row is read back through this page's context, which later edits and
            // deletes use.
            if (addWindow.ShowDialog() == true)
            {
                Companies.Add(companyRepository.GetById(viewModel.Company.CompanyId));
                FilteredCompanies.Refresh();
                CustomMessageBox.ShowDialog("شرکت / شخص با موفقیت ذخیره شد", "ذخیره", "S", UtilityConstant.ParentWindow);
            }
            if (UtilityConstant.ParentWindow != null)
                UtilityConstant.ParentWindow.Opacity = 1;

            // The new row is not checked after the add. The previously selected company, if any,
            // stays the only checked row.
            UpdateSelection();
        }

        /// <summary>
        /// Deletes every checked row, not only SelectedCompany, after the user confirms.
        /// </summary>
        private void DeleteItem()
        {
            string message = "آیا از حذف شرکت انتخاب شده مطمئن هستید؟";
            if (CustomMessageBoxWithButton.ShowDialog(message, "خذف", "W", UtilityConstant.ParentWindow))
            {
                var selectedCompanies = Companies.Where(c => c.IsSelected).ToList();
                bool hasInvoices = false;

                // All-or-nothing check: the first checked company that has invoices stops the
                // loop, its Tins is shown in the error, and nothing is deleted.
                foreach (var company in selectedCompanies)
                {
                    bool containsInvoice = _unitOfWork.Invoices.Any(i => i.CompanyId == company.CompanyId);
                    if (containsInvoice)
                    {
                        hasInvoices = true;
                        string mes = $"شرکت {company.Tins} دارای فاکتورهای مرتبط است و قابل حذف نمی‌باشد!";
                        CustomMessageBox.ShowDialog(mes, "خطا", "E", UtilityConstant.ParentWindow);
                        break;
                    }
                }

                if (!hasInvoices)
                {
                    // حذف تمام شرکت‌های انتخاب‌شده
                    foreach (var company in selectedCompanies)
                    {
                        _unitOfWork.Companies.Remove(company);
                    }
                    // A single SaveChanges commits all removals together. The grid rows are
                    // removed only after this call returns.
                    _unitOfWork.SaveChanges();

                    // حذف از ObservableCollection بعد از Remove
                    foreach (var company in selectedCompanies)
                    {
                        Companies.Remove(company);
                    }
                }
            }
            // به‌روزرسانی وضعیت انتخاب پس از حذف
            UpdateSelection();
        }

        /// <summary>
        /// Works only when exactly one row is checked. With none checked nothing happens, and with
        /// several a warning is shown by CheckSelectedJustOneItem.
        /// </summary>
        private void EditSelectedItem()
        {
            var itemCompany = CheckSelectedJustOneItem();
            if (itemCompany != null)
            {

                // The factory builds the edit view model around this same CompanyModel instance.
                // The dialog's bindings change the grid row directly, which is why the original
                // values are copied back when the edit is dropped.
                var createViewModel = App.ServiceProvider.GetRequiredService<Func<CompanyModel, AddEditMyCompanyViewModel>>();
                AddEditMyCompanyViewModel viewModel = createViewModel(itemCompany);

                AddEditMyCompanyWindow editWindow = new AddEditMyCompanyWindow()
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = viewModel
                };

                viewModel.RequestClose += editWindow.CloseCommand;
                if (UtilityConstant.ParentWindow is not null)
                    UtilityConstant.ParentWindow.Opacity = 0.5;
                if (editWindow.ShowDialog() == true)
                {
                    // The edit is written here rather than in the dialog. When this returns false,
                    // the original values are copied back as on cancel.
                    if (companyRepository.UpdateWithCheckRepeat(viewModel.Company))
                    {
                        // Refresh re-applies the search filter, because the edited name, Tins or
                        // CLIENT_ID may no longer match it.
                        FilteredCompanies.Refresh();
                        CustomMessageBox.ShowDialog("شرکت / شخص با موفقیت ویرایش شد", "ویرایش", "S", UtilityConstant.ParentWindow);
                    }
                    else
                        PropertyCopier<CompanyModel, CompanyModel>.Copy(viewModel.OrginalCompany, viewModel.Company);
                }
                else
                    // Closing through the window frame skips the dialog's cancel, so the original
                    // values are copied back here.
                    PropertyCopier<CompanyModel, CompanyModel>.Copy(viewModel.OrginalCompany, viewModel.Company);
                if (UtilityConstant.ParentWindow is not null)
                    UtilityConstant.ParentWindow.Opacity = 1;

                UpdateSelection();
            }
        }

        /// <summary>
        /// True when any row is checked, even a row the search currently hides.
        /// </summary>
        private bool CanEditSelectedItem()
        {
            return Companies.Any(item => item.IsSelected);
        }

        // بررسی وضعیت اتصال به سرور
        private void OnCheckConnectionToMoaddyan()
        {
            // Uses SelectedCompany rather than the checked rows. When no row has been clicked, the
            // command does nothing.
            if (SelectedCompany != null)
                Services.CheckConnectionToServerAndShowInfo(SelectedCompany, UtilityConstant.ParentWindow);
        }

        // بررسی وضعیت استعلام شرکت
        private void OnPurchaseStatus()
        {
            var itemCompany = CheckSelectedJustOneItem();
            if (itemCompany != null)
            {
                // The inquiry is keyed by the company's Tins.
                BuyersInfo.FindPurchaseCompanyAndShowInfo(itemCompany.Tins);
            }
        }

        

        // بررسی دسترسی به اینترنت
        private void OnIsAppConnectedToInternet()
        {
            MoaddyanServices.Helper.TotalCheckInternetConnectionAndShowInfo();
        }

        // بررسی انتخاب شدن فقط یک ایتم
        private CompanyModel? CheckSelectedJustOneItem()
        {
            // Returns the single checked row, or null both when none is checked (silently) and
            // when several are checked (after a warning).
            var selectedCompanies = Companies.Where(item => item.IsSelected).ToList();
            if (selectedCompanies.Count > 1)
            {
                CustomMessageBox.ShowDialog("لطفا فقط یک ایتم را انتخاب کنید", "انتخاب چندگانه", "W", UtilityConstant.ParentWindow);
                return null;
            }
            else
            {
                return Companies.FirstOrDefault(item => item.IsSelected);
            }
        }
        /// <summary>
        /// Exports every company in the list, including rows hidden by the search, to a four-column
        /// sheet.
        /// </summary>
        private void OnExportCompanyToExcell()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "ذخیره فایل اکسل",
                Filter = "Excel Files (*.xlsx)|*.xlsx",
                FileName = "ExportedCompanies.xlsx"
            };

            // If the save dialog is cancelled, nothing is built or written.
            if (saveFileDialog.ShowDialog() != true) return;

            string filePath = saveFileDialog.FileName;

            // تبدیل داده‌ها به DataTable
            DataTable dt = new DataTable("شرکت‌ها");
            dt.Columns.Add("نام شرکت/شخص");
            dt.Columns.Add("شماره اقتصادی");
            dt.Columns.Add("شناسه یکتا");
            dt.Columns.Add("تاریخ پایان خدمت");

            foreach (var company in Companies)
            {
                // Each row makes its own GetServiceDeadTime call on the company's Tins. A null
                // answer is written as a fixed placeholder text.
                string? al = BuyersInfo.GetServiceDeadTime(company.Tins) ?? "نامشخص";
                dt.Rows.Add(company.Name, company.Tins, company.CLIENT_ID, al);
            }

            // Only creating and saving the workbook sit inside the try. Failures there are shown
            // to the user with the exception message.
            try
            {
                // ایجاد فایل اکسل و نوشتن داده‌ها
                using (XLWorkbook wb = new XLWorkbook())
                {
                    // The sheet is built from the DataTable, so its header row is the four column
                    // names in the order they were added.
                    var worksheet = wb.Worksheets.Add(dt);
                    worksheet.Columns().AdjustToContents(); // تنظیم عرض ستون‌ها بر اساس محتوا
                    wb.SaveAs(filePath);
                }

                MessageBox.Show("فایل اکسل با موفقیت ذخیره شد.", "خروجی اکسل", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"خطا در ذخیره فایل: {ex.Message}", "خطا", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        private void UpdateSelection()
        {
            // Every row is changed, not only the visible ones, so a row hidden by the search is
            // not left checked and then deleted or edited unseen.
            foreach (var company in Companies)
            {
                // Rows are compared by reference, so only the SelectedCompany instance itself
                // stays checked. A null entry fails the type pattern and is skipped.
                if (company != SelectedCompany)
                {
                    if (company is CompanyModel item)
                        item.IsSelected = false;
                }
                else
                {
                    if (company is CompanyModel item)
                        item.IsSelected = true;
                }
            }
        }
    }
}
