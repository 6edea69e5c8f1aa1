/*
 * Code-behind for a user control that only loads its XAML layout; no logic runs here.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.AstelamKalaKedmat;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.AstelamKalaKedmat.View
{
    public partial class AstelamKalaKedmatView : UserControl
    {
        public AstelamKalaKedmatView()
        {
            InitializeComponent();
        }
    }
}
