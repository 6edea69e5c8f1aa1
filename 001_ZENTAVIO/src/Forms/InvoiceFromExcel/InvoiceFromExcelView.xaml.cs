/*
 * Builds the control's XAML content, then resolves InvoiceFromExcelViewModel from the
 * application-wide service provider and sets it as DataContext; GetRequiredService throws if that
 * type is not registered.
 */
using ZENTAVIO.Utility;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.MoaddyanServices;


namespace ZENTAVIO.Forms.InvoiceFromExcel
{
    /// <summary>
    /// Interaction logic for InvoiceFromExcelView.xaml
    /// </summary>
    public partial class InvoiceFromExcelView : UserControl
    {
        public InvoiceFromExcelView()
        {
            InitializeComponent();

            var viewModel = App.ServiceProvider.GetRequiredService<InvoiceFromExcelViewModel>();
            DataContext = viewModel;

        }

    }
}
