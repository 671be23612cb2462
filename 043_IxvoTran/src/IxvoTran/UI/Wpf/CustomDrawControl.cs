/*
 * Lets outside code paint a control. Each render pass wraps the DrawingContext in DrawEventArgs
 * and raises Draw, so subscribers draw straight into this control's visual.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    public class CustomDrawControl : Control
    {
		private EventHandler<DrawEventArgs> eDraw;
		
		public CustomDrawControl()
        {
            // required for mouse events to reach parent
            IsHitTestVisible = false;
        }

		public event EventHandler<DrawEventArgs> Draw
		{
			add 
			{
				// Compare-and-swap loop: the combined delegate is stored only if eDraw still holds
				// the value it was built from. Otherwise the loop retries with the newer value, so
				// concurrent subscriptions are not lost.
				var oldHandler = eDraw;
				EventHandler<DrawEventArgs> expected;
				do
				{
					expected = oldHandler;
					var newHandler = (EventHandler<DrawEventArgs>)Delegate.Combine(expected, value);
					oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler<DrawEventArgs>>(ref eDraw, newHandler, expected);
				}
				while ((object)oldHandler != (object)expected);
			}
			remove
			{
				var oldHandler = eDraw;
				EventHandler<DrawEventArgs> expected;
				do
				{
					expected = oldHandler;
					var newHandler = (EventHandler<DrawEventArgs>)Delegate.Remove(expected, value);
					oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler<DrawEventArgs>>(ref eDraw, newHandler, expected);
				}
				while ((object)oldHandler != (object)expected);
			}
		}

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            OnDraw(new DrawEventArgs(this, drawingContext));
        }

        public virtual void OnDraw(DrawEventArgs e)
        {
			// With no subscribers only the base rendering appears.
			if (eDraw != null)
				eDraw(this, e);
        }
    }
}
