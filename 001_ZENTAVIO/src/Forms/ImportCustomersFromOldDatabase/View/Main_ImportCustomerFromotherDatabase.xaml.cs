/*
 * Hosts the import wizard: after loading its XAML, it takes the view model from the application's
 * service provider and makes it the DataContext. GetRequiredService throws if that view model is
 * not registered.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View
{
    public partial class Main_ImportCustomerFromotherDatabase : UserControl
    {
        public Main_ImportCustomerFromotherDatabase()
        {
            InitializeComponent();
            var mainViewModel = App.ServiceProvider.GetRequiredService<Main_ImportCustomerFromOldDatabaseViewModel>();
            DataContext = mainViewModel;
        }

     }
}
