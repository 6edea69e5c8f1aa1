/*
 * Code-behind for the first wizard step, where the database file is chosen. It only loads its
 * XAML, and the view model keeps one reused instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View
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
