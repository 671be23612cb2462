/*
 * Drags a whole filled decoration. The base drag updates the decoration's own handle, and each of
 * its outline elements is shifted by the pointer's movement since the last event.
 */
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
	internal class FilledDecorationMoveController : ElementController
	{
		private FilledDecorationBuilder filledDecoration;
		private Point previousPosition;

		public FilledDecorationMoveController(FilledDecorationBuilder filledDecoration, int handle)
			: base(filledDecoration, handle, null)
		{
			this.filledDecoration = filledDecoration;
			// The outline elements are registered too, so the change command covers every element
			// this drag moves.
			foreach (var element in filledDecoration.Outline)
				this.ChangeCommand.RegisterElement(element);
		}

		public override void OnMouseDown(Point point)
		{
			base.OnMouseDown(point);
			previousPosition = point;
		}

		public override void OnMouseMove(Point point)
		{
			base.OnMouseMove(point);
			// For example, with a previous point of (10,10) and a current point of (13,8), every
			// outline element shifts by (3,-2).
			Vector offset = point - previousPosition;
			foreach (var element in filledDecoration.Outline)
			{
				element.Offset(offset);
				element.InvalidateVisual();
			}
			filledDecoration.InvalidateVisual();
			// Storing the point makes the next move apply only the new increment rather than the
			// total since the press.
			previousPosition = point;
		}

		public override void OnMouseUp(Point point)
		{
			base.OnMouseUp(point);
		}

		internal override Cursor GetMousePoiner(Point point)
		{
			return Cursors.SizeAll;
		}
	}
}
