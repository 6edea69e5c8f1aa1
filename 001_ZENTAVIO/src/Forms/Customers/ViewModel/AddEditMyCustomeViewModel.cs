/*
 * Backs the add/edit customer dialog by wrapping a CustomerModel and exposing its fields as
 * bindable properties. Four of the code fields are revalidated whenever they change. The edit
 * constructor keeps a clone of the incoming customer, so Cancel can copy the old values back onto
 * the shared instance. Ok revalidates everything and then takes one of two paths. In add mode it
 * saves through the repository. In edit mode it only closes and leaves saving to the caller.
 * Either way the dialog closes by raising RequestClose, which the hosting window subscribes to.
 */
using System;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Customers.ViewModel
{
    public class AddEditMyCustomeViewModel : NotifyDataErrorBase
    {
        private ICustomerRepository customerRepository;

        

        /// <summary>
        /// Add mode: an empty customer and no snapshot, so Cancel has nothing to restore.
        /// </summary>
        public AddEditMyCustomeViewModel(IUnitOfWork unitOfWork)
        {
            Customer = new CustomerModel();
            TextofOkButton = "اضافه";
            customerRepository= unitOfWork.Customers;
        }
        /// <summary>
        /// Stays null in add mode; OnCancel uses that to skip restoring.
        /// </summary>
        public CustomerModel OrginalCustomer = null;

        /// <summary>
        /// Edit mode edits the passed instance in place, so bound edits show up at once in any list
        /// holding it. The clone is taken before any edit so Cancel can undo them.
        /// </summary>
        public AddEditMyCustomeViewModel( IUnitOfWork unitOfWork ,CustomerModel _customer)
        {
            Customer = _customer;
            OrginalCustomer = _customer.Clone();
            TextofOkButton = "ویرایش";
            customerRepository = unitOfWork.Customers;
        }

        /// <summary>
        /// Besides being the button caption, this text is the mode flag: OnOk compares it with the
        /// caption set by the edit constructor.
        /// </summary>
        public string TextofOkButton { get; set; }
        public string Name
        {
            get
            {
                return Customer.Name;
            }
            set
            {
                if (Customer.Name != value)
                {
                    Customer.Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        public string Describe
        {
            get
            {
                return Customer.Describe;
            }
            set
            {
                if (Customer.Describe != value)
                {
                    Customer.Describe = value;
                    OnPropertyChanged(nameof(Describe));
                }
            }
        }
        public string Bid
        {
            get
            {
                return Customer.Bid;
            }
            set
            {
                if (Customer.Bid != value)
                {
                    Customer.Bid = value;
                    OnPropertyChanged(nameof(Bid));
                    // Validation runs after the change notice and only when the value actually
                    // differs.
                    ValidateBid();
                }
            }
        }
        public string Tinb
        {
            get
            {
                return Customer.Tinb;
            }
            set
            {
                if (Customer.Tinb != value)
                {
                    Customer.Tinb = value;
                    OnPropertyChanged(nameof(Tinb));
                    ValidateTinb();
                }
            }
        }
        public string Bpc
        {
            get
            {
                return Customer.Bpc;
            }
            set
            {
                if (Customer.Bpc != value)
                {
                    Customer.Bpc = value;
                    OnPropertyChanged(nameof(Bpc));
                    ValidateBpc();
                }
            }
        }
        public string Bbc
        {
            get
            {
                return Customer.Bbc;
            }
            set
            {
                if (Customer.Bbc != value)
                {
                    Customer.Bbc = value;
                    OnPropertyChanged(nameof(Bbc));
                    ValidateBbc();
                }
            }
        }
        public string Phone
        {
            get
            {
                return Customer.Phone;
            }
            set
            {
                if (Customer.Phone != value)
                {
                    Customer.Phone = value;
                    OnPropertyChanged(nameof(Phone));
                }
            }
        }
        public CustomerModel Customer { get; set; }
        public ICommand CancelCommand
        {
            get { return new RelayCommand(() => OnCancel()); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(() => OnOk()); }
        }
        /// <summary>
        /// All four validators run again so fields the user never touched are checked too, before
        /// HasErrors is read.
        /// </summary>
        void OnOk()
        {
            ValidateBid();
            ValidateBpc();
            ValidateTinb();
            ValidateBbc();

            if (HasErrors == false)
            {
                // The edit path does not save here; the caller's repository Update does.
                if (TextofOkButton=="ویرایش")
                {
                    CloseDialog(true);
                }
                else
                {
                    // If Add returns false the dialog stays open and the entered data is kept.
                    if (customerRepository.Add(Customer))
                        CloseDialog(true);
                }

            }
        }
        void OnCancel()
        {
            if (OrginalCustomer != null) 
            {
                // Copies the snapshot onto the same object rather than replacing it, so references
                // held elsewhere see the rollback.
                PropertyCopier<CustomerModel, CustomerModel>.Copy(OrginalCustomer, Customer);
            }

            CloseDialog(false);
        }

        /// <summary>
        /// Empty or whitespace passes. Otherwise only the length is checked, and it must be exactly
        /// 10 characters of any kind. For example, "12345" fails.
        /// </summary>
        private void ValidateBpc()
        {
            ClearErrors(nameof(Bpc));
           if (!string.IsNullOrWhiteSpace(Bpc))
            {
                if (Bpc.Length !=10)
                {
                    AddError(nameof(Bpc), "10 کارکتر باید باشد");
                }
            }  
            
        }
        /// <summary>
        /// Same rule as Bpc with a length of 4: "12" fails and "1234" passes.
        /// </summary>
        private void ValidateBbc()
        {
            ClearErrors(nameof(Bbc));
           if (!string.IsNullOrWhiteSpace(Bbc))
            {
                if (Bbc.Length !=4)
                {
                    AddError(nameof(Bbc), "4 کارکتر باید باشد");
                }
            }  
            
        }
        /// <summary>
        /// A non-numeric value returns after the first error, so only one message shows. A numeric
        /// value needs 10, 11 or 12 characters. For example, "123456789" (9) fails and
        /// "12345678901" (11) passes.
        /// </summary>
        private void ValidateBid()
        {
            ClearErrors(nameof(Bid));
            if(!string.IsNullOrWhiteSpace(this.Bid))
            {
                
                if (ValidationFun.IsNumber(this.Bid) == false)
                {
                    AddError(nameof(Bid), "فقط باید از اعداد استفاده شود");
                    return;
                }
                if (this.Bid.ToString().Length!=10 && this.Bid.ToString().Length != 11&& this.Bid.ToString().Length != 12)
                {
                    AddError(nameof(Bid), "تعداد ارقام باید یا 10 یا 11 یا 12 باشد");
                }
            }

        }
        /// <summary>
        /// Numeric only, and the length must be 11 or 14. For example, a 12-digit value fails.
        /// </summary>
        private void ValidateTinb()
        {
            ClearErrors(nameof(Tinb));
            if (!string.IsNullOrWhiteSpace(Tinb))
            {
                if (ValidationFun.IsNumber(Tinb) == false)
                {
                    AddError(nameof(Tinb), "فقط باید از اعداد استفاده شود");
                    return;
                }
                if (Tinb.ToString().Length != 11 && Tinb.ToString().Length != 14)
                {
                    AddError(nameof(Tinb), "تعداد ارقام باید یا 11 یا 14 باشد");
                }
            }
        }

        private bool _isHelpPopupOpen;
        public bool IsHelpPopupOpen
        {
            get => _isHelpPopupOpen;
            set { _isHelpPopupOpen = value; OnPropertyChanged(nameof(IsHelpPopupOpen)); }
        }

        private string _helpMessage;
        public string HelpMessage
        {
            get => _helpMessage;
            set { _helpMessage = value; OnPropertyChanged(nameof(HelpMessage)); }
        }
       
        /// <summary>
        /// Each read creates a new command; the parameter is the help text to show in the popup.
        /// </summary>
        public ICommand ShowHelpCommand => new RelayCommand<string>(ShowHelp);

        private void ShowHelp(string message)
        {
            HelpMessage = message;
            IsHelpPopupOpen = true;
        }
        /// <summary>
        /// Raised with true after a successful Ok and false on Cancel; the window's handler decides
        /// how it closes.
        /// </summary>
        public event Action<bool?> RequestClose;

        private void CloseDialog(bool? dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }

    }
}
