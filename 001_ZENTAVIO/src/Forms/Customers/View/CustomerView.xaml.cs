/*
 * Customer page whose data context, set after InitializeComponent builds the XAML, is a
 * CustomerViewModel from the app's service provider, which throws if none is registered.
 */
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.Customers.ViewModel;

namespace ZENTAVIO.Forms.Customers.View
{
    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    public partial class CustomerView : UserControl
    {
        public CustomerView()
        {
            InitializeComponent();
            DataContext = App.ServiceProvider.GetRequiredService<CustomerViewModel>();
        }
    }
}
