/*
 * Customer record for binding and persistence, holding name, description, identifiers, phone and
 * address. It derives from ViewModelBase, whose OnPropertyChanged each setter calls only when the
 * new value differs from the stored one. Clone gives a shallow copy, so an edit can work on a
 * separate instance.
 */
using System.ComponentModel.DataAnnotations;
using ZENTAVIO.Utility;

namespace ZENTAVIO.BaseModels;

public class CustomerModel : ViewModelBase
{
    /// <summary>
    /// Entity key; as a plain auto-property, assigning it raises no notification.
    /// </summary>
    [Key]
    public int CustomerId { get; set; }

    private string _name;
    public string Name
    {
        get => _name;
        set
        {
            if (_name != value)
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    private string _describe;
    public string Describe
    {
        get => _describe;
        set
        {
            if (_describe != value)
            {
                _describe = value;
                OnPropertyChanged(nameof(Describe));
            }
        }
    }

    private string bid;
    public string Bid
    {
        get => bid;
        set
        {
            if (bid != value)
            {
                bid = value;
                OnPropertyChanged(nameof(Bid));
            }
        }
    }

    private string tinb;
    public string Tinb
    {
        get => tinb;
        set
        {
            if (tinb != value)
            {
                tinb = value;
                OnPropertyChanged(nameof(Tinb));
            }
        }
    }

    private string bpc;
    public string Bpc
    {
        get => bpc;
        set
        {
            if (bpc != value)
            {
                bpc = value;
                OnPropertyChanged(nameof(Bpc));
            }
        }
    }

    private string bbc;
    public string Bbc
    {
        get => bbc;
        set
        {
            if (bbc != value)
            {
                bbc = value;
                OnPropertyChanged(nameof(Bbc));
            }
        }
    }
    /// <summary>
    /// Public backing field: assigning phone directly bypasses the Phone setter and its
    /// notification.
    /// </summary>
    public string phone;

    public string Phone
    {
        get => phone;
        set
        {
            if (phone != value)
            {
                phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }
    }

    private bool _isSelected;
    /// <summary>
    /// The setter skips notification when the flag already has the value, so setting it to the same
    /// state is silent.
    /// </summary>
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected != value)
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }

    private string _address;
    public string Address
    {
        get => _address;
        set
        {
            if (_address != value)
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
    }



    /// <summary>
    /// MemberwiseClone copies every field, including those declared in ViewModelBase, so
    /// reference-typed state is shared with the original rather than duplicated.
    /// </summary>
    public CustomerModel Clone() => (CustomerModel)this.MemberwiseClone();
}
