/*
 * Backs a single-choice company picker dialog. The constructor copies every company from the
 * repository into an observable list and puts a search filter on its default view. It also
 * attaches a handler to each item's property changes. Checking an item's box moves SelectedCompany
 * through Company_PropertyChanged, and that setter clears the other boxes. Ok and Cancel close the
 * dialog only by raising RequestClose, with true or false. A window-side subscriber must listen to
 * that event. ThisWindow is passed as the owner window for the connection check and its warning.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.Helper;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;

namespace ZENTAVIO.CommonViewModels
{
    public class CompanyChoiceViewModel : ViewModelBase
    {
      public Window ThisWindow;
        public CompanyChoiceViewModel(Database.ICompanyRepository companyRepository)
        {
            // The list is a snapshot taken once, here; companies the repository gains or loses
            // later do not show up in this dialog.
            Companies = new System.Collections.ObjectModel.ObservableCollection<BaseModels.CompanyModel>(companyRepository.GetAll());

            // The default view of a collection is the one WPF shares with every control bound
            // directly to Companies, so the filter set next applies to those controls too.
            FilteredCompanies = CollectionViewSource.GetDefaultView(Companies);
            FilteredCompanies.Filter = FilterCompanies;

            CancelCommand = new RelayCommand(Cancel);
            OkCommand = new RelayCommand(Ok);
            // Because the handler is attached before the reset, an item that arrives checked
            // raises the handler when it is cleared. SelectedCompany is still null, so the handler
            // only sets it to null again, and the dialog opens with nothing checked.
            foreach (var item in Companies)
            {
                item.PropertyChanged += Company_PropertyChanged;
                item.IsSelected = false;
            }

        }

        /// <summary>
        /// Keeps a single selection. Checking an item makes it SelectedCompany, and the setter then
        /// unchecks all the others, hidden ones included. Unchecking the current one falls back to
        /// any still-checked item, or to null when none are checked.
        /// </summary>
        private void Company_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseModels.CompanyModel.IsSelected))
            {
                var changedItem = sender as BaseModels.CompanyModel;

                // Setting SelectedCompany below clears every other box, and each of those clears
                // re-enters this handler. Such an item is not SelectedCompany, so it takes neither
                // branch, and the Any check still finds the newly checked item, so the new
                // selection stands.
                if (changedItem.IsSelected==true)
                {
                    // Update the SelectedCompany property when an item is selected, even if it's already selected
                    SelectedCompany = changedItem;
                }
                else
                    if (SelectedCompany == changedItem)
                {
                    // If the currently selected company is deselected, reset the SelectedCompany property
                    SelectedCompany = Companies.FirstOrDefault(c => c.IsSelected);
                }
                // If all items are deselected, set SelectedCompany to null
                if (!Companies.Any(c => c.IsSelected))
                {
                    SelectedCompany = null;
                }
            }
        }
        #region نشانگر ها
        public System.Collections.ObjectModel.ObservableCollection<BaseModels.CompanyModel> Companies { get; set; }
        public System.ComponentModel.ICollectionView FilteredCompanies { get; set; }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refresh runs FilterCompanies again for every item, so the visible list follows
                // each keystroke.
                FilteredCompanies.Refresh();
            }
        }

        private BaseModels.CompanyModel _selectedCompany;
        public BaseModels.CompanyModel SelectedCompany
        {
            get => _selectedCompany;
            set
            {
                _selectedCompany = value;
                OnPropertyChanged(nameof(SelectedCompany));
                UpdateSelection();
            }
        }

        private bool FilterCompanies(object obj)
        {
            if (obj is BaseModels.CompanyModel company)
            {
                // The search matches a part of Name or Tins, ignoring case. For example, "ab"
                // matches the Name "Tabriz Co". A null Name or Tins makes the comparison null >=
                // 0, which is false, so that field does not match. An empty or null search shows
                // every company.
                return string.IsNullOrEmpty(SearchText) ||
                      company.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0
                      || company.Tins?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            // An object that is not a CompanyModel is always hidden.
            return false;
        }

        private string _subTitleText = "از لیست زیر فروشنده مورد نظر را انتخاب کنید";
        public string SubTitleText
        {
            get => _subTitleText;
            set
            {
                _subTitleText = value;
                OnPropertyChanged(nameof(SubTitleText));
                FilteredCompanies.Refresh();
            }
        }

        private string _titleText = "لیست شرکت های /اشخاص فروشنده ذخیره شده";
        public string TitleText
        {
            get => _titleText;
            set
            {
                _titleText = value;
                OnPropertyChanged(nameof(TitleText));
                FilteredCompanies.Refresh();
            }
        }

        #endregion

        public ICommand CancelCommand { get;}
        public ICommand OkCommand { get;}

        public ICommand CheckConnectionToMoaddyanCommand
        {
            // Each read builds a new RelayCommand. CanEditSelectedItem returns true, so the
            // command is always enabled and the null check happens inside the handler instead.
            get => new RelayCommand(OnCheckConnectionToMoaddyan, CanEditSelectedItem);
        }
        private void Cancel()
        {
            CloseDialog(false);
        }
        private void Ok()
        {

            // Without a selection, Ok shows a warning and leaves the dialog open, so a true result
            // always comes with a non-null SelectedCompany.
            if (SelectedCompany != null)
            {
                CloseDialog(true);
            }
            else
                CustomMessageBox.Show("لطفا یک ایتم از لیست را انتخاب کنید", "هشدار");

        }
        private void OnCheckConnectionToMoaddyan()
        {
            if (SelectedCompany != null)
                Services.CheckConnectionToServerAndShowInfo(SelectedCompany, ThisWindow);
            else
            CustomMessageBox.Show("لطفا یک ایتم از لیست را انتخاب کنید", "هشدار", ThisWindow);
        }
        private bool CanEditSelectedItem()
        {
            return true;
        }
        /// <summary>
        /// Walks the whole list, not just the filtered view, so an item hidden by the search does
        /// not stay checked beside the selected one.
        /// </summary>
        private void UpdateSelection()
        {
            foreach (BaseModels.CompanyModel item in Companies)
            {
                if (item != SelectedCompany)
                {
                    item.IsSelected = false;                
                }
            }
        }
        /// <summary>
        /// RequestClose carries the dialog result. If nothing subscribes, CloseDialog does nothing
        /// and the dialog stays open.
        /// </summary>
        public event Action<bool?> RequestClose;
        private void CloseDialog(bool? dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }

}
