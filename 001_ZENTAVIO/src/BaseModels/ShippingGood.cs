/*
 * A shipped-good entry with two string properties; each raises a change notification only when the
 * new value differs by string equality.
 */
using ZENTAVIO.Utility;

namespace ZENTAVIO.BaseModels;

/// <summary>
/// A waybill's shipped good, owned by its invoice (InvoiceModel.Sg).
/// </summary>
public class ShippingGood : ViewModelBase
{
    private string _sgid;
    public string Sgid
    {
        get => _sgid;
        set
        {
            // Null and empty strings differ here, so switching between them raises a notification.
            if (_sgid != value)
            {
                _sgid = value;
                OnPropertyChanged(nameof(Sgid));
            }
        }
    }

    private string _sgt;
    public string Sgt
    {
        get => _sgt;
        set
        {
            if (_sgt != value)
            {
                _sgt = value;
                OnPropertyChanged(nameof(Sgt));
            }
        }
    }
}
