/*
 * Lets the user pick one company from a searchable list loaded from the company repository of the
 * given unit of work. The constructor loads the companies, wraps them in the collection's default
 * view with a name-or-Tins filter, binds the window to itself, and preselects the row whose id
 * matches UtilityConstant.DefultCompany. The SelectedCompany setter and UpdateSelection keep the
 * rows' IsSelected flags in step with the current choice. Editing SearchText refreshes the view.
 * Ok and Cancel set DialogResult and close, and a third command checks the server connection for
 * the selected row through Services.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;

namespace ZENTAVIO.CommonViews {
    /// <summary>
    /// ChoiceDefaultCompanyWindow.xaml
    /// </summary>
    public partial class ChoiceDefaultCompanyWindow : Window, INotifyPropertyChanged {
        private string _searchText;
        private CompanyModel _selectedCompany;
        private string subTitleText;
        private ICompanyRepository companyRepository;

        /// <summary>
        /// Initialize must run before the id lookup and before SearchText is ever set, because
        /// Companies and FilteredCompanies stay null until it runs.
        /// </summary>
        public ChoiceDefaultCompanyWindow(IUnitOfWork unitOfWork) {
            InitializeComponent();
            companyRepository = unitOfWork.Companies;

            Initialize(companyRepository);
            DataContext = this;

            // The default company was loaded by another context, so its row in this list is found
            // by id; the setter then sets that row's IsSelected to true.
            SelectedCompany = Companies.FirstOrDefault(c => c.CompanyId == UtilityConstant.DefultCompany?.CompanyId);
            // SearchText is still empty here, so the filter passes every row and each one gets its
            // IsSelected flag reset to match SelectedCompany.
            UpdateSelection();
        }

        public ObservableCollection<CompanyModel> Companies { get; set; }
        public ICollectionView FilteredCompanies { get; set; }
        /// <summary>
        /// Each assignment re-runs FilterCompanies over all rows through Refresh, so the list
        /// narrows on every keystroke.
        /// </summary>
        public string SearchText {
            get => _searchText;
            set {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                FilteredCompanies.Refresh();
            }
        }

        /// <summary>
        /// The old row's flag is cleared before the new one is set, so assigning the same row again
        /// still leaves it true, and assigning null leaves no row flagged.
        /// </summary>
        public CompanyModel SelectedCompany {
            get => _selectedCompany;
            set {
                if (_selectedCompany != null)
                    _selectedCompany.IsSelected = false;
                if (value != null)
                    value.IsSelected = true;
                _selectedCompany = value;
                OnPropertyChanged(nameof(SelectedCompany));
            }
        }

        public string SubTitleText {
            get => subTitleText;
            set {
                subTitleText = value;
                OnPropertyChanged(nameof(SubTitleText));
            }
        }

        /// <summary>
        /// Each read of these properties builds a new RelayCommand. Ok and Cancel pass no
        /// predicate.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(OnCancel, null);

        public ICommand OkCommand => new RelayCommand(OnOk, null);

        /// <summary>
        /// CanEditSelectedItem always returns true, so a missing selection is handled inside
        /// OnCheckConnectionToMoaddyan by showing a warning instead.
        /// </summary>
        public ICommand CheckConnectionToMoaddyanCommand =>
            new RelayCommand(OnCheckConnectionToMoaddyan, CanEditSelectedItem);

        /// <summary>
        /// WPF allows DialogResult to be set only on a window opened with ShowDialog; setting it
        /// otherwise throws InvalidOperationException.
        /// </summary>
        private void OnOk() {
            DialogResult = true;
            Close();
        }

        private void OnCancel() {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// When nothing is selected, a warning box owned by this window is shown instead of
        /// contacting the server.
        /// </summary>
        private void OnCheckConnectionToMoaddyan() {
            if (SelectedCompany != null)
                Services.CheckConnectionToServerAndShowInfo(SelectedCompany, this);
            else
                CustomMessageBox.Show("لطفا یک ایتم از لیست را انتخاب کنید", "هشدار", this);
        }

        private bool CanEditSelectedItem() {
            return true;
        }

        #region Methods

        /// <summary>
        /// GetDefaultView returns the view WPF shares for this collection, so the filter set here
        /// also applies to any list bound directly to Companies.
        /// </summary>
        private void Initialize(ICompanyRepository companyRepository) {
            Companies = new ObservableCollection<CompanyModel>(companyRepository.GetAll());
            FilteredCompanies = CollectionViewSource.GetDefaultView(Companies);
            FilteredCompanies.Filter = FilterCompanies;

            SubTitleText = "با انتخاب هر یک از شرکت/شخص های زیر نرم افزار برای آن شرکت/شخص تنظیم می شود" + Environment.NewLine +
                "اگر برای یک شرکت/شخص (یک شماره اقتصادی) بیش از یک شناسه یکتا در نرم افزار دارید، انتخاب هر کدام از آنها، همه صورتحسابهای شماره اقتصادی انتخاب شده را خواهید دید";
        }

        /// <summary>
        /// A null or empty search shows every row. Otherwise a row passes when Name or Tins
        /// contains the text, ignoring case; a null Name or Tins counts as no match. For example,
        /// "ab" matches the name "Abc". Objects that are not CompanyModel are hidden.
        /// </summary>
        private bool FilterCompanies(object obj) {
            if (obj is CompanyModel company) {
                return string.IsNullOrEmpty(SearchText) ||
                       company.Name?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                       company.Tins?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true;
            }

            return false;
        }


        /// <summary>
        /// Rows are compared by reference, and only rows currently passing the filter are visited,
        /// so hidden rows keep whatever flag they had.
        /// </summary>
        private void UpdateSelection() {
            foreach (CompanyModel company in FilteredCompanies) {
                if (company == SelectedCompany) {
                    company.IsSelected = true;
                } else {
                    company.IsSelected = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns false and raises no event when the new value equals the old one; the property
        /// setters above call OnPropertyChanged directly instead.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T member, T value, [CallerMemberName] string propertyName = null) {
            if (Equals(member, value))
                return false;
            member = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The callers pass nameof explicitly, so CallerMemberName only applies when no name is
        /// given.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
