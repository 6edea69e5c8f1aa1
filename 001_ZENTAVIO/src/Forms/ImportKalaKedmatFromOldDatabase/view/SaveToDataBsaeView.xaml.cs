/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic or state.
 */
using System.Windows.Controls;

namespace ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view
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
