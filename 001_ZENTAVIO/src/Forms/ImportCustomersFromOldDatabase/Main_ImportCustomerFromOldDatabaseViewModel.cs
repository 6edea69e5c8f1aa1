/*
 * Drives a three-step wizard that copies customers from an older SQLite file into the current
 * store by swapping which view DynamicContent holds. The user picks a file, and Next builds an
 * AppDbContextOld for that path. It then reads the whole table into TotalCustomers on a worker
 * thread, and the grid pages through that list twenty rows at a time. Saving maps each loaded row
 * to a CustomerModel and hands it to the repository taken from the unit of work. TotalCustomers is
 * the state that paging and saving share, so both depend on a successful load first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
using static ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper.OldCustomerDatabaseService;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase
{
    public class Main_ImportCustomerFromOldDatabaseViewModel : ViewModelBase
    {
        private object dynamicContent;
        private string databaseFilePath ;
        /// <summary>
        /// Context for the file currently loaded; each load disposes the previous one and replaces
        /// it.
        /// </summary>
        private AppDbContextOld _context;
        private int _progress;

        /// <summary>
        /// Each step view is created once with the view model and reused, so moving back and forth
        /// swaps the same instances rather than building new ones.
        /// </summary>
        readonly ChoiceDatabasePath choiceDatabasePathView=new ChoiceDatabasePath();
        readonly LoadedDatabaseCustomerView loadedDatabaseCustomerView =new LoadedDatabaseCustomerView();
        readonly SaveToDataBsaeView saveToDataBsae =new SaveToDataBsaeView();

        /// <summary>
        /// Start state: only the Next button is visible. The load and save steps toggle these flags
        /// as the wizard moves on.
        /// </summary>
        Visibility progressBarVisibility = Visibility.Collapsed;
        Visibility nextBtnVisibility = Visibility.Visible;
        Visibility previosBtnVisibility = Visibility.Collapsed;
        Visibility loadBtnVisibility = Visibility.Collapsed;
        Visibility saveToDataBaceBtnVisibility = Visibility.Collapsed;
        Visibility progressBarSaveDatabaseVisibility = Visibility.Collapsed;

        ObservableCollection<OldCustomerModel> _mycustomer = null;
        private int _currentPage;
        private int _totalPages;
        /// <summary>
        /// Rows per grid page; also the divisor for TotalPages.
        /// </summary>
        private const int PageSize = 20;
        private int _totalCustomersCount;

        private ICustomerRepository _customerRepository;
        /// <summary>
        /// Backs DuplicateInvoiceInfo, which collects one line per customer skipped during saving.
        /// </summary>
        private string _duplicateCompanyInfo;

        public Main_ImportCustomerFromOldDatabaseViewModel(IUnitOfWork unitOfWork)
       
        {
            // The wizard always opens on the file chooser.
            DynamicContent = choiceDatabasePathView;

            _customerRepository = unitOfWork.Customers; // دسترسی به ریپازیتوری

        }
        #region Propertys

        public object DynamicContent
        {
            get { return dynamicContent; }
            set
            {
                dynamicContent = value;
                OnPropertyChanged("DynamicContent");
            }
        }
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; OnPropertyChanged("ProgressBarVisibility"); }
        }
        public Visibility NextBtnVisibility
        {
            get { return nextBtnVisibility; }
            set { nextBtnVisibility = value; OnPropertyChanged("NextBtnVisibility"); }
        }
        public Visibility PreviosBtnVisibility
        {
            get { return previosBtnVisibility; }
            set { previosBtnVisibility = value; OnPropertyChanged("PreviosBtnVisibility"); }
        }
        public Visibility LoadBtnVisibility
        {
            get { return loadBtnVisibility; }
            set { loadBtnVisibility = value; OnPropertyChanged("LoadBtnVisibility"); }
        }
        public Visibility SaveToDataBaceBtnVisibility
        {
            get { return saveToDataBaceBtnVisibility; }
            set { saveToDataBaceBtnVisibility = value; OnPropertyChanged("SaveToDataBaceBtnVisibility"); }
        }

        public string DatabaseFilePath
        {
            get { return databaseFilePath; }
            set { databaseFilePath = value; OnPropertyChanged("DatabaseFilePath"); }
        }
        /// <summary>
        /// Holds only the current page of rows. Each page change replaces it with a new collection
        /// rather than editing it in place.
        /// </summary>
        public ObservableCollection<OldCustomerModel> Customers
        {
            get { return _mycustomer; }
            set
            {
                _mycustomer = value;
                OnPropertyChanged("Customers");
            }
        }
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        public int TotalPages
        {
            get { return _totalPages; }
            set
            {
                _totalPages = value;
                OnPropertyChanged("TotalPages");
            }
        }

        public int TotalCustomersCount
        {
            get { return _totalCustomersCount; }
            set
            {
                _totalCustomersCount = value;
                OnPropertyChanged("TotalCustomersCount");
            }
        }

        /// <summary>
        /// Save progress as a whole percentage from 0 to 100.
        /// </summary>
        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                OnPropertyChanged();
            }
        }

        public Visibility ProgressBarSaveDatabaseVisibility
        {
            get { return progressBarSaveDatabaseVisibility; }
            set { progressBarSaveDatabaseVisibility = value; OnPropertyChanged("ProgressBarSaveDatabaseVisibility"); }
        }
        /// <summary>
        /// Text log filled by AddCustomerAsync and cleared at the start of each save.
        /// </summary>
        public string DuplicateInvoiceInfo
        {
            get => _duplicateCompanyInfo;
            set
            {
                _duplicateCompanyInfo = value;
                OnPropertyChanged("DuplicateInvoiceInfo");
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Each read of these properties builds a new RelayCommand instance.
        /// </summary>
        public ICommand NextCommand => new RelayCommand(OnNextCommand);
        public ICommand PreviosCommand => new RelayCommand(OnPreviosCommand);
        public ICommand OpenFileCommand => new RelayCommand(OnOpenFile);
        /// <summary>
        /// CanGoNext and CanGoPrevious are passed as the can-execute checks. NextPage and
        /// PreviousPage repeat them before moving.
        /// </summary>
        public ICommand NextPageCommand => new RelayCommand(NextPage, CanGoNext);
        public ICommand PreviousPageCommand => new RelayCommand(PreviousPage, CanGoPrevious);
        /// <summary>
        /// The command does not await the lambda's task. OnSaveToDataBaceCommandAsync catches
        /// exceptions from its own save loop.
        /// </summary>
        public ICommand SaveToDataBaceCommand => new RelayCommand(async () => await OnSaveToDataBaceCommandAsync());

        #endregion
        #region Private Methods
        private void OnNextCommand()
        {
            // Only an empty or null path is rejected here. Whether the file is a readable database
            // is found out during the load.
            if (string.IsNullOrEmpty(DatabaseFilePath))
            {
                MessageBox.Show("لطفا ادرس فایل دیتابیس را مشخص کنید");
            }
            else
            {
              
               // The returned task is not awaited. The load method catches and reports its own
               // exceptions and switches views itself when it finishes.
               LoadCustomersShowPrograssBarAsync();
            }
        
        }
        private void OnPreviosCommand()
        {
            // Going back keeps TotalCustomers and the page position; only the next load replaces
            // them.
            DynamicContent = choiceDatabasePathView;

            PreviosBtnVisibility = Visibility.Collapsed;
            NextBtnVisibility = Visibility.Visible;
            SaveToDataBaceBtnVisibility = Visibility.Collapsed;
        }
       
        #region Save to databace
        /// <summary>
        /// Synchronous variant: maps every loaded row and adds it through the repository's Add,
        /// with no Tinb check and no progress display.
        /// </summary>
        private void OnSaveToDataBaceCommand()
        {
            if (TotalCustomers != null)

            {
                foreach (var item in TotalCustomers)
                {
                    CustomerModel customer = MappingUtility.MapToCustomerModel(item);
                    _customerRepository.Add(customer);

                }
             

                MessageBox.Show("اطلاعات با موفقیت ذخیره شد");
            }
        }
        public async Task AddCustomerAsync(CustomerModel customer)
        {
            // Rows are skipped only when the mapped customer or its Tinb is null. The
            // null-conditional operators still write a log line for a null customer, with both
            // values left blank. No duplicate check happens here.
            if (customer == null || customer.Tinb == null)
            {
                DuplicateInvoiceInfo = DuplicateInvoiceInfo + "مشتریان ناقص (شماره اقتصادی نامشخص است): شناسه اقتصادی = " + customer?.Tinb + ", شماره /شناسه ملی = " + customer?.Bid+" "+ Environment.NewLine;
                return;
            }
            await _customerRepository.AddAsync(customer);
        }

        private async Task OnSaveToDataBaceCommandAsync()
        {

            // Clearing first limits the skip log to this save run. The save view is shown before
            // the null check, so with nothing loaded it appears with no progress.
            DuplicateInvoiceInfo = "";
            DynamicContent = saveToDataBsae;
            if (TotalCustomers != null)
            {

                try
                {
                    ProgressBarSaveDatabaseVisibility = Visibility.Visible;

                    // Rows are saved one at a time in list order. An exception stops the loop, and
                    // rows already handed to the repository are not undone here.
                    for (int i = 0; i < TotalCustomers.Count; i++)
                    {
                        var oldCustomer = TotalCustomers[i];
                        CustomerModel customer = MappingUtility.MapToCustomerModel(oldCustomer);

                        await AddCustomerAsync(customer);


                        // Integer percent of rows done. For example, with 3 rows: 100/3 = 33,
                        // 200/3 = 66, 300/3 = 100. Multiplying before dividing keeps the
                        // intermediate values from truncating to 0.
                        Progress = ((i + 1) * 100) / TotalCustomers.Count;

                        // Lets the dispatcher repaint the progress bar between rows. It also adds
                        // at least 10 ms per row, so 1,000 rows take ten seconds or more.
                        await Task.Delay(10);
                    }
                    ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                    MessageBox.Show("مشتریان با موفقیت ذخیره شد" + Environment.NewLine + "با توجه به اینکه در ذخیره مشتریان تکراری بودن ، بررسی نمی شود  از ذخیره مجدد جدا خودداری فرمایید");
                    // The button is hidden only after a full run, so it stays available for
                    // another attempt after a failure.
                    SaveToDataBaceBtnVisibility = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                    MessageBox.Show(ex.Message);
                }


            }
        }
        #endregion
        /// <summary>
        /// Cancelling the dialog keeps the previous path.
        /// </summary>
        private void OnOpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "SQLite Database Files (*.db)|*.db|All Files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                DatabaseFilePath = openFileDialog.FileName;
            }
        }

        #endregion
        #region Pagination Logic
        /// <summary>
        /// Page n covers indices (n-1)*20 to (n-1)*20+19. For example, page 3 skips 40 rows and
        /// takes rows 41 to 60; the last page may hold fewer. When TotalCustomers is null, the grid
        /// gets an empty collection.
        /// </summary>
        private void UpdateCustomers()
        {
            var paginatedCustomers = TotalCustomers?.Skip((CurrentPage - 1) * PageSize)
                                                        .Take(PageSize)
                                                        .ToList();
            if (paginatedCustomers != null)
            {
                Customers = new ObservableCollection<OldCustomerModel>(paginatedCustomers);
            }
            else
            {
                Customers = new ObservableCollection<OldCustomerModel>(); // یک مجموعه خالی در صورت نبودن داده‌ها
            }
        }

        /// <summary>
        /// Checks again because this can be called without going through the command.
        /// </summary>
        private void NextPage()
        {
            if (CanGoNext())
            {
                CurrentPage++;
                UpdateCustomers();
            }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious())
            {
                CurrentPage--;
                UpdateCustomers();
            }
        }

        /// <summary>
        /// With 45 rows TotalPages is 3, so Next works only on pages 1 and 2. An empty table gives
        /// TotalPages 0 while CurrentPage is 1, so both checks are false.
        /// </summary>
        private bool CanGoNext() => CurrentPage < TotalPages;
        private bool CanGoPrevious() => CurrentPage > 1;
        #endregion

        #region Load databace
        /// <summary>
        /// Every row from the old file. It is null before the first load and after a failed one.
        /// Paging and saving both read it.
        /// </summary>
        List<OldCustomerModel> TotalCustomers;

        private async Task LoadCustomersShowPrograssBarAsync()
        {
            try
            {
                // Releases the earlier context before a context for the new path replaces it.
                _context?.Dispose();
                // Uses the backing field, which DatabaseFilePath sets.
                _context = new AppDbContextOld(databaseFilePath);
                ProgressBarVisibility = Visibility.Visible;
                // LoadCustomers runs on a worker thread. It sets bound properties and can show a
                // MessageBox from there.
                await Task.Run(() => LoadCustomers());
                // Reached after LoadCustomers returns. If the load failed, it has already shown
                // its own message and set TotalCustomers to null, so the else branch shows a
                // second, shorter message.
                ProgressBarVisibility = Visibility.Collapsed;
                if (TotalCustomers != null)
                {
                    // Switches to the grid step and swaps Next for the Previous and Save buttons.
                    DynamicContent = loadedDatabaseCustomerView;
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
        /// Synchronous variant that runs on the calling thread. It tests Customers instead of
        /// TotalCustomers and shows the load button rather than the save button.
        /// </summary>
        private void LoadCustomersShowPrograssBar()
        {

            try
            {

                ProgressBarVisibility = Visibility.Visible;

                LoadCustomers();

                ProgressBarVisibility = Visibility.Collapsed;
                if (Customers != null)
                {
                    DynamicContent = loadedDatabaseCustomerView;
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
        private void LoadCustomers()
        {
            try
            {
                // With no context nothing is read, and earlier results stay as they were.
                if (_context != null)
                {

                    // The whole table is read into memory at once; paging only slices this list.
                    TotalCustomers = _context.tbl_Customers.ToList();
                    TotalCustomersCount = TotalCustomers.Count;
                    // Rounds up so a partly filled last page counts. For example, 45 / 20.0 = 2.25
                    // gives 3 pages.
                    TotalPages = (int)Math.Ceiling(TotalCustomers.Count / (double)PageSize);
                    // Each load restarts on page 1, then fills Customers for it.
                    CurrentPage = 1;
                    UpdateCustomers();
                }

               }
            catch (Exception ex)
            {
                // Setting the list to null is how callers learn the load failed; they check
                // TotalCustomers afterwards.
                TotalCustomers = null;
                MessageBox.Show("  اطلاعات دیتابیس به درستی فراخوانی نشد" + Environment.NewLine + ex.ToString());
            }
        }
        #endregion
    }
  
}
