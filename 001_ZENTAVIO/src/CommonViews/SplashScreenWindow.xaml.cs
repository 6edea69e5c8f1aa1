using System.Windows;

namespace ZENTAVIO.CommonViews {
    /// <summary>
    /// Interaction logic for SplashScreenWindow.xaml
    /// </summary>
    public partial class SplashScreenWindow : Window {
        /// <summary>
        /// Holds no logic; showing and closing it is left to the code that creates it.
        /// </summary>
        public SplashScreenWindow() {
            InitializeComponent();
        }
    }
}
