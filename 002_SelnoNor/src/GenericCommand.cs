using System;
using System.Windows.Input;

namespace SelnoNor
{
    /// <summary>
    /// Command that hands its parameter on to a method. Without a CanExecuteDeterminatingMethod it
    /// can always execute.
    /// </summary>
    public class GenericCommand : ICommand
    {
        private readonly ToExecuteWithParam _execute;
        private readonly CanExecuteDeterminatingMethod _canExecute;

        public GenericCommand(ToExecuteWithParam execute, CanExecuteDeterminatingMethod canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// WPF asks CanExecute again whenever it suggests a requery, for example after input.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter) => _execute(parameter);
    }
}
