/*
 * Lets the user pick which invoice columns are visible and stores the choice. One row is built per
 * public InvoiceModel property, taking its starting value from the
 * UtilityConstant.InvoiceColumnVisibility dictionary. The select-all check box is kept in a
 * three-state sync with those rows. Saving writes every row to tblColumnVisibilities and to the
 * same dictionary, then commits once. Closing without a save compares the rows with the stored
 * table and offers to save, discard or stay open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Invoices.View
{
    public partial class ColumnSettingsWindow : Window
    {
        private readonly AppDbContext _context;
        private bool _isSaved = false;
        private int _visibleCount = 0;
        private int _totalCount = 0;

        public ColumnSettingsWindow(IUnitOfWork unitOfWork)
        {
            InitializeComponent();
            _context = unitOfWork.Context;
            LoadColumnVisibility();
            _totalCount = ColumnsListView.Items.Count;
            
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
            {
                // Each row gets its own handler that captures that row, so a tick or untick in the
                // list re-checks the select-all state; UnsubscribePropertyChanged does not remove
                // this handler.
                item.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(ColumnVisibilityModel.IsVisible))
                    {
                        if (item.IsVisible) _visibleCount++;
                        else _visibleCount--;
                        UpdateSelectAllCheckBox();
                    }
                };
            }
        }

        // بارگذاری تنظیمات از دیتابیس
        private void LoadColumnVisibility()
        {
            // Properties named here get no row; every other public property of InvoiceModel
            // becomes one, in the order reflection returns them.
            var excludedProperties = new HashSet<string> { "IsSelected","Company","InvoiceItems","InvoiceId", "CompanyId" };
            var columns = typeof(InvoiceModel).GetProperties()
            .Where(p => !excludedProperties.Contains(p.Name))
            .Select(p => new ColumnVisibilityModel
            {
                ColumnName = p.Name,
                DisplayName = ModelsHelper.GetDisplayName(p),
                IsVisible = UtilityConstant.InvoiceColumnVisibility.TryGetValue(p.Name, out var visibility) ? visibility : true
            })
            .ToList();

            ColumnsListView.ItemsSource = new ObservableRangeCollection<ColumnVisibilityModel>(columns);
        }

        // ذخیره تنظیمات در دیتابیس
        private void SaveSettings()
        {
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
            {
                // Find looks up by primary key, so ColumnName is the key; an existing row is
                // changed in place through change tracking and a missing one is queued as a new
                // row.
                var existing = _context.tblColumnVisibilities.Find(item.ColumnName);

                if (existing == null)
                {
                    _context.tblColumnVisibilities.Add(new ColumnVisibilityModel
                    {
                        ColumnName = item.ColumnName,
                        IsVisible = item.IsVisible
                    });
                }
                else
                {
                    existing.IsVisible = item.IsVisible;
                }

                // The dictionary is updated along with the table, so the next LoadColumnVisibility
                // starts from the saved values.
                UtilityConstant.InvoiceColumnVisibility[item.ColumnName] = item.IsVisible;
            }

            // One SaveChanges commits every add and update together; _isSaved then stops OnClosing
            // from prompting when SaveButton_Click closes the window.
            _context.SaveChanges();
            _isSaved = true;
        }

        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            // Item_PropertyChanged is detached while every row is set and attached again
            // afterwards, so it does not re-check the select-all state once per row.
            UnsubscribePropertyChanged();
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
            {
                item.SetIsVisibleSilently(true);
            }
            SubscribePropertyChanged();
            // Items.Refresh redraws the rows from their current IsVisible values.
            RefreshListView();
            UpdateSelectAllCheckBox();
        }

        private void ChkSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            UnsubscribePropertyChanged();
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
            {
                item.SetIsVisibleSilently(false);
            }
            SubscribePropertyChanged();
            RefreshListView();
            UpdateSelectAllCheckBox();
        }

        private void UnsubscribePropertyChanged()
        {
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
                item.PropertyChanged -= Item_PropertyChanged;
        }
        private void SubscribePropertyChanged()
        {
            foreach (var item in ColumnsListView.Items.Cast<ColumnVisibilityModel>())
                item.PropertyChanged += Item_PropertyChanged;
        }
        private void RefreshListView()
        {
            ColumnsListView.Items.Refresh();
        }
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ColumnVisibilityModel.IsVisible))
            {
                UpdateSelectAllCheckBox();
            }
        }
        private void UpdateSelectAllCheckBox()
        {
            // With 5 rows, 5 visible gives true, 0 gives false and 2 gives null; an empty list
            // counts as all visible and gives true. Setting IsChecked raises the matching Checked,
            // Unchecked or Indeterminate event, and in the all and none cases those handlers only
            // re-apply values that already match.
            var items = ColumnsListView.Items.Cast<ColumnVisibilityModel>().ToList();
            int visibleCount = items.Count(i => i.IsVisible);
            if (visibleCount == items.Count)
                chkSelectAll.IsChecked = true;
            else if (visibleCount == 0)
                chkSelectAll.IsChecked = false;
            else
                chkSelectAll.IsChecked = null; // حالت حد واسط
        }

        //در بازگشایی پنجره این حالت رخ می دهد
        private void ChkSelectAll_Indeterminate(object sender, RoutedEventArgs e)
        {
            // Raised when UpdateSelectAllCheckBox sets null; unlike the Checked and Unchecked
            // handlers, this one leaves the rows untouched.
            chkSelectAll.IsChecked = null;
        }

        // ذخیره
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // SaveSettings runs before Close so _isSaved is already true when OnClosing checks it.
            SaveSettings();
            DialogResult = true;
            Close();
        }

        // لغو
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Changes are detected by comparing each item with the stored row; a column with no
            // stored row counts as visible, the same default the window loads it with.
            if (!_isSaved && ColumnsListView.Items.Cast<ColumnVisibilityModel>().Any(item =>
                (_context.tblColumnVisibilities.FirstOrDefault(s => s.ColumnName == item.ColumnName)?.IsVisible ?? true) != item.IsVisible))
            {
                var result = MessageBox.Show("تغییرات ذخیره نشده است. آیا می‌خواهید ذخیره کنید؟",
                    "هشدار", MessageBoxButton.YesNoCancel);

                // Yes saves and lets the close go on, No closes without saving, and Cancel keeps
                // the window open through e.Cancel.
                if (result == MessageBoxResult.Yes)
                    SaveSettings();
                else if (result == MessageBoxResult.Cancel)
                    e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
