using System;
using System.Drawing;

namespace IxvoTran.Diagramming.Lanes
{
	// Joined from 139_IxvoTran/src/Diagramming/Lanes/CellBoundsEventArgs.cs (Silverlight copy),
	// with GDI+ rectangles.
	/// <summary>
	/// Provides data for the event raised when the bounds of a lane grid cell change.
	/// </summary>
	public class CellBoundsEventArgs : EventArgs
	{
		private ICell cell;
		private RectangleF oldBounds, newBounds;

		internal CellBoundsEventArgs(ICell cell, RectangleF oldBounds, RectangleF newBounds)
		{
			this.cell = cell;
			this.oldBounds = oldBounds;
			this.newBounds = newBounds;
		}

		public ICell Cell { get { return cell; } }

		public RectangleF OldBounds { get { return oldBounds; } }

		public RectangleF NewBounds { get { return newBounds; } }
	}
}
