/*
 * A goods or service row keyed by an integer id, with four data properties and a selection flag;
 * each setter compares before notifying, and Clone returns a shallow copy.
 */
using System.ComponentModel.DataAnnotations;
using ZENTAVIO.Utility;

namespace ZENTAVIO.BaseModels;

/// <summary>
/// Goods/service record. Notification comes from ViewModelBase, and each setter raises it only
/// when the value actually changes.
/// </summary>
public class KalaKedmatModel : ViewModelBase
{
    /// <summary>
    /// [Key] marks KalaKedmatId as the EF Core primary key; unlike the other properties it is a
    /// plain auto-property and raises no notification.
    /// </summary>
    [Key]
    public int KalaKedmatId { get; set; }

    private string _sstid;
    public string Sstid
    {
        get => _sstid;
        set
        {
            if (_sstid != value)
            {
                _sstid = value;
                OnPropertyChanged(nameof(Sstid));
            }
        }
    }

    private string _sstt;
    public string Sstt
    {
        get => _sstt;
        set
        {
            if (_sstt != value)
            {
                _sstt = value;
                OnPropertyChanged(nameof(Sstt));
            }
        }
    }

    private decimal? _vra;
    public decimal? Vra
    {
        get => _vra;
        set
        {
            // Lifted != on decimal?: setting null over null raises nothing, while setting 0 over
            // null counts as a change.
            if (_vra != value)
            {
                _vra = value;
                OnPropertyChanged(nameof(Vra));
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

    /// <summary>
    /// MemberwiseClone copies every field, so the clone keeps the source's KalaKedmatId and
    /// IsSelected.
    /// </summary>
    public KalaKedmatModel Clone() => (KalaKedmatModel)this.MemberwiseClone();
}
