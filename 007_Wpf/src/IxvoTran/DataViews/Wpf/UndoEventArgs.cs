using System;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Provides data for the events raised when a change is undone or redone.
	/// </summary>
	public class UndoEventArgs : EventArgs
	{
		public UndoEventArgs(Command command)
		{
			Command = command;
		}

		/// <summary>
		/// Gets the command that was undone or redone.
		/// </summary>
		public Command Command { get; private set; }
	}
}
