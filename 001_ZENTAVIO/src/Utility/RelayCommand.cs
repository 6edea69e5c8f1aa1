/*
 * Wraps a parameterless Action and an optional Func<bool> as a WPF ICommand. The command parameter
 * is ignored, and enablement is re-queried through CommandManager.
 */
using System;
using System.Windows.Input;

namespace ZENTAVIO.Utility
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// With no predicate the command is always enabled.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter) => _execute();

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void RaiseCanExecuteChanged()
        {
            // Prompts WPF to re-query all commands listening on RequerySuggested, not just this
            // one.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
