/*
 * Holds the state of the main window: two fixed menus, the page now shown and the default company.
 * The constructor builds a drawer tree of parent and child entries and a shorter main menu, then
 * selects the home entry so a page is shown at once. It also wraps the drawer list in its default
 * collection view, with a name filter driven by SearchKeyword. Tree clicks go through
 * OnTreeItemSelected, which either expands or collapses a parent or builds a fresh page, names it
 * and closes the drawer. Every change of company, whether from the dialog, from CompanyMessenger
 * or at startup, passes through the DefultCompany setter, which writes the shared static value and
 * broadcasts the change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using TaxCollectData.Library;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.AboutUs;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice;
using ZENTAVIO.Forms.Customers.View;
using ZENTAVIO.Forms.ExportToExcell;
using ZENTAVIO.Forms.GhovahiElectro;
using ZENTAVIO.Forms.Home;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.View;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.view;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.View;
using ZENTAVIO.Forms.InvoiceFromExcel;
using ZENTAVIO.Forms.Invoices.View;
using ZENTAVIO.Forms.KalaKedmat.View;
using ZENTAVIO.Forms.MyCompany;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms
{
    public class MainWindowViewModel : ViewModelBase
    {
        #region [-   Fields   -]
        /// <summary>
        /// Default view over LeftDrawerItems; controls bound to that collection display through
        /// this same view, so its filter hides drawer entries there without removing them from the
        /// list.
        /// </summary>
        private readonly ICollectionView _LeftDrawerItemsView;
        private string _searchKeyword;
        private LeftDrawerChildModel _selectedMainMenuItem;
        private int _selectedIndex;
        private object selectedTreeViewItem;
        private string selectedPageName;
        private bool _isDrawerOpen;
        private bool _isExpanded;
        private readonly IUnitOfWork _unitOfWork;
        private object content;
        private bool _connection;
        private CompanyModel defultCompany;

        #endregion

        public ObservableCollection<LeftDrawerModel> LeftDrawerItems { get; set; }
        public ObservableCollection<LeftDrawerChildModel> MainMenuItems { get; set; }
        /// <summary>
        /// Order matters here: both menus must exist before the home entry is selected, and the
        /// view and its filter must exist before anything sets SearchKeyword, because that setter
        /// calls Refresh on the view.
        /// </summary>
        public MainWindowViewModel(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;

            LeftDrawerItems = GetLeftDrawerItem();
            MainMenuItems = GetMainMenuItems();

            // Picks the main-menu entry named "خانه" by a culture-aware case-insensitive match and
            // falls back to the first entry; going through the property also sets Content and
            // SelectedPageName, because that entry has a factory.
            SelectedMainMenuItem = MainMenuItems.FirstOrDefault(di => string.Equals(di.Name, "خانه", StringComparison.CurrentCultureIgnoreCase))
                ?? MainMenuItems.First();

            // Installing the filter here makes the view hide non-matching entries whenever
            // SearchKeyword changes and the view is refreshed.
            _LeftDrawerItemsView = CollectionViewSource.GetDefaultView(LeftDrawerItems);
            _LeftDrawerItemsView.Filter = LeftDrawerItemsFilter;

            #region [-   Commands   -]

            // Clears the search, which refreshes the view to show every entry, and moves the
            // selection to the first entry.
            HomeCommand = new AnotherCommandImplementation(
                _ =>
                {
                    SearchKeyword = string.Empty;
                    SelectedIndex = 0;
                });

            // A non-empty search is cleared before stepping back, so the index then counts over
            // the full, unfiltered list; the command is enabled only while SelectedIndex is above
            // 0.
            MovePrevCommand = new AnotherCommandImplementation(
                _ =>
                {
                    if (!string.IsNullOrWhiteSpace(SearchKeyword))
                        SearchKeyword = string.Empty;

                    SelectedIndex--;
                },
                _ => SelectedIndex > 0);

            // Enabled while SelectedIndex is below the last index of the unfiltered list; with the
            // 11 drawer entries built below, the highest index it can reach is 10.
            MoveNextCommand = new AnotherCommandImplementation(
                _ =>
                {
                    if (!string.IsNullOrWhiteSpace(SearchKeyword))
                        SearchKeyword = string.Empty;

                    SelectedIndex++;
                },
                _ => SelectedIndex < LeftDrawerItems.Count - 1);

            OpenChoiceDefaultCompanyDialogCommand = new RelayCommand(ChoiceDefaultCompany, null);
            // An incoming company goes through the DefultCompany setter, so it is also written to
            // UtilityConstant and sent on through DefaultCompanyChangeMessenger.
            CompanyMessenger.OnCompanyChanged += (CompanyModel newCompany) =>
            {
                DefultCompany = newCompany;
            };

            TreeItemSelectedCommand = new RelayCommand<object>(OnTreeItemSelected);
            ToggleDrawerCommand = new RelayCommand(() => IsDrawerOpen = true);
            #endregion

            // The field starts as null, so a non-null stored company counts as a change: the
            // setter raises the notification, writes the same value back and broadcasts it once
            // during construction.
            DefultCompany = UtilityConstant.DefultCompany;

        }

        /// <summary>
        /// Resolves the chooser window from the service provider, places it relative to
        /// UtilityConstant.ParentWindow and shows it modally; only a true dialog result applies
        /// SelectedCompany, while false or null leaves the current company unchanged.
        /// </summary>
        private void ChoiceDefaultCompany()
        {
            ChoiceDefaultCompanyWindow choiceDefaultCompanyWindow = App.ServiceProvider.GetRequiredService<ChoiceDefaultCompanyWindow>();
            choiceDefaultCompanyWindow = (ChoiceDefaultCompanyWindow)LocationOfChildWindow.SetLocation(choiceDefaultCompanyWindow, UtilityConstant.ParentWindow);
            if (choiceDefaultCompanyWindow.ShowDialog() == true)
            {
                DefultCompany = choiceDefaultCompanyWindow.SelectedCompany;
            }
        }

        public ICommand HomeCommand { get; }
        public ICommand MovePrevCommand { get; }
        public ICommand MoveNextCommand { get; }
        public ICommand OpenChoiceDefaultCompanyDialogCommand { get; set; }
        public ICommand TreeItemSelectedCommand { get; }
        public ICommand ToggleDrawerCommand { get; }

        /// <summary>
        /// The page the window shows; the check is a reference comparison, and factories build a
        /// new object each time, so every navigation raises the change notification.
        /// </summary>
        public object Content
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    OnPropertyChanged(nameof(Content));
                }
            }
        }
        /// <summary>
        /// The selection is always stored and announced, but Content and SelectedPageName change
        /// only when the entry has a page. Both the check at 191 and the assignment at 193 read
        /// Content, which calls the factory each time, so a page is built twice per selection and
        /// the second instance is shown.
        /// </summary>
        public LeftDrawerChildModel SelectedMainMenuItem
        {
            get { return _selectedMainMenuItem; }
            set
            {
                if (_selectedMainMenuItem != value)
                {
                    _selectedMainMenuItem = value;
                    if (SelectedMainMenuItem != null && SelectedMainMenuItem.Content != null)
                    {
                        Content = SelectedMainMenuItem.Content;
                        SelectedPageName = SelectedMainMenuItem.Name;
                    }
                    OnPropertyChanged(nameof(SelectedMainMenuItem));
                }
            }
        }
        public string SelectedPageName
        {
            get { return selectedPageName; }
            set
            {
                if (selectedPageName != value)
                {
                    selectedPageName = value;
                    OnPropertyChanged(nameof(SelectedPageName));
                }
            }
        }
        /// <summary>
        /// SetProperty reports whether the value actually changed, so the filter re-runs only on a
        /// real change of the keyword.
        /// </summary>
        public string SearchKeyword
        {
            get => _searchKeyword;
            set
            {
                if (SetProperty(ref _searchKeyword, value))
                {
                    _LeftDrawerItemsView.Refresh();
                }
            }
        }
        /// <summary>
        /// No bounds check here; only the can-execute rules of MovePrevCommand and MoveNextCommand
        /// keep the index within the list.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }
        public bool Connection
        {
            get => _connection;
            set
            {
                if (_connection != value)
                {
                    _connection = value;
                    OnPropertyChanged(nameof(Connection));
                }
            }
        }
        /// <summary>
        /// The order of steps is binding notification, then the shared static, then the messenger,
        /// so listeners to DefaultCompanyChangeMessenger already find the new company in
        /// UtilityConstant. Assigning the same instance does nothing.
        /// </summary>
        public CompanyModel DefultCompany
        {
            get => defultCompany;
            set
            {
                if (defultCompany != value)
                {
                    defultCompany = value;
                    OnPropertyChanged(nameof(DefultCompany));
                    UtilityConstant.DefultCompany = DefultCompany;
                    DefaultCompanyChangeMessenger.DefaultChangeCompany(DefultCompany);
                }
            }
        }
        /// <summary>
        /// Raises the notification on every set, even when the value does not change.
        /// </summary>
        public bool IsDrawerOpen
        {
            get => _isDrawerOpen;
            set
            {
                _isDrawerOpen = value;
                OnPropertyChanged(nameof(IsDrawerOpen));
            }
        }
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
        public LeftDrawerModel SelectedParentItem => selectedTreeViewItem as LeftDrawerModel;
        public LeftDrawerChildModel SelectedChildItem => selectedTreeViewItem as LeftDrawerChildModel;


        /// <summary>
        /// Three top-level pages that also appear in the drawer, with the same names, icons and
        /// colours; the home page takes its IUnitOfWork from App.ServiceProvider, not from the
        /// constructor's _unitOfWork.
        /// </summary>
        private ObservableCollection<LeftDrawerChildModel> GetMainMenuItems()
        {
            var items = new ObservableCollection<LeftDrawerChildModel>
            {
                #region [-   Home   -]
                new()
                {
                    Name = "خانه",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.HomeOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Home,
                    Color = myConvertColor("33FF57"),
                    ContentFactory = () => new HomeView(App.ServiceProvider.GetRequiredService<IUnitOfWork>()),
                },
                #endregion

                #region [-   Invoices   -]
                new()
                {
                    Name = "صورتحساب ها",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ListStatus,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ListBox,
                    Color = myConvertColor("20B2AA"),
                    ContentFactory = () => new InvoicesView()
                },
                #endregion

                #region [-   My Comany   -]
                new()
                {
                    Name = "شرکت های من",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.OfficeBuildingOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.OfficeBuilding,
                    Color = myConvertColor("ADFF2F"),
                    ContentFactory = () => new MyCompany.MyCompany()
                }
                #endregion
            };
            return items;
        }
        /// <summary>
        /// Eleven parent entries. Entries with ChildItems set no factory, so a click only expands
        /// or collapses them. The settings entry has neither children nor a factory, so
        /// OnTreeItemSelected matches neither branch for it and does nothing.
        /// </summary>
        private ObservableCollection<LeftDrawerModel> GetLeftDrawerItem()
        {
            var items = new ObservableCollection<LeftDrawerModel>
            {
                #region [-   Home   -]
                new()
                {
                    Name = "خانه",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.HomeOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Home,
                    Color = myConvertColor("33FF57"),
                    ContentFactory = () => new HomeView(App.ServiceProvider.GetRequiredService<IUnitOfWork>()),
                },
                #endregion

                #region [-   NewInvoice   -]
                new()
                {
                    Name = "ثبت صورتحساب",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlusOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlus,
                    Color = myConvertColor("2f04d9"),
                    ChildItems = new ObservableCollection<LeftDrawerChildModel>
                    {
                        new()
                        {
                            Name = "ثبت صورتحساب با همه ایتم ها",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlusOutline,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlus,

                            Color = myConvertColor("8c74e8"),
                            ContentFactory = () => new ChoiceAllItemsInvoice.ChoiceAllItemsInvoice(),
                        },
                        new()
                        {
                            Name = "ثبت صورتحساب از اکسل",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlusOutline,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.FolderPlus,

                            Color = myConvertColor("b5a7eb"),
                            ContentFactory = () => new InvoiceFromExcelView(),
                        },
                    }

                },
                #endregion

                #region [-   Invoices   -]
                new()
                {
                    Name = "صورتحساب ها",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ListStatus,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ListBox,
                    Color = myConvertColor("20B2AA"),
                    ContentFactory = () => new InvoicesView()
                },
                #endregion

                #region [-   My Comany   -]
                new()
                {
                    Name = "شرکت های من",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.OfficeBuildingOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.OfficeBuilding,
                    Color = myConvertColor("ADFF2F"),
                    ContentFactory = () => new MyCompany.MyCompany()
                },
                #endregion

                #region [-   Kala & Khadmat   -]
                new()
                {
                    Name = "کالا / خدمت",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.CartOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Cart,
                    Color = myConvertColor("fab302"),
                    ChildItems = new ObservableCollection<LeftDrawerChildModel>
                    {
                        new()
                        {
                            Name = "ثبت کالا / خدمت",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.CartOutline,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Cart,

                            Color = myConvertColor("f5b20c"),
                            ContentFactory = () => new KalaKedmatView(),
                        },
                    }
                },
                #endregion

                #region [-   Customers   -]
                new()
                {
                    Name = "مشتریان",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.AccountGroupOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.AccountGroup,
                    Color = myConvertColor("FF7F50"),
                    ContentFactory = () => new CustomerView()
                },
                #endregion

                #region [-   CSR   -]
                new()
                {
                    Name = "تولید کلید ها و فایل CSR",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.QrCode,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.QrcodeScan,
                    Color = myConvertColor("80D8FF"),
                    ContentFactory = () => new GhovahiElectronici()
                },
                #endregion

                #region [-   Setting   -]
                new()
                {
                    Name = "تنظیمات",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.SettingsOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Settings,
                    Color = myConvertColor("80D8FF"),
                },
                #endregion

                #region [-   About Us   -]
                new()
                {
                     Name = "درباره ما",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.AboutOutline,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.About,
                    Color = myConvertColor("FF7F50"),
                    ContentFactory = () => new AboutUs.AboutUs()
                },
                #endregion

                #region [-   Export/Import   -]
                new()
                {
                    Name = " ورود ",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Import,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.Import,

                    Color = myConvertColor("fa0202"),

                    ChildItems = new ObservableCollection<LeftDrawerChildModel>
                    {
                        new()
                        {
                            Name = "وارد کردن اطلاعات 'شرکت های من' از دیتابیس دیگر",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportExport,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportantDevices,

                            Color = myConvertColor("fa8484"),
                            ContentFactory = () => new Main_ImportMyCompanyFromotherDatabase(),
                        },
                        new()
                        {
                            Name = "وارد کردن اطلاعات 'کالا و خدمت' از دیتابیس دیگر",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportExport,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportantDevices,

                            Color = myConvertColor("fa8484"),
                            ContentFactory = () => new Main_ImportKalaKedmatFromotherDatabase(),
                        },
                        new()
                        {
                            Name = "وارد کردن اطلاعات 'مشتریان' از دیتابیس دیگر",
                            SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportExport,
                            UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ImportantDevices,

                            Color = myConvertColor("fa8484"),
                            ContentFactory = () => new Main_ImportCustomerFromotherDatabase(),
                        },
                    }

                },
                #endregion

                #region [-   Export to excell   -]
                new()
                {
                    Name = "خروج",
                    SelectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ExitToApp,
                    UnselectedIcon = MaterialDesignThemes.Wpf.PackIconKind.ExitToApp,

                    Color = myConvertColor("fa0202"),
                    ContentFactory = () => new ExportToExcell.ExportToExcell()

                },
                #endregion

            };

            return items;
        }
        /// <summary>
        /// Reads hex as RRGGBB with an optional trailing AA pair; for example "33FF57" gives r=51,
        /// g=255, b=87 and a=255. A leading '#' is removed first.
        /// </summary>
        private static Brush myConvertColor(string hex)
        {
            // Remove '#' if present
            hex = hex.TrimStart('#');

            // Default to fully opaque if alpha is not provided
            byte a = 255;
            // Fewer than six characters make Substring throw, and a non-hex pair makes byte.Parse
            // throw a FormatException.
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            // Alpha is read only at exactly eight characters, so a seven-character string ignores
            // its last character and stays opaque.
            if (hex.Length == 8) // If alpha is included
            {
                a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            }

            // Create and return a SolidColorBrush from the color
            return new SolidColorBrush(Color.FromArgb(a, r, g, b));

        }
        /// <summary>
        /// Filter callback of the drawer view; it returns true to keep an entry visible.
        /// </summary>
        private bool LeftDrawerItemsFilter(object obj)
        {
            // An empty or whitespace keyword keeps every entry, which is the state after
            // HomeCommand or the move commands clear it.
            if (string.IsNullOrWhiteSpace(_searchKeyword))
            {
                return true;
            }
            else
            {
                // Matches case-insensitively on parent names only, so a child is never matched by
                // its own name; for example, searching "اکسل" hides "ثبت صورتحساب" even though one
                // of its children contains that word.
                return (obj is LeftDrawerModel drawerItem) && _searchKeyword != null && drawerItem.Name.ToLower().Contains(_searchKeyword.ToLower());
            }
        }
        /// <summary>
        /// Handles a click on either kind of tree entry; a null item is ignored.
        /// </summary>
        private void OnTreeItemSelected(object selectedItem)
        {
            if (selectedItem == null) return;

            // A parent with at least one child only flips its expansion. A parent with no children
            // (ChildItems null or empty) opens its page if it has a factory, and otherwise nothing
            // happens.
            if (selectedItem is LeftDrawerModel parentItem)
            {
                // Check if it's a parent item
                if (parentItem.ChildItems?.Count > 0)
                {
                    // Handle expand/collapse for parent items
                    parentItem.IsExpanded = !parentItem.IsExpanded;
                }
                else if (parentItem.ContentFactory != null)
                {
                    // Handle regular content for parent
                    Content = parentItem.ContentFactory();
                    // The drawer closes only when a page was actually opened; it stays open after
                    // an expand or collapse toggle.
                    SelectedPageName = parentItem.Name;
                    IsDrawerOpen = false;
                }
            }
            else if (selectedItem is LeftDrawerChildModel childItem)
            {
                // Handle child item
                if (childItem.ContentFactory != null)
                {
                    // Each click calls the factory again, so reopening a page shows a fresh
                    // instance rather than the earlier one.
                    Content = childItem.ContentFactory();
                    SelectedPageName = childItem.Name;
                    IsDrawerOpen = false;
                }
            }
        }

    }
}
