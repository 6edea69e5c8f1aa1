/*
 * Code-behind for the invoice import control. After loading its XAML, it resolves its view model
 * from the application-wide service provider and sets it as DataContext, so every binding in the
 * layout resolves against that instance.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.ViewModel;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.View
{
    /// <summary>
    /// Interaction logic for ImportInvoiceFromOtherDatabaseView.xaml
    /// </summary>
    public partial class ImportInvoiceFromOtherDatabaseView : UserControl
    {
        public ImportInvoiceFromOtherDatabaseView()
        {
            InitializeComponent();

            ImportInvoiceFromOtherDatabaseViewModel viewModel = App.ServiceProvider.GetRequiredService<ImportInvoiceFromOtherDatabaseViewModel>();
            this.DataContext = viewModel;
        }
    }
}
