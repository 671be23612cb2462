// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// A command from delegates of a typed parameter.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> Execute_;
        readonly Func<T, bool> CanExecute_;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            Execute_ = execute;
            CanExecute_ = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => CanExecute_?.Invoke((T)parameter) ?? true;

        public void Execute(object parameter) => Execute_((T)parameter);
    }
}

namespace DevExpress.Mvvm.Xpf
{
    /// <summary>
    /// The row a click was on (its item).
    /// </summary>
    public class RowClickArgs
    {
        public RowClickArgs(object item) => Item = item;
        public object Item { get; }
    }
}
