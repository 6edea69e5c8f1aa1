/*
 * Code-behind that only loads the control's XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.AboutUs
{
    public partial class AboutUs : UserControl
    {
        public AboutUs()
        {
            InitializeComponent();
        }
    }
}
