/*
 * Wraps an action as an ICommand whose CanExecute simply reports IsEnabled. Changing IsEnabled
 * raises CanExecuteChanged so listeners can query again. Execute runs the action without checking
 * IsEnabled.
 */
using System;
using System.Windows.Input;

namespace Norrelix.Mvvm.ViewModel
{
    /// <summary>
    /// A command that runs its action and can be executed while IsEnabled is true.
    /// </summary>
    public class VmCommand : ICommand
    {
        private readonly Action<object> _execute;
        private bool _isEnabled = true;

        public VmCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Assigning the value already held returns early, so CanExecuteChanged fires only
                // on a real change.
                if (_isEnabled == value) return;
                _isEnabled = value;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return IsEnabled;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
