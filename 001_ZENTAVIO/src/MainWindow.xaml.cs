/*
 * Hosts the main window: it resolves its view model from the application's service provider and
 * checks internet access once at startup. It then keeps the view model's Connection flag current
 * through network change events until the window closes. Clicks in the left drawer's tree view
 * expand or collapse parents and force a selection. The selection handler then copies the chosen
 * item's Content and menu entry into the view model and closes the drawer. A toggle switches the
 * Material Design base theme between dark and light.
 */
using System;
using System.Linq;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using ZENTAVIO.Forms;
using System.Net.NetworkInformation;
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using ZENTAVIO.Utility;


namespace ZENTAVIO
{
    public partial class MainWindow
    {
        /// <summary>
        /// Read by UpdateConnection, so it must be assigned before CheckInternetConnection runs in
        /// the constructor.
        /// </summary>
        private MainWindowViewModel viewModel;
        public MainWindow()
        {

            InitializeComponent();
            // GetRequiredService throws if MainWindowViewModel is not registered, so construction
            // fails rather than leaving a null DataContext.
            viewModel = App.ServiceProvider.GetRequiredService<MainWindowViewModel>();
            DataContext = viewModel;
            // Runs synchronously during construction, so the window waits until the web request in
            // IsInternetAvailable succeeds or fails.
            CheckInternetConnection();
            NetworkChange.NetworkAvailabilityChanged += NetworkAvailabilityChanged;
            // Publishes this window as the shared parent window for other code.
            UtilityConstant.ParentWindow = this;
        }
        private void MenuToggleButton_OnClick(object sender, RoutedEventArgs e)
        {
            LeftDrawerSearchBox.Focus();
        }
        private void MenuDarkModeButton_Click(object sender, RoutedEventArgs e)
            => ModifyTheme(DarkModeToggleButton.IsChecked == true);
        private void MenuPopupButtonExit_OnClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void pnlControlBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, hence the
            // check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void LeftDrawerMenuClose_Click(object sender, RoutedEventArgs e)
        {
            NavDrawer.IsLeftDrawerOpen = false;
        }

        private void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private static void ModifyTheme(bool isDarkTheme)
        {
            PaletteHelper paletteHelper = new ();
            // The current theme is read and only its base theme is replaced, so primary and
            // secondary colours set elsewhere are kept.
            Theme theme = paletteHelper.GetTheme();
            theme.SetBaseTheme(isDarkTheme ? BaseTheme.Dark : BaseTheme.Light);
            paletteHelper.SetTheme(theme);
        }

        private void LeftDrawerItemsTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var treeView = sender as TreeView;
            // OriginalSource is the innermost element hit, such as a text block inside the item
            // template, so the code walks up to the enclosing TreeViewItem.
            var originalSource = e.OriginalSource as DependencyObject;
            // Find the correct TreeViewItem to determine where the click occurred
            var treeViewItem = FindParent<TreeViewItem>(originalSource);

            if (treeViewItem != null)
            {
                // Case 1: If the TreeViewItem is collapsed, expand it and mark the event as handled
                if (treeViewItem.HasItems)
                {
                    if (!treeViewItem.IsExpanded)
                    {
                        treeViewItem.IsExpanded = true;
                        e.Handled = true;  // Prevent the selection change, allow only expansion
                    }
                    else
                    {
                        treeViewItem.IsExpanded = false;
                    }
                }

                // Captured before the assignment to tell whether setting IsSelected raises
                // SelectedItemChanged. For example, a parent that is already selected gives true
                // against true, so no extra call is made and only the toggle above applies.
                bool wasSelected = treeViewItem.IsSelected;
                treeViewItem.IsSelected = true;

                // Force selection change event
                if (wasSelected != treeViewItem.HasItems)
                {
                    // A new selection has already raised the event. A leaf that was already the
                    // one selected gets it raised here; a parent newly selected gets it once more,
                    // so the handler's two toggles cancel and the expansion set above stands.
                    LeftDrawerItemsTreeView_SelectedItemChanged(treeView, new RoutedPropertyChangedEventArgs<object>(treeView.SelectedItem, treeView.SelectedItem));
                }
            }
        }

