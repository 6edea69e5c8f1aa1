/*
 * View model for exporting invoices in a date range to an .xlsx file. The constructor sets a
 * default range as Unix milliseconds, built by round-tripping local dates through PersianCalendar,
 * and preselects the seller when exactly one company exists. Commands let the user pick a seller
 * in a modal dialog and then export. The export passes the current range, target path and unit of
 * work to Services.ExportToExcelAsync. Dates are stored as epoch milliseconds, not DateTime.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ExportToExcell
{
    public class ExportToExcellViewModel : NotifyDataErrorBase
    {
        private readonly IUnitOfWork _unitOfWork;
        private CompanyModel _selectedCompany;
        private long _startDate;
        private long _endDate;

        public long FromDateUnix { get; set; }
        public long ToDateUnix { get; set; }

        /// <summary>
        /// Creates an instance without a unit of work or commands; only the constructor below sets
        /// both.
        /// </summary>
        public ExportToExcellViewModel()
        {
        }

        /// <summary>
        /// Defaults to a range starting at midnight ten days back and ending at the last second of
        /// today, both local time.
        /// </summary>
        public ExportToExcellViewModel(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            // Reading the Persian year, month and day of a DateTime and converting them back
            // through the same calendar yields the same local day. Only the time of day is
            // replaced.
            PersianCalendar pc = new();
            DateTime endDateTime = DateTime.Now;
            DateTime startDateTime = endDateTime.AddDays(-10);
            // For example, if now is 14:20 on some day, start is 00:00:00 ten days earlier in
            // local time.
            StartDateUnixMs = ConvertPersianDateToUnixMilliseconds(pc.GetYear(startDateTime), pc.GetMonth(startDateTime), pc.GetDayOfMonth(startDateTime), 0, 0, 0);
            // The end is 23:59:59 today, so today's invoices are inside the range.
            EndDateUnixMs = ConvertPersianDateToUnixMilliseconds(pc.GetYear(endDateTime), pc.GetMonth(endDateTime), pc.GetDayOfMonth(endDateTime), 23, 59, 59);
            // Preselects only when exactly one company exists. With zero or several,
            // SelectedCompany stays null until the user picks one.
            var companyList = _unitOfWork.Companies.GetAll().ToList();
            if (companyList.Count == 1)
            {
                SelectedCompany = companyList.First();
            }
            // Command properties raise no change notification, so they must be assigned here,
            // before the view binds to them.
            SetCommands();
        }

        public ICommand OpenCompanyDialogCommand { get; private set; }
        public ICommand ExportToExcelCommand { get; private set; }
        public ICommand ExportToDataBaseCommand { get; private set; }

        /// <summary>
        /// The setters raise PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public long StartDateUnixMs
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged();
            }
        }

        public long EndDateUnixMs
        {
            get => _endDate;
            set
            {
                _endDate = value;
                OnPropertyChanged();
            }
        }

        public CompanyModel SelectedCompany
        {
            get => _selectedCompany;
            set
            {
                _selectedCompany = value;
                OnPropertyChanged();
            }
        }

        private void SetCommands()
        {
            OpenCompanyDialogCommand = new RelayCommand(AddCompany);
            ExportToExcelCommand = new RelayCommand(ExportToExcel);
            ExportToDataBaseCommand = new RelayCommand(ExportToDataBase);
        }

        private void AddCompany()
        {
            var dialog = new CompanyChoiceWindow();
            var vm = new CompanyChoiceViewModel(_unitOfWork.Companies) { ThisWindow = dialog };
            dialog.DataContext = vm;
            // Lets the dialog's view model close its own window.
            vm.RequestClose += dialog.CloseCommand;

            // SetLocation returns a Window, which is cast back to reach the typed dialog.
            dialog = (CompanyChoiceWindow)LocationOfChildWindow.SetLocation(dialog, UtilityConstant.ParentWindow);
            // ShowDialog returns true only when the dialog set DialogResult to true. Cancelling or
            // closing leaves the current seller unchanged.
            if (dialog.ShowDialog() == true)
            {
                SelectedCompany = vm.SelectedCompany;
            }
        }

        private void ExportToExcel()
        {
            // The task is discarded, but ExportToExcelAsync catches its own exceptions and reports
            // them in a message box.
            _ = ExportToExcelAsync();
        }

        private async Task ExportToExcelAsync()
        {
            try
            {
                string filePath = Services.GetSaveFilePath("Excel Files (*.xlsx)|*.xlsx");

                // A null or empty path means no file was chosen, so nothing is exported.
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Exports the current date range, of the chosen seller only when one is chosen.
                    await Services.ExportToExcelAsync(StartDateUnixMs, EndDateUnixMs, filePath, _unitOfWork, SelectedCompany?.Tins);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در export به اکسل: " + ex.Message);
            }
        }

        private void ExportToDataBase()
        {
        }


        /// <summary>
        /// PersianCalendar.ToDateTime returns a DateTime of unspecified kind, and the
        /// DateTimeOffset cast treats it as local time. At UTC+03:30, for example, local midnight
        /// becomes 20:30 UTC of the previous day, 12,600,000 ms earlier than midnight UTC.
        /// </summary>
        public static long ConvertPersianDateToUnixMilliseconds(int year, int month, int day, int hour, int minute, int second)
        {
            try
            {
                var pc = new PersianCalendar();
                var persianDate = pc.ToDateTime(year, month, day, hour, minute, second, 0);
                long unixTime = ((DateTimeOffset)persianDate).ToUnixTimeMilliseconds();
                return unixTime;
            }
            catch
            {
                // Any invalid component, such as month 13 or hour 24, makes ToDateTime throw. The
                // caller then receives -1 instead of an exception.
                return -1; // در صورت بروز خطا
            }
        }
    }
}
