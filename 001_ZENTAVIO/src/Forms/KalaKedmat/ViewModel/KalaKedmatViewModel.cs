/*
 * Runs the list screen for KalaKedmatModel items. Every item is loaded once into KalaKedmats, and
 * FilteredKalaKedmats is the default view of that collection, filtered by SearchText. Add, edit
 * and delete act on the items whose IsSelected flag is set. The add and edit commands open the
 * add/edit dialog with a view model resolved from the service provider and wire its RequestClose
 * to the window. The dialog stores added items, which are then appended here; edits are stored
 * here with Update after the dialog returns true.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.Invoices.ViewModel;
using ZENTAVIO.Forms.KalaKedmat.View;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.KalaKedmat.ViewModel
{
    public class KalaKedmatViewModel : ViewModelBase
    {
        private IKalaKedmatRepository kalaKedmatRepository;
        public KalaKedmatViewModel(IUnitOfWork unitOfWork)
        {
            kalaKedmatRepository = unitOfWork.KalaKedmat;
            KalaKedmats = new ObservableCollection<KalaKedmatModel>(kalaKedmatRepository.GetAll());
            // GetDefaultView returns the view WPF shares for this collection, so the filter set
            // next also applies to controls bound straight to KalaKedmats.
            FilteredKalaKedmats = CollectionViewSource.GetDefaultView(KalaKedmats);
            FilteredKalaKedmats.Filter = FilterKalaKedmat;
        }

        public ObservableCollection<KalaKedmatModel> KalaKedmats { get; set; }
        public ICollectionView FilteredKalaKedmats { get; set; }
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refresh reruns FilterKalaKedmat over every item each time SearchText is set.
                FilteredKalaKedmats.Refresh();
            }
        }
        private KalaKedmatModel _selectedKalaKedmat;
        public KalaKedmatModel SelectedKalaKedmat
        {
            get => _selectedKalaKedmat;
            set
            {
                _selectedKalaKedmat = value;
                OnPropertyChanged(nameof(SelectedKalaKedmat));
            }
        }
        public string _text;
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
        private bool FilterKalaKedmat(object obj)
        {
            if (obj is KalaKedmatModel kalaKedmatModel)
            {
                // An empty search matches everything; otherwise an item stays when either Sstid or
                // Sstt contains the text, ignoring case, so "12" keeps an item whose Sstid is
                // "1234567890123".
                bool matchesSstid = string.IsNullOrEmpty(SearchText) ||
                              kalaKedmatModel.Sstid.Contains(SearchText, StringComparison.OrdinalIgnoreCase);

                bool matchesSstt = string.IsNullOrEmpty(SearchText) ||
                                  kalaKedmatModel.Sstt?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true;

                return matchesSstid || matchesSstt; // شرط OR به جای AND
            }

            // Anything in the view that is not a KalaKedmatModel is hidden.
            return false;
        }
        // دکمه ویرایش
        public ICommand OpenEditDialogCommand => new RelayCommand(EditSelectedItem, CanEditSelectedItem);

        // دکمه افزودن
        public ICommand OpenAddDialogCommand => new RelayCommand(AddItem);

        // دکمه حذف
        public ICommand DeleteItemCommand => new RelayCommand(DeleteItem, CanEditSelectedItem);

        // متد افزودن
        private void AddItem()
        {
            // گرفتن ViewModel از DI
            var dialogViewModel = App.ServiceProvider.GetRequiredService<AddEditKalaKedmatViewModel>();

            // ایجاد پنجره و تنظیم DataContext
            var dialog = new AddEditKalaKedmatWindow
            {
                Owner = UtilityConstant.ParentWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = dialogViewModel
            };

            // ثبت رویداد بستن پنجره
            dialogViewModel.RequestClose += dialog.CloseCommand;
            // موقعیت یابی فرم
            dialog = (AddEditKalaKedmatWindow)LocationOfChildWindow.SetLocation(dialog, UtilityConstant.ParentWindow);

            // باز کردن پنجره
            if (dialog.ShowDialog() == true)
            {
                // The dialog has already stored the item through AddWithCheckRepeat, so only the
                // in-memory collection is added to; Refresh applies the current filter to the new
                // row.
                KalaKedmats.Add(dialogViewModel.KalaKemat);
                FilteredKalaKedmats.Refresh();
                CustomMessageBox.ShowDialog("کالا /خدمت با موفقیت ذخیره شد", "ثبت", "S", UtilityConstant.ParentWindow);
            }
        }
        // متد حذف
        private void DeleteItem()
        {
            // ToList takes the selection first so the removals below do not change the sequence
            // being looped over; DeleteItemCommand runs only when CanEditSelectedItem finds at
            // least one selected item.
            var selectedItem = KalaKedmats
                 .Where(item => item.IsSelected)
                 .ToList();
            var message = "آیا از حذف " + (selectedItem.Count.ToString()) + " مورد انتخاب شده مطمئن هستی؟";
            if (CustomMessageBoxWithButton.ShowDialog(message, "حذف", "W", UtilityConstant.ParentWindow))
            {
                foreach (var item in selectedItem)
                {
                    // Each item is deleted from the repository by its id and then removed from the
                    // list, one at a time.
                    kalaKedmatRepository.Delete(item.KalaKedmatId);
                    KalaKedmats.Remove(item);
                }
            }
        }
        // متد ویرایش
        private void EditSelectedItem()
        {
            var selectedItems = KalaKedmats
                .Where(item => item.IsSelected)
                .ToList();
            // Editing needs exactly one selected item; two or more give a warning and open
            // nothing.
            if (selectedItems.Count > 1)
            {
                CustomMessageBox.ShowDialog("برای ویرایش لطفا فقط یک ایتم را انتخاب کنید", "انتخاب چندگانه", "W", UtilityConstant.ParentWindow);
            }
            else
            {
                var selectedItem = KalaKedmats.FirstOrDefault(item => item.IsSelected);
                if (selectedItem != null)
                {
                    // گرفتن Factory از DI Container
                    var viewModelFactory = App.ServiceProvider.GetRequiredService<Func<KalaKedmatModel, AddEditKalaKedmatViewModel>>();

                    // ایجاد ViewModel با پارامتر editingKalaKedmat
                    var dialogViewModel = viewModelFactory(selectedItem);

                    // ایجاد پنجره و تنظیم DataContext
                    var dialog = new AddEditKalaKedmatWindow
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        DataContext = dialogViewModel
                    };

                    // ثبت رویداد بستن پنجره
                    dialogViewModel.RequestClose += dialog.CloseCommand;
                    // موقعیت یابی فرم
                    dialog = (AddEditKalaKedmatWindow)LocationOfChildWindow.SetLocation(dialog, UtilityConstant.ParentWindow);

                    // باز کردن پنجره
                    if (dialog.ShowDialog() == true)
                    {
                        // The list is refreshed only when Update reports success; otherwise the
                        // snapshot is copied back as on cancel.
                        if (kalaKedmatRepository.Update(dialogViewModel.KalaKemat))
                        {
                            // Refresh reapplies the filter, since the edited Sstid or Sstt may no
                            // longer match SearchText.
                            FilteredKalaKedmats.Refresh();
                            CustomMessageBox.ShowDialog("کالا /خدمت با موفقیت ویرایش شد", "ویرایش", "W", UtilityConstant.ParentWindow);
                        }
                        else
                            PropertyCopier<KalaKedmatModel, KalaKedmatModel>.Copy(dialogViewModel.OrginalKalaKemat, dialogViewModel.KalaKemat);
                    }
                    else
                        // Closing through the window frame skips OnCancel, so the snapshot is
                        // copied back here.
                        PropertyCopier<KalaKedmatModel, KalaKedmatModel>.Copy(dialogViewModel.OrginalKalaKemat, dialogViewModel.KalaKemat);

                    // Runs after every outcome of the dialog to clear the selection flags left
                    // from before the edit.
                    UpdateSelection();
                }
            }
        }
        public bool CanEditSelectedItem()
        {
            // Used by both edit and delete as their can-execute check: true once any item has
            // IsSelected set.
            return KalaKedmats.Any(k => k.IsSelected);
        }

        // به‌روزرسانی انتخاب آیتم
        private void UpdateSelection()
        {
            // Enumerating the view visits only items that pass the filter, so hidden items keep
            // their IsSelected flag; every visible item other than SelectedKalaKedmat is cleared.
            foreach (KalaKedmatModel k in FilteredKalaKedmats)
            {
                if (k != SelectedKalaKedmat)
                {
                    k.IsSelected = false;
                }
            }
        }
    }
}
