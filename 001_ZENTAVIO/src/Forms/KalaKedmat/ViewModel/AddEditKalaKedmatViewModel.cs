/*
 * Backs the dialog that adds or edits one KalaKedmatModel. The constructor that is used picks the
 * mode: the edit one binds the caller's own instance and keeps a clone of it. TextofOkButton
 * doubles as the mode flag that OnOk checks. The wrapper properties write straight into KalaKemat
 * and record validation errors through NotifyDataErrorBase. OnOk stores a new item through the
 * repository in add mode, but in edit mode only closes and leaves the update to the caller; the
 * result reaches the window through RequestClose.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.KalaKedmat.ViewModel
{
    internal class AddEditKalaKedmatViewModel : NotifyDataErrorBase
    {
        private IKalaKedmatRepository kalaKedmatRepository;
        /// <summary>
        /// Null in add mode; OnCancel copies it back onto KalaKemat only when it is set.
        /// </summary>
        public KalaKedmatModel OrginalKalaKemat = null;
        private string vraString;
        private bool _isHelpPopupOpen;
        private string _helpMessage;
        // ایجاد حالت
        public AddEditKalaKedmatViewModel(IUnitOfWork unitOfWork)
        {
            KalaKemat = new KalaKedmatModel();
            TextofOkButton = "اضافه";
            kalaKedmatRepository = unitOfWork.KalaKedmat;
        }

        // حالت ویرایش
        public AddEditKalaKedmatViewModel(IUnitOfWork unitOfWork, KalaKedmatModel _kalaKedmat)
        {
            // This is the same instance the caller passed in, so edits show in the caller's list
            // as they are typed and must be undone from the clone on cancel.
            KalaKemat = _kalaKedmat;
            OrginalKalaKemat = _kalaKedmat.Clone();
            TextofOkButton = "ویرایش";
            kalaKedmatRepository = unitOfWork.KalaKedmat;
            // Seeds the text box from the stored rate, with "." as the decimal mark; in add mode
            // VraString stays null, so OnOk reports an empty rate until the user types one.
            VraString = Convert.ToString(KalaKemat.Vra, System.Globalization.CultureInfo.InvariantCulture);
        }
        public string TextofOkButton { get; set; }

        public string Describe
        {
            get { return KalaKemat.Describe; }
            set
            {
                if (KalaKemat.Describe != value)
                {
                    KalaKemat.Describe = value;
                    OnPropertyChanged("Describe");
                }
            }
        }
        public string Sstid
        {
            get { return KalaKemat.Sstid; }
            set
            {
                if (KalaKemat.Sstid != value)
                {
                    KalaKemat.Sstid = value;
                    OnPropertyChanged("Sstid");
                    ValidateSstid();
                }
            }
        }
        public string Sstt
        {
            get { return KalaKemat.Sstt; }
            set
            {
                if (KalaKemat.Sstt != value)
                {
                    KalaKemat.Sstt = value;
                    OnPropertyChanged("Sstt");
                    ValidateSstt();
                }
            }
        }
        public string VraString
        {
            get { return vraString; }
            set
            {
                if (vraString != value)
                {
                    vraString = value;
                    OnPropertyChanged("VraString");
                    ValidateVraString();
                    // Vra is written only when the text passes validation; for an invalid entry
                    // such as "12.345", Vra keeps its last valid value.
                    if (!GetErrors("VraString").Cast<object>().Any())
                    {
                        decimal parsedValue;
                        if (decimal.TryParse(vraString,
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out parsedValue))
                            KalaKemat.Vra = parsedValue;
                    }
                }
            }
        }
        public KalaKedmatModel KalaKemat { get; set; }
        public ICommand CancelCommand => new RelayCommand(OnCancel);
        public ICommand OkCommand => new RelayCommand(OnOk);

        public event Action<bool?> RequestClose;

        // دستور تایید
        private void OnOk()
        {
            // All three checks are rerun because a field the user never touched has no errors
            // recorded yet, for example an empty Sstid in add mode.
            ValidateSstid();
            ValidateSstt();
            ValidateVraString();
            if (!HasErrors)
            {
                // In edit mode nothing is stored here; the caller saves with Update after the
                // dialog returns true.
                if (TextofOkButton == "ویرایش")
                { CloseDialog(true); return; }

                // When AddWithCheckRepeat returns false, the dialog stays open with the user's
                // input.
                if (kalaKedmatRepository.AddWithCheckRepeat(KalaKemat))
                    CloseDialog(true);
            }
        }

        // دستور لغو
        private void OnCancel()
        {
            if (OrginalKalaKemat != null)
            {
                // Copies the snapshot's values back onto the shared instance, so the caller's list
                // item returns to its state before the dialog opened.
                PropertyCopier<KalaKedmatModel, KalaKedmatModel>.Copy(OrginalKalaKemat, KalaKemat);
            }
            CloseDialog(false);
        }

        // متد بستن پنجره با نتیجه مشخص
        private void CloseDialog(bool? dialogResult)
        {
            // The list view model subscribes the window's CloseCommand to RequestClose; with no
            // subscriber, nothing happens.
            RequestClose?.Invoke(dialogResult);
        }

        // اعتبارسنجی نام نمایشی
        private void ValidateSstt()
        {
            ClearErrors("Sstt");
            // Empty or whitespace text is allowed; only a length over 400 characters is an error.
            if (!string.IsNullOrWhiteSpace(Sstt))
                if (Sstt.Length > 400)
                {
                    AddError("Sstt", "حداکثر 400 کاراکتر می تواند باشد");
                }
        }
        private void ValidateSstid()
        {
            ClearErrors("Sstid");
            // The checks are chained, so at most one Sstid error is recorded: first empty, then
            // not a number, then not exactly 13 characters; "1234567890123" passes.
            if (string.IsNullOrWhiteSpace(Sstid))
            {
                AddError("Sstid", "شناسه کالا/خدمت نمی تواند خالی باشد");
            }
            else
            {
                decimal dValue;
                if (!decimal.TryParse(Sstid?.ToString(), out dValue))
                {
                    AddError("Sstid", "فقط باید از اعداد استفاده شود");
                }
                else if (!(Sstid.ToString().Length == 13))
                {
                    AddError("Sstid", "تعداد ارقام باید  13 باشد");
                }
            }
        }
        private void ValidateVraString()
        {
            ClearErrors("VraString");
            if (string.IsNullOrWhiteSpace(VraString))
            {
                AddError("VraString", "نرخ مالیات بر ارزش افزوده نمی تواند خالی باشد");
            }
            else
            {
                decimal dValue;
                // Parsing uses the invariant culture, so "." is the decimal mark, matching the
                // split on "." below.
                if (!decimal.TryParse(VraString.ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dValue))
                {
                    AddError("VraString", "فقط باید از اعداد استفاده شود");
                }
                else
                {

                    // Both length errors can be recorded together: "1234.567" has 4 integer digits
                    // and 3 decimals, while "15.5" passes.
                    string[] valueArray = VraString.Split('.');
                    if (valueArray[0].Length > 3)
                    {
                        AddError("VraString", "تعداد رقم صحیح حداکثر 3 رقم می باشد");
                    }
                    if (valueArray.Length > 1 && valueArray[1].Length > 2)
                    {
                        AddError("VraString", "تعداد رقم اعشار حداکثر 2 رقم می باشد");
                    }
                }
            }
        }

        public bool IsHelpPopupOpen
        {
            get => _isHelpPopupOpen;
            set { _isHelpPopupOpen = value; OnPropertyChanged(nameof(IsHelpPopupOpen)); }
        }

        public string HelpMessage
        {
            get => _helpMessage;
            set { _helpMessage = value; OnPropertyChanged(nameof(HelpMessage)); }
        }

        public ICommand ShowHelpCommand => new RelayCommand<string>(ShowHelp);

        /// <summary>
        /// The message comes from the command parameter and is set before the popup opens, so the
        /// popup shows the new text.
        /// </summary>
        private void ShowHelp(string message)
        {
            HelpMessage = message;
            IsHelpPopupOpen = true;
        }
    }
}
