/*
 * A user control that shows invoices in a grid. Its columns are built in code from the order
 * HeaderOrder gives and filtered by the per-column visibility map in UtilityConstant. On load it
 * builds the columns and then takes its InvoicesViewModel from the application's service provider
 * as the DataContext. The settings button opens a column settings dialog, and when the dialog is
 * confirmed the columns are rebuilt so visibility changes take effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.Invoices.ViewModel;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Invoices.View
{
    /// <summary>
    /// Interaction logic for InvoicesView.xaml
    /// </summary>
    public partial class InvoicesView : UserControl
    {
        public InvoicesView()
        {
            InitializeComponent();
        }
        private void SetDataGridHeaders()
        {
            // The checkbox column always comes first and is added outside the loop. IsSelected is
            // skipped inside the loop so it doesn't appear twice.
            InvoiceDataGrid.Columns.Clear();
            var headerTemplate = (DataTemplate)FindResource("CheckBoxHeaderTemplate");
            var checkBoxColumn = new DataGridCheckBoxColumn
            {
                HeaderTemplate = headerTemplate,
                Binding = new Binding("IsSelected")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                },
                EditingElementStyle = (Style)FindResource("MaterialDesignDataGridCheckBoxColumnEditingStyle"),
                ElementStyle = (Style)FindResource("MaterialDesignDataGridCheckBoxColumnStyle")
            };
            InvoiceDataGrid.Columns.Add(checkBoxColumn);
            var columnVisibility = UtilityConstant.InvoiceColumnVisibility;

            foreach (var propertyName in HeaderOrder.GetInvoiceModelHeaderOrder())
            {
                var prop = typeof(InvoiceModel).GetProperty(propertyName);
                if (prop == null || prop.Name == "IsSelected")
                {
                    continue;
                }


                // A property is shown only if the visibility map has an entry set to true.
                // Properties missing from the map are hidden too, so a newly ordered column also
                // needs an entry there.
                if (columnVisibility.TryGetValue(propertyName, out var isVisible))
                {
                    if (!isVisible)
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }

                string header = ModelsHelper.GetDisplayName(prop);
                Binding binding = new Binding(prop.Name);

                if (prop.Name == "Insr")
                {
                    // Only the Insr column goes through a converter, looked up by resource key, so
                    // InsrConverter must be defined in reachable resources or FindResource throws.
                    binding.Converter = (IValueConverter)FindResource("InsrConverter");
                }


                if (prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(decimal?))
                {
                    // Invoice decimals keep up to nine fractional digits, unlike the three used
                    // for item grids.
                    binding.StringFormat = "#,0.#########";
                }
                var newColumn = new DataGridTextColumn
                {
                    Header = header,
                    Binding = binding
                };
                InvoiceDataGrid.Columns.Add(newColumn);

            }
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            SetDataGridHeaders();
            // Columns are built before the DataContext is set, so the grid's columns are in place
            // before the view model is attached.
            var viewModel = App.ServiceProvider.GetRequiredService<InvoicesViewModel>();
            this.DataContext = viewModel;

        }

        private void SettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            var settingsWindow = App.ServiceProvider.GetRequiredService<ColumnSettingsWindow>();
            // The dialog is positioned relative to the application's parent window before it is
            // shown modally.
            settingsWindow = (ColumnSettingsWindow)LocationOfChildWindow.SetLocation(settingsWindow, UtilityConstant.ParentWindow);
            settingsWindow.ShowDialog();
            // Columns are rebuilt only when the dialog is confirmed. Closing it any other way
            // leaves the current columns as they are.
            if (settingsWindow.DialogResult == true)
            {
                SetDataGridHeaders();
            }
        }
    }
}
