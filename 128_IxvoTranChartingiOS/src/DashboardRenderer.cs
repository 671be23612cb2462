/*
 * Connects a Dashboard element to UIKit for touch input and drawing. The touch overrides and a
 * long-press recognizer send the touch's view-local point to the element's HandleTouchDown,
 * HandleTouchMove and HandleTouchUp, each time with the same fixed code and an empty size. Draw
 * wraps the current CoreGraphics context in IOSGraphics and lets the element paint itself over the
 * whole view. The element's Repaint event, hooked in OnElementChanged, schedules those redraws.
 */
using CoreGraphics;
using Foundation;
using IxvoTran.Charting.Controls;
using IxvoTran.Common.iOS;
using UIKit;
using WebKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace IxvoTran.Charting.iOS
{
	public class DashboardRenderer : VisualElementRenderer<Dashboard>
	{
		private UILongPressGestureRecognizer longPress;

		public DashboardRenderer()
		{
			UserInteractionEnabled = true;
			// With multiple touch disabled the view gets one touch at a time, which matches the
			// single-touch point taken from AnyObject in each override.
			MultipleTouchEnabled = false;
			// The recognizer gets one touch to begin with; AnalizeLongPress sends a touch-up when
			// the press ends.
			longPress = new UILongPressGestureRecognizer(AnalizeLongPress);
			longPress.NumberOfTouchesRequired = 1;
			longPress.Enabled = true;
			AddGestureRecognizer(longPress);
		}

		[Export("AnalizeLongPress:")]
		public void AnalizeLongPress(UILongPressGestureRecognizer rec)
		{
			Size s = new Size();
			double x = 0;
			double y = 0;
			switch (rec.State)
			{
				case UIGestureRecognizerState.Began:
					{
						rec.LocationOfTouch(0, this);
						break;
					}
				case UIGestureRecognizerState.Ended:
					{
						var temp = rec.LocationInView(this);
						Element.HandleTouchUp(22, temp.ToPoint(), s, 0, 0, 0);
						break;
					}
			}
		}

		public override void TouchesBegan(NSSet touches, UIEvent evt)
		{
			base.TouchesBegan(touches, evt);
			if (touches.AnyObject is UITouch touch)
			{
				var p = touch.LocationInView(touch.View);
				Xamarin.Forms.Size s = new Xamarin.Forms.Size();
				Element.HandleTouchDown(22,
					p.ToPoint(), s, 0, 0, 0);
			}
		}

		public override void TouchesMoved(NSSet touches, UIEvent evt)
		{
			base.TouchesMoved(touches, evt);

			// A move is sent only when exactly one touch changed in this event.
			if (touches.Count == 1)
			{
				if (touches.AnyObject is UITouch touch)
				{
					var p = touch.LocationInView(touch.View);
					Xamarin.Forms.Size s = new Xamarin.Forms.Size();
					Element.HandleTouchMove(22,
						p.ToPoint(), s, 0, 0, 0);
				}
			}
		}

		public override void TouchesEnded(NSSet touches, UIEvent evt)
		{
			base.TouchesEnded(touches, evt);

			if (touches.AnyObject is UITouch touch)
			{
				var p = touch.LocationInView(touch.View);
				Xamarin.Forms.Size s = new Xamarin.Forms.Size();
				Element.HandleTouchUp(22,
					p.ToPoint(), s, 0, 0, 0);
			}
		}

		public override void TouchesCancelled(NSSet touches, UIEvent evt)
		{
			// Once the long press begins, UIKit cancels the view's ongoing touches. Returning here
			// stops that cancel from sending a touch-up, so the element gets its touch-up from
			// AnalizeLongPress when the press ends.
			if (longPress.State == UIGestureRecognizerState.Began)
				return;

			base.TouchesCancelled(touches, evt);
			if (touches.AnyObject is UITouch touch)
			{
				var p = touch.LocationInView(touch.View);
				Xamarin.Forms.Size s = new Xamarin.Forms.Size();
				Element.HandleTouchUp(22,
					p.ToPoint(), s, 0, 0, 0);
			}
		}

		public override void Draw(CGRect rect)
		{
			base.Draw(rect);

			using (CGContext cgContext = UIGraphics.GetCurrentContext())
			{
				var graphics = new IOSGraphics(cgContext);

				// Save and Restore bracket the transform from SetTransform, so it applies only to
				// this paint.
				object state = graphics.Save();

				double left = 0;
				double top = 0;
				double width = Bounds.Width;
				double height = Bounds.Height;
				// Paint lays the dashboard out in this rect, so it is the whole view; UIKit has
				// already clipped the context to the dirty rect.
				Rectangle clipRect = new Rectangle(left, top, width, height);
				Element.SetTransform(graphics);
				Element.Paint(graphics, clipRect);

				graphics.Restore(state);
			}
		}

        protected override void OnElementChanged(ElementChangedEventArgs<Dashboard> e)
        {
            if (e.OldElement != null)
			{
				// Unhook the replaced element so its repaints no longer invalidate this view.
				e.OldElement.Repaint -= OnRepaint;
			}
			if (e.NewElement != null)
			{
				e.NewElement.Repaint += OnRepaint;
			}

			base.OnElementChanged(e);
        }

        private void OnRepaint(object sender, RepaintEventArgs e)
        {
			Rectangle r = e.InvalidRect;
            // An empty invalid rect means the whole view must be redrawn.
            if (!r.IsEmpty)
                SetNeedsDisplayInRect(e.InvalidRect.ToCGRect());
            else SetNeedsDisplay();
        }
	}
}
