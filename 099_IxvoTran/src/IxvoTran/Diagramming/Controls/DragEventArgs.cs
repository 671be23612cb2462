/*
 * Carries the item being dragged and the pointer location for drag start and drag completion
 * events.
 */
using System;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Controls
{
	public class DragEventArgs : EventArgs
	{
		public DragEventArgs(object dragItem, Point location)
		{
			DragItem = dragItem;
			Location = location;
		}

		public object DragItem { get; private set; }
		public Point Location { get; private set; }
	}
}
