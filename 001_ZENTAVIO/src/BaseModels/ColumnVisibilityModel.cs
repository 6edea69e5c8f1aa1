/*
 * Stores one grid column's visibility choice, keyed by ColumnName for the database, with
 * DisplayName kept only for on-screen binding. The IsVisible setter notifies listeners only on an
 * actual change, while SetIsVisibleSilently writes the field without notifying, so bound controls
 * keep their old state until refreshed.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace ZENTAVIO.BaseModels;

public class ColumnVisibilityModel : INotifyPropertyChanged
{
    [Key]
    public string ColumnName { get; set; }

    /// <summary>
    /// Display name for UI binding (not persisted)
    /// </summary>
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
    /// Sets IsVisible without triggering PropertyChanged event.
    /// </summary>
    public void SetIsVisibleSilently(bool value)
    {
        // No PropertyChanged is raised here, even when the new value differs from the old one.
        _isVisible = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
