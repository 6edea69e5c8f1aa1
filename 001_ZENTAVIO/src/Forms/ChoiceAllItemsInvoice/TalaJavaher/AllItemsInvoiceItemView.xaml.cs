/*
 * Code-behind for this invoice type's item grid. Column visibility comes from the shared
 * UtilityConstant.InvoiceItemTalaJavaherColumnVisibility map. It is applied at construction, and
 * again when the settings dialog, opened with the key "InvoiceType13", closes with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.FillInvoice.ChoiceAllItemsInvoice.CommonView;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceItemView.xaml
    /// </summary>
    public partial class AllItemsInvoiceItemView : UserControl
    {
        public AllItemsInvoiceItemView()
        {
            InitializeComponent();
            UpdateColumnVisibilityOfInvoiceItem();
        }
        private void SettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            var settingsWindowFactory = App.ServiceProvider.GetRequiredService<Func<string, ColumnSettingsOfInvoiceItemWindow>>();
            var settingsWindow = settingsWindowFactory("InvoiceType13");
            settingsWindow = (ColumnSettingsOfInvoiceItemWindow)LocationOfChildWindow.SetLocation(settingsWindow, UtilityConstant.ParentWindow);
            _ = settingsWindow.ShowDialog();
            // A cancelled or closed dialog leaves the columns as they were.
            if (settingsWindow.DialogResult == true)
            {
                UpdateColumnVisibilityOfInvoiceItem();
            }
        }

        private void UpdateColumnVisibilityOfInvoiceItem()
        {
            var columnVisibility = UtilityConstant.InvoiceItemTalaJavaherColumnVisibility;
            foreach (var column in InvoiceItemDataGrid.Columns)
            {
                // Columns are matched by SortMemberPath. A column with no path or no map entry
                // keeps its current visibility, and a false entry collapses it.
                if (!string.IsNullOrEmpty(column.SortMemberPath) && columnVisibility.ContainsKey(column.SortMemberPath))
                {
                    column.Visibility = columnVisibility[column.SortMemberPath] ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
    }
}
