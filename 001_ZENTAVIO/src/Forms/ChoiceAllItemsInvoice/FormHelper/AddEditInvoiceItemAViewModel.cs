/*
 * Backs the dialog for adding or editing one invoice line: each numeric field is typed as text,
 * validated, and parsed into an InvoiceItemModel. The text properties write into InvoiceItem as
 * the user types, so edit mode keeps a clone for OnCancel to work from, while add mode starts from
 * a fresh model. Which fields are required comes from the TypePattern dictionary through IsNeed.
 * On OK every TypePattern key is validated again by reflection before RequestClose reports the
 * result. Errors are stored per property name through the base class's AddError and ClearErrors,
 * and HasErrors decides whether the dialog may close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper
{
    public class AddEditInvoiceItemAViewModel: NotifyDataErrorBase
    {
        /// <summary>
        /// The model that the string properties write into; in the edit constructors it is the
        /// caller's own instance, so changes show up there at once.
        /// </summary>
        public InvoiceItemModel InvoiceItem { get; set; }
        public string TextofOkButton { get; set; }
        public string TextofCancelButton { get; set; }
     
        ObservableCollection<string> _MuNameCollection { get; set; }
        /// <summary>
        /// Snapshot taken with item.Clone() in the edit constructors; it stays null in add mode,
        /// and that is how OnCancel tells the two modes apart.
        /// </summary>
        public InvoiceItemModel OrginalInvoiceItem = null;
        /// <summary>
        /// Returns one message or null for each field; every per-field Validate method below
        /// delegates to it.
        /// </summary>
        private readonly InvoiceValidator _validationHelper = new InvoiceValidator();

        /// <summary>
        /// Add mode. The unit names are loaded from UtilityConstant.GetUnits() and wrapped in a
        /// collection view, so that SearchText can filter them.
        /// </summary>
        public AddEditInvoiceItemAViewModel(ObservableCollection<string> muNameCollection , Dictionary<string , string> typePattern) { 
            InvoiceItem = new InvoiceItemModel();
            TextofOkButton = "اضافه";
            MuNameCollection = new ObservableCollection<string>(UtilityConstant.GetUnits().Select(unit => unit.Name));
            // GetDefaultView returns the shared default view of MuNameCollection, so any other
            // binding to that same collection also gets this filter.
            FilteredItems = CollectionViewSource.GetDefaultView(MuNameCollection);
            FilteredItems.Filter = FilterItems;
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            // Dis starts at 0 and DisString is set to match, which runs the Dis validation.
            // TypePattern is assigned only afterwards, so IsNeed("Dis") sees null during this
            // first check and treats the field as optional.
            InvoiceItem.Dis = 0;
            DisString = InvoiceItem.Dis.ToString();
            TypePattern = typePattern;
        }
        /// <summary>
        /// Edit mode. It works on the caller's item directly, so every accepted value changes that
        /// item immediately, and the clone is what cancel goes back to.
        /// </summary>
        public AddEditInvoiceItemAViewModel(InvoiceItemModel item, ObservableCollection<string> muNameCollection, Dictionary<string, string> typePattern)
        {    
            InvoiceItem = item;
            OrginalInvoiceItem = item.Clone();
            TextofOkButton = "ویرایش";
            MuNameCollection = new ObservableCollection<string>(UtilityConstant.GetUnits().Select(unit => unit.Name));
            FilteredItems = CollectionViewSource.GetDefaultView(MuNameCollection);
            FilteredItems.Filter = FilterItems;
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            // TypePattern has to be set before the fill below, because each string setter
            // validates through IsNeed and would otherwise see every field as optional.
            TypePattern = typePattern;
            FillTextBoxOfViewWhichNotDirctContectedModel();
        }
        /// <summary>
        /// Edit mode without units or TypePattern. MuNameCollection and FilteredItems stay null,
        /// which the null check in SearchText guards against, and IsNeed returns false for every
        /// key, so every field is validated as not required.
        /// </summary>
        public AddEditInvoiceItemAViewModel(InvoiceItemModel item)
        {
            InvoiceItem = item;
            OrginalInvoiceItem = item.Clone();
            TextofOkButton = "ویرایش";
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            FillTextBoxOfViewWhichNotDirctContectedModel();
        }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        /// <summary>
        /// Every read of this property builds a new RelayCommand around the same handler.
        /// </summary>
        public ICommand OpenLoadSstidCommand {
            get => new RelayCommand(OnOpenLoadSstidCommand);
        }
        /// <summary>
        /// Opens the item chooser as a modal dialog placed relative to
        /// UtilityConstant.ParentWindow; nothing changes unless it returns true and has a
        /// selection.
        /// </summary>
        private void OnOpenLoadSstidCommand()
        {
            KalaKedmatChoiceWindow kalaKedmatChoiceWindow = new();
            kalaKedmatChoiceWindow = (KalaKedmatChoiceWindow)LocationOfChildWindow.SetLocation(kalaKedmatChoiceWindow, UtilityConstant.ParentWindow);
            if (kalaKedmatChoiceWindow.ShowDialog() == true)
            {
                if (kalaKedmatChoiceWindow.ViewModel.SelectedItem != null)
                {
                    // Sstid and VraString go through their setters, so both are validated and the
                    // rate is parsed into the model. Sstt is written to the model directly, so
                    // this line neither validates the Sstt property nor raises a change for it.
                    Sstid = kalaKedmatChoiceWindow.ViewModel.SelectedItem.Sstid;
                    InvoiceItem.Sstt = kalaKedmatChoiceWindow.ViewModel.SelectedItem.Sstt;
                    VraString = kalaKedmatChoiceWindow.ViewModel.SelectedItem.Vra.ToString();
                }
               
            }
        }

            private void OnOk()
        {
            // Sstid is validated first and then every TypePattern key. HasErrors also counts
            // errors left by earlier edits to fields that are not validated again here, so any
            // such error still blocks closing.
            TotalValidationOfPropertiesNotAddStringExten();
            TotalValidationOfPropertiesAddStringExten();
            if (!HasErrors)
            {
                CloseDialog(true);
            }
            else
            {
                CustomMessageBox.ShowDialog("لطفا ابتدا خطا های مشخص شده با رنگ قرمز را برطرف نمایید", "هشدار", "E", UtilityConstant.ParentWindow);
            }
        }

        private void OnCancel()
        {
            // Needed because the setters have already written into InvoiceItem. In edit mode the
            // snapshot and the live item are handed to PropertyCopier; in add mode the dialog just
            // closes with false.
            if (OrginalInvoiceItem != null)
            {
                PropertyCopier<InvoiceItemModel, InvoiceItemModel>.Copy(OrginalInvoiceItem, InvoiceItem);
            }
           
            CloseDialog(false);
        }
        public ObservableCollection<string> MuNameCollection
        {
            get => _MuNameCollection;
            set
            {
                _MuNameCollection = value;
                OnPropertyChanged(nameof(MuNameCollection));
            }
        }
        private ICollectionView _filteredItems;
        public ICollectionView FilteredItems
        {
            get => _filteredItems;
            set
            {
                _filteredItems = value;
                OnPropertyChanged(nameof(FilteredItems));
            }
        }
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                // Refresh makes the view run FilterItems again on each unit name; the null check
                // covers the constructor that never creates FilteredItems.
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                if (FilteredItems != null)
                    FilteredItems.Refresh();
            }
        }

        /// <summary>
        /// Keeps an item when SearchText is null or empty, and otherwise when the item contains
        /// SearchText, ignoring case; for example "ab" keeps "xAbc" but not "acb".
        /// </summary>
        private bool FilterItems(object item)
        {
            if (string.IsNullOrEmpty(SearchText))
                return true;

            return ((string)item).IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // VIEWMODEL PROPERTIES BOUND TO VIEW
        #region Not Validate Properties
        public string Sstid
        {
            // Reads and writes the model directly. The equality check means that setting the same
            // text again neither validates again nor raises PropertyChanged.
            get => InvoiceItem.Sstid;
            set
            {
                if (InvoiceItem.Sstid != value) { 
                    InvoiceItem.Sstid = value; 
                    OnPropertyChanged(nameof(Sstid)); 
                    ValidateSstid();
                }

            }
        }

        public string Sstt
        {
            get => InvoiceItem.Sstt;
            set
            {
                // Validated through InvoiceValidator.ValidateSstt on each change only; OK does not
                // validate Sstt again, because ValidateByKey would look for a ValidateSsttString
                // method and find none.
                if (InvoiceItem.Sstt != value) { 
                    InvoiceItem.Sstt = value;
                    OnPropertyChanged(nameof(Sstt));
                    ValidateSstt();
                }

            }
        }
        #endregion
        #region Add Validate Properties

        private string amString;
        public string AmString
        {
            get => amString;
            set
            {
                // Shared pattern for the numeric setters: store the text, validate it, and write
                // the parsed decimal to the model only when there is no error. Text that has an
                // error leaves the model's previous value in place; empty text that passes (the
                // field is not required) clears it.
                if (amString != value) {
                    amString = SetPropetyValue(value); 
                    ValidateAmString();
                    if (!GetErrors(nameof(AmString)).Cast<object>().Any())
                    {
                        // NumberStyles.Any with InvariantCulture takes '.' as the decimal point
                        // and ',' as a group separator. So "12.5" gives 12.5, while "12,5", if the
                        // validator lets it through, gives 125. Text that fails TryParse, such as
                        // an empty string, stores null.
                        InvoiceItem.Am = decimal.TryParse(amString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null;
                    }
                    // In AmString and NwString the notification comes after validation and the
                    // model write; the other numeric setters raise it before they validate.
                    OnPropertyChanged(nameof(AmString));
                } 
            }
        }
        private string nwString;
        public string NwString
        {
            get => nwString;
            set
            {
                if (nwString != value)
                {
                    nwString = SetPropetyValue(value);
                    ValidateNwString();
                    // GetErrors is read straight after validation, so the model is written only
                    // when the text just set has no error.
                    if (!GetErrors(nameof(NwString)).Cast<object>().Any())
                    {
                        InvoiceItem.Nw = decimal.TryParse(nwString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null;
                    }
                    OnPropertyChanged(nameof(NwString));
                }
            }
        }
        private string feeString;
        public string FeeString
        {
            get => feeString;
            set
            {
                if (feeString != value) { 
                    feeString = SetPropetyValue(value);
                    OnPropertyChanged(nameof(FeeString));
                    ValidateFeeString();
                    if (!GetErrors(nameof(FeeString)).Cast<object>().Any())
                    {
                        // A Fee text with an error leaves the previous Fee in the model. OK still
                        // refuses to close, because the error stays counted in HasErrors.
                        InvoiceItem.Fee = decimal.TryParse(feeString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string cfeeString;
        public string CfeeString
        {
            get => cfeeString;
            set
            {
                if (cfeeString != value) {
                    cfeeString = SetPropetyValue(value);
                    OnPropertyChanged(nameof(CfeeString));
                    ValidateCfeeString();
                    if (!GetErrors(nameof(CfeeString)).Cast<object>().Any())
                    {
                        InvoiceItem.Cfee = decimal.TryParse(cfeeString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string exrString;
        public string ExrString
        {
            get => exrString;
            set
            {
                if (exrString != value) 
                {
                    exrString = SetPropetyValue(value);
                    OnPropertyChanged(nameof(ExrString));
                    ValidateExrString();
                    if (!GetErrors(nameof(ExrString)).Cast<object>().Any())
                    {
                        InvoiceItem.Exr = decimal.TryParse(exrString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string ssrvString;
        public string SsrvString
        {
            get => ssrvString;
            set
            {
                if (ssrvString != value) { 
                    ssrvString = SetPropetyValue(value);
                    OnPropertyChanged(nameof(SsrvString));
                    ValidateSsrvString();
                    if (!GetErrors(nameof(SsrvString)).Cast<object>().Any())
                    {
                        InvoiceItem.Ssrv = decimal.TryParse(ssrvString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string sscvString;
        public string SscvString
        {
            get => sscvString;
            set
            {
                if (sscvString != value) { 
                    sscvString = SetPropetyValue(value); 
                    OnPropertyChanged(nameof(SscvString));
                    ValidateSscvString();
                    if (!GetErrors(nameof(SscvString)).Cast<object>().Any())
                    {
                        InvoiceItem.Sscv = decimal.TryParse(sscvString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        
        private string disString;
        public string DisString
        {
            get => disString;
            set
            {
                if (disString != value) { 
                    disString = value;
                    OnPropertyChanged(nameof(DisString));
                    ValidateDisString();
                    if (!GetErrors(nameof(DisString)).Cast<object>().Any())
                    {
                        // An empty text that passes validation sets Dis to null, not back to the 0
                        // that the add constructor starts with.
                        InvoiceItem.Dis = decimal.TryParse(disString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string vraString;
        public string VraString
        {
            get => vraString;
            set
            {
                if (vraString != value) { 
                    vraString = value; 
                    OnPropertyChanged(nameof(VraString));
                    ValidateVraString();
                    if (!GetErrors(nameof(VraString)).Cast<object>().Any())
                    {
                        // ValidateVraString takes no IsNeed flag, so TypePattern cannot change
                        // whether Vra is required.
                        InvoiceItem.Vra = decimal.TryParse(vraString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string odrString;
        public string OdrString
        {
            get => odrString;
            set
            {
                if (odrString != value) { 
                    odrString = SetPropetyValue(value);  
                    OnPropertyChanged(nameof(OdrString));
                    ValidateOdrString();
                    if (!GetErrors(nameof(OdrString)).Cast<object>().Any())
                    {
                        InvoiceItem.Odr = decimal.TryParse(odrString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string odamString;
        public string OdamString
        {
            get => odamString;
            set
            {
                if (odamString != value) { 
                    odamString = value;
                    OnPropertyChanged(nameof(OdamString));
                    ValidateOdamString();
                    if (!GetErrors(nameof(OdamString)).Cast<object>().Any())
                    {
                        InvoiceItem.Odam = decimal.TryParse(odamString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                } 
            }
        }
        private string olrString;
        public string OlrString
        {
            get => olrString;
            set
            {
                if (olrString != value)
                {
                    olrString = SetPropetyValue(value);
                    OnPropertyChanged(nameof(OlrString));
                    ValidateOlrString();
                    if (!GetErrors(nameof(OlrString)).Cast<object>().Any())
                    {
                        InvoiceItem.Olr = decimal.TryParse(olrString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string olamString;
        public string OlamString
        {
            get => olamString;
            set
            {
                if (olamString != value)
                {
                    olamString = value;
                    OnPropertyChanged(nameof(OlamString));
                    ValidateOlamString();
                    if (!GetErrors(nameof(OlamString)).Cast<object>().Any())
                    {
                        InvoiceItem.Olam = decimal.TryParse(olamString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string consfeeString;
        public string ConsfeeString
        {
            get => consfeeString;
            set
            {
                if (consfeeString != value)
                {
                    consfeeString = value;
                    OnPropertyChanged(nameof(ConsfeeString));
                    ValidateConsfeeString();
                    if (!GetErrors(nameof(ConsfeeString)).Cast<object>().Any())
                    {
                        InvoiceItem.Consfee = decimal.TryParse(consfeeString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }

        private string sproString;
        public string SproString
        {
            get => sproString;
            set
            {
                if (sproString != value)
                {
                    sproString = value;
                    OnPropertyChanged(nameof(SproString));
                    ValidateSproString();
                    if (!GetErrors(nameof(SproString)).Cast<object>().Any())
                    {
                        InvoiceItem.Spro = decimal.TryParse(sproString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null;
                    }
                }
            }
        }
        private string brosString;
        public string BrosString
        {
            get => brosString;
            set
            {
                if (brosString != value) { 
                    brosString = value;
                    OnPropertyChanged(nameof(BrosString));
                    ValidateBrosString();
                    if (!GetErrors(nameof(BrosString)).Cast<object>().Any())
                    {
                        InvoiceItem.Bros = decimal.TryParse(brosString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string copString;
        public string CopString
        {
            get => copString;
            set
            {
                if (copString != value) { 
                    copString = value;
                    OnPropertyChanged(nameof(CopString));
                    ValidateCopString();
                    if (!GetErrors(nameof(CopString)).Cast<object>().Any())
                    {
                        InvoiceItem.Cop = decimal.TryParse(copString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string vopString;
        public string VopString
        {
            get => vopString;
            set
            {
                if (vopString != value) { 
                    vopString = value; 
                    OnPropertyChanged(nameof(VopString));
                    ValidateVopString();
                    if (!GetErrors(nameof(VopString)).Cast<object>().Any())
                    {
                        InvoiceItem.Vop = decimal.TryParse(vopString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null; 
                    }
                }
            }
        }
        private string cuiString;
        public string CuiString
        {
            get => cuiString;
            set
            {
                if (cuiString != value)
                {
                    cuiString = value;
                    OnPropertyChanged(nameof(CuiString));
                    ValidateCuiString();
                    if (!GetErrors(nameof(CuiString)).Cast<object>().Any())
                    {
                        // Each numeric field has a matching Validate...String method below;
                        // ValidateByKey finds those methods by that exact name.
                        InvoiceItem.Cui = decimal.TryParse(cuiString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : null;
                    }
                }
            }
        }

        #endregion
        // VIEWMODEL VALIDATION METHODS AND ....
        private void ValidateSstid()
        {
            // Every Validate method clears its property's errors first, so a corrected value drops
            // the old message and this path leaves at most one message. A null result from
            // InvoiceValidator means the value is valid.
            ClearErrors(nameof(Sstid));
            var error = _validationHelper.ValidateSstid(Sstid);
            if (error != null)
                AddError(nameof(Sstid), error);
        }

        private void ValidateSstt()
        {
            ClearErrors(nameof(Sstt));
            var error = _validationHelper.ValidateSstt(Sstt);
            if (error != null)
                AddError(nameof(Sstt), error);
        }

        private void ValidateAmString()
        {
            ClearErrors(nameof(AmString));
            // The key passed to IsNeed is the property name without "String", which is also the
            // TypePattern key that ValidateByKey turns back into this method's name.
            var error = _validationHelper.ValidateAmString(AmString, IsNeed("Am"));
            if (error != null)
                AddError(nameof(AmString), error);
        }
        private void ValidateNwString()
        {
            ClearErrors(nameof(NwString));
            var error = _validationHelper.ValidateNwString(NwString, IsNeed("Nw"));
            if (error != null)
                AddError(nameof(NwString), error);
        }
        private void ValidateFeeString()
        {
            ClearErrors(nameof(FeeString));
            var error = _validationHelper.ValidateFeeString(FeeString, IsNeed("Fee"));
            if (error != null)
                AddError(nameof(FeeString), error);
        }
        private void ValidateDisString()
        {
            ClearErrors(nameof(DisString));
            var error = _validationHelper.ValidateDisString(DisString, IsNeed("Dis"));
            if (error != null)
                AddError(nameof(DisString), error);
        }
        private void ValidateCfeeString()
        {
            ClearErrors(nameof(CfeeString));
            var error = _validationHelper.ValidateCfeeString(CfeeString, IsNeed("Cfee"));
            if (error != null)
                AddError(nameof(CfeeString), error);
        }
        private void ValidateExrString()
        {
            ClearErrors(nameof(ExrString));
            var error = _validationHelper.ValidateExrString(ExrString, IsNeed("Exr"));
            if (error != null)
                AddError(nameof(ExrString), error);
        }
        private void ValidateSsrvString()
        {
            ClearErrors(nameof(SsrvString));
            var error = _validationHelper.ValidateSsrvString(SsrvString, IsNeed("Ssrv"));
            if (error != null)
                AddError(nameof(SsrvString), error);
        }
        private void ValidateSscvString()
        {
            ClearErrors(nameof(SscvString));
            var error = _validationHelper.ValidateSscvString(SscvString, IsNeed("Sscv"));
            if (error != null)
                AddError(nameof(SscvString), error);
        }
        private void ValidateVraString()
        {
            ClearErrors(nameof(VraString));
            var error = _validationHelper.ValidateVraString(VraString);
            if (error != null)
                AddError(nameof(VraString), error);
        }
        private void ValidateOdrString()
        {
            ClearErrors(nameof(OdrString));
            var error = _validationHelper.ValidateOdrString(OdrString , IsNeed("Odr"));
            if (error != null)
                AddError(nameof(OdrString), error);
        }
        private void ValidateOdamString()
        {
            ClearErrors(nameof(OdamString));
            var error = _validationHelper.ValidateOdamString(OdamString, IsNeed("Odam"));
            if (error != null)
                AddError(nameof(OdamString), error);
        }
        private void ValidateOlrString()
        {
            ClearErrors(nameof(OlrString));
            var error = _validationHelper.ValidateOlrString(OlrString, IsNeed("Olr"));
            if (error != null)
                AddError(nameof(OlrString), error);
        }
        private void ValidateConsfeeString()
        {
            ClearErrors(nameof(ConsfeeString));
            var error = _validationHelper.ValidateConsfeeString(ConsfeeString, IsNeed("Consfee"));
            if (error != null)
                AddError(nameof(ConsfeeString), error);
        }
        private void ValidateSproString()
        {
            ClearErrors(nameof(SproString));
            var error = _validationHelper.ValidateSproString(SproString, IsNeed("Spro"));
            if (error != null)
                AddError(nameof(SproString), error);
        }
        private void ValidateBrosString()
        {
            ClearErrors(nameof(BrosString));
            var error = _validationHelper.ValidateBrosString(BrosString, IsNeed("Bros"));
            if (error != null)
                AddError(nameof(BrosString), error);
        }
        private void ValidateOlamString()
        {
            ClearErrors(nameof(OlamString));
            var error = _validationHelper.ValidateOlamString(OlamString, IsNeed("Olam"));
            if (error != null)
                AddError(nameof(OlamString), error);
        }
        private void ValidateCopString()
        {
            ClearErrors(nameof(CopString));
            var error = _validationHelper.ValidateCopString(CopString, IsNeed("Cop"));
            if (error != null)
                AddError(nameof(CopString), error);
        }
        private void ValidateVopString()
        {
            ClearErrors(nameof(VopString));
            var error = _validationHelper.ValidateVopString(VopString, IsNeed("Vop"));
            if (error != null)
                AddError(nameof(VopString), error);
        }
        private void ValidateCuiString()
        {
            ClearErrors(nameof(CuiString));
            var error = _validationHelper.ValidateCuiString(CuiString, IsNeed("Cui"));
            if (error != null)
                AddError(nameof(CuiString), error);
        }
        #region MyRegion
        /// <summary>
        /// Returns its input unchanged, so setters that call it and setters that assign value
        /// directly store the same text.
        /// </summary>
        private string SetPropetyValue(string value)
        {
            return value;
        }
        #endregion
        #region Requirment Other Method And Propety For Episode
        #region Helper for set textbox from-strings
        /// <summary>
        /// Loads model values into the string properties, which also runs each field's validation.
        /// Nullable Am and Dis give a null string when empty.
        /// </summary>
        private void FillTextBoxOfViewWhichNotDirctContectedModel()
        {
            // Written with InvariantCulture, which the setters parse with, so fractions read back
            // unchanged whatever the machine's decimal separator.
            AmString = InvoiceItem.Am?.ToString(CultureInfo.InvariantCulture);
            // Convert.ToString turns a null decimal? into an empty string, and Am and Dis produce
            // null instead. Because "" differs from the null backing field, these setters run and
            // validate for every value at load. A null Am or Dis equals its null backing field and
            // skips validation.
            FeeString = Convert.ToString(InvoiceItem.Fee, CultureInfo.InvariantCulture);
            CfeeString = Convert.ToString(InvoiceItem.Cfee, CultureInfo.InvariantCulture);
            ExrString = Convert.ToString(InvoiceItem.Exr, CultureInfo.InvariantCulture);
            DisString = InvoiceItem.Dis?.ToString(CultureInfo.InvariantCulture);
            VraString = Convert.ToString(InvoiceItem.Vra, CultureInfo.InvariantCulture);
            OdrString = Convert.ToString(InvoiceItem.Odr, CultureInfo.InvariantCulture);
            OdamString = Convert.ToString(InvoiceItem.Odam, CultureInfo.InvariantCulture);
            OlrString = Convert.ToString(InvoiceItem.Olr, CultureInfo.InvariantCulture);
            OlamString = Convert.ToString(InvoiceItem.Olam, CultureInfo.InvariantCulture);
            ConsfeeString = Convert.ToString(InvoiceItem.Consfee, CultureInfo.InvariantCulture);
            SproString = Convert.ToString(InvoiceItem.Spro, CultureInfo.InvariantCulture);
            BrosString = Convert.ToString(InvoiceItem.Bros, CultureInfo.InvariantCulture);
            CopString = Convert.ToString(InvoiceItem.Cop, CultureInfo.InvariantCulture);
            VopString = Convert.ToString(InvoiceItem.Vop, CultureInfo.InvariantCulture);
            NwString = Convert.ToString(InvoiceItem.Nw, CultureInfo.InvariantCulture);
            SsrvString = Convert.ToString(InvoiceItem.Ssrv, CultureInfo.InvariantCulture);
            SscvString = Convert.ToString(InvoiceItem.Sscv, CultureInfo.InvariantCulture);
            CuiString = Convert.ToString(InvoiceItem.Cui, CultureInfo.InvariantCulture);
        }
        #endregion
        /// <summary>
        /// Maps a field key such as "Fee" to a status string; it is null in the third constructor
        /// and in the add constructor until its last line.
        /// </summary>
        Dictionary<string, string> TypePattern;
        /// <summary>
        /// Only the exact, case-sensitive value "need" marks a field required. For example, with
        /// {"Fee": "need", "Am": "Need"} only IsNeed("Fee") is true; a missing key or a null
        /// dictionary gives false.
        /// </summary>
        private bool IsNeed(string key)
        {
            if (TypePattern == null) return false;
            if (TypePattern.TryGetValue(key, out var status))
            {
                if (status == "need") return true;
            }
            return false;
        }
        /// <summary>
        /// Sstid is validated here on its own because ValidateByKey only finds methods named
        /// Validate...String, and the method for Sstid is named ValidateSstid.
        /// </summary>
        private void TotalValidationOfPropertiesNotAddStringExten()
        {
            ValidateSstid();
        }
        /// <summary>
        /// Only fields listed in TypePattern are validated again, whether or not they are marked
        /// "need"; with no TypePattern, none are.
        /// </summary>
        private void TotalValidationOfPropertiesAddStringExten()
        {
            if (TypePattern == null) return;
            foreach (string key in TypePattern.Keys)
            {
                ValidateByKey(key);
            }
        }
        /// <summary>
        /// Builds the private method name from the key, so "Fee" calls ValidateFeeString. A key
        /// with no such method is skipped silently, so renaming one of these methods quietly drops
        /// its field from OK validation. The methods must take no parameters and have no overloads,
        /// because they are invoked with no arguments and GetMethod throws AmbiguousMatchException
        /// when overloads exist.
        /// </summary>
        private void ValidateByKey(string key)
        {
            string methodName = "Validate" + key + "String";
            var method = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (method == null)
            {
                return;
            }
            method.Invoke(this, null);
        }
        /// <summary>
        /// Runs the same checks as OnOk without closing the dialog, and reports the outcome as the
        /// string "Yes" or "No".
        /// </summary>
        public string IsTotalValid()
        {
            TotalValidationOfPropertiesNotAddStringExten();
            TotalValidationOfPropertiesAddStringExten();
            if (!HasErrors)
            {
                return "Yes";
            }
            else
            {
                return "No";
            }
        }

        #endregion
        public event Action<bool?> RequestClose;

        private void CloseDialog(bool? dialogResult)
        {
            // Raised with true after a valid OK and false on cancel; if nothing is subscribed, the
            // call does nothing and the dialog stays open.
            RequestClose?.Invoke(dialogResult);
        }
    }
}
