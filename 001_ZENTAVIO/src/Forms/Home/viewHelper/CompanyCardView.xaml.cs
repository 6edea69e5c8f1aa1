/*
 * Status card control that only loads its XAML layout.
 */
using System.Windows.Controls;


namespace ZENTAVIO.Forms.Home.viewHelper
{
    public partial class CompanyCardView : UserControl
    {
        public CompanyCardView()
        {
            InitializeComponent();
        }
    }
}
