/*
 * Code-behind for a user control that only loads its XAML markup and adds no behaviour of its own.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.View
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