        private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Stops at the first ancestor of type T. It returns null if none exists, for example
            // on a click in empty tree space, and the caller then does nothing.
            while (child != null && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }

        private void LeftDrawerItemsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (DataContext is MainWindowViewModel vm)
            {
                // NewValue is the bound data item (a drawer model), not the TreeViewItem
                // container.
                object selectedControl = e.NewValue;
                if (selectedControl is LeftDrawerModel parent)
                {
                    if (parent.ChildItems != null && parent.ChildItems.Count > 0)
                    {
                        // Handle expansion of the item
                        TreeViewItem item = (TreeViewItem)LeftDrawerItemsTreeView.ItemContainerGenerator.ContainerFromItem(parent);
                        if (item != null)
                        {
                            item.IsExpanded = !item.IsExpanded;
                        }
                    }
                    else
                    {
                        // The item is definitely selected so load its content
                        var selectedItem = vm.MainMenuItems.FirstOrDefault(a => a.Name == parent.Name);
                        if (selectedItem != null)
                        {
                            vm.SelectedMainMenuItem = selectedItem;
                        }
                        else
                        {
                            vm.SelectedMainMenuItem = null;
                            // The page name is cleared only when no menu item matches; a matched
                            // parent leaf leaves SelectedPageName as it was.
                            vm.SelectedPageName = null;
                        }
                        // Content is assigned whether or not a menu item matched.
                        vm.Content = parent.Content;
                        CloseLeftDrawer();
                    }
                }
                else if(e.NewValue is LeftDrawerChildModel)
                {
                    var childSelect = e.NewValue as LeftDrawerChildModel;
                    if(childSelect != null)
                    {
                        var selectedItem = vm.MainMenuItems.FirstOrDefault(a => a.Name == childSelect.Name);
                        if (selectedItem != null)
                        {
                            vm.SelectedMainMenuItem = selectedItem;
                        }
                        else
                        {
                            vm.SelectedMainMenuItem = null;
                        }
                        vm.Content = childSelect.Content;
                        // Unlike the parent branch, a child always sets the page name, even when
                        // no menu item matched.
                        vm.SelectedPageName = childSelect.Name;
                    }
                    CloseLeftDrawer();
                }
            }
        }

        private void CloseLeftDrawer()
        {
            // In non-modal open modes the drawer is left open after a selection.
            if (NavDrawer.OpenMode == DrawerHostOpenMode.Modal)
            {
                // If mouse capture is held by an element inside a ScrollBar, the method returns
                // and the drawer stays open.
                var item = Mouse.Captured as System.Windows.DependencyObject;
                while (item != null)
                {
                    if (item is ScrollBar)
                    {

                        return;
                    }

                    item = VisualTreeHelper.GetParent(item);
                }
                MenuToggleButton.IsChecked = false;
            }
        }

        public bool IsInternetAvailable()
        {
            try
            {
                // Any exception, such as DNS failure, timeout or an HTTP error, yields false.
                // Success only needs the response stream to open, and it is disposed without being
                // read.
                using (WebClient client = new())
                using (client.OpenRead("http://www.google.com")) // Trying to connect to Google
                {
                    return true;
                }
            }
            catch
            {
                return false; // No internet connection
            }
        }

        private void CheckInternetConnection()
        {
            if (IsInternetAvailable())
            {
                UpdateConnection(true);
            }
            else
            {
                UpdateConnection(false);
            }
        }

        /// <summary>
        /// IsAvailable reports whether any network interface is up, not whether the web address
        /// used at startup is reachable.
        /// </summary>
        private void NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Check if the network is connected
            if (e.IsAvailable)
            {
                // MessageBox.Show is modal, so the view model's Connection changes only after the
                // user dismisses the message.
                MessageBox.Show("اینترنت وصل شد");
                UpdateConnection(true);
            }
            else
            {
                MessageBox.Show("اینترنت قطع شد");
                UpdateConnection(false);
            }
        }



        private void UpdateConnection(bool isConnected)
        {
            // The single place where connection state enters the view model.
            viewModel.Connection = isConnected;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // NetworkChange is a static event holding a reference to this window, so unsubscribing
            // lets the window be collected after closing.
            NetworkChange.NetworkAvailabilityChanged -= NetworkAvailabilityChanged;
        }

        private void test_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
