/*
 * Dialog window for adding or editing an invoice item. It closes when its view model raises
 * RequestClose and hands the nullable result on as DialogResult. The view model is wired up on
 * each DataContext change. Expander events re-fit the window so it does not run past the bottom of
 * the screen work area.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati
{
    /// <summary>
    /// Interaction logic for AddEditInvoiceItemWindow.xaml
    /// </summary>
    public partial class AddEditInvoiceItemWindow
    {
        public AddEditInvoiceItemWindow()
        {
            InitializeComponent();
            DataContextChanged += ChildWindow_DataContextChanged;
        }

        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a view model of this type gets the close handler; any other new DataContext,
            // null included, produces a message instead.
            var viewModel = e.NewValue as FormHelper.AddEditInvoiceItemAViewModel;
            if (viewModel != null)
            {
                viewModel.RequestClose += ViewModel_RequestClose;
            }
            else
            {
                MessageBox.Show("the viewmodel not correctly loaded");
            }
        }

        private void ViewModel_RequestClose(bool? result)
        {
            // DialogResult is set first so that the caller's ShowDialog returns this result.
            DialogResult = result;
            Close();
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustWindowPositionAndSize();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Use Dispatcher.BeginInvoke to defer positioning after UI updates
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Running at Background priority lets layout finish first, so Height reflects the
                // expanded content.
                AdjustWindowPositionAndSize();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void AdjustWindowPositionAndSize()
        {
            // Example: a work area 900 high ending at 900, and a 1000-high window at Top 50.
            // Height becomes 900, then 50 + 900 > 900 moves Top to 0.
            var workArea = SystemParameters.WorkArea;

            if (Height > workArea.Height)
            {
                Height = workArea.Height;
            }

            if (Top + Height > workArea.Bottom)
            {
                Top = workArea.Bottom - Height;
            }
        }
    }
};
