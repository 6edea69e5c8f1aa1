/*
 * Code-behind for the company page, which takes its view model from the service provider and makes
 * it the DataContext. Two mouse handlers copy text to the clipboard and show it in a message box.
 * One uses the clicked TextBlock's own text; the other ignores that text and uses PrivatFile of
 * the view model's selected company.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TaxCollectData.Library;

namespace ZENTAVIO.Forms.MyCompany
{
    /// <summary>
    /// Interaction logic for MyCompany.xaml
    /// </summary>
    public partial class MyCompany : UserControl
    {
        /// <summary>
        /// Kept in a field so the mouse handlers can read SelectedCompany after construction.
        /// </summary>
        Forms.MyCompany.MyCompanyViwModel viewModel;
        public MyCompany()
        {
            InitializeComponent();
            viewModel = App.ServiceProvider.GetRequiredService<MyCompanyViwModel>();
            DataContext = viewModel;
        }
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Assuming 'sender' is TextBlock
            var textBlock = sender as TextBlock;
            if (textBlock != null && viewModel != null)
            {
                var fullText = textBlock.Text;

                // Empty text skips the clipboard, but the message box is still shown.
                if (!string.IsNullOrEmpty(fullText)) Clipboard.SetText(fullText);

                MessageBox.Show(fullText, "Full Text", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
        }
        private void TextBlockPrivte_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Assuming 'sender' is TextBlock
            var textBlock = sender as TextBlock;
            if (textBlock != null && viewModel != null)
            {
                // The value comes from the selected company, not from the TextBlock; with no
                // company selected it is null, so nothing is copied and the box is still shown.
                var fullText = viewModel?.SelectedCompany?.PrivatFile;

                if (!string.IsNullOrEmpty(fullText)) Clipboard.SetText(fullText);

                MessageBox.Show(fullText, "Full Text", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
