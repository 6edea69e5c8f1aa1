/*
 * Code-behind for a window that only loads its XAML layout.
 */
using System.Windows;


namespace ZENTAVIO.Forms.FillInvoice.ChoiceAllItemsInvoice.TalaJavaher
{
    public partial class ColumnSettingsWindow : Window
    {
        public ColumnSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
