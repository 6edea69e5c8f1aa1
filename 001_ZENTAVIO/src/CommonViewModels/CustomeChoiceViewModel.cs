/*
 * Backs a customer picker dialog. The constructor copies all customers into an observable list and
 * filters its default view by name as SearchText changes. Assigning SelectedCustomer, for example
 * through a binding, clears the IsSelected box of every other customer. Unlike the company picker,
 * it does not watch the items' own changes. Ok and Cancel close the surrounding MaterialDesign
 * DialogHost through its routed close command, passing true or false as the dialog result. Ok
 * closes the dialog even when no customer is selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;

using ZENTAVIO.Utility;

namespace ZENTAVIO.CommonViewModels
{
    public class CustomeChoiceViewModel : ViewModelBase
    {
        public CustomeChoiceViewModel(ICustomerRepository customerRepository)
        {
            // A snapshot of the repository at construction; customers the repository gains or
            // loses later do not appear.
            Customer = new System.Collections.ObjectModel.ObservableCollection<BaseModels.CustomerModel>(customerRepository.GetAll());

            FilteredCustomers = System.Windows.Data.CollectionViewSource.GetDefaultView(Customer);
            FilteredCustomers.Filter = FilterCustomers;

            CancelCommand = new RelayCommand(Cancel);
            OkCommand = new RelayCommand(Ok);
           
        }
        #region نشانگر ها
        public System.Collections.ObjectModel.ObservableCollection<BaseModels.CustomerModel> Customer { get; set; }
        public System.ComponentModel.ICollectionView FilteredCustomers { get; set; }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refreshing runs FilterCustomers again over every customer; an empty or null
                // search shows all of them.
                FilteredCustomers.Refresh();
            }
        }

        private BaseModels.CustomerModel _selectedCustomer;
        public BaseModels.CustomerModel SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                _selectedCustomer = value;
                OnPropertyChanged(nameof(SelectedCustomer));
                UpdateSelection();
            }
        }

        private bool FilterCustomers(object obj)
        {
            if (obj is BaseModels.CustomerModel customer)
            {
                // A customer without a name (allowed when adding or importing) never matches.
                return string.IsNullOrEmpty(SearchText) ||
                       customer.Name?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true;
            }
            // An object that is not a CustomerModel is always hidden.
            return false;
        }
        #endregion

        public ICommand CancelCommand { get;}
        public ICommand OkCommand { get;}

        private void Cancel()
        {
            // A routed command executed with a null target is sent from the element that has
            // keyboard focus. The close only works when that element sits inside a DialogHost,
            // which then gets false as its result.
            DialogHost.CloseDialogCommand.Execute(false ,null);
        }
        private void Ok()
        {
            // The dialog result is true whether or not SelectedCustomer was set, so the caller
            // must check the selection itself.
            DialogHost.CloseDialogCommand.Execute(true, null);
        }

        /// <summary>
        /// Unchecks every customer except the selected one, hidden ones included.
        /// </summary>
        private void UpdateSelection()
        {
            foreach (BaseModels.CustomerModel item in Customer)
            {
                if (item != SelectedCustomer)
                {
                    item.IsSelected = false;
                }
            }
        }


    }

}
