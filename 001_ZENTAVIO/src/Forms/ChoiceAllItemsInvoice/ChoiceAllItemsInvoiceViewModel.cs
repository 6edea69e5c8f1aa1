/*
 * Backs an invoice entry form. It holds one InvoiceModel, mirrors its fields as validated string
 * properties, and keeps a separate observable list of items that is copied onto the model only
 * when saving. Choosing the invoice type, pattern and subject (Inty, Inp, Ins) calls
 * UpdateInvoiceForm, which swaps in the pattern's view content, its item and total calculators,
 * the Insp rule and the TypePattern map that IsNeed reads to decide which fields are required.
 * Adding, editing or deleting an item reruns the item calculation, the invoice totals and Insp, in
 * that order. Saving runs ChechTotalValidation and then adds or updates through the repository,
 * while IsLoadToEdit switches which of the add and update actions is enabled. Sending is refused
 * until the stored invoice equals the form's invoice.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.CommonViews;
using ZENTAVIO.Database;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Utility;
using ZENTAVIO.Helper;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.CustomerMassageBox;
using System.Text.Json;
using ZENTAVIO.CommonViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Globalization;
using System.Reflection;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice
{
    /// <summary>
    /// Errors are kept per property name through the base class's AddError, ClearErrors and
    /// GetErrors. TypePattern keys, error keys and the names of the private Validate methods must
    /// therefore match, because ValidateByKey finds those methods by building "Validate" + key.
    /// </summary>
    public class ChoiceAllItemsInvoiceViewModel : NotifyDataErrorBase
    {
        private readonly IUnitOfWork _unitOfWork;

        /// <summary>
        /// Invoice loads, adds and updates made by this class go through this repository, which is
        /// taken from the unit of work in each constructor.
        /// </summary>
        public readonly IInvoiceRepository _invoiceRepository;
        private readonly ICompanyRepository _companyRepository;

        /// <summary>
        /// Each of the validator's methods returns an error message, or null when the value passes;
        /// the private Validate methods below turn that into a stored error for one key.
        /// </summary>
        private readonly InvoiceValidator _validationHelper = new InvoiceValidator();
        /// <summary>
        /// Backing field for SelectedIntyComboBoxItems; its setter also refills the pattern list
        /// and refreshes the form, so assign through the property.
        /// </summary>
        private MyCombo _selectedintyComboBoxItems;

        #region constructure

        /// <summary>
        /// Opens the form for a brand new invoice. Invoice is created before SelectedCompany is
        /// set, because the SelectedCompany setter writes the seller's codes into Invoice.
        /// </summary>
        public ChoiceAllItemsInvoiceViewModel(IUnitOfWork unitOfWork)
        {
            IntyComboBoxItems = UtilityConstant.GetInty();
            // Starts empty and is filled only when an invoice type is selected, since the list of
            // patterns depends on the chosen type's code.
            InpComboBoxItems = new ObservableCollection<string>();

            InsComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetIns().Select(x => x.Name));

            Invoice = new InvoiceModel();
            InvoiceItems = new ObservableCollection<InvoiceItemModel>();

            TobComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetTob().Select(x => x.Name));

            SetmComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetSetm().Select(x => x.Name));

            MuNameCollection = new ObservableCollection<string>(UtilityConstant.GetUnits().Select(unit => unit.Name));
            FtComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetFt().Select(x => x.Name)); 


            _unitOfWork = unitOfWork;
            _invoiceRepository = _unitOfWork.Invoices;
            _companyRepository = _unitOfWork.Companies;

            // With exactly one stored company the seller is preselected; with none or several, the
            // user must pick one through the company dialog.
            var companies = _companyRepository.GetAll().ToList();
            if (companies.Count == 1)
            {
                SelectedCompany = companies.First();
            }

            // Add mode: the setter enables saving as new and disables updating.
            IsLoadToEdit = false;
        }

        /// <summary>
        /// Opens an existing invoice for editing by loading it from the repository by id.
        /// </summary>
        public ChoiceAllItemsInvoiceViewModel(IUnitOfWork unitOfWork, int invoiceid)
        {
            IntyComboBoxItems = UtilityConstant.GetInty();
            InpComboBoxItems = new ObservableCollection<string>();
            InsComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetIns().Select(x => x.Name));
            TobComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetTob().Select(x => x.Name));

            SetmComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetSetm().Select(x => x.Name));

            MuNameCollection = new ObservableCollection<string>(UtilityConstant.GetUnits().Select(unit => unit.Name));
            FtComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetFt().Select(x => x.Name));

            _unitOfWork = unitOfWork;
            _invoiceRepository = _unitOfWork.Invoices;
            _companyRepository = _unitOfWork.Companies;

            Invoice = _invoiceRepository.GetById(invoiceid);
            // The grid works on its own collection; the model's list is replaced from it only when
            // the invoice is saved or updated.
            InvoiceItems = new ObservableCollection<InvoiceItemModel>(Invoice.InvoiceItems);
            // The type must be selected before InpName is looked up, because the type setter is
            // what fills InpComboBoxItems; done in the other order the lookup would find nothing.
            SelectedIntyComboBoxItems = IntyComboBoxItems.FirstOrDefault(item => item.Name == Invoice.IntyName);
            // Pattern and subject names are matched case-insensitively against the lists, so a
            // stored "X" and a list entry "x" still select the entry; a name not in the list
            // leaves the selection null.
            InpName = InpComboBoxItems.FirstOrDefault(item => item.Equals(Invoice.InpName, StringComparison.OrdinalIgnoreCase));
            InsName = InsComboBoxItems.FirstOrDefault(item => item.Equals(Invoice.InsName, StringComparison.OrdinalIgnoreCase));
            SelectedCompany = _companyRepository.GetById(Invoice.CompanyId);

            // Edit mode enables only the update action, and the Cap text box is then filled from
            // the loaded model.
            IsLoadToEdit = true;
            FillTextBoxOfViewWhichNotDirctContectedModel();
        }

        /// <summary>
        /// Opens the form on an InvoiceModel passed in rather than loaded by id, and keeps add mode
        /// so it is saved as a new invoice. Its item and total fields are recalculated here.
        /// </summary>
        public ChoiceAllItemsInvoiceViewModel(IUnitOfWork unitOfWork, InvoiceModel _invoice)
        {
            IntyComboBoxItems = UtilityConstant.GetInty();
            InpComboBoxItems = new ObservableCollection<string>();
            InsComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetIns().Select(x => x.Name));

            TobComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetTob().Select(x => x.Name));

            SetmComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetSetm().Select(x => x.Name));
            MuNameCollection = new ObservableCollection<string>(UtilityConstant.GetUnits().Select(unit => unit.Name));
            FtComboBoxItems = new ObservableCollection<string>(UtilityConstant.GetFt().Select(x => x.Name));

            Invoice = _invoice;
            // Setting the type, pattern and subject triggers UpdateInvoiceForm, which installs the
            // calculators that the loop below relies on; without these steps first, the delegates
            // would still be null and nothing would be recalculated.
            SelectedIntyComboBoxItems = IntyComboBoxItems.FirstOrDefault(item => item.Name == Invoice.IntyName);
            InpName = InpComboBoxItems.FirstOrDefault(item => item.Equals(Invoice.InpName, StringComparison.OrdinalIgnoreCase));
            InsName = InsComboBoxItems.FirstOrDefault(item => item.Equals(Invoice.InsName, StringComparison.OrdinalIgnoreCase));
            InvoiceItems = new ObservableCollection<InvoiceItemModel>(Invoice.InvoiceItems);
            // Each item is replaced in place by the result of the pattern's item calculation; with
            // no pattern selected the items are kept as they are.
            for (int i = 0; i < InvoiceItems.Count; i++)
            {
                if (CalculateOtherFieldOfInvoiceItem != null)
                {
                    InvoiceItems[i] = CalculateOtherFieldOfInvoiceItem(InvoiceItems[i]);
                }
            }
            // Totals are summed after the items are calculated, because the sum reads the items
            // through this view model, and Insp is computed last from the updated invoice.
            CalculateSumFieldOfInvoice?.Invoke(this);
            Invoice.Insp = CalculateInspField?.Invoke(Invoice);

            // The unit of work is assigned only here, after the pattern-dependent steps, and the
            // seller is then resolved from the invoice's CompanyId.
            _unitOfWork = unitOfWork;
            _invoiceRepository = _unitOfWork.Invoices;
            _companyRepository = _unitOfWork.Companies;
            SelectedCompany = _companyRepository.GetById(Invoice.CompanyId);

            IsLoadToEdit = false;
            FillTextBoxOfViewWhichNotDirctContectedModel();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of these properties builds a new RelayCommand; edit and delete use
        /// CanEditSelectedItem, so they are available only while at least one row is selected.
        /// </summary>
        public ICommand OpenEditDialogCommand => new RelayCommand(EditSelectedItem, CanEditSelectedItem);
        public ICommand OpenAddDialogCommand => new RelayCommand(AddInvoiceItem);
        public ICommand DeleteInvoiceItemCommand => new RelayCommand(DeleteInvoiceItem, CanEditSelectedItem);

        public ICommand OpenCompanyDialogCommand => new RelayCommand(AddCompany);

        public ICommand OpenCustomerDialogCommand => new RelayCommand(AddCustomer);

        public ICommand GetEconomicCodeInformationCommand => new RelayCommand(OnGetEconomicCodeInformation);

        public ICommand AddToDatabaseCommand => new RelayCommand(OnAddToDatabase);


        public ICommand UpdateDatabaseCommand => new RelayCommand(OnUpdateDatabase);


        public ICommand SendToMoaddyanCommand => new RelayCommand(OnSendToMoaddyan);

        public ICommand CleanAllFieldOfInvoiceCommand => new RelayCommand(OnCleanAllFieldOfInvoice);

        public ICommand ShowErrorListCommand => new RelayCommand(OnShowErrorList);

        public ICommand NewInvoiceCommand => new RelayCommand(OnNewInvoice);


        #endregion

        #region Invoice Item And Command

        /// <summary>
        /// Opens the item dialog for a new row and, on OK, adds the calculated row and refreshes
        /// the invoice totals and Insp.
        /// </summary>
        private async void AddInvoiceItem()
        {
            var viewModel = new AddEditInvoiceItemAViewModel(MuNameCollection, TypePattern);
            // The item dialog is chosen by the invoice's pattern code Inp, so different patterns
            // present different item forms for the same view model.
            var addWindow = SelectForms.SelectFormInvoiceItem(Invoice.Inp);
            addWindow.DataContext = viewModel;
            addWindow = LocationOfChildWindow.SetLocation(addWindow, UtilityConstant.ParentWindow);
            var dialogResult = addWindow.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true counts as confirmation,
            // while cancel or close (false or null) leaves the list unchanged.
            if (dialogResult == true)
            {
                // The item calculation runs before the item is added, and the totals run after,
                // because the sum reads every row in InvoiceItems.
                if (CalculateOtherFieldOfInvoiceItem != null)
                    viewModel.InvoiceItem = CalculateOtherFieldOfInvoiceItem(viewModel.InvoiceItem);
                InvoiceItems.Add(viewModel.InvoiceItem);
                CalculateSumFieldOfInvoice?.Invoke(this);
                Invoice.Insp = CalculateInspField?.Invoke(Invoice);
            }
        }

        private async void DeleteInvoiceItem()
        {
            // The selected rows are copied into a list first; removing from InvoiceItems while
            // enumerating a query over it would invalidate the enumeration.
            var selectedItems = InvoiceItems.Where(item => item.IsSelected).ToList();
            foreach (var item in selectedItems)
            {
                InvoiceItems.Remove(item);
            }
            // Totals and Insp are recomputed after the removals; with nothing selected the list is
            // unchanged and the recalculation gives the same result.
            CalculateSumFieldOfInvoice?.Invoke(this);
            Invoice.Insp = CalculateInspField?.Invoke(Invoice);
        }

        private async void EditSelectedItem()
        {

            var selectedItems = InvoiceItems.Where(item => item.IsSelected).ToList();
            // Editing needs exactly one row; with two or more selected, a warning is shown and
            // nothing opens.
            if (selectedItems.Count > 1)
            {
                CustomMessageBox.ShowDialog("لطفا فقط یک ایتم را برای ویرایش انتخاب کنید", "هشدار", "W", UtilityConstant.ParentWindow);
                return;
            }
            var invoiceItem = InvoiceItems.FirstOrDefault(item => item.IsSelected);
            if (invoiceItem != null)
            {
                // The dialog receives the selected row itself, together with the unit names and
                // the current TypePattern, so the dialog can apply the pattern's field rules.
                var addEditInvoiceItemA = new AddEditInvoiceItemAViewModel(invoiceItem, MuNameCollection, TypePattern);
                var editWindow = SelectForms.SelectFormInvoiceItem(Invoice.Inp);
                editWindow.DataContext = addEditInvoiceItemA;
                editWindow = LocationOfChildWindow.SetLocation(editWindow, UtilityConstant.ParentWindow);
                var dialogResult = editWindow.ShowDialog();
                if (dialogResult == true)
                {
                    if (CalculateOtherFieldOfInvoiceItem != null)
                        invoiceItem = CalculateOtherFieldOfInvoiceItem(addEditInvoiceItemA.InvoiceItem);
                    CalculateSumFieldOfInvoice?.Invoke(this);
                    Invoice.Insp = CalculateInspField?.Invoke(Invoice);

                }
            }
        }

        /// <summary>
        /// CanExecute for edit and delete: true while any row has IsSelected set; with an empty
        /// list it is false.
        /// </summary>
        private bool CanEditSelectedItem()
        {
            return InvoiceItems.Any(item => item.IsSelected);
        }

        #endregion


        #region Company

        private void AddCompany()
        {
            // The company chooser gets the company repository and a reference to its own window,
            // and its RequestClose event is wired to the window's CloseCommand so the view model
            // can close the dialog.
            var companyChoiceWindow = new CompanyChoiceWindow();
            var companyChoiceViewModel = new CompanyChoiceViewModel(_companyRepository);

            companyChoiceViewModel.ThisWindow = companyChoiceWindow;
            companyChoiceWindow.DataContext = companyChoiceViewModel;
            companyChoiceViewModel.RequestClose += companyChoiceWindow.CloseCommand;
            companyChoiceWindow = (CompanyChoiceWindow)LocationOfChildWindow.SetLocation(companyChoiceWindow, UtilityConstant.ParentWindow);

            var result = companyChoiceWindow.ShowDialog();

            // On confirmation the chosen company goes through the SelectedCompany setter, which
            // configures the tax API and copies the seller codes into the invoice.
            if (result == true)
            {
                SelectedCompany = companyChoiceViewModel.SelectedCompany;
            }
        }
        #endregion

        #region Customer
        private void AddCustomer()
        {
            // The customer dialog is built with the customers repository and owned by the parent
            // window, then positioned like the other child windows.
            CustomerChoiceWindow customerChoiceWindow = new CustomerChoiceWindow(_unitOfWork.Customers);
            customerChoiceWindow.Owner = UtilityConstant.ParentWindow;
            customerChoiceWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            customerChoiceWindow = (CustomerChoiceWindow)LocationOfChildWindow.SetLocation(customerChoiceWindow, UtilityConstant.ParentWindow);

            bool? result = customerChoiceWindow.ShowDialog();

            if (result == true)
            {
                // The SelectedCustomer setter already copies the customer's Tinb; a null customer
                // clears Tinb.
                SelectedCustomer = customerChoiceWindow.ViewModel.SelectedCustomer;
                Tinb = SelectedCustomer?.Tinb;
            }
        }

        #endregion

        #region Database

        private void OnGetEconomicCodeInformation()
        {
            // Looking up the buyer's economic code needs a seller with a CLIENT_ID and a non-empty
            // buyer Tinb; the name returned by the service is stored in TinbName.
            if (SelectedCompany == null || SelectedCompany.CLIENT_ID == null)
                CustomMessageBox.ShowDialog("ابتدا فروشنده صورتحساب را انتخاب کنید", "هشدار", "W", UtilityConstant.ParentWindow);
            else if (string.IsNullOrEmpty(Invoice.Tinb))
                CustomMessageBox.ShowDialog("ابتدا شماره اقتصادی خریدار را وارد کنید", "هشدار", "W", UtilityConstant.ParentWindow);
            else
                Invoice.TinbName = Services.GetEconomicCodeInformationAndShowInfo(Invoice.Tinb, SelectedCompany, null);
        }


        // افزودن فاکتور به دیتابیس
        private void OnAddToDatabase()
        {
            // A non-null message means validation failed; that message is shown as an error and
            // nothing is saved.
            string validationMessage = ChechTotalValidation();
            if (validationMessage != null)
            {
                CustomMessageBox.ShowDialog(validationMessage, "هشدار", "E", UtilityConstant.ParentWindow);
            }
            else if (IsLoadToEdit == false)
            {
                // The buyer-type warnings are shown but do not stop the save.
                CheckTotalWarning();
                // The grid's rows are copied onto the model only now, just before saving, and the
                // model's IsSelected flag is cleared.
                Invoice.InvoiceItems = InvoiceItems.ToList();

                Invoice.IsSelected = false;
                // AddWithCheckRepeat reports success as a bool; on success the form switches to
                // edit mode, so a second click cannot add the same invoice again.
                if (_invoiceRepository.AddWithCheckRepeat(Invoice))
                {
                    CustomMessageBox.ShowDialog("صورتحساب با موفقیت ذخیره شد", "هشدار", " ", UtilityConstant.ParentWindow);
                    IsLoadToEdit = true;
                }
            }
            else
                CustomMessageBox.ShowDialog("این صورتحساب قبلا ذخیره شده است، اگر می خواهید تغییرات را ذخیره کنید روی 'ویرایش' کلیک کنید", "هشدار", "W", UtilityConstant.ParentWindow);
        }
        private bool isLoadToEdit;
        /// <summary>
        /// Every assignment raises a change notice and sets the two action flags as opposites: true
        /// enables only update, false enables only add.
        /// </summary>
        public bool IsLoadToEdit
        {
            get => isLoadToEdit;
            set
            {
                isLoadToEdit = value;
                OnPropertyChanged("IsLoadToEdit");
                if (IsLoadToEdit)
                {
                    AddToDatabaseEnabled = false;
                    UpdateDatabaseEnabled = true;
                }
                else
                {
                    AddToDatabaseEnabled = true;
                    UpdateDatabaseEnabled = false;
                }
            }
        }
        private bool updateDatabaseEnabled;
        public bool UpdateDatabaseEnabled
        {
            get => updateDatabaseEnabled;
            set
            {
                // These flags raise a change notice only when the value actually changes.
                if (updateDatabaseEnabled != value)
                {
                    updateDatabaseEnabled = value;
                    OnPropertyChanged("UpdateDatabaseEnabled");
                }
            }
        }
        private bool addToDatabaseEnabled;
        public bool AddToDatabaseEnabled
        {
            get => addToDatabaseEnabled;
            set
            {
                if (addToDatabaseEnabled != value)
                {
                    addToDatabaseEnabled = value;
                    OnPropertyChanged("AddToDatabaseEnabled");
                }
            }
        }

        // ویرایش صورتحساب
        private void OnUpdateDatabase()
        {
            // The stored copy is loaded by id and handed, with the seller and repository, to
            // CheckStatus, which receives UpdateDatabase as the action it can call.
            InvoiceModel invoice = _invoiceRepository.GetById(Invoice.InvoiceId);
            CheckStatus.CheckSendStatusAndDoFunc(invoice, SelectedCompany, _invoiceRepository, false, UpdateDatabase);
        }
        // ویرایش صورتحساب
        private void UpdateDatabase(InvoiceModel invoice, CompanyModel NotUSed, IInvoiceRepository invoiceRepository, bool NotUsed)
        {
            string validationMessage = ChechTotalValidation();
            if (validationMessage != null)
            {
                CustomMessageBox.ShowDialog(validationMessage, "هشدار", "E", UtilityConstant.ParentWindow);
            }
            else
            {
                CheckTotalWarning();
                invoice.InvoiceItems = InvoiceItems.ToList();

                invoice.IsSelected = false;
                // An invoice already marked as sent is marked as edited but not sent, so its
                // changed content is tracked as not yet sent.
                if (invoice.SendStatus == UtilityConstant.InvoiceSended)
                    invoice.SendStatus = UtilityConstant.InvoiceEditNotSended;
                if (invoiceRepository.UpdateWithCheckRepeat(invoice))
                    CustomMessageBox.Show("صورتحساب با موفقیت ویرایش شد", "", UtilityConstant.ParentWindow);
            }


        }
        // ارسال صورتحساب به سامانه مودیان
        private void OnSendToMoaddyan()
        {
            // InvoiceId 0 means the invoice has never been stored, so it cannot be sent.
            if (Invoice.InvoiceId == 0)
                CustomMessageBox.ShowDialog(" صورتحساب ذخیره نشده، لطفا ابتدا ذخیره کنید ", "هشدار", "W", UtilityConstant.ParentWindow);
            else
            {
                InvoiceModel invoiceOnData = _invoiceRepository.GetById(Invoice.InvoiceId);
                // The stored invoice is compared with the form's invoice through Equals; any
                // difference means the form was changed after saving and must be updated before
                // sending.
                if (invoiceOnData.Equals(Invoice) == false)
                    CustomMessageBox.ShowDialog("اطلاعات موجود در فرم را بعد از ذخیره دوباره تغییر داده اید، لطفا ابتدا ویرایش کنید، سپس ارسال کنید", "هشدار", "W", UtilityConstant.ParentWindow);
                else
                {
                    Services.SendInvoice_ChechSendStatus(Invoice, SelectedCompany, _invoiceRepository, true);
                }
            }
        }



        // پاک کردن تمام محتویات صورتحساب
        private void OnCleanAllFieldOfInvoice()
        {
            string questionMassage = "می خواهید همه اطلاعات موجود در فیلد های فرم پاک شود";
            // Nothing is cleared unless the user confirms the question dialog.
            if (CustomMessageBoxWithButton.ShowDialog(questionMassage, "پاک کردن فیلدها", "W", UtilityConstant.ParentWindow))
            {
                // Replaces the model with a new one in add mode. The chosen seller is applied to it
                // again; the customer and cash amount, which it doesn't hold, are cleared.
                Invoice = new InvoiceModel();
                InvoiceItems = new ObservableCollection<InvoiceItemModel>();
                IsLoadToEdit = false;
                if (SelectedCompany != null)
                    SelectedCompany = SelectedCompany;
                SelectedCustomer = null;
                FillTextBoxOfViewWhichNotDirctContectedModel();
                // Invoice raises no change notice, so the pattern's view is rebuilt to show the
                // empty model.
                UpdateInvoiceForm();
            }

        }
        #endregion

        #region Error List

        /// <summary>
        /// Lists the current errors only for the keys in TypePattern; with no pattern selected, or
        /// with none of its keys holding errors, it reports that no errors were found.
        /// </summary>
        private void OnShowErrorList()
        {


            if (TypePattern == null || !TypePattern.Any())
            {
                MessageBoxWithScroll.ShowDialog("No errors found.");
            }
            else
            {
                StringBuilder errorMessageBuilder = new StringBuilder();
                foreach (var pattern in TypePattern.Keys)
                {
                    var errors = GetErrors(pattern);
                    // GetErrors returns a non-generic IEnumerable, so it is cast to object to test
                    // for and walk its entries; each error becomes one line of the message.
                    if (errors != null && errors.Cast<object>().Any())
                    {
                        foreach (object error in errors.Cast<object>())
                        {
                            errorMessageBuilder.AppendLine(error.ToString());
                        }
                    }
                }

                if (errorMessageBuilder.Length == 0)
                {
                    MessageBoxWithScroll.ShowDialog("No errors found.");
                }
                else
                {
                    MessageBoxWithScroll.ShowDialog(errorMessageBuilder.ToString());
                }
            }



        }



        #endregion




        /// <summary>
        /// After confirmation, turns the loaded invoice into an unsaved copy: the form keeps all
        /// its field values but will be stored as a new invoice.
        /// </summary>
        private void OnNewInvoice()
        {
            string message = "منظور از صورتحساب جدید یعنی بدون اینکه اطلاعات موجود در این فرم تغییر کند، بتواند آن را بعنوان صورتحساب جدید ذخیره کنید" + Environment.NewLine +
                "کاربرد این زمانی است که می خواهید صورتحساب های متعددی که فقط تعداد کمی از ایتم هایش تغییر می کند را به سرعت ایجاد و ذخیره و به سامانه مودیان ارسال کنید" + Environment.NewLine + Environment.NewLine +
                "اگر می خواهید این فرم همچنان در حالت ویرایش باشد روی 'خیر' و اگر می خواهید صورتحساب جدید شود روی 'بله' کلیک کنید";
            if (CustomMessageBoxWithButton.ShowDialog(message, "تغییر فرم ", "W", UtilityConstant.ParentWindow))
            {
                var context = _unitOfWork.Context;
                // Detaching the invoice and then each item from the EF Core context stops the
                // context from tracking them as existing rows, so saving later inserts them
                // instead of updating the originals.
                context.Entry(Invoice).State = EntityState.Detached;

                if (context.Entry(Invoice).State == EntityState.Detached)
                {
                    // Zero ids on the invoice and its items mark them as new, so the database
                    // assigns fresh keys on the next save.
                    Invoice.InvoiceId = 0;

                    // The send date, Uid, reference number, result and status belong to the
                    // earlier submission and are cleared so the copy starts as unsent.
                    Invoice.ArsalDate = null;
                    Invoice.ArsalDateUnix = null;

                    Invoice.Uid = null;
                    Invoice.ReferenceNumber = null;
                    Invoice.SendResult = null;
                    Invoice.SendStatus = null;
                    foreach (var item in Invoice.InvoiceItems)
                    {
                        context.Entry(item).State = EntityState.Detached;
                    }
                    foreach (var item in Invoice.InvoiceItems)
                    {
                        item.InvoiceId = 0;
                        item.InvoiceItemId = 0;
                    }
                    // Reapplying the seller runs the SelectedCompany setter again, which copies
                    // the seller codes and recalculates Taxid on the modified invoice.
                    SelectedCompany = _unitOfWork.Companies.GetById(Invoice.CompanyId);
                    // Back in add mode, the save action is enabled and update is disabled.
                    IsLoadToEdit = false;

                    message = "فرم در حالت صورتحساب جدید قرار گرفت، بعد از تغییرات  مد نظر، برای ذخیره بعنوان صورتحساب جدید روی 'ذخیره' کلیک کنید ";
                    CustomMessageBox.ShowDialog(message, "", "S", UtilityConstant.ParentWindow);
                }
                else
                {
                    message = "امکان ذخیره بعنوان صورتحساب جدید نیست";
                    CustomMessageBox.ShowDialog(message, "", "W", UtilityConstant.ParentWindow);
                }
            }
        }



        #region property

        #region without Error validation

        /// <summary>
        /// The invoice type list holds MyCombo entries, and their Code selects the pattern list;
        /// the other lists hold plain names.
        /// </summary>
        public ObservableCollection<MyCombo> IntyComboBoxItems { get; set; }
        public ObservableCollection<string> InsComboBoxItems { get; set; }
        private ObservableCollection<string> inpComboBoxItems;
        public ObservableCollection<string> InpComboBoxItems
        {
            get => inpComboBoxItems; set
            {
                if (inpComboBoxItems != value)
                {
                    inpComboBoxItems = value;
                    OnPropertyChanged("InpComboBoxItems");
                }
            }
        }
        public ObservableCollection<string> TobComboBoxItems { get; set; }
        public ObservableCollection<string> SetmComboBoxItems { get; set; }
        public ObservableCollection<string> MuNameCollection { get; set; }
        public ObservableCollection<string> FtComboBoxItems { get; set; }

        /// <summary>
        /// A plain auto property with no change notice, so replacing Invoice does not refresh
        /// bindings by itself; the wrapper properties below read and write through it.
        /// </summary>
        public InvoiceModel Invoice { get; set; }

        private ObservableCollection<InvoiceItemModel> _invoiceItems;
        /// <summary>
        /// Replacing the whole collection raises a change notice so the grid rebinds, for example
        /// when the form is cleared.
        /// </summary>
        public ObservableCollection<InvoiceItemModel> InvoiceItems
        {
            get => _invoiceItems;
            set
            {
                _invoiceItems = value;
                OnPropertyChanged("InvoiceItems");
            }
        }

        /// <summary>
        /// Each assignment clears the pattern list and refills it with the patterns for the new
        /// type's Code (left empty when the type is null), then refreshes the form content and
        /// rules.
        /// </summary>
        public MyCombo SelectedIntyComboBoxItems
        {
            get => _selectedintyComboBoxItems;
            set
            {
                _selectedintyComboBoxItems = value;
                OnPropertyChanged("SelectedIntyComboBoxItems");
                InpComboBoxItems.Clear();
                if (SelectedIntyComboBoxItems != null)
                {
                    foreach (MyCombo intyComboBoxItems in UtilityConstant.UpdateInpComboBoxItems(SelectedIntyComboBoxItems.Code))
                    {
                        InpComboBoxItems.Add(intyComboBoxItems.Name);
                    }
                }
                UpdateInvoiceForm();
            }
        }

        /// <summary>
        /// A change refreshes the form, because the pattern is part of what selects the content,
        /// then validates the pattern as always required.
        /// </summary>
        private string _inpName;
        public string InpName
        {
            get => _inpName;
            set
            {
                if (_inpName != value)
                {
                    _inpName = value;
                    OnPropertyChanged("InpName");
                    UpdateInvoiceForm();
                    ValidateInpName();
                }
            }
        }

        /// <summary>
        /// Like InpName, a change refreshes the form before validating the subject, which is always
        /// required.
        /// </summary>
        private string _insName;
        public string InsName
        {
            get => _insName;
            set
            {
                if (_insName != value)
                {
                    _insName = value;
                    OnPropertyChanged("InsName");
                    UpdateInvoiceForm();
                    ValidateInsName();
                }
            }
        }
        /// <summary>
        /// The next five fields are set together by UpdateInvoiceForm from the current type,
        /// pattern and subject; each stays null until a pattern is matched, and callers check them
        /// for null before use.
        /// </summary>
        private Func<string, MyCombo, string, ChoiceAllItemsInvoiceViewModel, object> choiceFormContent;
        private Window ChoiceFormOfInvoiceItem;
        private Func<InvoiceItemModel, InvoiceItemModel> CalculateOtherFieldOfInvoiceItem;
        private Action<ChoiceAllItemsInvoiceViewModel> CalculateSumFieldOfInvoice;
        /// <summary>
        /// Maps a property key to a status string: "need", "conNeed", "ignore" or "optional", as
        /// read by IsNeed; its keys also decide which fields the full validation and the error list
        /// visit.
        /// </summary>
        private Dictionary<string, string> TypePattern;
        private Func<InvoiceModel, decimal?> CalculateInspField;
        private object _content;
        /// <summary>
        /// The pattern-specific view content; it raises a change notice only when a different
        /// object is assigned.
        /// </summary>
        public object Content
        {
            get => _content;
            set
            {
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged("Content");
                }
            }
        }
        private CompanyModel _selectedCompany;
        /// <summary>
        /// Assigning a company, even the same one, configures the tax API service for it. On
        /// success the seller codes are copied into Invoice; on failure they are cleared. Invoice
        /// must not be null when this runs.
        /// </summary>
        public CompanyModel SelectedCompany
        {
            get => _selectedCompany;
            set
            {
                _selectedCompany = value;
                OnPropertyChanged("SelectedCompany");
                if (Services.ConfigTaxApiServiceAndShowInfo(SelectedCompany))
                {
                    // Going through the Tins property also validates the seller code.
                    Tins = SelectedCompany.Tins;
                    Invoice.CLIENT_ID = SelectedCompany.CLIENT_ID;
                    Invoice.CompanyId = SelectedCompany.CompanyId;
                    // BaseUlr is kept only when the company uses the sandbox base URL; for any
                    // other URL it becomes null.
                    BaseUlr = SelectedCompany.BaseUlr == UtilityConstant.SandBoxBaseUrl ? UtilityConstant.SandBoxBaseUrl : null;
                    // The tax id is recalculated after the seller's CLIENT_ID is in place, and
                    // other listeners are told that the company changed.
                    Invoice.CalculateTaxid();
                    CompanyMessenger.ChangeCompany(SelectedCompany);

                }
                else
                {
                    // The chained assignment sets BaseUlr, Tins and CLIENT_ID all to null, and
                    // CompanyId 0 marks the invoice as having no seller.
                    Invoice.CLIENT_ID = Tins = BaseUlr = null;
                    Invoice.CompanyId = 0;
                }
            }
        }

        private string _baseUlr;
        public string BaseUlr
        {
            get => _baseUlr;
            set
            {
                _baseUlr = value;
                OnPropertyChanged("BaseUlr");
            }
        }


        private CustomerModel _selectedCustomer;
        /// <summary>
        /// A different customer, including null, sets Tinb to that customer's code, which also
        /// revalidates it; assigning the same customer does nothing.
        /// </summary>
        public CustomerModel SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                if (_selectedCustomer != value)
                {
                    _selectedCustomer = value;
                    OnPropertyChanged("SelectedCustomer");
                    Tinb = SelectedCustomer?.Tinb;

                }
            }
        }


        #endregion
        #region validation

        #region property with Validation

        /// <summary>
        /// Text wrapper over the numeric serial InnoDecimal; the getter gives null when the model
        /// has no serial.
        /// </summary>
        public string InnoDecimal
        {
            get { return Invoice.InnoDecimal?.ToString(); }

            set
            {
                // Without a seller code and CLIENT_ID the value is refused with a warning and the
                // model keeps its old serial.
                if (Invoice.Tins == null || Invoice.CLIENT_ID == null)
                    CustomMessageBox.ShowDialog("لطفا ابتدا شرکت / شخص فروشنده را مشخص نمایید", "هشدار", "W", UtilityConstant.ParentWindow);
                else
                {
                    // Empty text clears the serial, which is then validated, for example as a
                    // missing required value.
                    if (string.IsNullOrEmpty(value))
                    {
                        Invoice.InnoDecimal = null;
                        OnPropertyChanged("InnoDecimal");
                        ValidateInnoDecimal();
                    }

                    else if (long.TryParse(value, out long longValue))
                    {
                        // Text that parses as a long, such as "1024", is stored as 1024 and then
                        // validated.
                        Invoice.InnoDecimal = longValue;
                        OnPropertyChanged("InnoDecimal");
                        ValidateInnoDecimal();
                    }
                    else
                    {
                        // Text that is not a whole number, such as "12a" or one beyond long's
                        // range, records a numbers-only error while the model keeps its previous
                        // value.
                        ClearErrors("InnoDecimal");
                        AddError("InnoDecimal", "فقط از اعداد باید استفاده شود");
                    }
                }

            }
        }
        /// <summary>
        /// These wrappers store straight into Invoice, raise a change notice and revalidate, but
        /// only when the value differs from what the model holds.
        /// </summary>
        public string Irtaxid
        {
            get { return Invoice.Irtaxid; }
            set
            {
                if (Invoice.Irtaxid != value)
                {
                    Invoice.Irtaxid = value;
                    OnPropertyChanged("Irtaxid");
                    ValidateIrtaxid();
                }
            }
        }
        public string Tins
        {
            get { return Invoice.Tins; }
            set
            {
                if (Invoice.Tins != value)
                {
                    Invoice.Tins = value;
                    OnPropertyChanged("Tins");
                    ValidateTins();
                }
            }
        }
        public string TobName
        {
            get { return Invoice.TobName; }
            set
            {
                if (Invoice.TobName != value)
                {
                    Invoice.TobName = value;
                    OnPropertyChanged("TobName");
                    ValidateTobName();
                }
            }
        }
        /// <summary>
        /// The buyer's Bid also feeds the conditional requirement on Tinb, so Tinb is revalidated
        /// after every change.
        /// </summary>
        public string Bid
        {
            get { return Invoice.Bid; }
            set
            {
                if (Invoice.Bid != value)
                {
                    Invoice.Bid = value;
                    OnPropertyChanged("Bid");
                    ValidateBid();
                    ValidateTinb();
                }
            }
        }

        public string Tinb
        {
            get { return Invoice.Tinb; }
            set
            {
                if (Invoice.Tinb != value)
                {
                    Invoice.Tinb = value;
                    OnPropertyChanged("Tinb");
                    ValidateTinb();
                }
            }
        }
        public string Sbc
        {
            get { return Invoice.Sbc; }
            set
            {
                if (Invoice.Sbc != value)
                {
                    Invoice.Sbc = value;
                    OnPropertyChanged("Sbc");
                    ValidateSbc();
                }
            }
        }
        /// <summary>
        /// Like Bid, the buyer's Bpc decides whether Tinb is required for some buyer types, so Tinb
        /// is revalidated too.
        /// </summary>
        public string Bpc
        {
            get { return Invoice.Bpc; }
            set
            {
                if (Invoice.Bpc != value)
                {
                    Invoice.Bpc = value;
                    OnPropertyChanged("Bpc");
                    ValidateBpc();
                    ValidateTinb();
                }
            }
        }
        public string Bbc
        {
            get { return Invoice.Bbc; }
            set
            {
                if (Invoice.Bbc != value)
                {
                    Invoice.Bbc = value;
                    OnPropertyChanged("Bbc");
                    ValidateBbc();
                }
            }
        }
        public string Scln
        {
            get { return Invoice.Scln; }
            set
            {
                if (Invoice.Scln != value)
                {
                    Invoice.Scln = value;
                    OnPropertyChanged("Scln");
                    ValidateScln();
                }
            }
        }
        public string Scc
        {
            get { return Invoice.Scc; }
            set
            {
                if (Invoice.Scc != value)
                {
                    Invoice.Scc = value;
                    OnPropertyChanged("Scc");
                    ValidateScc();
                }
            }
        }
        public string Crn
        {
            get { return Invoice.Crn; }
            set
            {
                if (Invoice.Crn != value)
                {
                    Invoice.Crn = value;
                    OnPropertyChanged("Crn");
                    ValidateCrn();
                }
            }
        }
        public string SetmName
        {
            get { return Invoice.SetmName; }
            set
            {
                if (Invoice.SetmName != value)
                {
                    Invoice.SetmName = value;
                    OnPropertyChanged("SetmName");
                    ValidateSetmName();
                }
            }
        }
        /// <summary>
        /// The Cap text is kept in the view model apart from the model's decimal Cap, so that
        /// invalid text can stay on screen without reaching the model.
        /// </summary>
        private string capString;
        public string CapString
        {
            get => capString;
            set
            {
                if (capString != value)
                {
                    capString = value;
                    ValidateCapString();

                    // The model's Cap changes only when the text validates; it is parsed with
                    // invariant culture, and empty text clears it. Insp is then recalculated from
                    // the new Cap by the current pattern's rule, if there is one.
                    if (!GetErrors("CapString").Cast<object>().Any())
                    {
                        // For example, "1,500.25" parses to 1500.25 because NumberStyles.Any
                        // allows group separators under invariant culture, while empty text makes
                        // Cap null; Insp becomes null when no pattern rule is set.
                        Invoice.Cap = decimal.TryParse(capString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal decimalValue) ? decimalValue : null;
                        Invoice.Insp = CalculateInspField?.Invoke(Invoice);
                    }


                    OnPropertyChanged("CapString");
                }
            }
        }
        /// <summary>
        /// Insr is passed to the model with no validation.
        /// </summary>
        public int? Insr
        {
            get { return Invoice.Insr; }
            set
            {
                if (Invoice.Insr != value)
                {
                    Invoice.Insr = value;
                    OnPropertyChanged("Insr");
                }
            }
        }

        public string Indati2m_1
        {
            get { return Invoice.Indati2m_1; }
            set
            {
                if (Invoice.Indati2m_1 != value)
                {
                    Invoice.Indati2m_1 = value;
                    // The masked date box shows "____/__/__" when nothing is entered; that
                    // placeholder is stored as null rather than as text.
                    if (Indati2m_1 == "____/__/__")
                        Invoice.Indati2m_1 = null;
                    OnPropertyChanged("Indati2m_1");
                }
            }
        }
        public string Indati2m_2
        {
            get { return Invoice.Indati2m_2; }
            set
            {
                if (Invoice.Indati2m_2 != value)
                {
                    Invoice.Indati2m_2 = value;
                    // In the same way, the empty time mask "__:__" is stored as null.
                    if (Invoice.Indati2m_2 == "__:__")
                        Invoice.Indati2m_2 = null;
                    OnPropertyChanged("Indati2m_2");
                }
            }
        }
        #endregion

        #region internal Validation


        /// <summary>
        /// Each of these methods clears its key's errors first, so only the newest result remains;
        /// a null message leaves the key error-free.
        /// </summary>
        private void ValidateInnoDecimal()
        {
            ClearErrors("InnoDecimal");
            // Unlike the other fields, the serial check also receives the repository, the seller's
            // CLIENT_ID, the edit mode and the current InvoiceId.
            string errorMessage = _validationHelper.ValidateInnoDecimal(InnoDecimal, _invoiceRepository, Invoice.CLIENT_ID, IsLoadToEdit, Invoice.InvoiceId);
            if (errorMessage != null)
                AddError("InnoDecimal", errorMessage);
        }
        private void ValidateIrtaxid()
        {
            ClearErrors("Irtaxid");
            string errorMessage = _validationHelper.ValidateIrtaxid(Irtaxid, IsNeed("Irtaxid"));
            if (errorMessage != null)
                AddError("Irtaxid", errorMessage);


        }
        /// <summary>
        /// Pattern and subject are always validated as required, whatever TypePattern says.
        /// </summary>
        private void ValidateInpName()
        {
            ClearErrors("InpName");
            string errorMessage = _validationHelper.ValidateInpName(InpName, true);
            if (errorMessage != null)
                AddError("InpName", errorMessage);

        }
        private void ValidateInsName()
        {
            ClearErrors("InsName");
            string errorMessage = _validationHelper.ValidateInsName(InsName, true);
            if (errorMessage != null)
                AddError("InsName", errorMessage);
        }
        private void ValidateTins()
        {
            ClearErrors("Tins");
            string errorMessage = _validationHelper.ValidateTins(Tins);
            if (errorMessage != null)
                AddError("Tins", errorMessage);
        }
        private void ValidateTobName()
        {
            ClearErrors("TobName");
            string errorMessage = _validationHelper.ValidateTobName(TobName, IsNeed("TobName"));
            if (errorMessage != null)
                AddError("TobName", errorMessage);
        }
        /// <summary>
        /// Bid, Scln and Scc are always validated as not required; Tins, Sbc, Bpc and Bbc take no
        /// required flag at all.
        /// </summary>
        private void ValidateBid()
        {
            ClearErrors("Bid");
            string errorMessage = _validationHelper.ValidateBid(Bid, false);
            if (errorMessage != null)
                AddError("Bid", errorMessage);
        }

        private void ValidateTinb()
        {
            ClearErrors("Tinb");
            // Whether Tinb is required depends on the pattern and, under "conNeed", on the buyer
            // type and on Bid and Bpc.
            string errorMessage = _validationHelper.ValidateTinb(Tinb, IsNeed("Tinb"));
            if (errorMessage != null)
                AddError("Tinb", errorMessage);
        }
        private void ValidateSbc()
        {
            ClearErrors("Sbc");
            string errorMessage = _validationHelper.ValidateSbc(Sbc);
            if (errorMessage != null)
                AddError("Sbc", errorMessage);
        }

        private void ValidateBpc()
        {
            ClearErrors("Bpc");
            string errorMessage = _validationHelper.ValidateBpc(Bpc);
            if (errorMessage != null)
                AddError("Bpc", errorMessage);
        }
        private void ValidateBbc()
        {
            ClearErrors("Bbc");
            string errorMessage = _validationHelper.ValidateBbc(Bbc);
            if (errorMessage != null)
                AddError("Bbc", errorMessage);
        }

        private void ValidateScln()
        {
            ClearErrors("Scln");
            string errorMessage = _validationHelper.ValidateScln(Scln, false);
            if (errorMessage != null)
                AddError("Scln", errorMessage);
        }
        private void ValidateScc()
        {
            ClearErrors("Scc");
            string errorMessage = _validationHelper.ValidateScc(Scc, false);
            if (errorMessage != null)
                AddError("Scc", errorMessage);
        }
        private void ValidateCrn()
        {
            ClearErrors("Crn");
            string errorMessage = _validationHelper.ValidateCrn(Crn, IsNeed("Crn"));
            if (errorMessage != null)
                AddError("Crn", errorMessage);
        }

        private void ValidateSetmName()
        {
            ClearErrors("SetmName");
            string errorMessage = _validationHelper.ValidateSetmName(SetmName, IsNeed("SetmName"));
            if (errorMessage != null)
                AddError("SetmName", errorMessage);
        }
        /// <summary>
        /// Checks the text rather than the model's Cap, so an unparsable entry is reported while
        /// the model keeps its last valid value.
        /// </summary>
        private void ValidateCapString()
        {
            ClearErrors("CapString");
            string errorMessage = _validationHelper.ValidateCapString(CapString, IsNeed("CapString"));
            if (errorMessage != null)
                AddError("CapString", errorMessage);
        }




        #endregion
        #region Logic

        /// <summary>
        /// Asks SelectBaseonInpIntyIns for the content factory, the calculators, the Insp rule and
        /// the TypePattern matching the current selections, and assigns all five at once. Content
        /// is replaced only when a factory comes back; otherwise the previous content stays on
        /// screen.
        /// </summary>
        private void UpdateInvoiceForm()
        {
            (choiceFormContent, CalculateOtherFieldOfInvoiceItem, CalculateSumFieldOfInvoice, CalculateInspField, TypePattern) = SelectBaseonInpIntyIns.SeletMethods(InsName, SelectedIntyComboBoxItems, InpName);
            if (choiceFormContent != null)
            {
                Content = choiceFormContent(InsName, SelectedIntyComboBoxItems, InpName, this);
            }
        }

        /// <summary>
        /// Returns null when the invoice may be saved, or the first message to show. All errors are
        /// cleared first, so only this run's results remain.
        /// </summary>
        public string ChechTotalValidation()
        {
            ClearAllErrors();
            // The Abtalli subject checks only the seller code, the reference tax id and the
            // serial, and skips items and totals entirely.
            if (Invoice.InsName == UtilityConstant.Abtalli)
            {
                ValidAbtalli();
                if (HasErrors)
                {
                    return "لطفا ابتدا خطا های مشخص شده با رنگ قرمز را برطرف نمایید";
                }
                else return null;
            }

            // For the other subjects, every key in TypePattern is validated first, then at least
            // one row is required, then each row's calculated fields, and finally the invoice
            // totals.
            TotalValidateOfNonCalculatedPropperty();
            if (HasErrors)
            {
                return "لطفا ابتدا خطا های مشخص شده با رنگ قرمز را برطرف نمایید";
            }
            else if (InvoiceItems.Count < 1)
            {
                return "صورتحساب باید حداقل یک ردیف کالا یا خدمت داشته باشد";
            }
            else
            {
                // Rows are checked in order and the first row with an error ends the check,
                // returning that row's collected messages.
                foreach (var item in InvoiceItems)
                {
                    string checkFirstInvoiceItem = ValidationOfCalculatedInvoiceItems(item);
                    if (HasErrors)
                    {
                        return checkFirstInvoiceItem;
                    }
                }
                string checkInvoice = ValidationOfCalculatedInvoice();
                if (HasErrors)
                {
                    return checkInvoice;
                }
                else return null;
            }

        }
        /// <summary>
        /// Turns a key's status into a required flag: "need" gives true, "conNeed" asks
        /// IsConNeedAsNeed, and "ignore", "optional", an unknown status, a missing key or no
        /// pattern all give false.
        /// </summary>
        private bool IsNeed(string key)
        {
            if (TypePattern == null)
                return false;

            if (TypePattern.TryGetValue(key, out string status))
            {
                if (status == "need")
                    return true;
                else if (status == "conNeed")
                    return IsConNeedAsNeed(key);
                else if (status == "ignore")
                    return false;
                else if (status == "optional")
                    return false;
            }

            return false; // Default to "ignore" if key not found or status is unknown
        }
        /// <summary>
        /// Decides the "conNeed" keys from the invoice itself. For example, Irtaxid is required
        /// once a subject is chosen other than Asli, and CapString is required when the settlement
        /// type is NaghdiNesieh.
        /// </summary>
        private bool IsConNeedAsNeed(string proName)
        {
            if (proName == "Irtaxid")
            {
                if (Invoice.InsName != null && Invoice.InsName != UtilityConstant.Asli)
                    return true;
            }
            // For the NoeAvval type, Tinb is required for Hoghogi and MosharekatMadani buyers; for
            // Haghighi and AtbahGirIrani it is required only while Bpc or Bid is missing. Other
            // buyer types fall through to false.
            if (proName == "Tinb" && Invoice.IntyName == UtilityConstant.NoeAvval)
            {
                if (Invoice.TobName == UtilityConstant.Hoghogi || Invoice.TobName == UtilityConstant.MosharekatMadani)
                    return true;
                else if (Invoice.TobName == UtilityConstant.Haghighi || Invoice.TobName == UtilityConstant.AtbahGirIrani)
                    if (Invoice.Bpc == null || Invoice.Bid == null)
                    {
                        return true;
                    }
                    else return false;
            }
            if (proName == "CapString" && Invoice.SetmName == UtilityConstant.NaghdiNesieh)
                return true;


            return false;
        }
        /// <summary>
        /// With no pattern nothing is validated here; otherwise each pattern key gets its matching
        /// Validate method, if one exists.
        /// </summary>
        private void TotalValidateOfNonCalculatedPropperty()
        {
            if (TypePattern == null) return;
            foreach (var key in TypePattern.Keys)
            {
                ValidateByKey(key);
            }
        }

        /// <summary>
        /// Looks up a private instance method named "Validate" + key; for example, the key "Tinb"
        /// runs ValidateTinb. Keys with no such method, such as the item fields checked in
        /// ValidationOfCalculatedInvoiceItems, are skipped without error.
        /// </summary>
        private void ValidateByKey(string key)
        {
            // Construct the method name based on the key
            string methodName = "Validate" + key;

            // Use reflection to get the method
            var method = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);

            // Invoke the method if it exists
            if (method == null)
            {
            }
            else
                method.Invoke(this, null);
        }
        /// <summary>
        /// Checks one row's calculated fields against the pattern's required flags, recording
        /// errors under the shared item keys and joining their messages with newlines; it returns
        /// null when the row passes.
        /// </summary>
        private string ValidationOfCalculatedInvoiceItems(InvoiceItemModel invoiceItem)
        {
            string Result = null;
            ClearErrors("Prdis");
            string errorMessage = _validationHelper.ValidatePrdis(invoiceItem.Prdis, IsNeed("Prdis"));
            if (errorMessage != null)
            {
                AddError("Prdis", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Adis");
            errorMessage = _validationHelper.ValidateAdis(invoiceItem.Adis, IsNeed("Adis"));
            if (errorMessage != null)
            {
                AddError("Adis", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Vam");
            errorMessage = _validationHelper.ValidateVam(invoiceItem.Vam, IsNeed("Vam"));
            if (errorMessage != null)
            {
                AddError("Vam", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Tcpbs");
            errorMessage = _validationHelper.ValidateTcpbs(invoiceItem.Tcpbs, IsNeed("Tcpbs"));
            if (errorMessage != null)
            {
                AddError("Tcpbs", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Tsstam");
            errorMessage = _validationHelper.ValidateTsstam(invoiceItem.Tsstam, IsNeed("Tsstam"));
            if (errorMessage != null)
            {
                AddError("Tsstam", errorMessage);
                Result += errorMessage + "\n";
            }
            return Result;
        }
        /// <summary>
        /// Does the same for the invoice totals from Tprdis to Tbill, returning the joined
        /// messages, or null when all pass.
        /// </summary>
        private string ValidationOfCalculatedInvoice()
        {
            string Result = null;
            ClearErrors("Tprdis");
            string errorMessage = _validationHelper.ValidateTprdis(Invoice.Tprdis, IsNeed("Tprdis"));
            if (errorMessage != null)
            {
                AddError("Tprdis", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Tdis");
            errorMessage = _validationHelper.ValidateTdis(Invoice.Tdis, IsNeed("Tdis"));
            if (errorMessage != null)
            {
                AddError("Tdis", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Tadis");
            errorMessage = _validationHelper.ValidateTadis(Invoice.Tadis, IsNeed("Tadis"));
            if (errorMessage != null)
            {
                AddError("Tadis", errorMessage);
                Result += errorMessage + "\n";
            }

            ClearErrors("Tvam");
            errorMessage = _validationHelper.ValidateTvam(Invoice.Tvam, IsNeed("Tvam"));
            if (errorMessage != null)
            {
                AddError("Tvam", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Todam");
            errorMessage = _validationHelper.ValidateTodam(Invoice.Todam, IsNeed("Todam"));
            if (errorMessage != null)
            {
                AddError("Todam", errorMessage);
                Result += errorMessage + "\n";
            }
            ClearErrors("Tbill");
            errorMessage = _validationHelper.ValidateTbill(Invoice.Tbill, IsNeed("Tbill"));
            if (errorMessage != null)
            {
                AddError("Tbill", errorMessage);
                Result += errorMessage + "\n";
            }

            return Result;
        }

        /// <summary>
        /// Compares the buyer type with the length of Tinb and only warns: a 14-character Tinb on a
        /// Hoghogi or MosharekatMadani buyer, or an 11-character one on a Haghighi or AtbahGirIrani
        /// buyer, shows a warning. It always returns null.
        /// </summary>
        private string CheckTotalWarning()
        {
            if (Invoice?.TobName == UtilityConstant.Hoghogi || Invoice?.TobName == UtilityConstant.MosharekatMadani)
            {
                if (Invoice?.Tinb?.Length == 14)
                {
                    string message = $"با توجه به شماره اقتصادی انتخاب شده برای خریدار، احتمالا خریدار 'حقیقی' یا 'اتباع بیگانه' است، اما شما نوع شخص خریدار را '{Invoice.TobName}' انتخاب کرده اید!" + Environment.NewLine + "اگر مطمئن هستید صورتحساب را به سامانه مودیان ارسال فرمایید!";
                    CustomMessageBox.ShowDialog(message, "هشدار", "W", UtilityConstant.ParentWindow);
                }
            }
            if (Invoice?.TobName == UtilityConstant.Haghighi || Invoice?.TobName == UtilityConstant.AtbahGirIrani)
            {
                if (Invoice?.Tinb?.Length == 11)
                {
                    string message = $"با توجه به شماره اقتصادی انتخاب شده برای خریدار، احتمالا خریدار 'حقوقی' یا 'مشارکت مدنی' است، اما شما نوع شخص خریدار را '{Invoice.TobName}' انتخاب کرده اید!" + Environment.NewLine + "دوباره چک بفرمایید، اگر مطمئن هستید صورتحساب را به سامانه مودیان ارسال فرمایید!";
                    CustomMessageBox.ShowDialog(message, "هشدار", "W", UtilityConstant.ParentWindow);
                }
            }
            return null;
        }
        #endregion
        #region Utilit

        /// <summary>
        /// The Cap text box is bound to CapString rather than to the model, so it is filled here
        /// from Cap using invariant culture. This runs the CapString setter, which validates it and
        /// recomputes Insp.
        /// </summary>
        private void FillTextBoxOfViewWhichNotDirctContectedModel()
        {
            CapString = Invoice.Cap?.ToString(CultureInfo.InvariantCulture);
        }

        #endregion


        /// <summary>
        /// The reduced check used for the Abtalli subject: only these three fields are validated.
        /// </summary>
        private void ValidAbtalli()
        {
            ValidateTins(); ValidateIrtaxid(); ValidateInnoDecimal();
        }

        #endregion
        #endregion
    }
}
