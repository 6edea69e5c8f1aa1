/*
 * Persists the visible or hidden state of one column, keyed by a ColumnName of at most ten
 * characters, with an unmapped DisplayName for the UI; IsVisible notifies on real changes only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace ZENTAVIO.BaseModels;

public class TalaJavaherColumnVisibility : INotifyPropertyChanged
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
    /// Silent setter: the field changes but no PropertyChanged is raised, so bindings keep showing
    /// the previous state.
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
