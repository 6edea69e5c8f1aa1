/*
 * View model for the add and edit company dialog. It exposes a CompanyModel's fields as validated,
 * change-notifying properties and closes the dialog through the RequestClose event. The
 * constructor decides the mode. The one-argument constructor builds a new company that OnOk stores
 * itself through AddWithCheckRepeat. The two-argument constructor edits the caller's instance in
 * place, keeps a clone for restoring, and leaves saving to the caller. TextofOkButton doubles as
 * the mode flag read in OnOk.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.MyCompany.ViewModel
{
    public class AddEditMyCompanyViewModel : NotifyDataErrorBase
    {
        private ICompanyRepository companyRepository;
        private bool _isChecked;
        private bool _isHelpPopupOpen;
        private string _helpMessage;

        public AddEditMyCompanyViewModel(IUnitOfWork unitOfWork)
        {
            Company = new CompanyModel();
            SelectBaseUlr();
            TextofOkButton = "اضافه";
            companyRepository = unitOfWork.Companies;
        }

        /// <summary>
        /// Edit mode: Company is the caller's own instance, so every setter below changes it
        /// immediately. OrginalCompany holds a clone for OnCancel or the caller to copy back.
        /// </summary>
        public AddEditMyCompanyViewModel(IUnitOfWork unitOfWork, CompanyModel _company)
        {
            Company = _company;
            // The default base URL is filled in only when the stored company has none, so an
            // existing sandbox URL is kept.
            if (Company.BaseUlr is null)
                SelectBaseUlr();
            OrginalCompany = _company.Clone();
            TextofOkButton = "ویرایش";
            companyRepository = unitOfWork.Companies;
        }

        private void SelectBaseUlr()
        {
            Company.BaseUlr = UtilityConstant.OrginalBaseUrl;
        }

        /// <summary>
        /// Null in add mode, which is how OnCancel knows there is nothing to restore.
        /// </summary>
        public CompanyModel? OrginalCompany = null;
        public string TextofOkButton { get; set; }
        /// <summary>
        /// Each wrapper writes through to Company and raises PropertyChanged only when the value
        /// differs. PrivatFilePath, Tins and CLIENT_ID also re-validate on every change.
        /// </summary>
        public string PrivatFilePath
        {
            get => Company.PrivatFilePath;
            set
            {
                if (Company.PrivatFilePath != value)
                {
                    Company.PrivatFilePath = value;
                    OnPropertyChanged(nameof(PrivatFilePath));
                    ValidatePrivatFilePath();
                }
            }
        }
        public string CertificatePath
        {
            get => Company.CertificatePath;
            set
            {
                if (Company.CertificatePath != value)
                {
                    Company.CertificatePath = value;
                    OnPropertyChanged(nameof(CertificatePath));
                }
            }
        }
        public string Tins
        {
            get => Company.Tins;
            set
            {
                if (Company.Tins != value)
                {
                    Company.Tins = value;
                    OnPropertyChanged(nameof(Tins));
                    ValidateTins();
                }
            }
        }
        public string CLIENT_ID
        {
            get => Company.CLIENT_ID;
            set
            {
                if (Company.CLIENT_ID != value)
                {
                    Company.CLIENT_ID = value;
                    OnPropertyChanged(nameof(CLIENT_ID));
                    ValidateCLIENT_ID();
                }
            }
        }
        public string PrivatFile
        {
            get => Company.PrivatFile;
            set
            {
                if (Company.PrivatFile != value)
                {
                    Company.PrivatFile = value;
                    OnPropertyChanged(nameof(PrivatFile));
                }
            }
        }
        public string PublicFile
        {
            get => Company.PublicFile;
            set
            {
                if (Company.PublicFile != value)
                {
                    Company.PublicFile = value;
                    OnPropertyChanged(nameof(PublicFile));
                }
            }
        }

        public string CSRFile
        {
            get => Company.CSRFile;
            set
            {
                if (Company.CSRFile != value)
                {
                    Company.CSRFile = value;
                    OnPropertyChanged(nameof(CSRFile));
                }
            }
        }
        public string Sbc
        {
            get => Company.Sbc;
            set
            {
                if (Company.Sbc != value)
                {
                    Company.Sbc = value;
                    OnPropertyChanged(nameof(Sbc));
                }
            }
        }
        public string Scln
        {
            get => Company.Scln;
            set
            {
                if (Company.Scln != value)
                {
                    Company.Scln = value;
                    OnPropertyChanged(nameof(Scln));
                }
            }
        }

        public string Crn
        {
            get => Company.Crn;
            set
            {
                if (Company.Crn != value)
                {
                    Company.Crn = value;
                    OnPropertyChanged(nameof(Crn));
                }
            }
        }

        /// <summary>
        /// Toggling shows a password dialog. If the dialog is confirmed, checking with the matching
        /// fixed password switches to the sandbox base URL. Unchecking or a wrong password restores
        /// the original URL. If the dialog is cancelled, the URL is untouched, but _isChecked still
        /// takes the new value.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    PasswordDialog passwordDialog = new PasswordDialog();
                    if (passwordDialog.ShowDialog() == true)
                    {
                        var _pass = passwordDialog.Password;
                        if (value && _pass == "<SANDBOX_PASSWORD>")
                        {
                            Company.BaseUlr = UtilityConstant.SandBoxBaseUrl;
                        }
                        else
                        {
                            SelectBaseUlr();
                        }
                    }
                    _isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }
        public CompanyModel Company { get; set; }
        /// <summary>
        /// Each get builds a new RelayCommand instance.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(OnCancel);
        public ICommand OkCommand => new RelayCommand(OnOk);
        public ICommand OpenFileCommand => new RelayCommand(OpenFile);
        public ICommand OpenCertificateFileCommand => new RelayCommand(OpenCertificateFile);

        private void OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                // Going through the property setter runs path validation at once.
                PrivatFilePath = openFileDialog.FileName;
            }
        }
        private void OpenCertificateFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "cer files (*.crt)|*.crt|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                CertificatePath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// All three validations run first, so fields the user never touched also show their
        /// errors. HasErrors then covers every field at once.
        /// </summary>
        private void OnOk()
        {
            ValidateCLIENT_ID();
            ValidatePrivatFilePath();
            ValidateTins();

            if (!HasErrors)
            {
                // In edit mode nothing is saved here. The dialog closes with true and the caller
                // writes the change.
                if (TextofOkButton == "ویرایش")
                {
                    CloseDialog(true);
                }
                else
                {
                    // In add mode the dialog stays open when AddWithCheckRepeat returns false.
                    if (companyRepository.AddWithCheckRepeat(Company))
                        CloseDialog(true);
                }
            }
        }

        private void OnCancel()
        {
            if (OrginalCompany is not null)
            {
                // Copying back onto the shared instance undoes the live edits that the bindings
                // already made to the caller's row.
                PropertyCopier<CompanyModel, CompanyModel>.Copy(OrginalCompany, Company);
            }

            CloseDialog(false);
        }
        // شماره اقتصادی را بررسی می‌کند
        private void ValidateTins()
        {
            // Errors are cleared first, so at most one message per field is shown. Tins must be
            // non-blank, digits only, and 11 or 14 long. For example, ten digits fails the length
            // check.
            ClearErrors(nameof(Tins));
            if (string.IsNullOrWhiteSpace(Tins))
            {
                AddError(nameof(Tins), "شماره اقتصادی فروشنده نمی تواند خالی باشد");
            }
            else if (!ValidationFun.IsNumber(Tins?.ToString() ?? ""))
            {
                AddError(nameof(Tins), "فقط باید از اعداد استفاده شود");
            }
            else if (Tins?.ToString().Length != 11 && Tins?.ToString().Length != 14)
            {
                AddError(nameof(Tins), "تعداد ارقام باید یا 11 یا 14 باشد");
            }
        }
        // شماره شناسه یکتا را بررسی می‌کند
        private void ValidateCLIENT_ID()
        {
            // CLIENT_ID must be exactly six English letters or digits. For example, "A1B2C3"
            // passes and "A1B2C" fails the length check.
            ClearErrors(nameof(CLIENT_ID));
            if (string.IsNullOrWhiteSpace(CLIENT_ID))
            {
                AddError(nameof(CLIENT_ID), "  شناسه یکتا نمی تواند خالی باشد");
            }
            else if (!ValidationFun.IsEnglishLetterNumber(CLIENT_ID))
            {
                AddError(nameof(CLIENT_ID), "فقط باید از اعداد و حروف انگلیسی استفاده شود");
            }
            else if (CLIENT_ID.Length != 6)
            {
                AddError(nameof(CLIENT_ID), "6 کارکتر باید باشد");
            }
        }

        // مسیر فایل خصوصی را بررسی می‌کند
        private void ValidatePrivatFilePath()
        {
            ClearErrors(nameof(PrivatFilePath));
            if (string.IsNullOrWhiteSpace(PrivatFilePath))
            {
                AddError(nameof(PrivatFilePath), "مسیر فایل کلید خصوصی نمی تواند خالی باشد");
            }
            else if (!File.Exists(PrivatFilePath))
            {
                AddError(nameof(PrivatFilePath), "در مسیر داده شده، فایل  وجود ندارد");
            }

        }

        // مسیر فایل گواهی را بررسی می‌کند
        private void ValidateCertificatePath()
        {
            ClearErrors(nameof(CertificatePath));
            if (string.IsNullOrWhiteSpace(CertificatePath))
            {
                AddError(nameof(CertificatePath), "مسیر فایل کلید خصوصی نمی تواند خالی باشد");
            }
            else if (!File.Exists(CertificatePath))
            {
                AddError(nameof(CertificatePath), "در مسیر داده شده، فایل  وجود ندارد");
            }

        }
        
        // کنترل نمایش یا عدم نمایش پاپ آپ
        public bool IsHelpPopupOpen
        {
            get => _isHelpPopupOpen;
            set
            {
                _isHelpPopupOpen = value;
                OnPropertyChanged(nameof(IsHelpPopupOpen));
            }
        }

        // متن راهنما
        public string HelpMessage
        {
            get => _helpMessage;
            set
            {
                _helpMessage = value;
                OnPropertyChanged(nameof(HelpMessage));
            }
        }

        // دستور نمایش پاپ آپ
        public ICommand ShowHelpCommand => new RelayCommand<string>(ShowHelp);
        /// <summary>
        /// The message is set before the popup opens, so it appears with its text already in place.
        /// </summary>
        private void ShowHelp(string message)
        {
            HelpMessage = message;
            IsHelpPopupOpen = true; // باز کردن پاپ آپ
        }


        public event Action<bool?> RequestClose;
        private void CloseDialog(bool? dialogResult)
        {
            // With no subscriber the dialog does not close. The window attaches its CloseCommand
            // after building the view model.
            RequestClose?.Invoke(dialogResult);
        }

    }
}
