using System;
using System.Windows;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Provides data for the Diagram.CellBoundsChanged event.
	/// </summary>
	public class CellBoundsEventArgs : EventArgs
	{
		/// <summary>
		/// Values are fixed when the event is raised, so handlers can compare the old and new
		/// rectangles.
		/// </summary>
		private ICell cell;
		private Rect oldBounds, newBounds;
		
		// constructor
		internal CellBoundsEventArgs(ICell cell, Rect oldBounds, Rect newBounds)
		{
			// Only the diagram creates these arguments. Handlers read them and cannot replace
			// them.
			this.cell = cell;
			this.oldBounds = oldBounds;
			this.newBounds = newBounds;
		}

		/// <summary>
		/// Gets the diagram cell, whose bounds are changed.
		/// </summary>
		public ICell Cell { get { return cell; } }

		/// <summary>
		/// Gets the bounds of the cell just before it is changed.
		/// </summary>
		public Rect OldBounds { get { return oldBounds; } }

		/// <summary>
		/// Gets the bounds of the cell right after it is changed.
		/// </summary>
		public Rect NewBounds { get { return newBounds; } }
	}
}
