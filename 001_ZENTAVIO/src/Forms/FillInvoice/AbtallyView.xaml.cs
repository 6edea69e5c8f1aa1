/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.FillInvoice
{
    public partial class AbtallyView : UserControl
    {
        public AbtallyView()
        {
            InitializeComponent();
        }
    }
}
