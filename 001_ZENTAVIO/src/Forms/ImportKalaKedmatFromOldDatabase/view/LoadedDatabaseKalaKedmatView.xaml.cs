/*
 * Preview grid for rows read from the old file. Each time the control loads, it rebuilds the
 * columns of InvoiceDataGrid by reflection over OldKalaKedmatModel, with one text column per
 * public property, headed by the property's display name and bound by the property's name.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view
{
    /// <summary>
    /// Interaction logic for LoadedDatabaseKalaKedmatView.xaml
    /// </summary>
    public partial class LoadedDatabaseKalaKedmatView : UserControl
    {
        public LoadedDatabaseKalaKedmatView()
        {
            InitializeComponent();
        }

        private void SetDataGridHeaders()
        {
            // Clear existing columns
            InvoiceDataGrid.Columns.Clear();

            // Get properties of the selected type
            var properties = typeof(OldKalaKedmatModel).GetProperties();

            // Iterate through properties and add columns
            foreach (var property in properties)
            {
                if (property.Name == "Items")
                {
                    continue;
                }
                string customName = ModelsHelper.GetDisplayName(property);

                var column = new DataGridTextColumn
                {
                    Header = customName,
                    Binding = new Binding(property.Name)
                };
                InvoiceDataGrid.Columns.Add(column);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetDataGridHeaders();
        }
    }
}
