using System;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Provides data for the GridCellFormattedEventHandler.
	/// </summary>
	public class GridCellEventArgs : EventArgs
	{
		// constructor
		internal GridCellEventArgs(ICell cell, LaneGridCellPresenter presenter)
		{
			// Both values are set once here and are read-only to handlers.
			this.Cell = cell;
			this.Presenter = presenter;
		}

		/// <summary>
		/// Gets the cell.
		/// </summary>
		public ICell Cell { get; private set; }

		/// <summary>
		/// Gets the parent presenter.
		/// </summary>
		public LaneGridCellPresenter Presenter { get; private set; }
	}
}
