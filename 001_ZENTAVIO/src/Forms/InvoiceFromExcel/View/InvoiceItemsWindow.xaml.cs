/*
 * A modal window lists invoice items in a DataGrid whose columns are built in code. A row-number
 * column comes first, followed by one text column for each mapping whose DisplayName matches an
 * InvoiceItemModel property's TgDisplayName attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.InvoiceFromExcel.Model;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.InvoiceFromExcel.View
{
    public partial class InvoiceItemsWindow : Window
    {
        /// <summary>
        /// The items are bound first, and the column set is then replaced to match the given
        /// mappings.
        /// </summary>
        public InvoiceItemsWindow(List<InvoiceItemModel> InvoiceItems, List<MappingModel> _mappingModels)
        {
            InitializeComponent();
            InvoiceItemsDataGrid.ItemsSource = InvoiceItems;
            // Set dynamic headers based on mapping
            SetDataGridHeaders(_mappingModels);
        }
        private void SetDataGridHeaders(List<MappingModel> _mappingModels)
        {
            // Clearing first removes any columns defined in XAML, so only the generated columns
            // appear.
            InvoiceItemsDataGrid.Columns.Clear();
            // اضافه کردن ستون شماره ردیف
            var rowNumberColumn = new DataGridTemplateColumn()
            {
                Header = "#",
                CellTemplate = CreateRowNumberCellTemplate()
            };
            InvoiceItemsDataGrid.Columns.Add(rowNumberColumn);

            // Columns follow the order of the mapping list. A mapping whose DisplayName matches no
            // attribute text exactly is skipped, and if two properties share a name the first one
            // found wins.
            foreach (var mapping in _mappingModels)
            {
                // پیدا کردن پراپرتی متناظر با DisplayName
                PropertyInfo property = typeof(InvoiceItemModel)
                   .GetProperties()
                   .FirstOrDefault(p => p.GetCustomAttribute<TgDisplayName>()?.tgDisplayName == mapping.DisplayName);

                if (property == null)
                    continue; // اگر پراپرتی پیدا نشد، از این حلقه رد می‌شویم

                string header = mapping.DisplayName;
                // The binding uses the property name, so the mapping's DisplayName affects only
                // the header text.
                var binding = new Binding(property.Name);

                // بررسی نوع پراپرتی و تنظیم `StringFormat`
                if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
                {
                    // Shows grouping and up to three decimals: 1234567.5 appears as "1,234,567.5",
                    // 12 as "12" and 0.12345 as "0.123".
                    binding.StringFormat = "#,0.###";
                }

                InvoiceItemsDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = header,
                    Binding = binding
                });
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Binds each TextBlock to its enclosing DataGridRow and displays whatever
        /// IndexToRowNumberConverter returns for that row.
        /// </summary>
        private DataTemplate CreateRowNumberCellTemplate()
        {
            var dataTemplate = new DataTemplate();
            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            var binding = new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1),
                Converter = new IndexToRowNumberConverter()
            };
            textBlockFactory.SetBinding(TextBlock.TextProperty, binding);
            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
