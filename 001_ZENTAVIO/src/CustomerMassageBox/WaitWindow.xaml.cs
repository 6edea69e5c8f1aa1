/*
 * Displays a window whose text block shows the message given to the constructor.
 */
using System.Windows;

namespace ZENTAVIO.CustomerMassageBox {
    /// <summary>
    /// WaitWindow.xaml
    /// </summary>
    public partial class WaitWindow : Window {
        public WaitWindow(string message) {
            InitializeComponent();
            MessageTextBlock.Text = message;
        }
    }
}
