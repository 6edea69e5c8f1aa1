/*
 * Adapts an Action<object> and an optional Func<object, bool> predicate into a WPF ICommand. Its
 * enabled state is re-queried through CommandManager rather than raised by each instance.
 */
using System;
using System.Windows.Input;

namespace ZENTAVIO.Utility
{
    public class AnotherCommandImplementation : ICommand
    {
        #region Feilds
        
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        #endregion

        #region ctor
        public AnotherCommandImplementation(Action<object> execute) : this(execute, null)
        {
            
        }
      

        public AnotherCommandImplementation(Action<object> execute, Func<object, bool> canExecute)
        {
           
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            // A missing predicate is replaced by one that always returns true, so CanExecute never
            // has to check for null.
            _canExecute = canExecute ?? (x => true);
        }

        #endregion
        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to the global RequerySuggested event, so Refresh makes WPF
            // re-query every command subscribed this way.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Refresh()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }

}
