using System;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Provides data for the CellPresenterCreating event: the time range and resource of the cell
	/// about to be shown; a handler may set CellPresenter to a presenter of its own.
	/// </summary>
	public class CellPresenterCreatingEventArgs : EventArgs
	{
		internal CellPresenterCreatingEventArgs()
		{
		}

		/// <summary>
		/// Gets the start of the cell.
		/// </summary>
		public DateTime StartTime { get; internal set; }

		/// <summary>
		/// Gets the end of the cell.
		/// </summary>
		public DateTime EndTime { get; internal set; }

		/// <summary>
		/// Gets the resource of the cell.
		/// </summary>
		public Resource Resource { get; internal set; }

		/// <summary>
		/// Gets or sets the presenter to show for the cell; a default one is created when it stays
		/// null.
		/// </summary>
		public CellPresenter CellPresenter { get; set; }
	}
}
