/*
 * Lets the user add, edit and delete the shipping goods held in the view model's Invoice.Sg
 * collection. Each add or edit opens AddEditKalaHameShodeh as a modal dialog placed relative to
 * the parent window. The row to edit or delete comes from the grid selection kept in
 * _selectedShippingGood. ViewModel is taken from the DataContext on Loaded, so the buttons depend
 * on that having run with a ChoiceAllItemsInvoiceViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh
{
    public partial class BarnamehSpecification : UserControl
    {
        /// <summary>
        /// Set only by the grid's selection handler and cleared after a delete.
        /// </summary>
        private ShippingGood _selectedShippingGood; // برای نگهداری آیتم انتخاب‌شده در جدول

        public ChoiceAllItemsInvoiceViewModel ViewModel { get; set; } 

        public BarnamehSpecification()
        {
            InitializeComponent();
            this.Loaded += Onload;
        }

        private void Onload(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ChoiceAllItemsInvoiceViewModel viewModel)
            {
                // The add and delete handlers read ViewModel, so it has to be set here before any
                // button is used.
                ViewModel = viewModel;
            }
            else
            {
                MessageBox.Show("DataContext is not of type ChoiceAllItemsInvoiceViewModel." + Environment.NewLine + "ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh.BarnamehSpecification" + Environment.NewLine + "DataContext is: " + this.DataContext?.GetType().Name);
            }
        }

        private void AddBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // فراخوانی کنترل جدید برای افزودن یا ویرایش ShippingGood
            var addEditKalaHameShodehWindow = new AddEditKalaHameShodeh();

            // SetLocation returns the window it positioned; the cast restores the dialog type so
            // its own properties can be set.
            addEditKalaHameShodehWindow = (AddEditKalaHameShodeh)LocationOfChildWindow.SetLocation(addEditKalaHameShodehWindow, UtilityConstant.ParentWindow);


            addEditKalaHameShodehWindow.TextofOkButton = "اضافه";
            // Only a true result, meaning OK with both fields filled, adds a good; false or null
            // leaves the list unchanged.
            if (addEditKalaHameShodehWindow.ShowDialog()==true)
            {
                // اضافه کردن آیتم جدید به لیست
                if (ViewModel.Invoice?.Sg == null)
                {
                    // A missing collection is created on the first add, so the new good becomes
                    // its only item.
                    ViewModel.Invoice.Sg = new System.Collections.ObjectModel.ObservableCollection<ShippingGood>();

                }
                ViewModel.Invoice.Sg.Add(addEditKalaHameShodehWindow.NewShippingGood);
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedShippingGood != null)
            {
                // Prefilling writes straight into the dialog's text boxes through its Sgid and Sgt
                // properties.
                var addEditKalaHameShodehWindow = new AddEditKalaHameShodeh
                {
                    Sgid = _selectedShippingGood.Sgid,
                    Sgt = _selectedShippingGood.Sgt
                };

                addEditKalaHameShodehWindow = (AddEditKalaHameShodeh)LocationOfChildWindow.SetLocation(addEditKalaHameShodehWindow, UtilityConstant.ParentWindow);



                addEditKalaHameShodehWindow.TextofOkButton = "ویرایش";
                // The fields are copied into the selected object rather than replacing it, so it
                // keeps its place in the collection.
                if (addEditKalaHameShodehWindow.ShowDialog() == true)
                {
                    // ویرایش آیتم انتخاب‌شده
                    _selectedShippingGood.Sgid = addEditKalaHameShodehWindow.NewShippingGood.Sgid;
                    _selectedShippingGood.Sgt = addEditKalaHameShodehWindow.NewShippingGood.Sgt;
                }
            }
            else
            {
                MessageBox.Show("Please select an item to edit.", "No Selection", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The selection is cleared with the removed item, so a later edit or delete asks for a new
        /// row.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedShippingGood != null)
            {
                // حذف آیتم انتخاب‌شده از لیست
                ViewModel.Invoice?.Sg?.Remove(_selectedShippingGood);
                _selectedShippingGood = null;
            }
            else
            {
                MessageBox.Show("Please select an item to delete.", "No Selection", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // A selection that is not a ShippingGood, including a cleared selection, leaves the
            // previous item selected here.
            if (dataGrid?.SelectedItem is ShippingGood selectedItem)
            {
                _selectedShippingGood = selectedItem;
            }
        }
    }

}
