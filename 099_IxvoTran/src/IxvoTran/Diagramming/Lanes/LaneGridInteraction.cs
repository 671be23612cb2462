/*
 * Resizes a lane grid header by dragging. Mouse down stores the document point and the header's
 * starting size, each move sets the size to that start plus the pointer offset, and mouse up
 * clears the header. With Control held at mouse down, a new header is inserted after the pressed
 * one, and that new header is resized instead.
 */
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming.Lanes
{
	internal class LaneGridInteraction : Interaction
	{
		private Header header;
		private Point mpos;
		private float pos;

		internal LaneGridInteraction(Diagram diagram, Header header) : base(diagram)
		{
			this.header = header;
			mpos = new Point();
		}

        protected internal override bool OnMouseDown(PointerRoutedEventArgs e)
		{
			mpos = e.ToDocumentPoint(Diagram.DocumentPlane);

			var window = CoreWindow.GetForCurrentThread();
			if (window != null && (window.GetKeyState(VirtualKey.Control) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down)
			{
				header = Diagram.LaneGrid.InsertAfter(header);
				Diagram.LaneGrid.RaiseHeaderAdded(header);
			}

			pos = header.IsRowHeader ? header.Height : header.Width;
			return true;
		}

		protected internal override void OnMouseMove(PointerRoutedEventArgs e)
		{
			var pt = e.ToDocumentPoint(Diagram.DocumentPlane);

			// For example, a start height of 40, a press at Y=100 and a move to Y=130 give a
			// height of 70.
			if (header.IsRowHeader)
				header.Height = pos + pt.Y - mpos.Y;
			else
				header.Width = pos + pt.X - mpos.X;
		}

		protected internal override void OnMouseUp(PointerRoutedEventArgs e)
		{
			header = null;
		}
	}
}
