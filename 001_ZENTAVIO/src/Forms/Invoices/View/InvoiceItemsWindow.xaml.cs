/*
 * A window that lists the given invoice items in a grid. When the window loads, the grid's columns
 * are rebuilt from code instead of markup. A "#" column shows each row's position. After it come
 * text columns for the InvoiceItemModel properties, in the order HeaderOrder gives, with headers
 * taken from ModelsHelper.GetDisplayName.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Invoices.View;

/// <summary>
/// Interaction logic for InvoiceItemsWindow.xaml
/// </summary>
public partial class InvoiceItemsWindow : Window
{
    public InvoiceItemsWindow(List<InvoiceItemModel> InvoiceItems)
    {
        InitializeComponent();
        // The list is bound as is. Its order is the row order that the "#" column numbers.
        InvoiceItemsDataGrid.ItemsSource = InvoiceItems;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        SetDataGridHeaders();
    }
    private void SetDataGridHeaders()
    {
        InvoiceItemsDataGrid.Columns.Clear();

        DataGridTemplateColumn rowNumberColumn = new DataGridTemplateColumn
        {
            Header = "#",
            CellTemplate = CreateRowNumberCellTemplate()
        };
        InvoiceItemsDataGrid.Columns.Add(rowNumberColumn);
        foreach (var propertyName in HeaderOrder.GetInvoiceItemModelHeaderOrder())
        {
            var prop = typeof(InvoiceItemModel).GetProperty(propertyName);
            // A name in the header order that matches no public property of InvoiceItemModel is
            // skipped instead of failing.
            if (prop == null)
            {
                continue;
            }

            string header = ModelsHelper.GetDisplayName(prop);
            Binding binding = new Binding(prop.Name);

            if (prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(decimal?))
            {
                // Decimal values show group separators and up to three fractional digits, so
                // 1234.5 displays as "1,234.5".
                binding.StringFormat = "#,0.###";
            }
            var newColumn = new DataGridTextColumn
            {
                Header = header,
                Binding = binding
            };
            InvoiceItemsDataGrid.Columns.Add(newColumn);
        }
    }
    private DataTemplate CreateRowNumberCellTemplate()
    {
        DataTemplate cellTemplate = new DataTemplate();
        var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
        // The binding has no Path, so the converter receives the enclosing DataGridRow and
        // IndexToRowNumberConverter turns it into the number shown.
        var binding = new Binding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1),
            Converter = new IndexToRowNumberConverter()
        };
        textBlockFactory.SetBinding(TextBlock.TextProperty, binding);
        cellTemplate.VisualTree = textBlockFactory;
        return cellTemplate;
    }
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
