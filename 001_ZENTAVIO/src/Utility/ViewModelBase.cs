/*
 * Supplies change notification for view models. Setters go through SetProperty, which raises
 * PropertyChanged only when the value actually changes. A small name-and-code Unit class shares
 * the file.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace ZENTAVIO.Utility;

public class Unit
{
    public string Name { get; set; }
    public string Code { get; set; }
}



public class ViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The default comparer for T decides equality. When the values are equal, it returns false and
    /// raises nothing.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T member, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(member, value))
            return false;

        member = value;
        // The field is assigned before notifying, so handlers read the new value.
        OnPropertyChanged(propertyName);

        return true;
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
