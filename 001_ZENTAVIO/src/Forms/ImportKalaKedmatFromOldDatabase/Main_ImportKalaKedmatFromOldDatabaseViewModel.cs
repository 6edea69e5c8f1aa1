/*
 * Drives a three-step wizard that imports goods and services rows from an older SQLite file into
 * the application's repository. DynamicContent swaps between three step views, each created once
 * per view model: path choice, a paged preview and save progress. The button visibility properties
 * change together with each swap. Next opens a new context on DatabaseFilePath, reads the whole
 * table into TotalkalaKedmat on a worker thread and shows page 1 of 20 rows. Save maps each loaded
 * row, adds it unless it is incomplete or already stored, writes the reasons for skipped rows to
 * DuplicateInvoiceInfo and updates Progress as it goes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using TaxCollectData.Library;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase
{
    public class Main_ImportKalaKedmatFromOldDatabaseViewModel : ViewModelBase
    {
        #region "Command"

        /// <summary>
        /// Each of these expression-bodied properties builds a new RelayCommand on every read.
        /// NextPage and PreviousPage pass their guard methods as the can-execute check.
        /// </summary>
        public ICommand NextCommand => new RelayCommand(OnNextCommand);
        public ICommand PreviosCommand => new RelayCommand(OnPreviosCommand);
        public ICommand OpenFileCommand => new RelayCommand(OnOpenFile);
        public ICommand NextPageCommand => new RelayCommand(NextPage, CanGoNext);
        public ICommand PreviousPageCommand => new RelayCommand(PreviousPage, CanGoPrevious);
        /// <summary>
        /// The save runs inside an async lambda, so the command returns at the first await and the
        /// loop continues without blocking the UI thread.
        /// </summary>
        public ICommand SaveToDataBaceCommand => new RelayCommand(async () => await OnSaveToDataBaceCommandAsync());


        #endregion

        #region  "Properties"
        /// <summary>
        /// Holds the step view currently shown, which is always one of the three view fields below.
        /// </summary>
        private object dynamicContent;
        public object DynamicContent
        {
            get => dynamicContent;
            set
            {
                dynamicContent = value;
                OnPropertyChanged(nameof(DynamicContent));
            }
        }

        /// <summary>
        /// These defaults match the first step: only Next is visible, and Previous, Load, Save and
        /// both progress bars are hidden.
        /// </summary>
        private Visibility progressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get => progressBarVisibility;
            set
            {
                progressBarVisibility = value;
                OnPropertyChanged(nameof(ProgressBarVisibility));
            }
        }

        private Visibility nextBtnVisibility = Visibility.Visible;
        public Visibility NextBtnVisibility
        {
            get => nextBtnVisibility;
            set
            {
                nextBtnVisibility = value;
                OnPropertyChanged(nameof(NextBtnVisibility));
            }
        }

        private Visibility previosBtnVisibility = Visibility.Collapsed;
        public Visibility PreviosBtnVisibility
        {
            get => previosBtnVisibility;
            set
            {
                previosBtnVisibility = value;
                OnPropertyChanged(nameof(PreviosBtnVisibility));
            }
        }

        private Visibility loadBtnVisibility = Visibility.Collapsed;
        public Visibility LoadBtnVisibility
        {
            get => loadBtnVisibility;
            set
            {
                loadBtnVisibility = value;
                OnPropertyChanged(nameof(LoadBtnVisibility));
            }
        }

        private Visibility saveToDataBaceBtnVisibility = Visibility.Collapsed;
        public Visibility SaveToDataBaceBtnVisibility
        {
            get => saveToDataBaceBtnVisibility;
            set
            {
                saveToDataBaceBtnVisibility = value;
                OnPropertyChanged(nameof(SaveToDataBaceBtnVisibility));
            }
        }

        private string databaseFilePath;
        public string DatabaseFilePath
        {
            get => databaseFilePath;
            set
            {
                databaseFilePath = value;
                OnPropertyChanged(nameof(DatabaseFilePath));
            }
        }

        /// <summary>
        /// Holds only the current page of rows and is replaced with a new collection on every page
        /// change rather than edited in place; it is null until the first load.
        /// </summary>
        private ObservableCollection<OldKalaKedmatModel> _mykalaKedmat = null;
        public ObservableCollection<OldKalaKedmatModel> KalaKedmats
        {
            get => _mykalaKedmat;
            set
            {
                _mykalaKedmat = value;
                OnPropertyChanged(nameof(KalaKedmats));
            }
        }

        /// <summary>
        /// Context over the chosen old file, replaced each time Next starts a load, with the
        /// previous context disposed first.
        /// </summary>
        private OldKalaKedmatDatabaseService.AppDbContextOld _context;

        /// <summary>
        /// The page number starts at 1 and is reset to 1 after each load.
        /// </summary>
        private int _currentPage;
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        private int _totalPages;
        /// <summary>
        /// With 45 rows, TotalPages is ceil(45 / 20.0) = 3, and page 3 shows rows 41 to 45.
        /// </summary>
        private const int PageSize = 20; // Adjust the page size as needed

        public int TotalPages
        {
            get => _totalPages;
            set
            {
                _totalPages = value;
                OnPropertyChanged(nameof(TotalPages));
            }
        }

        private int _totalKalaKedmatsCount;
        public int TotalKalaKedmatsCount
        {
            get => _totalKalaKedmatsCount;
            set
            {
                _totalKalaKedmatsCount = value;
                OnPropertyChanged(nameof(TotalKalaKedmatsCount));
            }
        }

        /// <summary>
        /// Percentage of rows processed in the current save, from 0 to 100.
        /// </summary>
        private int _progress;
        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        private Visibility progressBarSaveDatabaseVisibility = Visibility.Collapsed;
        public Visibility ProgressBarSaveDatabaseVisibility
        {
            get => progressBarSaveDatabaseVisibility;
            set
            {
                progressBarSaveDatabaseVisibility = value;
                OnPropertyChanged(nameof(ProgressBarSaveDatabaseVisibility));
            }
        }

        private readonly IKalaKedmatRepository _kalaKedmatRepository;
        /// <summary>
        /// Accumulates one line per skipped row, for both duplicates and incomplete rows, and is
        /// cleared at the start of each save.
        /// </summary>
        private string _duplicateCompanyInfo;
        public string DuplicateInvoiceInfo
        {
            get => _duplicateCompanyInfo;
            set
            {
                _duplicateCompanyInfo = value;
                OnPropertyChanged(nameof(DuplicateInvoiceInfo));
            }
        }

        #endregion

        #region "variable"

        /// <summary>
        /// Every row read from the old table. It stays null before any load and is set to null
        /// after a failed read; both the load and the save check it before going on.
        /// </summary>
        List<OldKalaKedmatModel> TotalkalaKedmat;
        /// <summary>
        /// The step views are created once, so going back to a step shows the same instance with
        /// its earlier state.
        /// </summary>
        ChoiceDatabasePath choiceDatabasePathView = new ChoiceDatabasePath();
        LoadedDatabaseKalaKedmatView loadedDatabaseKalaKedmatView = new LoadedDatabaseKalaKedmatView();
        SaveToDataBsaeView saveToDataBsae = new SaveToDataBsaeView();

        #endregion

        /// <summary>
        /// Starts on the path-choice step and takes the goods and services repository from the
        /// injected unit of work.
        /// </summary>
        public Main_ImportKalaKedmatFromOldDatabaseViewModel(IUnitOfWork unitOfWork)
        {
            DynamicContent = choiceDatabasePathView;
            _kalaKedmatRepository = unitOfWork.KalaKedmat;
        }

        private void OnNextCommand()
        {
            if (string.IsNullOrEmpty(DatabaseFilePath))
            {
                MessageBox.Show("لطفا ادرس فایل دیتابیس را مشخص کنید");
            }
            else
            {
                // The returned task is not awaited. That method catches its own exceptions and
                // switches the step itself when the load ends.
                LoadKalaKedmatShowPrograssBarAsync();
            }
        }

        /// <summary>
        /// Returns to the path step but keeps the loaded rows and DatabaseFilePath, so pressing
        /// Next again rereads the file from the same path.
        /// </summary>
        private void OnPreviosCommand()
        {
            DynamicContent = choiceDatabasePathView;
            PreviosBtnVisibility = Visibility.Collapsed;
            NextBtnVisibility = Visibility.Visible;
            SaveToDataBaceBtnVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Adds every mapped row through the synchronous Add without the duplicate and completeness
        /// checks of AddKalakedmatAsync. The bound save command calls OnSaveToDataBaceCommandAsync
        /// instead.
        /// </summary>
        private void OnSaveToDataBaceCommand()
        {
            if (TotalkalaKedmat != null)
            {
                foreach (OldKalaKedmatModel oldKalaKedmat in TotalkalaKedmat)
                {
                    KalaKedmatModel kalaKedmat = MappingUtility.MapToKalaKedmatModel(oldKalaKedmat);
                    _kalaKedmatRepository.Add(kalaKedmat);
                }

                MessageBox.Show("اطلاعات با موفقیت ذخیره شد");
                return;
            }
        }

        /// <summary>
        /// A row is added only when it has both an identifier and a rate and no stored row has the
        /// same pair. For example, an existing row with identifier X and rate 9 blocks a new X at 9
        /// but not a new X at 10.
        /// </summary>
        public async Task AddKalakedmatAsync(KalaKedmatModel kalaKedmat)
        {
            if (kalaKedmat != null && kalaKedmat.Sstid != null && kalaKedmat.Vra != null)
            {
                // The match compares identifier and rate only; description and key are not
                // compared.
                var existingKalaKedmat = _kalaKedmatRepository.FindByCondition(i => (i.Sstid == kalaKedmat.Sstid && i.Vra == kalaKedmat.Vra)).FirstOrDefault();

                if (existingKalaKedmat == null)
                {
                    // کالا و خدمت با شناسه مورد نظر وجود ندارد، عملیات افزودن را ادامه بده
                    await _kalaKedmatRepository.AddAsync(kalaKedmat);
                }
                else
                {
                    // کالا و خدمت با شناسه مورد نظر وجود دارد، از ادامه عملیات جلوگیری کن
                    DuplicateInvoiceInfo += $"کالا و خدمت تکراری: شناسه کالا و خدمت = {kalaKedmat.Sstid}," + $" نرخ مالیات بر ارزش افزوده = {kalaKedmat.Vra} " + Environment.NewLine;
                }
            }
            else
            {
                // Rows missing an identifier or a rate are reported as incomplete and are not
                // added.
                DuplicateInvoiceInfo += $"کالا و خدمت ناقص: شناسه کالا و خدمت = {kalaKedmat.Sstid}," + $" نرخ مالیات بر ارزش افزوده = {kalaKedmat.Vra} " + Environment.NewLine;
            }
        }


        private async Task OnSaveToDataBaceCommandAsync()
        {
            // Clears the report from any earlier run and shows the progress view before checking
            // whether anything was loaded.
            DuplicateInvoiceInfo = "";
            DynamicContent = saveToDataBsae;
            if (TotalkalaKedmat != null)
            {
                try
                {
                    ProgressBarSaveDatabaseVisibility = Visibility.Visible;
                    // Rows are processed one at a time, and each add is awaited before the next
                    // row is looked up.
                    for (int i = 0; i < TotalkalaKedmat.Count; i++)
                    {
                        OldKalaKedmatModel oldKalaKedmat = TotalkalaKedmat[i];
                        KalaKedmatModel kalaKedmat = MappingUtility.MapToKalaKedmatModel(oldKalaKedmat);
                        await AddKalakedmatAsync(kalaKedmat);

                        // Multiplying before dividing makes the last row give exactly 100. With 3
                        // rows, the values are 100 / 3 = 33, 200 / 3 = 66 and 300 / 3 = 100.
                        Progress = (i + 1) * 100 / TotalkalaKedmat.Count;
                        // The short delay yields so the progress bar can redraw, adding at least
                        // 10 ms per row, or about 10 s for 1,000 rows.
                        await Task.Delay(10);
                    }

                    ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                    MessageBox.Show("کالا و خدمت با موفقیت در نرم افزار ذخیره شد");
                }
                catch (Exception ex)
                {
                     // An exception stops the loop at the failing row; Progress keeps its last
                     // value and the message shows the exception text.
                     ProgressBarSaveDatabaseVisibility = Visibility.Collapsed;
                     MessageBox.Show(ex.Message);
                }
            }
        }

        private void OnOpenFile()
        {
            // Offers *.db files first, with all files as a fallback. Cancelling the dialog leaves
            // DatabaseFilePath unchanged.
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "SQLite Database Files (*.db)|*.db|All Files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                DatabaseFilePath = openFileDialog.FileName;
            }
        }

        private void UpdateKalaKedmats()
        {
            // On page 2, this skips 20 rows and takes the next 20, which are rows 21 to 40. A null
            // row list gives an empty page.
            List<OldKalaKedmatModel> page = TotalkalaKedmat?.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToList();
            if (page != null)
            {
                KalaKedmats = new ObservableCollection<OldKalaKedmatModel>(page);
            }
            else
            {
                KalaKedmats = new ObservableCollection<OldKalaKedmatModel>();
            }
        }

        /// <summary>
        /// The guard is checked again here because this method runs whenever the command executes.
        /// </summary>
        private void NextPage()
        {
            if (CanGoNext())
            {
                CurrentPage++;
                UpdateKalaKedmats();
            }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious())
            {
                CurrentPage--;
                UpdateKalaKedmats();
            }
        }

        /// <summary>
        /// With 0 rows, TotalPages is 0 and CurrentPage is 1, so neither page command can execute.
        /// </summary>
        private bool CanGoNext()
        {
            return CurrentPage < TotalPages;
        }

        private bool CanGoPrevious()
        {
            return CurrentPage > 1;
        }

        private async Task LoadKalaKedmatShowPrograssBarAsync()
        {
            try
            {
                // Disposes the context from any earlier load before opening the newly chosen file.
                _context?.Dispose();
                _context = new OldKalaKedmatDatabaseService.AppDbContextOld(DatabaseFilePath);

                ProgressBarVisibility = Visibility.Visible;
                // LoadKalaKedmat runs off the UI thread and sets bound properties from there.
                await Task.Run(() => LoadKalaKedmat());
                ProgressBarVisibility = Visibility.Collapsed;

                // A null list here means LoadKalaKedmat's read failed, because its catch block
                // resets the list.
                if (TotalkalaKedmat != null)
                {
                    DynamicContent = loadedDatabaseKalaKedmatView;
                    PreviosBtnVisibility = Visibility.Visible;
                    SaveToDataBaceBtnVisibility = Visibility.Visible;
                    NextBtnVisibility = Visibility.Collapsed;
                }
                else
                {
                    System.Windows.MessageBox.Show("دیتابیس خوانده نشد");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Synchronous counterpart that loads on the calling thread. It tests KalaKedmats rather
        /// than TotalkalaKedmat and shows the Load button instead of the Save button.
        /// </summary>
        private void LoadKalaKedmatShowPrograssBar()
        {
            try
            {
                ProgressBarVisibility = Visibility.Visible;
                LoadKalaKedmat();

                ProgressBarVisibility = Visibility.Collapsed;

                if (KalaKedmats != null)
                {
                    DynamicContent = loadedDatabaseKalaKedmatView;
                    PreviosBtnVisibility = Visibility.Visible;
                    LoadBtnVisibility = Visibility.Visible;
                    NextBtnVisibility = Visibility.Collapsed;
                }
                else
                {
                    System.Windows.MessageBox.Show("دیتابیس خوانده نشد");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Reads the entire table into memory, then derives the count and page total and shows page
        /// 1. For example, 41 rows give ceil(41 / 20.0) = 3 pages.
        /// </summary>
        private void LoadKalaKedmat()
        {
            try
            {
                // With no context, nothing changes, so any earlier rows remain.
                if (_context != null)
                {
                    TotalkalaKedmat = _context.tbl_Products.ToList();
                    TotalKalaKedmatsCount = TotalkalaKedmat.Count;
                    TotalPages = (int)Math.Ceiling(TotalkalaKedmat.Count / (double)PageSize);
                    CurrentPage = 1;

                    UpdateKalaKedmats();
                }
            }
            catch (Exception ex)
            {

                // Resetting the list to null is what makes the caller report that the file could
                // not be read.
                TotalkalaKedmat = null;
                System.Windows.MessageBox.Show("  اطلاعات دیتابیس به درستی فراخوانی نشد" + Environment.NewLine + ex.ToString());
            }
        }

    }
}
