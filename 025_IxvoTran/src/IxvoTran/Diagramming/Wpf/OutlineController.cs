/*
 * Drags a handle shared by two outline elements, setting the matching handle of the adjacent
 * element to the same pointer position so their joined ends stay together.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	internal class OutlineController : ElementController
	{
		private ElementBuilder adjacent;
		private int adjHandle;

		public OutlineController(ElementBuilder element, int handle,
			ElementBuilder adjacent, int adjHandle, FilledDecorationBuilder filledDecoration)
			: base(element, handle, filledDecoration)
		{
			this.adjacent = adjacent;
			this.adjHandle = adjHandle;

			this.ChangeCommand.RegisterElement(adjacent);
		}

		public override void OnMouseDown(Point point)
		{
			base.OnMouseDown(point);
		}

		public override void OnMouseMove(Point point)
		{
			base.OnMouseMove(point);
			// This runs after the base move, so both handles land on the same point for every move
			// event.
			adjacent.UpdateFromHandle(adjHandle, point);
			adjacent.InvalidateVisual();
		}

		public override void OnMouseUp(Point point)
		{
			base.OnMouseUp(point);
		}
	}
}
