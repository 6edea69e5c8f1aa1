/*
 * Lets the user choose a goods or service item from a view model resolved through the
 * application's service provider. Checkbox clicks set the view model's SelectedItem, and the OK
 * and Cancel buttons close the window with a matching DialogResult.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.Database;

namespace ZENTAVIO.CommonViews {
    /// <summary>
    /// KalaKedmatChoiceWindow.xaml
    /// </summary>
    public partial class KalaKedmatChoiceWindow : Window {
        public KalaKedmatChoiceViewMode ViewModel { get; private set; }
        public KalaKedmatChoiceWindow() {
            InitializeComponent();
            // GetRequiredService throws InvalidOperationException when KalaKedmatChoiceViewMode is
            // not registered in App.ServiceProvider.
            ViewModel = App.ServiceProvider.GetRequiredService<KalaKedmatChoiceViewMode>();
            DataContext = ViewModel;
        }

        private void okButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Any click, checking or unchecking, makes the clicked row the SelectedItem.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            if (sender is CheckBox checkBox && checkBox.DataContext is KalaKedmatModel kalaKedmatModel) {
                if (DataContext is KalaKedmatChoiceViewMode itemsViewModel) {
                    itemsViewModel.SelectedItem = kalaKedmatModel;
                }
            }
        }
    }
}
