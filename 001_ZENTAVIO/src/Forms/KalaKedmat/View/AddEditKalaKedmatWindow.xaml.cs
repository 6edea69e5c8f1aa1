/*
 * Code-behind for a dialog window. CloseCommand takes a nullable result, so it can be attached to
 * an Action<bool?> close-request event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZENTAVIO.Forms.KalaKedmat.ViewModel;

namespace ZENTAVIO.Forms.KalaKedmat.View
{
    /// <summary>
    /// Interaction logic for AddEditKalaKedmatWindow.xaml
    /// </summary>
    public partial class AddEditKalaKedmatWindow : Window
    {
        public AddEditKalaKedmatWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Setting DialogResult throws unless the window was opened with ShowDialog, so call this
        /// only on a modal instance.
        /// </summary>
        public void CloseCommand(bool? result)
        {
            this.DialogResult = result;
            this.Close();
        }
    }
}
