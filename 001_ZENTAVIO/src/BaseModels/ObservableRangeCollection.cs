/*
 * ObservableCollection variant that adds many items and then raises one Reset instead of an Add
 * event for each item.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized; // NotifyCollectionChangedEventArgs
using System.Collections.Generic;     // IEnumerable<T>
using System.ComponentModel;          // PropertyChangedEventArgs

namespace ZENTAVIO.BaseModels;

public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public ObservableRangeCollection()
    {

    }
    public ObservableRangeCollection(IEnumerable<T> items) => AddRange(items);
    public void AddRange(IEnumerable<T> items)
    {
        // Throws if called from inside a CollectionChanged handler while several handlers are
        // attached.
        CheckReentrancy();
        foreach (var item in items)
            Items.Add(item);
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        // Reset is raised even when items was empty, and bound views rebuild from the whole list.
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
