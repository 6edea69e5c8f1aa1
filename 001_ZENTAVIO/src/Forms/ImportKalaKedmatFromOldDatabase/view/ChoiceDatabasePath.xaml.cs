/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic or state.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view
{
    /// <summary>
    /// Interaction logic for choiceDatabasePath.xaml
    /// </summary>
    public partial class ChoiceDatabasePath : UserControl
    {
        public ChoiceDatabasePath()
        {
            InitializeComponent();
        }
    }
}
