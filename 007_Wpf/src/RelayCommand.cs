using System;
using System.Windows.Input;

/// <summary>
/// A command that runs a delegate, enabled while its other delegate (if given) says so.
/// </summary>
internal class RelayCommand : ICommand
{
	readonly Action<object> execute;
	readonly Predicate<object> canExecute;

	internal RelayCommand(Action<object> execute)
		: this(execute, null)
	{
	}

	internal RelayCommand(Action<object> execute, Predicate<object> canExecute)
	{
		this.execute = execute;
		this.canExecute = canExecute;
	}

	public bool CanExecute(object parameter)
	{
		return canExecute == null || canExecute(parameter);
	}

	public void Execute(object parameter)
	{
		execute(parameter);
	}

	/// <summary>
	/// Raised whenever WPF requeries the commands, so that the undo and redo commands follow the
	/// history.
	/// </summary>
	public event EventHandler CanExecuteChanged
	{
		add { CommandManager.RequerySuggested += value; }
		remove { CommandManager.RequerySuggested -= value; }
	}
}
