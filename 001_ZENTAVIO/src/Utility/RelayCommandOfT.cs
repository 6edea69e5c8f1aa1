/*
 * Runs a typed delegate, casting the command parameter to T. CanExecute always returns true and
 * CanExecuteChanged is never raised, so the command stays enabled.
 */
using System;
using System.Windows.Input;

namespace ZENTAVIO.Utility
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;


        public RelayCommand(Action<T> execute)
        {
            _execute = execute;

        }

        public event EventHandler CanExecuteChanged;


        public bool CanExecute(object parameter)
        {

            return true;
        }



        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
