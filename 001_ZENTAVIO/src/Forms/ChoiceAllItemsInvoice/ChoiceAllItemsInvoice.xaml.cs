/*
 * Hosts an invoice item chooser whose view model comes from the application's service provider.
 * The view model is resolved directly, or built by a registered factory from an invoice id or an
 * invoice model. Mouse wheel input over the scroll viewer is turned into single-line scrolling.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;


namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice
{
    /// <summary>
    /// Interaction logic for ChoiceAllItemsInvoice.xaml
    /// </summary>
    public partial class ChoiceAllItemsInvoice : UserControl
    {
        public ChoiceAllItemsInvoice()
        {
            InitializeComponent();
            var vm=App.ServiceProvider.GetRequiredService<ChoiceAllItemsInvoiceViewModel>();
            this.DataContext= vm;
            
        }
        public ChoiceAllItemsInvoice( int invoiceId)
        {
            InitializeComponent();
            // The factory is resolved as a delegate from the container, so the invoice id reaches
            // the view model's construction instead of a parameterless instance being used.
            var vmFactory=App.ServiceProvider.GetRequiredService<Func<int, ChoiceAllItemsInvoiceViewModel>>();
            this.DataContext= vmFactory(invoiceId);
           
        }
        public ChoiceAllItemsInvoice( InvoiceModel invoice)
        {
            InitializeComponent();
            var vmFactory=App.ServiceProvider.GetRequiredService<Func<InvoiceModel, ChoiceAllItemsInvoiceViewModel>>();
            this.DataContext= vmFactory(invoice);

        }
        /// <summary>
        /// A positive Delta means the wheel moved away from the user, so the view scrolls one line
        /// up. Any other value, zero included, scrolls one line down.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ScrollViewer scrollViewer)
            {
                if (e.Delta > 0)
                {
                    scrollViewer.LineUp();
                }
                else
                {
                    scrollViewer.LineDown();
                }

                // Marking the event handled stops the scroll viewer's own wheel scrolling from
                // also running.
                e.Handled = true;
            }
        }

    }
}
