using System;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Arz
{
    public partial class AddEditInvoiceItemWindow : Window
    {
        public AddEditInvoiceItemWindow()
        {
            this.InitializeComponent();
            DataContextChanged += ChildWindow_DataContextChanged;
        }

        
        /// <summary>
        /// Subscribes to RequestClose on each new view model but never unsubscribes, so setting
        /// DataContext to the same view model twice closes through two handlers.
        /// </summary>
        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is AddEditInvoiceItemAViewModel viewModel)
            {
                viewModel.RequestClose += ViewModel_RequestClose;
            }
            else
            {
                MessageBox.Show("the viewmodel not correctly loaded");
            }
        }

        /// <summary>
        /// Setting DialogResult only works when the window was opened with ShowDialog; the view
        /// model decides the result, the window just applies it.
        /// </summary>
        private void ViewModel_RequestClose(bool? result)
        {
            this.DialogResult = result; // Set the DialogResult property of the window
            this.Close(); // Close the window
        }
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Adjust window position and height when the Expander collapses
            AdjustWindowPositionAndSize();
        }

        /// <summary>
        /// Deferred to Background priority so layout has measured the expanded content before the
        /// height and position are checked.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Ensure the window is adjusted after the content is expanded
            Dispatcher.BeginInvoke(new Action(() => { AdjustWindowPositionAndSize(); }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Caps the height first, then shifts the window up. With work area bottom 1000, height
        /// 1200 and top 100, height becomes 1000 and top becomes 0.
        /// </summary>
        private void AdjustWindowPositionAndSize()
        {
            // Get the working area dimensions
            Rect workArea = SystemParameters.WorkArea;

            // Adjust the window height if it's taller than the working area
            if (this.Height > workArea.Height)
            {
                this.Height = workArea.Height;
            }

            // Adjust the window position if it's off the bottom of the screen
            if (this.Top + this.Height > workArea.Bottom)
            {
                this.Top = workArea.Bottom - this.Height;
            }
        }
    }

}
