/*
 * Resizes a lane grid header by dragging with the mouse. OnMouseDown records the start point and
 * the header's original size, then OnMouseMove sets that size to the original plus the pointer's
 * offset from the start point.
 */
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Defines an interaction that drags lane grid resizing tool.
	/// </summary>
	internal class LaneGridInteraction : Interaction
	{
		private Header resizedHeader;
		private Point dragInitialPos;
		private double originalHeaderSize;

		internal LaneGridInteraction(Diagram diagram, Header header)
			: base(diagram)
		{
			this.resizedHeader = header;
			this.dragInitialPos = new Point();
		}

		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			dragInitialPos = e.GetPosition(Diagram.DocumentPlane);

			if ((ModifierKeys.Control & Keyboard.Modifiers) != 0)
			{
				// With Control held, a new header is inserted after the clicked one and the drag
				// resizes the new header instead.
				this.resizedHeader = Diagram.LaneGrid.InsertAfter(resizedHeader);
				Diagram.LaneGrid.RaiseHeaderAdded(resizedHeader);
			}

			this.originalHeaderSize = resizedHeader.IsRowHeader ? resizedHeader.Height : resizedHeader.Width;

			return true;
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			Point currentPos = e.GetPosition(Diagram.DocumentPlane);

			// Row headers change height with Y movement and column headers change width with X
			// movement; a height of 50 dragged from y 100 to 130 becomes 80.
			if (resizedHeader.IsRowHeader)
				resizedHeader.Height = this.originalHeaderSize + currentPos.Y - this.dragInitialPos.Y;
			else
				resizedHeader.Width = this.originalHeaderSize + currentPos.X - this.dragInitialPos.X;
		}

		protected internal override void OnMouseUp(MouseButtonEventArgs e)
		{
			this.resizedHeader = null;
		}
	}
}
