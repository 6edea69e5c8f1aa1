/*
 * Shows companies with checkboxes. Each click copies the checkbox state onto that row's
 * IsSelected, and CloseCommand sets DialogResult and closes.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.CommonViews {
    public partial class CompanyChoiceWindow : Window {

        public CompanyChoiceWindow() {
            InitializeComponent();
        }

        public void CloseCommand(bool? result) {
            DialogResult = result;
            Close();
        }

        /// <summary>
        /// An indeterminate (null) IsChecked is stored as not selected.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            if (sender is CheckBox checkBox && checkBox.DataContext is CompanyModel company) {
                company.IsSelected = checkBox.IsChecked ?? false;
            }
        }
    }
}
