/*
 * Handles a mouse drag of one numbered handle on an interactive element. Each move sends the
 * pointer position to that handle and redraws the element and, when one is given, its filled
 * decoration. The change command registers the element at construction, before any drag changes
 * it.
 */
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
	internal class ElementController
	{
		private InteractiveElement element;
		private int handle;
		private FilledDecorationBuilder filledDecoration;
		private ChangeCommand changeCommand;

		public ElementController(InteractiveElement element, int handle, FilledDecorationBuilder filledDecoration)
		{
			this.element = element;
			this.handle = handle;
			this.filledDecoration = filledDecoration;

			this.changeCommand = new ChangeCommand();
			this.changeCommand.RegisterElement(element);
		}

		public virtual void OnMouseDown(Point point)
		{
			// Resetting this on each press lets HasMoved tell a plain click from a drag.
			HasMoved = false;
		}

		public virtual void OnMouseMove(Point point)
		{
			HasMoved = true;
			element.UpdateFromHandle(handle, point);
			element.InvalidateVisual();
			// The decoration may be null; FilledDecorationMoveController passes null here.
			if (filledDecoration != null)
				filledDecoration.InvalidateVisual();
		}

		public virtual void OnMouseUp(Point point)
		{
		}

		public ChangeCommand ChangeCommand
		{
			get { return changeCommand; }
		}

		public bool HasMoved { get; private set; }

		internal virtual Cursor GetMousePoiner(Point point)
		{
			return Cursors.Hand;
		}
	}
}
