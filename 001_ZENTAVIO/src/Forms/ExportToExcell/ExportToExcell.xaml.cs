/*
 * Code-behind for the Excel export control. After loading its layout, it resolves
 * ExportToExcellViewModel from the app's service provider and binds it as DataContext.
 */
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;

namespace ZENTAVIO.Forms.ExportToExcell
{
    public partial class ExportToExcell : UserControl
    {
        public ExportToExcell()
        {
            InitializeComponent();
            ExportToExcellViewModel MainVM = App.ServiceProvider.GetRequiredService<ExportToExcellViewModel>();
            DataContext = MainVM;
        }
    }
}
