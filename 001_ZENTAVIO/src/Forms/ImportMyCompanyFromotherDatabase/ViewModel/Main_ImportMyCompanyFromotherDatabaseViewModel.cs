/*
 * A three-step wizard that swaps DynamicContent between reused views and shows or hides the Next,
 * Previous and Save buttons to match. OnOpenFile sets DatabaseFilePath, and Next opens an
 * AppDbContextOld on that file. LoadCompanies then reads tbl_Companies on a worker thread into
 * TotalCompanies and shows page 1 of 20 rows. Save maps each loaded row with MappingUtility and
 * passes it to AddCompanyAsync, which adds it through the company repository or appends it to the
 * DuplicateInvoiceInfo report. Progress moves as an integer percent. TotalCompanies is the state
 * shared by paging and saving; it stays null until a read succeeds.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.ViewModel;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.Model;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.View;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.ViewModel
{
    /// <summary>
    /// Runs the wizard like the goods and customers imports: choose a file, load and page through
    /// its companies (tbl_Companies), then save them into the current database, skipping duplicates
    /// and incomplete rows.
    /// </summary>
    public class Main_ImportMyCompanyFromotherDatabaseViewModel : ViewModelBase
    {
        private object dynamicContent;
        private string databaseFilePath;
        /// <summary>
        /// Disposed and replaced on each load, so choosing another file and pressing Next again
        /// reads the new file.
        /// </summary>
        private AppDbContextOld _context;
        private int _progress;
        private int _currentPage;
        private int _totalPages;
        /// <summary>
        /// Page count is the ceiling of count over 20: 45 companies give 3 pages, the last holding
        /// 5.
        /// </summary>
        private const int PageSize = 20;
        private int _totalCompaniesCount;
        /// <summary>
        /// Backing field of DuplicateInvoiceInfo; it collects one line per incomplete or duplicate
        /// company skipped during a save.
        /// </summary>
        private string _duplicateCompanyInfo;
        private ObservableCollection<OldCompanyModel> _myCompany;
        private readonly ICompanyRepository _companyRepository;

        /// <summary>
        /// These starting values match the first step, where only the Next button shows.
        /// </summary>
        Visibility progressBarVisibility = Visibility.Collapsed;
        Visibility nextBtnVisibility = Visibility.Visible;
        Visibility previosBtnVisibility = Visibility.Collapsed;
        Visibility saveToDataBaceBtnVisibility = Visibility.Collapsed;
        Visibility progressBarSaveDatabaseVisibility = Visibility.Collapsed;

        /// <summary>
        /// Every company read from the chosen file; null until a read succeeds.
        /// </summary>
        List<OldCompanyModel> TotalCompanies;

        // The save step is the customers import's plain progress-and-report view.
        readonly ChoiceDatabasePath choiceDatabasePathView = new ChoiceDatabasePath();
        /// <summary>
        /// Each view is created once with the view model and reused, so going back and forth shows
        /// the same instance.
        /// </summary>
        readonly LoadedDatabaseMyCompanyView loadedDatabaseMyCompanyView = new LoadedDatabaseMyCompanyView();
        readonly ImportCustomersFromOldDatabase.View.SaveToDataBsaeView saveToDataBsae = new ImportCustomersFromOldDatabase.View.SaveToDataBsaeView();

        /// <summary>
        /// The wizard starts on the file-choice view; only the company repository is kept from the
        /// unit of work.
        /// </summary>
        public Main_ImportMyCompanyFromotherDatabaseViewModel(IUnitOfWork unitOfWork)
        {
            DynamicContent = choiceDatabasePathView;
            _companyRepository = unitOfWork.Companies;
        }

        #region Propertys
        /// <summary>
        /// Setters here raise PropertyChanged on every set, with no equality check.
        /// </summary>
        public object DynamicContent { get => dynamicContent; set { dynamicContent = value; OnPropertyChanged(nameof(DynamicContent)); } }
        public Visibility ProgressBarVisibility { get => progressBarVisibility; set { progressBarVisibility = value; OnPropertyChanged(nameof(ProgressBarVisibility)); } }
        public Visibility NextBtnVisibility { get => nextBtnVisibility; set { nextBtnVisibility = value; OnPropertyChanged(nameof(NextBtnVisibility)); } }
        public Visibility PreviosBtnVisibility { get => previosBtnVisibility; set { previosBtnVisibility = value; OnPropertyChanged(nameof(PreviosBtnVisibility)); } }
        public Visibility SaveToDataBaceBtnVisibility { get => saveToDataBaceBtnVisibility; set { saveToDataBaceBtnVisibility = value; OnPropertyChanged(nameof(SaveToDataBaceBtnVisibility)); } }
        public Visibility ProgressBarSaveDatabaseVisibility { get => progressBarSaveDatabaseVisibility; set { progressBarSaveDatabaseVisibility = value; OnPropertyChanged(nameof(ProgressBarSaveDatabaseVisibility)); } }
        public string DatabaseFilePath { get => databaseFilePath; set { databaseFilePath = value; OnPropertyChanged(nameof(DatabaseFilePath)); } }
        public ObservableCollection<OldCompanyModel> Companies { get => _myCompany; set { _myCompany = value; OnPropertyChanged(nameof(Companies)); } }
        public int CurrentPage { get => _currentPage; set { _currentPage = value; OnPropertyChanged(nameof(CurrentPage)); } }
        public int TotalPages { get => _totalPages; set { _totalPages = value; OnPropertyChanged(nameof(TotalPages)); } }
        public int TotalCompaniesCount { get => _totalCompaniesCount; set { _totalCompaniesCount = value; OnPropertyChanged(nameof(TotalCompaniesCount)); } }
        public int Progress { get => _progress; set { _progress = value; OnPropertyChanged(nameof(Progress)); } }
        public string DuplicateInvoiceInfo { get => _duplicateCompanyInfo; set { _duplicateCompanyInfo = value; OnPropertyChanged(nameof(DuplicateInvoiceInfo)); } }
        #endregion

        #region commands
        /// <summary>
        /// Each read of a command property builds a new RelayCommand.
        /// </summary>
        public ICommand NextCommand => new RelayCommand(OnNextCommand);
        public ICommand PreviosCommand => new RelayCommand(OnPreviosCommand);
        public ICommand OpenFileCommand => new RelayCommand(OnOpenFile);
        /// <summary>
        /// CanGoNext and CanGoPrevious also serve as the can-execute checks of the paging commands.
        /// </summary>
        public ICommand NextPageCommand => new RelayCommand(NextPage, CanGoNext);
        public ICommand PreviousPageCommand => new RelayCommand(PreviousPage, CanGoPrevious);
        /// <summary>
        /// Exceptions inside the save are caught by OnSaveToDataBaceCommandAsync itself.
        /// </summary>
        public ICommand SaveToDataBaceCommand => new RelayCommand(async () => await OnSaveToDataBaceCommandAsync());
        #endregion

        /// <summary>
        /// The load is started without awaiting; LoadCompaniesShowPrograssBarAsync reports its own
        /// errors in message boxes.
        /// </summary>
        private void OnNextCommand()
        {
            if (string.IsNullOrEmpty(DatabaseFilePath))
                MessageBox.Show("لطفا ادرس فایل دیتابیس را مشخص کنید");
            else
                _ = LoadCompaniesShowPrograssBarAsync();
        }

        /// <summary>
        /// Going back keeps TotalCompanies, but hides Save until Next reloads the file.
        /// </summary>
        private void OnPreviosCommand()
        {
            DynamicContent = choiceDatabasePathView;
            PreviosBtnVisibility = Visibility.Collapsed;
            NextBtnVisibility = Visibility.Visible;
            SaveToDataBaceBtnVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The path changes only when the dialog is confirmed; cancelling keeps the previous one.
        /// </summary>
        private void OnOpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "SQLite Database Files (*.db)|*.db|All Files (*.*)|*.*"
            };
            if (openFileDialog.ShowDialog() == true)
                DatabaseFilePath = openFileDialog.FileName;
        }

        #region Save to databace
        /// <summary>
        /// Adds a company only when it has an economic code and a memory id and no stored company has
        /// the same four fields of the unique index; a skipped row is listed in DuplicateInvoiceInfo.
        /// </summary>
        public async Task AddCompanyAsync(CompanyModel company)
        {
            // A null or empty Tins or CLIENT_ID makes the row incomplete; it is reported with its
            // name and never reaches the duplicate check.
            if (string.IsNullOrEmpty(company.Tins) || string.IsNullOrEmpty(company.CLIENT_ID))
            {
                DuplicateInvoiceInfo += $"شرکت ناقص: نام = {company.Name}, شماره اقتصادی = {company.Tins}, شناسه یکتا = {company.CLIENT_ID} " + Environment.NewLine;
                return;
            }
            // A row counts as a duplicate only when all four of Tins, CLIENT_ID, BaseUlr and
            // PrivatFilePath match a stored company; a match on fewer fields still adds it.
            var existing = _companyRepository.FindByCondition(i => i.Tins == company.Tins && i.CLIENT_ID == company.CLIENT_ID
                                                                && i.BaseUlr == company.BaseUlr && i.PrivatFilePath == company.PrivatFilePath).FirstOrDefault();
            if (existing == null)
                await _companyRepository.AddAsync(company);
            else
                DuplicateInvoiceInfo += $"شرکت تکراری: شماره اقتصادی = {company.Tins}, شناسه یکتا = {company.CLIENT_ID}, آدرس سامانه = {company.BaseUlr} " + Environment.NewLine;
        }

        private async Task OnSaveToDataBaceCommandAsync()
        {
            // The report is cleared and the save view shown before the null check, so an empty
            // load still switches views.
            DuplicateInvoiceInfo = "";
            DynamicContent = saveToDataBsae;
            // With nothing loaded, the method returns without a progress bar or message.
            if (TotalCompanies == null) return;
            try
            {
                ProgressBarSaveDatabaseVisibility = Visibility.Visible;
                for (int i = 0; i < TotalCompanies.Count; i++)
                {
                    await AddCompanyAsync(MappingUtility.MapToCompanyModel(TotalCompanies[i]));
                    // Integer percent: with 3 companies it reads 33, 66, then 100; the last row
                    // always gives exactly 100.
                    Progress = (i + 1) * 100 / TotalCompanies.Count;
                    // The short await yields between rows so the progress bar can repaint, adding
                    // about 10 ms per company.
                    await Task.Delay(10);
                }
                ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                // After success the Save button is hidden; Previous and then Next reload the file
                // and show it again.
                SaveToDataBaceBtnVisibility = Visibility.Collapsed;
                MessageBox.Show("شرکت ها با موفقیت در نرم افزار ذخیره شد");
            }
            catch (Exception ex)
            {
                // Rows added before the failure stay added; the loop stops at the failing row.
                ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Pagination Logic
        /// <summary>
        /// Page N takes rows from (N-1)*20; page 3 of 45 skips 40 and takes 5. A null
        /// TotalCompanies gives an empty page, and a new collection replaces the bound one each
        /// time.
        /// </summary>
        private void UpdateCompanies()
        {
            var page = TotalCompanies?.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToList();
            Companies = new ObservableCollection<OldCompanyModel>(page ?? new List<OldCompanyModel>());
        }

        private void NextPage()
        {
            // The guard repeats the can-execute check in case the command runs anyway.
            if (CanGoNext()) { CurrentPage++; UpdateCompanies(); }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious()) { CurrentPage--; UpdateCompanies(); }
        }

        /// <summary>
        /// With no rows, TotalPages is 0 and CurrentPage is 1, so both directions are disabled.
        /// </summary>
        private bool CanGoNext() => CurrentPage < TotalPages;
        private bool CanGoPrevious() => CurrentPage > 1;
        #endregion

        #region Load databace
        private async Task LoadCompaniesShowPrograssBarAsync()
        {
            try
            {
                // The previous context is disposed before a new one is opened; a failing
                // constructor lands in the catch below with the full exception text.
                _context?.Dispose();
                _context = new AppDbContextOld(DatabaseFilePath);
                ProgressBarVisibility = Visibility.Visible;
                // LoadCompanies catches its own errors and signals failure by leaving
                // TotalCompanies null, so the check below shows a second message after its own.
                await Task.Run(() => LoadCompanies());
                ProgressBarVisibility = Visibility.Collapsed;
                // Only a successful read moves to the grid view and swaps Next for Previous and
                // Save.
                if (TotalCompanies != null)
                {
                    DynamicContent = loadedDatabaseMyCompanyView;
                    PreviosBtnVisibility = Visibility.Visible;
                    SaveToDataBaceBtnVisibility = Visibility.Visible;
                    NextBtnVisibility = Visibility.Collapsed;
                }
                else
                {
                    MessageBox.Show("دیتابیس خوانده نشد");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Reads the whole tbl_Companies table and resets paging to page 1; a failed read leaves
        /// TotalCompanies null.
        /// </summary>
        private void LoadCompanies()
        {
            try
            {
                // The whole table is read into memory; paging below only slices this list.
                TotalCompanies = _context.tbl_Companies.ToList();
                TotalCompaniesCount = TotalCompanies.Count;
                // Dividing by a double lets Ceiling round up: 45/20.0 = 2.25 gives 3, and 0 rows
                // give 0 pages.
                TotalPages = (int)Math.Ceiling(TotalCompanies.Count / (double)PageSize);
                // Paging restarts at page 1 even when there are 0 pages.
                CurrentPage = 1;
                UpdateCompanies();
            }
            catch (Exception ex)
            {
                // A failed reload also drops companies read earlier, so the caller sees the
                // failure.
                TotalCompanies = null;
                MessageBox.Show("  اطلاعات دیتابیس به درستی فراخوانی نشد" + Environment.NewLine + ex.Message);
            }
        }
        #endregion
    }
}
