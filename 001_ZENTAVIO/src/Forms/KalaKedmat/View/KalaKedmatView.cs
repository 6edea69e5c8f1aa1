/*
 * User control that takes its KalaKedmatViewModel from the application's service provider and uses
 * it as the data context for its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.KalaKedmat.ViewModel;

namespace ZENTAVIO.Forms.KalaKedmat.View
{
    /// <summary>
    /// Interaction logic for KalaKedmatView.xaml
    /// </summary>
    public partial class KalaKedmatView : UserControl
    {
        private KalaKedmatViewModel viewModel;
        public KalaKedmatView()
        {
            InitializeComponent();
            // App.ServiceProvider must already be built, and GetRequiredService throws if the view
            // model is not registered.
            viewModel = App.ServiceProvider.GetRequiredService<KalaKedmatViewModel>();
            this.DataContext = viewModel;
        }
    }
}
