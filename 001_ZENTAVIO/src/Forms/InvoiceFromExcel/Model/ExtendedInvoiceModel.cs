/*
 * Adds a change-notifying IsValid string to the invoice model; the invoice view colours a status
 * circle from it and sends only invoices whose value is "Yes".
 */
using ZENTAVIO.BaseModels;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.InvoiceFromExcel.Model
{
    public class ExtendedInvoiceModel : InvoiceModel
    {
        [TgDisplayName(displayName: "اعتبار صورتحساب")]
        public string? IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }
        string? _isValid;
    }
}
