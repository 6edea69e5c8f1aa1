/*
 * Keeps per-property validation messages for WPF bindings through INotifyDataErrorInfo. Derived
 * view models add or clear messages, and each change raises ErrorsChanged with the affected
 * property name so bound controls re-read GetErrors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ZENTAVIO.Utility
{
    public class NotifyDataErrorBase : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// A key exists only while it holds at least one message, because AddError always appends
        /// and ClearErrors removes the whole key, so any key means there are errors.
        /// </summary>
        public bool HasErrors => _errors.Any();

        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null || !_errors.ContainsKey(propertyName))
            {
                // A null or unknown name gets an empty sequence, never null.
                return Enumerable.Empty<object>();
            }

            return _errors[propertyName];
        }

        protected void AddError(string propertyName, string error)
        {
            if (!_errors.ContainsKey(propertyName))
            {
                _errors[propertyName] = new List<string>();
            }

            _errors[propertyName].Add(error);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void ClearErrors(string propertyName)
        {
            if (_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
        public void ClearAllErrors()
        {
            if (_errors.Count > 0)
            {
                // Keys are copied before Clear so that each former property can still be notified
                // afterwards, when HasErrors is already false.
                var properties = _errors.Keys.ToList();
                _errors.Clear();
                foreach (var property in properties)
                {
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property));
                }
            }
        }
    }
}
