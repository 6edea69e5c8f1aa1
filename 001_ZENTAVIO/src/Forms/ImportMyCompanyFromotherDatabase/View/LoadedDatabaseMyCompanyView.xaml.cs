/*
 * Code-behind for a user control whose grid columns are built when it loads, with one text column
 * for each property of OldCompanyModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.View
{
    /// <summary>
    /// Interaction logic for LoadedDatabaseMyCompanyView.xaml
    /// </summary>
    public partial class LoadedDatabaseMyCompanyView : UserControl
    {

        public LoadedDatabaseMyCompanyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing first drops any columns from the XAML or an earlier load, so loading again does
        /// not duplicate columns. Each column binds by property name and takes its header from
        /// ModelsHelper.GetDisplayName.
        /// </summary>
        private void SetDataGridHeaders()
        {
            InvoiceDataGrid.Columns.Clear();
            var properties = typeof(Model.OldCompanyModel).GetProperties();
            foreach (var prop in properties)
            {
                // The Items property gets no column.
                if (prop.Name == "Items")
                {
                    continue;

                }
                var headerName = ZENTAVIO.Helper.ModelsHelper.GetDisplayName(prop);
                InvoiceDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = headerName,
                    Binding = new System.Windows.Data.Binding(prop.Name)
                });
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetDataGridHeaders();
        }
    }
}
