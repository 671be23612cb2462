/*
 * Resizes a lane grid header by dragging. Mouse down records the press position and the header's
 * starting size. Each move sets the size to that starting size plus the pointer offset along the
 * header's axis, and mouse up ends the drag.
 */
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Silverlight.Lanes
{
	internal class LaneGridInteraction : Interaction
	{
		internal LaneGridInteraction(Diagram diagram, Header header)
			: base(diagram)
		{
			resizedHeader = header;
			dragInitialPos = new Point();
		}

		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			dragInitialPos = e.GetPosition(Diagram.DocumentPlane);

			// Start splitting a header when Control key is pressed. The initial header remains
			// unresized, and a new header is handled, located adjacent to it.
			if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				resizedHeader = Diagram.LaneGrid.InsertAfter(resizedHeader);
                Diagram.LaneGrid.RaiseHeaderAdded(resizedHeader);
			}

			// Rows use height and columns use width, so the same drag code works for both
			// orientations.
			originalHeaderSize = resizedHeader.IsRowHeader ? resizedHeader.Height : resizedHeader.Width;
			return true;
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			var p = e.GetPosition(Diagram.DocumentPlane);
			if (resizedHeader.IsRowHeader)
				resizedHeader.Height = originalHeaderSize + p.Y - dragInitialPos.Y;
			else
				resizedHeader.Width = originalHeaderSize + p.X - dragInitialPos.X;
		}

		protected internal override void OnMouseUp(MouseButtonEventArgs e)
		{
			resizedHeader = null;
		}

		private Header resizedHeader;
		private Point dragInitialPos;
		private double originalHeaderSize;
	}
}
