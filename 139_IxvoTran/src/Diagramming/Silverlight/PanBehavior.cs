/*
 * Pans the diagram by dragging. A mouse-down records the pointer position relative to the scroller
 * and the current scroll offsets. Each later move sets the offsets so the content follows the
 * pointer. It starts no drawing interaction, shows a hand cursor and opts out of auto-scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Handles all mouse events in Pan mode.
	/// </summary>
	public class PanBehavior : BehaviorBase
	{
		Point panStartClick;
		Point panStartOffset;

		public PanBehavior(Diagram d)
			: base(d)
		{
		}

		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			ScrollContentPresenter scroller = Diagram.Scroller;
			if (scroller != null)
			{
				panStartClick = e.GetPosition(scroller);
				panStartOffset = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);
			}

			// Returns true even when there is no scroller to pan.
			return true;
		}

		public override InteractionState StartDraw(Point point)
		{
			return null;
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			ScrollContentPresenter scroller = Diagram.Scroller;
			if (scroller != null)
			{
				Point panEndPoint = e.GetPosition(scroller);

				// Start offset 100, click at X 50, pointer now at 80 gives 100 - 80 + 50 = 70, so
				// dragging right by 30 scrolls left by 30.
				scroller.SetHorizontalOffset(panStartOffset.X - panEndPoint.X + panStartClick.X);
				scroller.SetVerticalOffset(panStartOffset.Y - panEndPoint.Y + panStartClick.Y);
			}
		}

		public override Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			startInteraction = false;
			return Cursors.Hand;
		}

		internal override bool SupportsAutoScroll()
		{
			return false;
		}
	}
}
