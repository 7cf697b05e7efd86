/*
 * Wraps a delegate as an ICommand that can always execute; CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF requeries it on its own.
 */
using System;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.Command
{
    /// <summary>
    /// 파라미터를 받아 실행하는 ICommand
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The command parameter reaches the delegate unchanged, e.g. the emoticon string or
            // history item a button binds.
            _execute(parameter);
        }
    }
}
