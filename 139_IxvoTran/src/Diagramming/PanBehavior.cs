using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System.Windows.Resources;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Security;

namespace IxvoTran.Diagramming
{
    /// <summary>
    ///  Represents a behavior that enables panning of a diagram.
    /// </summary>
    public class PanBehavior : BehaviorBase
    {
    	/// <summary>
    	/// Pointer position and scroll offsets captured on mouse down; every later move measures
    	/// its drag from these, so they must be set before the first move.
    	/// </summary>
    	Point panStartClick, panStartOffset;
    	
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
                // The start point is taken relative to the scroller, the same frame OnMouseMove
                // uses, so the difference is a pure drag distance.
                panStartClick = e.GetPosition(scroller);
                panStartOffset = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);
			}
			
			// Returning true claims the press for this behavior, even when there is no scroller to
			// pan.
			return true;
		}
    	
        /// <summary>
        /// Starts a new action in this behavior and returns its state object.
        /// Does not perform the action, that is done by the caller.
        /// </summary>
        public override InteractionState StartDraw(Point point)
        {
        	// Panning keeps no interaction state; the drag is driven only by the stored start
        	// values.
        	return null;
        }
        	
        protected internal override void OnMouseMove(MouseEventArgs e)
		{
			ScrollContentPresenter scroller = Diagram.Scroller;
			if (scroller != null)
			{
				Point toP = e.GetPosition(scroller);
				// Content moves with the pointer, so the offset changes against the drag. Example:
				// start offset 100, click at 50, pointer now at 80 gives offset 100 - 80 + 50 =
				// 70.
				scroller.SetHorizontalOffset(panStartOffset.X - toP.X + panStartClick.X);
				scroller.SetVerticalOffset(panStartOffset.Y - toP.Y + panStartClick.Y);
			}
		}
        
        public override Cursor SetMouseCursor(Point point, out bool startInteraction)
        {
        	// The hand cursor is shown everywhere, but the cursor check never starts an
        	// interaction itself.
        	startInteraction = false;
        	return Interop.GetHandCursor();
        }
        
        internal override bool SupportsAutoScroll()
        {
        	// Auto-scroll is turned off here because it would fight the offsets set directly
        	// during a pan.
        	return false;
        }
    }
}
