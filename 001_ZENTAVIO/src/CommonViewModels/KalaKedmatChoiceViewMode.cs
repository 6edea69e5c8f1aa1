/*
 * Backs a dialog for choosing a goods or service item. The constructor takes the KalaKedmat
 * repository from the unit of work, copies all items into an observable list, and filters its
 * default view on Sstid or Sstt as SearchText changes. Assigning SelectedItem clears the
 * IsSelected box of every other item. Ok and Cancel only raise RequestClose with true or false,
 * and Ok does not require a selection. A window-side subscriber must close the dialog and read
 * SelectedItem.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;

using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.CommonViewModels
{
    public class KalaKedmatChoiceViewMode : ViewModelBase
    {
        public KalaKedmatChoiceViewMode( IUnitOfWork unitOfWork)
        {
            // Only the KalaKedmat repository of the unit of work is used, and only once, to fill
            // the list.
            IKalaKedmatRepository kalasRepository = unitOfWork.KalaKedmat;
            // A snapshot taken at construction; items the repository gains or loses later do not
            // appear.
            LoadItems = new System.Collections.ObjectModel.ObservableCollection<BaseModels.KalaKedmatModel>(kalasRepository.GetAll());

            FilteredItems = CollectionViewSource.GetDefaultView(LoadItems);
            FilteredItems.Filter = FilterItems;

            
        }

        #region نشانگر ها
        public System.Collections.ObjectModel.ObservableCollection<BaseModels.KalaKedmatModel> LoadItems { get; set; }
        public System.ComponentModel.ICollectionView FilteredItems { get; set; }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Refreshing runs FilterItems again over every item, so the visible list follows
                // the search text.
                FilteredItems.Refresh();
            }
        }

        private BaseModels.KalaKedmatModel _selectedItem;
        public BaseModels.KalaKedmatModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
                UpdateSelection();
            }
        }

        public string _text;
        public string Text { 
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        private bool FilterItems(object obj)
        {
            if (obj is BaseModels.KalaKedmatModel item)
            {
                // Matches the search text against either Sstid or Sstt. With empty text both flags
                // are true; a null Sstt (the description is optional) never matches.
                bool result1 = string.IsNullOrEmpty(SearchText) ||
                   item.Sstid.Contains(SearchText, StringComparison.OrdinalIgnoreCase);
                bool result2 = string.IsNullOrEmpty(SearchText) ||
                   item.Sstt?.Contains(SearchText, StringComparison.OrdinalIgnoreCase) == true;
                // For example, with SearchText "ab", an item with Sstid "XAB1" shows even when its
                // Sstt is null, because one matching field is enough.
                return result1 || result2;
            }
            // An object that is not a KalaKedmatModel is always hidden.
            return false;
        }
        #endregion        

        /// <summary>
        /// Both commands are built anew on each read and are always enabled, since no can-execute
        /// check is given.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(OnOk);
        public ICommand CancelCommand => new RelayCommand(OnCancel);

        /// <summary>
        /// The whole list is walked, so items hidden by the search do not stay checked beside the
        /// selected one.
        /// </summary>
        private void UpdateSelection()
        {
            foreach (BaseModels.KalaKedmatModel item in LoadItems)
            {
                if (item != SelectedItem)
                {
                    item.IsSelected = false;
                }
            }
        }

        private void OnOk()
        {
            CloseDialog(true);
        }
        private void OnCancel()
        {
            CloseDialog(false);
        }

        /// <summary>
        /// If nothing subscribes, CloseDialog does nothing and the dialog stays open.
        /// </summary>
        public event Action<bool?> RequestClose;
        private void CloseDialog(bool? dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }
}
