/*
 * Shows the invoice filter form; its close button ends the dialog with a true result, which the
 * caller receives as ShowDialog's return value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.Invoices.View
{
    /// <summary>
    /// Interaction logic for FilterWindow.xaml
    /// </summary>
    public partial class FilterWindow : Window
    {
        public FilterWindow()
        {
            InitializeComponent();
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
