/*
 * Stores one column's persisted visibility flag under a key of at most ten characters, with
 * DisplayName excluded from the database mapping.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace ZENTAVIO.BaseModels;

public class FroshPymankariColumnVisibility : INotifyPropertyChanged
{
    [Key]
    [MaxLength(10)]
    public string ColumnName { get; set; }

    [NotMapped]
    public string DisplayName { get; set; }

    private bool _isVisible;
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            if (_isVisible != value)
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
    }

    /// <summary>
    /// Updates the flag without raising PropertyChanged, so bound controls are not told of the
    /// change.
    /// </summary>
    public void SetIsVisibleSilently(bool value)
    {
        _isVisible = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
