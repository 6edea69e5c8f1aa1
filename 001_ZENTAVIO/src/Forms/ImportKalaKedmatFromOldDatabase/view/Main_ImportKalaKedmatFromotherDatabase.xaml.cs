/*
 * Host control for the goods and services import wizard. After loading its XAML, it resolves the
 * wizard view model from the application's service provider and makes it DataContext; the call
 * throws if that type is not registered.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view
{
    /// <summary>
    /// Interaction logic for Main_ImportKalaKedmatFromotherDatabase.xaml
    /// </summary>
    public partial class Main_ImportKalaKedmatFromotherDatabase : UserControl
    {
        public Main_ImportKalaKedmatFromotherDatabase()
        {
            InitializeComponent();

            Main_ImportKalaKedmatFromOldDatabaseViewModel viewModel = App.ServiceProvider.GetRequiredService<Main_ImportKalaKedmatFromOldDatabaseViewModel>();
            this.DataContext = viewModel;
        }
    }
}
