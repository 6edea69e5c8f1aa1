/*
 * Shows invoices read from a spreadsheet in a paged grid of twenty rows, whose columns are built
 * at construction from the mapping list and the TgDisplayName attributes on ExtendedInvoiceModel.
 * The full list stays in ReadInvoicesFromExcell, and LoadInvoices copies the current page into
 * Invoices, which the grid reaches through DataContext set to this control. Validate replaces
 * Invoices with the helper's result over the whole read list. SaveAndSendToMoaddyan stores and
 * sends each invoice marked "Yes", drops sent ones from the full list, then recalculates counts
 * and pages and reloads. Row selection on the visible page drives the item and edit dialogs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.InvoiceFromExcel.Helper;
using ZENTAVIO.Forms.InvoiceFromExcel.Model;
using ZENTAVIO.Forms.Invoices.View;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.Utility;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace ZENTAVIO.Forms.InvoiceFromExcel.View
{
    /// <summary>
    /// Interaction logic for ShowReadInvoicesView.xaml
    /// </summary>
    public partial class ShowReadInvoicesView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// One-based page number; Skip in LoadInvoices depends on it starting at 1.
        /// </summary>
        private int _currentPage;
        private int _totalPages;
        /// <summary>
        /// Example: 45 invoices give Ceiling(45 / 20) = 3 pages, the last holding 5 rows.
        /// </summary>
        private const int PageSize = 20; // تعداد جدول در هر صفحه
        private int _totalInvoicesCount;
        /// <summary>
        /// Holds every invoice read, across all pages; SaveAndSendToMoaddyan removes invoices from
        /// it as they are sent, so it shrinks to the unsent ones.
        /// </summary>
        private List<ExtendedInvoiceModel>? ReadInvoicesFromExcell;

        /// <summary>
        /// Kept only to hand to InvoiceItemsWindow when showing a selected invoice's items.
        /// </summary>
        List<MappingModel> MappingModels;

        /// <summary>
        /// One non-modal progress box reused across a send run; its Closed handler resets this to
        /// null so the next update opens a fresh box.
        /// </summary>
        private ZENTAVIO.CustomerMassageBox.CustomMessageBox? statusMessageBox = null;

        #region Constractor
        /// <summary>
        /// The list must not be null, because Count() is called on it directly; counts and pages
        /// are set before LoadInvoices, which reads CurrentPage, and DataContext is assigned last,
        /// once Invoices already holds the first page.
        /// </summary>
        public ShowReadInvoicesView(List<ExtendedInvoiceModel>? _readInvoicesFromExcell, List<MappingModel> _mappingModels)
        {
            InitializeComponent();
            ReadInvoicesFromExcell = _readInvoicesFromExcell;
            TotalInvoicesCount = ReadInvoicesFromExcell.Count();
            // With no invoices TotalPages is 0 while CurrentPage is 1, so both paging commands
            // report false.
            TotalPages = (int)Math.Ceiling((double)TotalInvoicesCount / PageSize);
            CurrentPage = 1; // صفحه اول را نمایش دهید
            SetDataGridHeaders(_mappingModels);
            MappingModels = _mappingModels;
            LoadInvoices();
            DataContext = this;
        }
        #endregion

        private ObservableCollection<ExtendedInvoiceModel> _invoices = null;
        /// <summary>
        /// Holds only the current page and is replaced whole rather than edited, so this setter's
        /// notification is what refreshes the grid.
        /// </summary>
        public ObservableCollection<ExtendedInvoiceModel> Invoices
        {
            get => _invoices;
            set
            {
                _invoices = value;
                 
                OnPropertyChanged(nameof(Invoices));
            }
        }
        private ObservableCollection<BaseModels.InvoiceItemModel> _invoiceItems = null;
        public ObservableCollection<BaseModels.InvoiceItemModel> InvoiceItems
        {
            get => _invoiceItems;
            set
            {
                _invoiceItems = value;
                OnPropertyChanged(nameof(InvoiceItems));
            }
        }

        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        public int TotalPages
        {
            get => _totalPages;
            set
            {
                _totalPages = value;
                OnPropertyChanged(nameof(TotalPages));
            }
        }

        public int TotalInvoicesCount
        {
            get => _totalInvoicesCount;
            set
            {
                _totalInvoicesCount = value;
                OnPropertyChanged(nameof(TotalInvoicesCount));
            }
        }
        /// <summary>
        /// Three-state header checkbox: true when every row on the page is selected, false when
        /// none is, null when mixed, and also null for an empty page, since Distinct then yields no
        /// values. Setting null does nothing, and setting true or false touches the current page
        /// only.
        /// </summary>
        public bool? IsAllItemsSelected
        {
            get
            {
                var selectedValues = Invoices.Select(item => item.IsSelected).Distinct().ToList();
                return selectedValues.Count == 1 ? selectedValues.Single() : null;
            }
            set
            {
                if (value.HasValue)
                {
                    SelectAll(value.Value, Invoices);
                    OnPropertyChanged(nameof(IsAllItemsSelected));
                }
            }
        }
        /// <summary>
        /// Takes the base InvoiceModel type, so any sequence of invoices, including the current
        /// page, can be passed.
        /// </summary>
        private static void SelectAll(bool select, IEnumerable<BaseModels.InvoiceModel> models)
        {
            foreach (var model in models)
            {
                model.IsSelected = select;
            }
        }

        /// <summary>
        /// Each read creates a new command wrapping the paging method and its guard.
        /// </summary>
        public ICommand NextPageCommand => new RelayCommand(NextPage, CanGoNext);
        public ICommand PreviousPageCommand => new RelayCommand(PreviousPage, CanGoPrevious);
        /// <summary>
        /// Checks the guard again before moving, so calling it on the last page changes nothing.
        /// </summary>
        private void NextPage()
        {
            if (CanGoNext())
            {
                CurrentPage++;
                LoadInvoices();
            }
        }

        private void PreviousPage()
        {
            if (CanGoPrevious())
            {
                CurrentPage--;
                LoadInvoices();
            }
        }

        /// <summary>
        /// Example: page 3 of 3 gives false; page 2 of 3 gives true.
        /// </summary>
        private bool CanGoNext()
        {
            return CurrentPage < TotalPages;
        }

        private bool CanGoPrevious()
        {
            return CurrentPage > 1;
        }

        /// <summary>
        /// True when any row on the current page is selected; false when none is or Invoices is
        /// null.
        /// </summary>
        bool CanEditSelectedItem()
        {
            if (Invoices?.Any(item => item.IsSelected == true) == true)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Acts only with exactly one selected row on the current page: more than one shows a
        /// warning, none does nothing. The parent window is dimmed to half opacity while the modal
        /// dialog is open.
        /// </summary>
        public void OnShowSelectedInvoiceItems()
        {
            var selectedInvoices = Invoices?.Where(item => item.IsSelected == true).ToList();

            if (selectedInvoices?.Count > 1)
            {
                MessageBox.Show("لطفا فقط یک ایتم راانتخاب کنید", "انتخاب چندگانه", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var selectedInvoice = selectedInvoices?.FirstOrDefault(item => item.IsSelected == true);

            if (selectedInvoice != null)
            {
                // A new list holding the same item objects, so adding or removing entries in the
                // dialog leaves the invoice's own list as it was, while changes to the item
                // objects themselves are shared.
                var selectedInvoiceItems = new List<BaseModels.InvoiceItemModel>(selectedInvoice.InvoiceItems);
                var invoiceItemsWindow = new InvoiceItemsWindow(selectedInvoiceItems, MappingModels)
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                if (UtilityConstant.ParentWindow != null)
                    UtilityConstant.ParentWindow.Opacity = 0.5;
                // ShowDialog blocks until the window closes, so opacity is restored only
                // afterwards.
                invoiceItemsWindow.ShowDialog();
                if (UtilityConstant.ParentWindow != null)
                    UtilityConstant.ParentWindow.Opacity = 1;
            }
        }
        /// <summary>
        /// Same single-selection rule as the items dialog; the window receives the very instance
        /// held in the read list, so any changes it makes to that object are kept there for
        /// validation and sending.
        /// </summary>
        public void OnEditInvoice()
        {
            var selectedInvoices = Invoices?.Where(item => item.IsSelected == true).ToList();

            if (selectedInvoices?.Count > 1)
            {
                MessageBox.Show("لطفا فقط یک ایتم راانتخاب کنید", "انتخاب چندگانه", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var selectedInvoice = selectedInvoices?.FirstOrDefault(item => item.IsSelected == true);

            if (selectedInvoice != null)
            {
                var _invoiceEditWindow = new InvoiceEditWindow(selectedInvoice)
                {
                    Owner = UtilityConstant.ParentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                if (UtilityConstant.ParentWindow != null)
                    UtilityConstant.ParentWindow.Opacity = 0.5;
                _invoiceEditWindow.ShowDialog();
                if (UtilityConstant.ParentWindow != null)
                    UtilityConstant.ParentWindow.Opacity = 1;
            }
        }
        /// <summary>
        /// Sorts the full list by InvoiceId and takes one page; example: page 2 skips 20 and takes
        /// the next 20, rows 21 to 40 in id order. A null or empty list yields an empty page.
        /// </summary>
        public void LoadInvoices()
        {
            if (ReadInvoicesFromExcell == null || !ReadInvoicesFromExcell.Any())
            {
                Invoices = new ObservableCollection<ExtendedInvoiceModel>();
                return;
            }

            var pagedInvoices = ReadInvoicesFromExcell
                .OrderBy(i => i.InvoiceId)
                .Skip((CurrentPage - 1) * PageSize)
                .Take(PageSize)
                .ToList();

            if (pagedInvoices != null)
            {
                Invoices = new ObservableCollection<ExtendedInvoiceModel>(pagedInvoices);
            }
            else
                Invoices = new ObservableCollection<ExtendedInvoiceModel>();
        }

        #region Datagrid
        /// <summary>
        /// Builds the columns in a fixed order: selection checkbox, validation circle, then one
        /// text column per mapping, following the mapping list's order. A mapping whose DisplayName
        /// matches no attribute gets no column, and when several properties share a display name
        /// the first found is used.
        /// </summary>
        private void SetDataGridHeaders(List<MappingModel> _mappingModels)
        {
            // Removes any columns defined elsewhere, so only the columns built here remain.
            InvoiceDataGrid.Columns.Clear();

            // اضافه کردن ستون CheckBox
            var checkBoxColumn = new DataGridCheckBoxColumn
            {
                HeaderTemplate = (DataTemplate)FindResource("CheckBoxHeaderTemplate"), // استفاده از هدر سفارشی
                Binding = new Binding("IsSelected") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                EditingElementStyle = (Style)FindResource("MaterialDesignDataGridCheckBoxColumnEditingStyle"),
                ElementStyle = (Style)FindResource("MaterialDesignDataGridCheckBoxColumnStyle")
            };
            InvoiceDataGrid.Columns.Add(checkBoxColumn);

            // اضافه کردن ستون اعتبارسنجی
            var validateColumn = new DataGridTemplateColumn
            {
                Header = "وضعیت اعتبارسنجی",
                CellTemplate = CreateCircleCellTemplate()
            };
            InvoiceDataGrid.Columns.Add(validateColumn);

            // اضافه کردن سایر ستون‌ها
            foreach (var mapping in _mappingModels)
            {
                // GetProperties also returns public properties inherited from InvoiceModel, so
                // attributes declared there match too.
                var property = typeof(ExtendedInvoiceModel)
                    .GetProperties()
                    .FirstOrDefault(p => p.GetCustomAttribute<ZENTAVIO.Helper.TgDisplayName>()?.tgDisplayName == mapping.DisplayName);

                if (property == null) continue;

                string? header = mapping.DisplayName;
                Binding binding = new Binding(property.Name);

                // اعمال فرمت خاص برای فیلدهای decimal
                if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
                {
                    // Example: 1234567.5 shows as 1,234,567.5, 12.34567 as 12.346, and 0 as 0,
                    // with trailing decimal zeros dropped.
                    binding.StringFormat = "#,0.###"; // فرمت دلخواه شما
                }

                var column = new DataGridTextColumn
                {
                    Header = header,
                    Binding = binding
                };

                InvoiceDataGrid.Columns.Add(column);
            }
        }
        /// <summary>
        /// Builds the status cell in code: a 16-unit gray-outlined circle scaled inside a 20-unit
        /// Viewbox, its fill converted from IsValid. Because IsValid raises PropertyChanged, the
        /// colour updates as soon as validation sets it.
        /// </summary>
        private DataTemplate CreateCircleCellTemplate()
        {
            var template = new DataTemplate();

            // یک Viewbox برای مقیاس‌بندی دایره
            var viewboxFactory = new FrameworkElementFactory(typeof(Viewbox));
            viewboxFactory.SetValue(Viewbox.WidthProperty, 20.0);
            viewboxFactory.SetValue(Viewbox.HeightProperty, 20.0);

            // یک شکل دایره
            var ellipseFactory = new FrameworkElementFactory(typeof(Ellipse));
            ellipseFactory.SetValue(Ellipse.WidthProperty, 16.0);
            ellipseFactory.SetValue(Ellipse.HeightProperty, 16.0);
            ellipseFactory.SetValue(Ellipse.StrokeProperty, Brushes.Gray);
            ellipseFactory.SetValue(Ellipse.StrokeThicknessProperty, 1.0);

            // اتصال Fill دایره به مقدار IsValid با استفاده از ValidityToBrushConverter
            var binding = new Binding("IsValid")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new ValidityToBrushConverter() // استفاده از Converter سفارشی
            };
            ellipseFactory.SetBinding(Ellipse.FillProperty, binding);

            // اضافه کردن دایره به Viewbox
            viewboxFactory.AppendChild(ellipseFactory);

            // اضافه کردن Viewbox به تمپلیت
            template.VisualTree = viewboxFactory;

            return template;
        }
        #endregion Datagrid
        #region Invoice Validation

        /// <summary>
        /// The helper receives a new collection over the whole read list, and its result replaces
        /// Invoices.
        /// </summary>
        public void Validate()
        {
            if (Invoices != null)
                Invoices = Helper.Helper.Validation(new ObservableCollection<ExtendedInvoiceModel>(ReadInvoicesFromExcell));
        }

        #endregion

        /// <summary>
        /// Does nothing but warn unless at least one invoice is marked "Yes". Each such invoice is
        /// cleared of selection, given id 0, added through the repository's repeat check, sent,
        /// queried and then removed from the read list; an invoice not added or whose send fails
        /// stays in the list. Counts, pages and the visible page are rebuilt at the end.
        /// </summary>
        public void SaveAndSendToMoaddyan(BaseModels.CompanyModel _company, IInvoiceRepository _invoiceRepository)
        {
            if (!ReadInvoicesFromExcell.Any(invoice => invoice.IsValid == "Yes"))
            {
                string message = @"هیچ صورتحساب که اعتبار سنجی را پاس کرده باشد یافت نشد." + Environment.NewLine + @"لطفا ابتدا روی اعتبارسنجی صورتحساب ها کلیک کنید و اگر صورتحسابی مشکل دارد، آن را برطرف کنید";
                CustomerMassageBox.CustomMessageBox.ShowDialog(message, "هشدار", " ", UtilityConstant.ParentWindow);
                return;
            }

            // Total captured before any removal, so the sent count is this total minus what
            // remains.
            int InvoicesCount = ReadInvoicesFromExcell.Count;

            // RemoveAt shifts the next invoice into index i, so i is decremented to visit it;
            // example: with [A, B, C], sending A at i = 0 removes it, i becomes -1, then 0, which
            // is now B.
            for (int i = 0; i < ReadInvoicesFromExcell.Count; i++)
            {
                var invoice = ReadInvoicesFromExcell[i];
                if (invoice != null && invoice.IsValid == "Yes")
                {
                    invoice.IsSelected = false;
                    // Set before the add; an invoice that is then not added or not sent keeps id 0
                    // and, staying in the list, sorts first in LoadInvoices.
                    invoice.InvoiceId = 0;
                    // When this returns false the invoice is skipped without sending and counts as
                    // not sent.
                    if (_invoiceRepository.AddWithCheckRepeat(invoice))
                    {
                        // A failed send stays in the list and is counted as not sent.
                        var (failed, message) = Services.SendInvoiceAnalizeResponse(invoice, _company, _invoiceRepository);
                        if (failed)
                            continue;
                        Services.InquiryInvoice_UseInExcel(invoice, _company, _invoiceRepository, true);


                        // The current invoice is removed only after this text, hence the +1;
                        // example: 10 total with 7 still listed gives 10 - 7 + 1 = 4 sent.
                        string status = $"تعداد صورتحسابهای ارسال شده = {InvoicesCount - ReadInvoicesFromExcell.Count + 1} \n " +
                                        $" تعداد کل صورتحسابها = {InvoicesCount}";

                        // The first successful send opens the non-modal box and later ones only
                        // update its text.
                        if (statusMessageBox == null)
                        {
                            statusMessageBox = new CustomerMassageBox.CustomMessageBox(status, "وضعیت ارسال");
                            // If the user closes the box mid-run, the next update opens a new one
                            // instead of writing to a closed window.
                            statusMessageBox.Closed += (s, e) => statusMessageBox = null;
                            statusMessageBox.Show();
                        }
                        else
                        {
                            statusMessageBox.MessageTextBlock.Text = status;
                        }

                        //حذف صورتحسابی که فرستاده ایم
                        ReadInvoicesFromExcell.RemoveAt(i);
                        i--;
                    }
                }
            }

            // Example: 10 total with 2 left after the loop reports 2 not sent and 8 sent.
            string EndOfMassage = $"ارسال به پایان رسید!" + Environment.NewLine +
                                     $"تعداد صورتحسابهای ارسال نشده = {ReadInvoicesFromExcell.Count} \n " +
                                     $"تعداد صورتحسابهای ارسال شده = {InvoicesCount - ReadInvoicesFromExcell.Count} \n " +
                                     $" تعداد کل صورتحسابها = {InvoicesCount}";

            // The summary is shown even when no invoice was sent in the loop.
            if (statusMessageBox == null)
            {
                statusMessageBox = new CustomerMassageBox.CustomMessageBox(EndOfMassage, "وضعیت ارسال");
                statusMessageBox.Closed += (s, e) => statusMessageBox = null;
                statusMessageBox.Show();
            }
            else
                statusMessageBox.MessageTextBlock.Text = EndOfMassage;
            // Reloads the page from the remaining unsent invoices, with the count and pages
            // recalculated and the current page kept within them.
            TotalInvoicesCount = ReadInvoicesFromExcell.Count;
            TotalPages = (int)Math.Ceiling((double)TotalInvoicesCount / PageSize);
            // Keeps the page in range; example: on page 3 of 3 with 25 invoices left, pages become
            // 2 and the page becomes 2; when all are sent, TotalPages is 0, Min gives 0 and Max
            // raises it to 1.
            CurrentPage = Math.Max(1, Math.Min(CurrentPage, TotalPages));
            LoadInvoices();
        }
        /// <summary>
        /// Assigns and notifies only when the value differs, returning whether it did; the
        /// properties above instead assign directly and notify on every set.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T member, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(member, value)) return false;
            member = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed; the
        /// properties here pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
