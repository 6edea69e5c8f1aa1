/*
 * Drives a step-by-step import of invoices from a chosen SQLite file into the current store. The
 * user picks a file, and Next opens an AppDbContextOld on it. Every invoice is then loaded with
 * its items into TotalInvoices on a background task and shown 20 at a time through Invoices,
 * CurrentPage and TotalPages. The save command maps each old invoice to an InvoiceModel and
 * resolves its seller to a company in the current store. It skips invoices whose InnoDecimal and
 * CLIENT_ID already exist, collects the skipped cases in DuplicateInvoiceInfo and updates
 * Progress. DynamicContent and the Visibility properties switch between the three views and the
 * buttons that belong to each step.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.View;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.Model;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.ViewModel
{
    public class ImportInvoiceFromOtherDatabaseViewModel : ViewModelBase
    {
        private object dynamicContent;
        private string databaseFilePath;
        private AppDbContextOld _oldContext;
        private int _currentPage;
        private int _totalPages;
        /// <summary>
        /// Affects only the grid; saving walks the whole TotalInvoices list, not the current page.
        /// </summary>
        private const int PageSize = 20; // تعداد صورتحساب‌ها در هر صفحه
        private int _totalInvoicesCount;
        private int _progress;
        private IInvoiceRepository _invoiceRepository;
        private ICompanyRepository _companyRepository;
        private string _duplicateInvoiceInfo;
        /// <summary>
        /// Full result of the last load, items included. It is null before any load or after a
        /// failed one, and both paging and saving read it.
        /// </summary>
        private List<OldInvoiceModel> TotalInvoices;

        private Visibility progressBarVisibility = Visibility.Collapsed;
        private Visibility nextBtnVisibility = Visibility.Visible;
        private Visibility previosBtnVisibility = Visibility.Collapsed;
        private Visibility loadBtnVisibility = Visibility.Collapsed;
        private Visibility saveToDataBaceBtnVisibility = Visibility.Collapsed;
        private Visibility progressBarSaveDatabaseVisibility = Visibility.Collapsed;

        private ObservableCollection<OldInvoiceModel> _invoices = null;


        /// <summary>
        /// Each view is created once and reused, so moving back and forth swaps the same instances
        /// into DynamicContent.
        /// </summary>
        readonly ChoiceDatabasePath choiceDatabasePathView = new ChoiceDatabasePath();
        readonly LoadedDatabaseInvoiceView loadedDatabaseInvoiceView = new LoadedDatabaseInvoiceView();
        readonly SaveToDataBsaeView saveToDataBsae = new SaveToDataBsaeView();




        /// <summary>
        /// Starts on the file-selection view; both repositories come from the same unit of work.
        /// </summary>
        public ImportInvoiceFromOtherDatabaseViewModel(IUnitOfWork unitOfWork)
        {
            DynamicContent = choiceDatabasePathView;
            _invoiceRepository = unitOfWork.Invoices;
            _companyRepository = unitOfWork.Companies;
        }

        public object DynamicContent { get { return dynamicContent;} set { dynamicContent = value; OnPropertyChanged(nameof(DynamicContent)); } }

        public Visibility ProgressBarVisibility { get { return progressBarVisibility;} set { progressBarVisibility = value; OnPropertyChanged(nameof(ProgressBarVisibility)); } }
        public Visibility NextBtnVisibility { get { return nextBtnVisibility; } set { nextBtnVisibility = value; OnPropertyChanged(nameof(NextBtnVisibility)); } }
        public Visibility PreviosBtnVisibility { get { return previosBtnVisibility; } set { previosBtnVisibility = value; OnPropertyChanged(nameof(PreviosBtnVisibility)); } }

        public Visibility LoadBtnVisibility { get { return loadBtnVisibility; } set { loadBtnVisibility = value; OnPropertyChanged(nameof(LoadBtnVisibility)); } }

        public Visibility SaveToDataBaceBtnVisibility { get { return saveToDataBaceBtnVisibility; } set { saveToDataBaceBtnVisibility = value; OnPropertyChanged(nameof(SaveToDataBaceBtnVisibility)); } }

        

        public string DatabaseFilePath
        {
            get { return databaseFilePath; }
            set
            {
                databaseFilePath = value;
                OnPropertyChanged(nameof(DatabaseFilePath));
            }
        }

        public ObservableCollection<OldInvoiceModel> Invoices
        {
            get { return _invoices; }
            set
            {
                _invoices = value;
                OnPropertyChanged(nameof(Invoices));
            }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        public int TotalPages
        {
            get { return _totalPages; }
            set
            {
                _totalPages = value;
                OnPropertyChanged(nameof(TotalPages));
            }
        }
        public int TotalInvoicesCount
        {
            get { return _totalInvoicesCount; }
            set
            {
                _totalInvoicesCount = value;
                OnPropertyChanged(nameof(TotalInvoicesCount));
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        public Visibility ProgressBarSaveDatabaseVisibility
        {
            get
            {
                return progressBarSaveDatabaseVisibility;
            }
            set
            {
                progressBarSaveDatabaseVisibility = value;
                OnPropertyChanged(nameof(ProgressBarSaveDatabaseVisibility));
            }
        }
        public string DuplicateInvoiceInfo
        {
            get
            {
                return _duplicateInvoiceInfo;
            }
            set
            {
                _duplicateInvoiceInfo = value;
                OnPropertyChanged(nameof(DuplicateInvoiceInfo));
            }
        }
        #region Commands
        /// <summary>
        /// Each read of a command property builds a new RelayCommand; only the paging commands pass
        /// a can-execute check, CanGoNext or CanGoPrevious.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return new RelayCommand(() => OnNextCommand(), null);
            }
        }
        public ICommand PreviosCommand
        {
            get
            {
                return new RelayCommand(() => OnPreviosCommand(), null);
            }
        }


        public ICommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(() => OnOpenFile(), null);
            }
        }

        public ICommand NextPageCommand
        {
            get
            {
                return new RelayCommand(() => NextPage(), () => CanGoNext());
            }
        }

        public ICommand PreviousPageCommand
        {
            get
            {
                return new RelayCommand(() => PreviousPage(), () => CanGoPrevious());
            }
        }
        
        
        public ICommand SaveToDataBaceCommand
        {
            get
            {
                return new RelayCommand(async () => await OnSaveToDataBaceCommandAsync(), null);
            }
        }
        #endregion


        /// <summary>
        /// Needs a chosen path. The load is started without await, so this returns at once, and the
        /// async method reports its own errors in message boxes.
        /// </summary>
        private void OnNextCommand()
        {
            if (string.IsNullOrEmpty(DatabaseFilePath))
            {
                MessageBox.Show("لطفا ادرس فایل اکسل را مشخص کنید");
                return;
            }

            LoadInvoicesShowPrograssBarAsync();
        }
        /// <summary>
        /// Returns to file selection without clearing TotalInvoices; a later Next reloads from
        /// whatever path is chosen then.
        /// </summary>
        private void OnPreviosCommand()
        {
            DynamicContent = choiceDatabasePathView;
            PreviosBtnVisibility = Visibility.Collapsed;
            NextBtnVisibility = Visibility.Visible;
            SaveToDataBaceBtnVisibility = Visibility.Collapsed;
        }

        private void OnSaveToDataBaceCommand()
        {
            if (TotalInvoices != null)
            {

            foreach (var oldInvoice in TotalInvoices)
            {
                    var invoice=MappingUtility.MapToInvoiceModel(oldInvoice);
                    invoice.InvoiceItems = MappingUtility.MapListToInvoiceItemModel(oldInvoice.Items);
                    _invoiceRepository.Add(invoice);
            }

            MessageBox.Show("صورتحساب ها با موفقیت ذخیره شد");
            }
        }



        /// <summary>
        /// An invoice counts as a duplicate when the store already has one with the same
        /// InnoDecimal and CLIENT_ID. A duplicate is not added; it only adds one line to
        /// DuplicateInvoiceInfo.
        /// </summary>
        public async Task AddInvoiceAsync(InvoiceModel invoice)
        {
            var existingInvoice = _invoiceRepository.FindByCondition(i => i.InnoDecimal == invoice.InnoDecimal && i.CLIENT_ID == invoice.CLIENT_ID).FirstOrDefault();
            if (existingInvoice == null)
            {
                await _invoiceRepository.AddAsync(invoice);
            }
            else
            {
                DuplicateInvoiceInfo += $"صورتحسابهای تکراری: سریال داخلی = {existingInvoice.InnoDecimal}, شناسه یکتای حافظه مالیاتی = {existingInvoice.CLIENT_ID} {Environment.NewLine}";

            }
        }

        /// <summary>
        /// Awaits each invoice in turn, so invoices are added in TotalInvoices order. An invoice is
        /// left out when its seller can't be resolved or it is a duplicate. An exception for one
        /// invoice is shown, and the loop goes on with the next one.
        /// </summary>
        private async Task OnSaveToDataBaceCommandAsync()
        {

            
            ProgressBarSaveDatabaseVisibility = Visibility.Visible;
            // Cleared here because AddInvoiceAsync and FindCorrespondingCompanyIdOfInvoice only
            // append to it.
            DuplicateInvoiceInfo = "";

            DynamicContent = saveToDataBsae;

            if (TotalInvoices != null)
            {

                for(int i = 0; i < TotalInvoices.Count; i++)
                {
                    var oldInvoice = TotalInvoices[i];
                    var invoice = MappingUtility.MapToInvoiceModel(oldInvoice);
                    // Items are mapped separately and attached before the add, so they reach
                    // AddInvoiceAsync together with their invoice.
                    invoice.InvoiceItems = MappingUtility.MapListToInvoiceItemModel(oldInvoice.Items);
                    try
                    {
                        // invoice.Tins is the mapped seller number. It is used only when the old
                        // database has no company with oldInvoice.Companies_Id.
                        var companyId =  FindCorrespondingCompanyIdOfInvoice(invoice.Tins, oldInvoice.Companies_Id, out int? createForm);
                        // No company id means the seller is not defined in the current store; the
                        // reason was already appended to DuplicateInvoiceInfo, and the invoice is
                        // not added.
                        if (companyId.HasValue)
                        {
                            invoice.CompanyId = companyId.Value;
                            invoice.CreateForm = createForm;
                            await AddInvoiceAsync(invoice);
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                    // Multiplying before the integer division keeps the percentage from collapsing
                    // to zero. With 45 invoices, the first gives 100 / 45 = 2 and the last gives
                    // 4500 / 45 = 100.
                    Progress = (i + 1) * 100 / TotalInvoices.Count;

                    // The short await hands control back between invoices, so the bound progress
                    // bar can redraw while the loop runs.
                    await Task.Delay(10);
                }

   

                
            }
            ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;


        }
        /// <summary>
        /// Finds the CompanyId in the current store for an invoice's seller. First it looks the
        /// seller up in the old database by Companies_Id and matches both Tins and BaseUlr;
        /// createForm is then OtherSoftware. If the old database has no such company, it matches
        /// Tins alone; createForm is then -1. When no match is found it returns null and appends a message.
        /// </summary>
        private int? FindCorrespondingCompanyIdOfInvoice(string tins, string oldCompanyId, out int? createForm)
        {

            // Opens a new context on the chosen file for every invoice and disposes it on return.
            using var context = new AppDbContextOld(databaseFilePath);
            // Each call opens its own context on databaseFilePath, so this lookup does not share
            // _oldContext with the loading code.
            var oldCompany = context.tbl_Companies.FirstOrDefault(c => c.Companies_Id == oldCompanyId);
            if (oldCompany != null)
            {
                var company = _companyRepository.FindByCondition(i => i.Tins == oldCompany.Tins && i.BaseUlr == oldCompany.BaseUlr).FirstOrDefault();
                if (company != null)
                {
                    createForm = UtilityConstant.OtherSoftware;
                    return company.CompanyId;
                }
                else
                {
                    DuplicateInvoiceInfo += $" شرکت فروشنده این صورتحساب در شرکت های من تعریف نشده: شماره اقتصادی فروشنده = {oldCompany.Tins}, آدرس ارسال = {oldCompany.BaseUlr} "+Environment.NewLine;
                    createForm = default;
                    return default;
                }
            }
            else
            {
                var company = _companyRepository.FindByCondition(i => i.Tins == tins).FirstOrDefault();
                if (company != null)
                {
                    createForm = -1;
                    return company.CompanyId;
                }
                else
                {
                    DuplicateInvoiceInfo += $" شرکت فروشنده این صورتحساب در شرکت های من تعریف نشده: شماره اقتصادی فروشنده = {tins}, آدرس ارسال = نامعلوم "+Environment.NewLine;
                    createForm = default;
                    return default;
                }


            }
        }


        /// <summary>
        /// Cancelling the dialog leaves DatabaseFilePath unchanged.
        /// </summary>
        private void OnOpenFile()
        {
            // ایجاد دیالوگ باز کردن فایل
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();

            // فقط فایل‌های دیتابیس قبول شوند
            openFileDialog.Filter = "SQLite Database Files (*.db)|*.db|All Files (*.*)|*.*";

            // باز کردن دیالوگ و بررسی انتخاب کاربر
            if (openFileDialog.ShowDialog() == true)
            {
                // ذخیره مسیر فایل
                DatabaseFilePath = openFileDialog.FileName;


            }
        }
        /// <summary>
        /// Page n covers the slice that starts after (n − 1) × 20 invoices. With 45 invoices, page
        /// 3 skips 40 and takes the remaining 5. When TotalInvoices is null the grid gets an empty
        /// collection.
        /// </summary>
        private void UpdateInvoices()
        {
            var pageInvoices = TotalInvoices?.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToList();
            if (pageInvoices != null)
            {
                Invoices = new ObservableCollection<OldInvoiceModel>(pageInvoices);
            }
            else
            {
                Invoices = new ObservableCollection<OldInvoiceModel>();
            }
        }

        private void NextPage()
        {
            if (CanGoNext())
            {
                CurrentPage++;
                UpdateInvoices();
            }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious())
            {
                CurrentPage--;
                UpdateInvoices();
            }
        }

        /// <summary>
        /// With no invoices, TotalPages is 0 and CurrentPage is 1, so both checks fail and paging
        /// stays disabled.
        /// </summary>
        private bool CanGoNext() => CurrentPage < TotalPages;
        private bool CanGoPrevious() => CurrentPage > 1;


        /// <summary>
        /// Disposes any context from an earlier load before opening one on the current path.
        /// LoadInvoices runs on a pool thread, so the wait does not block the UI. Its catch sets
        /// TotalInvoices to null, which is how the check below learns that the read failed.
        /// </summary>
        private async Task LoadInvoicesShowPrograssBarAsync()
        {

            try
            {
                _oldContext?.Dispose();
                _oldContext = new AppDbContextOld(databaseFilePath);
                ProgressBarVisibility = Visibility.Visible;
                await Task.Run(() => LoadInvoices());
                ProgressBarVisibility = Visibility.Collapsed;

                if (TotalInvoices is not null)
                {

                    // Only a successful load moves to the grid view and shows the Previous and
                    // Save buttons.
                    DynamicContent = loadedDatabaseInvoiceView;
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

        private void LoadInvoicesShowPrograssBar()
        {

            try
            {
                ProgressBarVisibility = Visibility.Visible;
                LoadInvoices();
                ProgressBarVisibility = Visibility.Collapsed;

                if (Invoices is not null)
                {

                    DynamicContent = loadedDatabaseInvoiceView;
                    PreviosBtnVisibility = Visibility.Visible;
                    LoadBtnVisibility = Visibility.Visible;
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
        /// Reads every invoice with its Items in one query through Include, then resets to page 1.
        /// TotalPages rounds up: 45 invoices give ceiling(45 / 20.0) = 3, and 0 invoices give 0. On
        /// failure it shows the exception and sets TotalInvoices to null.
        /// </summary>
        private void LoadInvoices()
        {
            try
            {
                if (_oldContext != null)
                {

                    TotalInvoices = _oldContext.tbl_Invoices.Include(i => i.Items).ToList();
                    TotalInvoicesCount = TotalInvoices.Count;
                    TotalPages = (int)Math.Ceiling((TotalInvoices.Count / (double)PageSize));
                    CurrentPage = 1;
                    UpdateInvoices();
                }
            }
            catch (Exception ex)
            {
                TotalInvoices = null;

                MessageBox.Show("  اطلاعات دیتابیس به درستی فراخوانی نشد"+Environment.NewLine+ex.ToString());
            }



        }
    }

    /// <summary>
    /// EF Core context over the chosen SQLite file; by EF convention, each DbSet name is also the
    /// name of the table it reads.
    /// </summary>
    public class AppDbContextOld : DbContext
    {
        private string _databasePath;

        public DbSet<OldInvoiceModel> tbl_Invoices { get; set; }
        public DbSet<OldInvoiceItemModel> tbl_InvoiceItems { get; set; }
        public DbSet<ImportMyCompanyFromotherDatabase.Model.OldCompanyModel> tbl_Companies { get; set; }

        public AppDbContextOld(string databasePath)
        {
            _databasePath = databasePath;
        }

        /// <summary>
        /// The connection string is built from the path given to the constructor, so each instance
        /// is bound to one file.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Data Source={_databasePath}");
           
        }
        /// <summary>
        /// This mapping is what lets Include(i =&gt; i.Items) in LoadInvoices fill each invoice's
        /// item list.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // تعریف رابطه یک به چند بین Invoice و InvoiceItem
            modelBuilder.Entity<OldInvoiceModel>()
                .HasMany(i => i.Items)
                .WithOne(d => d.Invoice)
                .HasForeignKey(d => d.Invoices_Id);
        }

    }
}
