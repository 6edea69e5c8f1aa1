/*
 * Page hosting the company import wizard; its view model comes from the app's service provider
 * after InitializeComponent, so the registration decides whether pages share one instance.
 */
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.ViewModel;

namespace ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.View
{
    public partial class Main_ImportMyCompanyFromotherDatabase : UserControl
    {
        public Main_ImportMyCompanyFromotherDatabase()
        {
            InitializeComponent();
            DataContext = App.ServiceProvider.GetRequiredService<Main_ImportMyCompanyFromotherDatabaseViewModel>();
        }
    }
}
