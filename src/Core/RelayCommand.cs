/*
 * Wraps a delegate as a WPF command: Execute hands its parameter to that delegate, and CanExecute
 * answers true for any parameter, so bound controls stay enabled.
 */
using System;
using System.Windows.Input;

namespace launcher.Core
{
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
