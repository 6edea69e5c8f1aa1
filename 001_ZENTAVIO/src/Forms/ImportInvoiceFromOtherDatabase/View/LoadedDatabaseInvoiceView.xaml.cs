/*
 * Shows the loaded old invoices in a grid whose columns are built in code when the control loads:
 * one text column per OldInvoiceModel property, headed by its display name and bound by property
 * name.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.View
{
    /// <summary>
    /// Interaction logic for LoadedDatabaseInvoiceView.xaml
    /// </summary>
    public partial class LoadedDatabaseInvoiceView : UserControl
    {
        public LoadedDatabaseInvoiceView()
        {
            InitializeComponent();
        }
        private void SetDataGridHeaders()
        {
            InvoiceDataGrid.Columns.Clear(); // پاک کردن ستون‌های قبلی

            foreach (var prop in typeof(OldInvoiceModel).GetProperties())
            {
                // Items is the invoice's collection of item rows, so it gets no column.
                if (prop.Name == nameof(OldInvoiceModel.Items)) continue;

                var displayName = ZENTAVIO.Helper.ModelsHelper.GetDisplayName(prop);

                InvoiceDataGrid.Columns.Add(new DataGridTextColumn()
                {
                    Header = displayName,
                    Binding = new Binding(prop.Name)
                });
            }
        }
        

        /// <summary>
        /// Loaded fires again each time the view model swaps this same instance back in, and the
        /// columns are rebuilt from scratch each time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetDataGridHeaders();
        }
    }
}
