/*
 * Models for the entries of a navigation drawer: a parent entry can hold child entries, and each
 * entry carries a name, two icon kinds, a brush and a factory that builds its page. Content calls
 * the factory on every read, so each read builds a new object instead of returning a stored one.
 */
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms
{
    public class LeftDrawerModel : ViewModelBase
    {
        public LeftDrawerModel Parent { get; set; }
        public string Name { get; set; }
        public ObservableCollection<LeftDrawerChildModel> ChildItems { get; set; }
        public PackIconKind SelectedIcon { get; set; }
        public PackIconKind UnselectedIcon { get; set; }
        public Brush Color { get; set; }
        public Func<object> ContentFactory { get; set; }

        public object Content => ContentFactory?.Invoke(); // Calls the function when Content is accessed
        public object DataContext { get; set; }
        /// <summary>
        /// Badge text for the entry: null when the count is zero, the number as text below 100, and
        /// "99+" from 100 upward; for example 7 gives "7" and 250 gives "99+".
        /// </summary>
        public object Notifications
        {
            get
            {
                if (_notificationNumber == 0)
                    return null;

                return _notificationNumber < 100 ? _notificationNumber.ToString() : "99+";
            }
        }
        public bool IsExpanded { get; set; }
        private int _notificationNumber = 0;
    }
    /// <summary>
    /// Leaf entry under a parent's ChildItems; it has no children or expansion state of its own, so
    /// a click on it can only open its page.
    /// </summary>
    public class LeftDrawerChildModel
    {
        public string Name { get; set; }
        public PackIconKind SelectedIcon { get; set; }
        public PackIconKind UnselectedIcon { get; set; }
        public Brush Color { get; set; }
        public Func<object> ContentFactory { get; set; }
        public object Content => ContentFactory?.Invoke();
        public object DataContext { get; set; }
    }
}
