/*
 * Code-behind for the company add and edit dialog. The view model closes it by raising
 * RequestClose, which is wired to CloseCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.MyCompany.ViewModel;

namespace ZENTAVIO.Forms.MyCompany.View
{
    /// <summary>
    /// Interaction logic for AddEditMyCompanyWindow.xaml
    /// </summary>
    public partial class AddEditMyCompanyWindow : Window
    {
        public AddEditMyCompanyWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// DialogResult becomes the value that ShowDialog returns to the caller. Setting it throws
        /// on a window that was not opened with ShowDialog.
        /// </summary>
        public void CloseCommand(bool? result)
        {
            this.DialogResult = result;
            this.Close();
        }
    }
}
