/*
 * Lists all customers in an observable collection viewed through its default collection view. That
 * view filters by name or Tinb as the search text changes. Commands act on items whose IsSelected
 * flag is set, and UpdateSelection keeps that flag matched to SelectedCustomer. Add and edit open
 * a modal AddEditMyCustomerWindow with its view model. An added customer is saved inside the
 * dialog and only appended here. An edited customer is saved here with Update after the dialog
 * returns true. Delete asks for confirmation, then removes each flagged customer from the
 * repository and the collection.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.Customers.View;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Customers.ViewModel
{
    
    public class CustomerViewModel:ViewModelBase
    {
        private ICustomerRepository customerRepository;
        public CustomerViewModel( IUnitOfWork unitOfWork)
        {
            customerRepository = unitOfWork.Customers;
            Customers = new ObservableCollection<CustomerModel>(customerRepository.GetAll());
            // The default view is shared by every binding to the same collection, so the filter
            // applies wherever Customers is shown.
            FilteredCustomers = CollectionViewSource.GetDefaultView(Customers);
            FilteredCustomers.Filter = FilterCustomer;
            OpenAddDialogCommand = new RelayCommand(AddItem); ;
            // Edit and delete are enabled only while at least one customer is flagged.
            OpenEditDialogCommand= new RelayCommand(EditSelectedItem, CanEditSelectedItem);
            DeleteItemCommand=new RelayCommand(DeleteItem,CanEditSelectedItem);
            // SelectedCustomer is still null here, so every loaded flag is cleared.
            UpdateSelection();
        }

       
        public ObservableCollection<CustomerModel> Customers { get; set; }
        public ICollectionView FilteredCustomers { get; set; }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refresh reruns FilterCustomer over every item with the new text.
                FilteredCustomers.Refresh();
            }
        }
        
        
        
        
        /// <summary>
        /// Matches are case-insensitive substrings of Name or Tinb, and a null field counts as no
        /// match. For example, "ali" matches a Name of "Ali Reza". Non-customer items are hidden.
        /// </summary>
        private bool FilterCustomer(object obj)
        {
            if (obj is CustomerModel customer)
            {
                if (string.IsNullOrWhiteSpace(SearchText))
                    return true;

                return (customer.Name?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                        customer.Tinb?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true);
            }
            return false;
        }





        private CustomerModel _selectedCustomer;

        public CustomerModel SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                _selectedCustomer = value;
                OnPropertyChanged(nameof(SelectedCustomer));
                // Selecting a row resets all flags, so the chosen row becomes the only flagged
                // one.
                UpdateSelection();
            }
        }

        public  string _text;
        public string Text
        {
            get => _text;
            set { _text = value; OnPropertyChanged(nameof(Text)); }
        }



        public ICommand OpenEditDialogCommand { get; set; }
        public ICommand OpenAddDialogCommand { get; set; }
        public ICommand DeleteItemCommand { get; set; }

        private async void AddItem()
        {
            var customerWindowVM = App.ServiceProvider.GetRequiredService<AddEditMyCustomeViewModel>();

            var customerWindow = new AddEditMyCustomerWindow
            {
                Owner = UtilityConstant.ParentWindow,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                DataContext = customerWindowVM
            };
            // The window closes when the dialog view model raises RequestClose.
            customerWindowVM.RequestClose += customerWindow.CloseCommand;
            customerWindow = (AddEditMyCustomerWindow)LocationOfChildWindow.SetLocation(customerWindow, UtilityConstant.ParentWindow);
            var result = customerWindow.ShowDialog();


            if (result == true)
            {
                // The dialog has already saved the customer, so it only needs adding to the list.
                // Refresh applies the current filter to it.
                this.Customers.Add(customerWindowVM.Customer);
                FilteredCustomers.Refresh();
                CustomMessageBox.ShowDialog("مشتری با موفقیت ذخیره شد", "ثبت", "S", UtilityConstant.ParentWindow);
            }
        }

        private async void DeleteItem()
        {
            // The list is copied first because the loop below removes items from Customers.
            var selectedItems = this.Customers.Where(item => item.IsSelected).ToList();
            var massage = $"آیا از حذف {selectedItems.Count} مورد انتخاب شده مطمئن هستی؟";
            var result = CustomMessageBoxWithButton.ShowDialog(massage, "حذف", "W", UtilityConstant.ParentWindow);

            if (result)
            {
                foreach (var item in selectedItems)
                {
                    customerRepository.Delete(item.CustomerId);
                    this.Customers.Remove(item);
                }

            }

        }

       


        private async void EditSelectedItem()
        {

            var selectCustomer = this.Customers.Where(item => item.IsSelected).ToList();
            // More than one flagged item is refused before any dialog opens.
            if (selectCustomer.Count > 1)
            {
                CustomMessageBox.ShowDialog("برای ویرایش لطفا فقط یک ایتم را انتخاب کنید", "انتخاب چندگانه", "W", UtilityConstant.ParentWindow);
                return;
            }
            var selectedItem = this.Customers.FirstOrDefault(item => item.IsSelected);
            if (selectedItem != null)
            {
                var customerFactory= App.ServiceProvider.GetRequiredService<Func<CustomerModel, AddEditMyCustomeViewModel>>();
                // The factory builds the edit-mode view model around the selected instance itself,
                // not a copy.
                var customerWindowVM=customerFactory(selectedItem);

                var customerWindow = new AddEditMyCustomerWindow
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                    DataContext = customerWindowVM
                };

                customerWindowVM.RequestClose += customerWindow.CloseCommand;

                customerWindow = (AddEditMyCustomerWindow)LocationOfChildWindow.SetLocation(customerWindow, UtilityConstant.ParentWindow);
                var result = customerWindow.ShowDialog();

                if (result == true)
                {
                    // The success message shows only when Update returns true.
                    if (customerRepository.Update(customerWindowVM.Customer))
                    {
                        FilteredCustomers.Refresh();
                        CustomMessageBox.ShowDialog("مشتری با موفقیت ویرایش شد", "ویرایش", "S", UtilityConstant.ParentWindow);
                    }
                }

            }
            // Flags are reset to match SelectedCustomer after the dialog, whatever its result.
            UpdateSelection();
        }

        private bool CanEditSelectedItem() => this.Customers.Any(item => item.IsSelected);

        /// <summary>
        /// Compares by reference, so only the exact SelectedCustomer instance stays flagged, and
        /// every item is cleared when it is null.
        /// </summary>
        private void UpdateSelection()
        {
            var items = this.Customers;
            foreach (var item in items)
            {
                if (item != SelectedCustomer)
                {
                    item.IsSelected = false;
                    continue;
                }
                item.IsSelected = true;

            }
        }
    }
}
