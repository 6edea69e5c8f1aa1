/*
 * Item grid view whose column visibility comes from a shared dictionary keyed by each column's
 * SortMemberPath. The visibility is applied once when the view is built. It is applied again after
 * the column settings dialog, opened from the settings button, is confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceItemView.xaml
    /// </summary>
    public partial class AllItemsInvoiceItemView
    {
        public AllItemsInvoiceItemView()
        {
            InitializeComponent();

            // This runs after InitializeComponent, because the grid columns exist only once the
            // XAML has loaded.
            UpdateColumnVisibilityOfInvoiceItem();
        }

        private void SettingsBtn_Click(object sender, RoutedEventArgs e)
        {

            var factory = App.ServiceProvider.GetRequiredService<Func<string, FillInvoice.ChoiceAllItemsInvoice.CommonView.ColumnSettingsOfInvoiceItemWindow>>();

            // The factory is resolved from the application service provider and given a string key
            // that selects the settings for this invoice type.
            var window = factory("InvoiceType11");

            window = (FillInvoice.ChoiceAllItemsInvoice.CommonView.ColumnSettingsOfInvoiceItemWindow)LocationOfChildWindow.SetLocation(window, UtilityConstant.ParentWindow);

            window.ShowDialog();
            // ShowDialog blocks, so the grid is refreshed only after the dialog has closed with a
            // true result.
            if (window.DialogResult == true)
            {
                UpdateColumnVisibilityOfInvoiceItem();
            }
        }
        private void UpdateColumnVisibilityOfInvoiceItem()
        {
            var visibilityDictionary = UtilityConstant.InvoiceItemFroshPymankariColumnVisibility;
            foreach (var column in InvoiceItemDataGrid.Columns)
            {
                // A column with no SortMemberPath, or with a key missing from the dictionary,
                // keeps its current visibility. A key mapped to false collapses the column.
                if (!string.IsNullOrEmpty(column.SortMemberPath) && visibilityDictionary.TryGetValue(column.SortMemberPath, out bool isVisible))
                {
                    column.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
    }
}
