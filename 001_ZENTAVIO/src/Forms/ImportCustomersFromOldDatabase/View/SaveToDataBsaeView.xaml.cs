/*
 * Code-behind for the view shown while saving. It only loads its XAML; the view model creates one
 * instance and reuses it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View
{
    /// <summary>
    /// Interaction logic for SaveToDataBsaeView.xaml
    /// </summary>
    public partial class SaveToDataBsaeView : UserControl
    {
        public SaveToDataBsaeView()
        {
            InitializeComponent();
        }
    }
}
