using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View
{
    public partial class LoadedDatabaseCustomerView : UserControl
    {
        public LoadedDatabaseCustomerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the grid columns from the model's properties, using their display names as
        /// headers.
        /// </summary>
        private void SetDataGridHeaders()
        {
            // پاک کردن ستون‌های قبلی (در صورت وجود)
            InvoiceDataGrid.Columns.Clear();

            foreach (var prop in typeof(OldCustomerModel).GetProperties())
            {
                if (prop.Name == "Items") continue; // نادیده گرفتن پراپرتی Items
                string displayName = ModelsHelper.GetDisplayName(prop);
                // افزودن ستون با نام فارسی و Binding به پراپرتی مدل
                InvoiceDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = displayName,
                    Binding = new System.Windows.Data.Binding(prop.Name)
                });

            }
        }

        /// <summary>
        /// Columns are built on Loaded, after the DataGrid exists.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // فراخوانی متد پس از بارگذاری DataGrid
            SetDataGridHeaders();
        }
    }
}
