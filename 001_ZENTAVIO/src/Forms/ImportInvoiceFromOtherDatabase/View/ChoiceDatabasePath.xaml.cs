/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic or state.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.View
{
    /// <summary>
    /// Interaction logic for ChoiceDatabasePath.xaml
    /// </summary>
    public partial class ChoiceDatabasePath : UserControl
    {
        public ChoiceDatabasePath()
        {
            InitializeComponent();
        }
    }
}
