/*
 * Holds a company's editable profile for data binding and persistence: name, description,
 * identifiers, address, endpoint and the paths or contents of key, certificate and signing-request
 * files. Each property setter compares the new value with its backing field and raises
 * PropertyChanged only when they differ, passing the property name explicitly. CompanyId is the
 * entity key and Invoices links to the company's invoices. Clone produces a shallow copy, so one
 * instance can be edited while the original's fields stay untouched.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace ZENTAVIO.BaseModels;

public class CompanyModel : INotifyPropertyChanged
{
    /// <summary>
    /// Primary key of the company entity; as a plain auto-property it raises no notification, so
    /// bindings are not told when it is set.
    /// </summary>
    [Key]
    public int CompanyId { get; set; }

    /// <summary>
    /// Not initialized here, so it stays null until something assigns it.
    /// </summary>
    public ICollection<InvoiceModel> Invoices { get; set; }

    private string _name;
    public string Name
    {
        get => _name;
        set
        {
            // String != compares values, so assigning an equal string raises nothing, while
            // switching between null and an empty string does notify.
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

    private string _privatFilePath;
    public string PrivatFilePath
    {
        get => _privatFilePath;
        set
        {
            if (_privatFilePath != value)
            {
                _privatFilePath = value;
                OnPropertyChanged(nameof(PrivatFilePath));
            }
        }
    }
    /// <summary>
    /// The backing field is public, so writing tins directly changes Tins without raising
    /// PropertyChanged.
    /// </summary>
    public string tins;
    public string Tins
    {
        get => tins;
        set
        {
            if (tins != value)
            {
                tins = value;
                OnPropertyChanged(nameof(Tins));
            }
        }
    }
    private string _CLIENT_ID;
    public string CLIENT_ID
    {
        get => _CLIENT_ID;
        set
        {
            if (_CLIENT_ID != value)
            {
                _CLIENT_ID = value;
                OnPropertyChanged(nameof(CLIENT_ID));
            }
        }
    }

    private string _baseUlr;
    public string BaseUlr
    {
        get => _baseUlr;
        set
        {
            if (_baseUlr != value)
            {
                _baseUlr = value;
                OnPropertyChanged(nameof(BaseUlr));
            }
        }
    }
    private bool _isSelected;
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
    private string _privatFile;
    public string PrivatFile
    {
        get => _privatFile;
        set
        {
            if (_privatFile != value)
            {
                _privatFile = value;
                OnPropertyChanged(nameof(PrivatFile));
            }
        }
    }

    private string _publicFile;
    public string PublicFile
    {
        get => _publicFile;
        set
        {
            if (_publicFile != value)
            {
                _publicFile = value;
                OnPropertyChanged(nameof(PublicFile));
            }
        }
    }
    private string _csrFile;
    public string CSRFile
    {
        get => _csrFile;
        set
        {
            if (_csrFile != value)
            {
                _csrFile = value;
                OnPropertyChanged(nameof(CSRFile));
            }
        }
    }
    private string _sbc;
    public string Sbc
    {
        get => _sbc;
        set
        {
            if (_sbc != value)
            {
                _sbc = value;
                OnPropertyChanged(nameof(Sbc));
            }
        }
    }

    private string _scln;
    public string Scln
    {
        get => _scln;
        set
        {
            if (_scln != value)
            {
                _scln = value;
                OnPropertyChanged(nameof(Scln));
            }
        }
    }

    private string _crn;
    public string Crn
    {
        get => _crn;
        set
        {
            if (_crn != value)
            {
                _crn = value;
                OnPropertyChanged(nameof(Crn));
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
    /// Starts true, so every newly constructed company counts as the default until the flag is
    /// cleared.
    /// </summary>
    private bool _isdefultCompany = true;
    public bool IsDefultCompany
    {
        get => _isdefultCompany;
        set
        {
            if (_isdefultCompany != value)
            {
                _isdefultCompany = value;
                OnPropertyChanged(nameof(IsDefultCompany));
            }
        }
    }

    private string _certificatePath;
    public string CertificatePath
    {
        get => _certificatePath;
        set
        {
            if (_certificatePath != value)
            {
                _certificatePath = value;
                OnPropertyChanged(nameof(CertificatePath));
            }
        }
    }


    /// <summary>
    /// MemberwiseClone copies references, so the clone shares the same Invoices collection and,
    /// because the event's backing delegate is a field too, the handlers that were subscribed to
    /// the original at cloning time.
    /// </summary>
    public CompanyModel Clone() => (CompanyModel)this.MemberwiseClone();

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills the name only when a caller omits it; the setters here all pass
    /// nameof, so either form raises the same event.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


}
