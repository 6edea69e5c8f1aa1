/*
 * Runs a three-page wizard that imports invoices from an Excel workbook. Page one collects a
 * pattern choice, a file path and a seller. OnNextCommand checks these, reads the first worksheet
 * into a DataTable on a background task, and shows a MappingPanelView built from the sheet's
 * headers and the chosen pattern's field list. OnLoadCommand turns the table rows into invoices
 * using that panel's mappings and shows ShowReadInvoicesView, and the page-three commands are
 * forwarded to that view. Each page's view is kept in a field so the Previous commands can return
 * to it unchanged, and the Visibility properties switch the button and menu sets with each page.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.InvoiceFromExcel.Helper;
using ZENTAVIO.Forms.InvoiceFromExcel.Model;
using ZENTAVIO.Forms.InvoiceFromExcel.View;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.InvoiceFromExcel
{
    /// <summary>
    /// Every property setter calls OnPropertyChanged, which comes from this base, so bound views
    /// refresh.
    /// </summary>
    public class InvoiceFromExcelViewModel : NotifyDataErrorBase
    {
        #region Fields
        /// <summary>
        /// The handlers compare SelectedSentence.Sentence with these fields by value to choose the
        /// pattern. The list items and the comparisons share the same fields, so rewording one
        /// changes only what is displayed.
        /// </summary>
        public readonly string Sentence1 = "اکسل شامل صورتحساب با الگوی فروش یا پیمانکاری می باشد";
        public readonly string Sentence2 = "اکسل شامل صورتحساب با الگوی طلا، جواهر و پلاتین می باشد";
        public readonly string Sentence3 = "خواندن تمام ایتم های صورتحساب از اکسل ( توصیه نمی شود )";
        SentenceModel _selectedSentence;
        private string excelFilePath;
        /// <summary>
        /// Backing field for DynamicContent, the view currently hosted by the window. It is always
        /// one of the three cached pages below.
        /// </summary>
        private object dynamicContent;
        /// <summary>
        /// Cached page views: page one is built once in the constructor, page two on each
        /// successful Next, page three on each Load.
        /// </summary>
        object DynamicContentPage1;
        object DynamicContentPage2;
        object DynamicContentPage3;
        /// <summary>
        /// Stays null until ReadExcel first succeeds, and is replaced only after a complete
        /// successful read.
        /// </summary>
        DataTable ReadExcellDataTable;
        ExtendedInvoiceModel ReadExcelInvoices;
        IUnitOfWork unitOfWork;
        private readonly IInvoiceRepository invoiceRepository;
        /// <summary>
        /// ReadExcel clears and refills this same list instance, which is then passed to
        /// MappingPanelView as the source columns.
        /// </summary>
        List<string> ExcelHeaders = new List<string>();
        CompanyModel _selectedCompany = null;
        #endregion

        /// <summary>
        /// The wizard starts on page one with no pattern selected, so Next will warn until the user
        /// picks one.
        /// </summary>
        public InvoiceFromExcelViewModel(IUnitOfWork _unitOfWork)
        {
            invoiceRepository = _unitOfWork.Invoices;
            this.unitOfWork = _unitOfWork;
            Sentences = new ObservableCollection<SentenceModel>
            {
                    new SentenceModel { Sentence = Sentence1, IsSelected = false},
                    new SentenceModel { Sentence = Sentence2, IsSelected = false},
                    new SentenceModel { Sentence = Sentence3, IsSelected = false}
            };
            DynamicContent = DynamicContentPage1 = new ChoiceTypePatternOfInvoiceInExcelView();
            NextCommand = new RelayCommand(OnNextCommand);
            Previos2Command = new RelayCommand(OnPreviosInPage2Command);
            LoadCommand = new RelayCommand(OnLoadCommand);
            Previos3Command = new RelayCommand(OnPreviosInPage3Command);
            OpenFileCommand = new RelayCommand(OnOpenFile);
            AddCompanyCommand = new RelayCommand(OnAddCompany);
            ShowReadExcell = new RelayCommand(OnShowReadExcellDataTable);
            ShowSelectedInvoiceItems = new RelayCommand(OnShowSelectedInvoiceItems);
            EditInvoice = new RelayCommand(OnEditInvoice);
            ValidateInvoiceCommand = new RelayCommand(OnValidateInvoiceCommand);
            SaveAndSendToMoaddyanCommand = new RelayCommand(OnSaveAndSendToMoaddyan);
            SaveChoicesInMappingPanel = new RelayCommand(OnSaveChoicesInMappingPanel);
            LoadChoicesInMappingPanel = new RelayCommand(OnLoadChoicesInMappingPanel);
        }

        #region Properties
        public ObservableCollection<SentenceModel> Sentences { get; set; }
        /// <summary>
        /// Setting this marks only the chosen item as IsSelected and clears every other item, which
        /// keeps a single-choice state. Setting it to null clears all items, and assigning the
        /// current value does nothing.
        /// </summary>
        public SentenceModel SelectedSentence
        {
            get => _selectedSentence;
            set
            {
                if (_selectedSentence != value)
                {
                    _selectedSentence = value;
                    OnPropertyChanged(nameof(SelectedSentence));

                    // همگام‌سازی IsSelected در Sentences
                    foreach (var sentence in Sentences)
                    {
                        // The comparison is by reference, so only the exact instance held in
                        // Sentences counts as selected.
                        sentence.IsSelected = (sentence == _selectedSentence);
                    }
                }
            }
        }
        public object DynamicContent
        {
            get => dynamicContent;
            set
            {
                dynamicContent = value;
                OnPropertyChanged(nameof(DynamicContent));
            }
        }
        public string ExcelFilePath
        {
            get => excelFilePath;
            set
            {
                if (excelFilePath != value)
                {
                    excelFilePath = value;
                    OnPropertyChanged(nameof(ExcelFilePath));
                }
            }
        }
        public CompanyModel SelectedCompany
        {
            get => _selectedCompany; set
            {
                _selectedCompany = value;
                OnPropertyChanged(nameof(SelectedCompany));
            }
        }
        /// <summary>
        /// The defaults describe page one: the Next button is shown, and the progress bar and the
        /// page-two and page-three menus are hidden.
        /// </summary>
        Visibility progressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get => progressBarVisibility; set
            {
                progressBarVisibility = value;
                OnPropertyChanged(nameof(ProgressBarVisibility));
            }
        }

        Visibility nextBtnVisibility = Visibility.Visible;
        public Visibility NextBtnVisibility
        {
            get => nextBtnVisibility; set
            {
                nextBtnVisibility = value;
                OnPropertyChanged(nameof(NextBtnVisibility));
            }
        }

        Visibility page2MenuVisibility = Visibility.Collapsed;
        public Visibility Page2MenuVisibility
        {
            get => page2MenuVisibility; set
            {
                page2MenuVisibility = value;
                OnPropertyChanged(nameof(Page2MenuVisibility));
            }
        }

        Visibility previos3BtnVisibility = Visibility.Visible;
        public Visibility Previos3BtnVisibility
        {
            get => previos3BtnVisibility; set
            {
                previos3BtnVisibility = value;
                OnPropertyChanged(nameof(Previos3BtnVisibility));
            }
        }

        Visibility page3MenuVisibility = Visibility.Collapsed;
        public Visibility Page3MenuVisibility
        {
            get => page3MenuVisibility; set
            {
                page3MenuVisibility = value;
                OnPropertyChanged(nameof(Page3MenuVisibility));
            }
        }

        #endregion

        #region Commands        
        public ICommand NextCommand { get; set; }
        public ICommand Previos2Command { get; set; }
        public ICommand LoadCommand { get; set; }
        public ICommand Previos3Command { get; set; }
        public ICommand OpenFileCommand { get; set; }
        public ICommand AddCompanyCommand { get; set; }
        public ICommand ShowReadExcell { get; set; }
        public ICommand ShowSelectedInvoiceItems { get; set; }
        public ICommand EditInvoice { get; set; }
        public ICommand ValidateInvoiceCommand { get; set; }
        public ICommand SaveAndSendToMoaddyanCommand { get; set; }
        public ICommand SaveChoicesInMappingPanel { get; set; }
        public ICommand LoadChoicesInMappingPanel { get; set; }
        #endregion

        #region Event Action Properties
        public event Action<bool?> RequestLoadExcell;
        void LoadExcell(bool? message)
        {
            RequestLoadExcell?.Invoke(message);
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// The checks run in order (pattern, then file path, then seller), and the first one that
        /// fails shows a warning and ends the handler. Nothing changes page until the Excel read
        /// succeeds.
        /// </summary>
        async void OnNextCommand()
        {
            if (!Sentences.Any(s => s.IsSelected))
            {
                CustomMessageBox.ShowDialog("لطفا ابتدا مشخص کنید فایل اکسل شامل کدام یک از الگو های می باشد", " ", "W", UtilityConstant.ParentWindow);
            }
            else if (string.IsNullOrEmpty(ExcelFilePath))
            {
                CustomMessageBox.ShowDialog("لطفا ابتدا آدرس فایل اکسل را مشخص کنید", " ", "W", UtilityConstant.ParentWindow);
            }
            else if (SelectedCompany is null)
            {
                CustomMessageBox.ShowDialog("لطفا ابتدا فروشنده را انتخاب کنید", " ", "W", UtilityConstant.ParentWindow);
            }
            else
            {
                // If this returns false, the handler stops here and the wizard stays on page one.
                bool canContinue = Services.ConfigTaxApiServiceAndShowInfo(SelectedCompany);
                if (canContinue)
                {
                    // The selected company is broadcast before the file is read, so listeners
                    // switch to it even if the read later fails.
                    CompanyMessenger.ChangeCompany(SelectedCompany);
                    // When the read fails, ReadExcel has already shown its error and the wizard
                    // stays on page one.
                    var result = await ReadExcelShowPrograssBarAsync();
                    if (result)
                    {
                        List<string> needProperties;
                        // Each pattern choice selects its own field list for the mapping panel,
                        // and OnLoadCommand repeats the same choice.
                        if (SelectedSentence.Sentence == Sentence1)
                        {
                            needProperties = Helper.Helper.GetPropertiesWantToShowInListView(createForm: 31);
                        }
                        else if (SelectedSentence.Sentence == Sentence2)
                        {
                            needProperties = Helper.Helper.GetPropertiesWantToShowInListView(createForm: 32);
                        }
                        else
                            needProperties = Helper.Helper.GetPropertiesWantToShowInListView(createForm: 33);

                        // Every successful Next builds a fresh panel from the newly read headers,
                        // so earlier mapping choices on page two are discarded.
                        DynamicContent = DynamicContentPage2 = new MappingPanelView(ExcelHeaders, needProperties);
                        Page2MenuVisibility = Visibility.Visible;
                        NextBtnVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        void OnPreviosInPage2Command()
        {
            DynamicContent = DynamicContentPage1;
            Page2MenuVisibility = Visibility.Collapsed;
            NextBtnVisibility = Visibility.Visible;
        }
        /// <summary>
        /// Works only while page two is hosted, since it needs the panel's current MappingModels
        /// together with the table read on page one.
        /// </summary>
        void OnLoadCommand()
        {
            if (DynamicContent is MappingPanelView mappingPanelView)
            {
                List<ExtendedInvoiceModel> invoices;
                // The template ids are those that built the field list on page 2.
                if (SelectedSentence.Sentence == Sentence1)
                    invoices = Helper.Helper.MapDataTableToInvoices(ReadExcellDataTable, mappingPanelView.MappingModels.ToList(), SelectedCompany, createForm: 31);
                else if (SelectedSentence.Sentence == Sentence2)
                    invoices = Helper.Helper.MapDataTableToInvoices(ReadExcellDataTable, mappingPanelView.MappingModels.ToList(), SelectedCompany, createForm: 32);
                else
                    invoices = Helper.Helper.MapDataTableToInvoices(ReadExcellDataTable, mappingPanelView.MappingModels.ToList(), SelectedCompany, createForm: 33);

                // The page-three view receives the same mapping list, which InvoiceItemsWindow
                // later uses for its column headers.
                DynamicContent = DynamicContentPage3 = new ShowReadInvoicesView(invoices, mappingPanelView.MappingModels.ToList());
                Page2MenuVisibility = Visibility.Collapsed;
                Page3MenuVisibility = Visibility.Visible;
            }
            else
            {
                MessageBox.Show("DynamicContent is not of the expected type.  InvoiceFromExcelViewModel.OnLoadCommand()");
                return;
            }
        }
        /// <summary>
        /// Returning to page two reuses the cached panel, so the user's mapping choices survive.
        /// Page three is rebuilt on the next Load.
        /// </summary>
        void OnPreviosInPage3Command()
        {
            DynamicContent = DynamicContentPage2;
            Page2MenuVisibility = Visibility.Visible;
            Page3MenuVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// ExcelFilePath changes only when the dialog is confirmed. Cancelling keeps the previous
        /// path.
        /// </summary>
        void OnOpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The first filter entry lists only .xlsx files, and the second lets any file be
            // chosen.
            openFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

            if (openFileDialog.ShowDialog() == true)
            {
                ExcelFilePath = openFileDialog.FileName;
            }
        }
        /// <summary>
        /// Opens the company chooser modally at a position relative to the parent window.
        /// SelectedCompany is replaced only when the dialog returns true.
        /// </summary>
        void OnAddCompany()
        {
            var addCompanyWindow = new CompanyChoiceWindow();
            var companyChoiceViewModel = new CompanyChoiceViewModel(unitOfWork.Companies);
            companyChoiceViewModel.ThisWindow = addCompanyWindow;
            addCompanyWindow.DataContext = companyChoiceViewModel;
            // This subscription lets the view model close its own window by raising RequestClose.
            companyChoiceViewModel.RequestClose += addCompanyWindow.CloseCommand;
            addCompanyWindow = LocationOfChildWindow.SetLocation(addCompanyWindow, UtilityConstant.ParentWindow) as CompanyChoiceWindow;
            if (addCompanyWindow.ShowDialog() == true)
            {
                SelectedCompany = companyChoiceViewModel.SelectedCompany;
            }
        }
        void OnShowReadExcellDataTable()
        {
            ShowDataTable.ShowDialog(ReadExcellDataTable);
        }
        /// <summary>
        /// This handler and the two below forward to the page-three view and do nothing while
        /// another page is hosted.
        /// </summary>
        void OnShowSelectedInvoiceItems()
        {
            if (DynamicContent is ShowReadInvoicesView showReadInvoicesView)
                showReadInvoicesView.OnShowSelectedInvoiceItems();
        }
        void OnEditInvoice()
        {
            if (DynamicContent is ShowReadInvoicesView showReadInvoicesView)
                showReadInvoicesView.OnEditInvoice();

        }
        void OnValidateInvoiceCommand()
        {
            if (DynamicContent is ShowReadInvoicesView showReadInvoicesView)
                showReadInvoicesView.Validate();
        }
        /// <summary>
        /// The save runs only when the company check passes. That check shows its own error
        /// otherwise.
        /// </summary>
        void OnSaveAndSendToMoaddyan()
        {
            if (DynamicContent is ShowReadInvoicesView showReadInvoicesView)
            {
                if (Services.IsCompanyOkShowError(SelectedCompany))
                    showReadInvoicesView.SaveAndSendToMoaddyan(SelectedCompany, invoiceRepository);
            }

        }        

        /// <summary>
        /// Saving and loading mapping choices apply only while the page-two panel is hosted.
        /// </summary>
        void OnSaveChoicesInMappingPanel()
        {
            if (DynamicContent is MappingPanelView mappingPanel)            
                mappingPanel.SaveChoicesMapping();            
        }
        void OnLoadChoicesInMappingPanel()
        {
            if (DynamicContent is MappingPanelView mappingPanel)            
                mappingPanel.LoadChoicesMapping();         
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Runs ReadExcel on the thread pool so the window stays responsive while the progress bar
        /// is visible. The result is captured by the lambda and read after the await.
        /// </summary>
        async Task<bool> ReadExcelShowPrograssBarAsync()
        {
            bool result = false;
            try
            {
                ProgressBarVisibility = Visibility.Visible;
                // ReadExcel fills ExcelHeaders and ReadExcellDataTable off the UI thread. Callers
                // use them only after this await has returned.
                await Task.Run(() => result = ReadExcel(ExcelFilePath));
                ProgressBarVisibility = Visibility.Collapsed;
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// The first used row supplies column names, and each later used row becomes a DataTable
        /// row of strings read by position from column 1. For example, headers "Code", blank and
        /// "Price" in A1:C1 give the columns "Code", "ستون_2" and "Price". Two identical header
        /// texts make DataTable.Columns.Add throw, which reaches the general catch and returns
        /// false.
        /// </summary>
        public bool ReadExcel(string filePath)
        {
            try
            {
                // The using block disposes the workbook, releasing the file, whether the read
                // succeeds or throws.
                using (var workbook = new ClosedXML.Excel.XLWorkbook(filePath))
                {
                    // ClosedXML numbers worksheets from 1, so this is the first sheet by position,
                    // whatever its name.
                    var worksheet = workbook.Worksheet(1); // بارگذاری اولین شیت
                    DataTable dataTable = new DataTable();
                    bool isFirstRow = true;
                    ExcelHeaders.Clear();
                    // RowsUsed skips empty rows, so the header row is the first non-empty row even
                    // if rows above it are blank.
                    foreach (var row in worksheet.RowsUsed())
                    {
                        if (isFirstRow) // استفاده از سطر اول به عنوان نام ستون‌ها
                        {
                            // Headers are taken from column 1 to the last used cell, as the
                            // data rows below are read by position from column 1.
                            foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                            {
                                string columnName = string.IsNullOrWhiteSpace(cell.Value.ToString()) ?
                                        $"ستون_{cell.Address.ColumnNumber}" :
                                        cell.Value.ToString().Trim();

                                dataTable.Columns.Add(columnName);
                                ExcelHeaders.Add(columnName);
                            }
                            isFirstRow = false;
                        }
                        else // بارگذاری سایر داده‌ها
                        {
                            var dataRow = dataTable.NewRow();
                            int i = 0;
                            // Only as many cells as there are header columns are read, so data
                            // beyond the last header column is ignored.
                            foreach (var cell in row.Cells(1, dataTable.Columns.Count))
                            {
                                dataRow[i] = cell.Value.ToString();
                                i++;
                            }
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                    // The table is published only after every row has been read, so a failed read
                    // never replaces an earlier complete table.
                    this.ReadExcellDataTable = dataTable;
                    return true;
                }
            }
            catch (System.IO.IOException ex)
            {
                string errorMessage = $"خطا در خواندن فایل اکسل\nیا فایل اکسل باز است یا روی فایل پسورد دارید  \n {ex.Message}";

                // نمایش پیام خطا به کاربر
                MessageBox.Show(errorMessage, "خطا", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"خطا در خواندن فایل اکسل: {ex.Message}", "خطا", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }        

        #endregion
    }
}
