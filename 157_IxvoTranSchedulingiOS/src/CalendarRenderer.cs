/*
 * Bridges iOS touches and drawing to a shared Calendar element. Finger touches become
 * HandleTouchDown, HandleTouchMove and HandleTouchUp calls, and a long-press recognizer adds
 * HandleLongPress plus a long-press touch-up, each with the point converted by ToPoint. Drawing
 * runs the other way: the element's Repaint event marks the whole view or one rectangle dirty, and
 * iOS later calls Draw, which wraps the context in IOSGraphics so the element can apply its
 * transform and paint. OnElementChanged moves the Repaint subscription from the old element to the
 * new one.
 */
using Foundation;
using UIKit;
using CoreGraphics;

using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

using IxvoTran.Common.iOS;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling.iOS
{
    public class CalendarRenderer : VisualElementRenderer<Calendar>
    {
        /// <summary>
        /// Kept in a field so TouchesCancelled can check whether a long press is under way.
        /// </summary>
        UILongPressGestureRecognizer longPress;

        public CalendarRenderer()
        {
            UserInteractionEnabled = true;
            MultipleTouchEnabled = false;

            longPress = new UILongPressGestureRecognizer(AnalizeLongPress);
            longPress.NumberOfTouchesRequired = 1;
            longPress.Enabled = true;
            AddGestureRecognizer(longPress);
        }

        /// <summary>
        /// Export exposes the method to Objective-C under this selector, which the recognizer calls
        /// on each of its state changes.
        /// </summary>
        [Export("AnalizeLongPress:")]
        public void AnalizeLongPress(UILongPressGestureRecognizer rec)
        {
            // Began arrives once, when the press is first recognized, so the element gets a single
            // long-press call at the first touch's location.
            if (rec.State == UIGestureRecognizerState.Began)
            {
                var loc = rec.LocationOfTouch(0, this);
                Element.HandleLongPress(Touch.TouchSourceLongPress, loc.ToPoint());
            }

            // Ended reports the release with the long-press source, so the element can tell it
            // apart from a finger touch-up.
            if (rec.State == UIGestureRecognizerState.Ended)
            {
                var loc = rec.LocationInView(this);
                Element.HandleTouchUp(Touch.TouchSourceLongPress, loc.ToPoint());
            }
        }

        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            base.TouchesBegan(touches, evt);
            UITouch touch = touches.AnyObject as UITouch;
            if (touch != null)
            {
                var coord = touch.LocationInView(touch.View);
                Element.HandleTouchDown(Touch.TouchSourceFinger, coord.ToPoint());
            }
        }

        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            base.TouchesMoved(touches, evt);

            // Move events carrying more than one touch are ignored.
            if (touches.Count == 1)
            {
                UITouch touch = touches.AnyObject as UITouch;
                if (touch != null)
                {
                    var coord = touch.LocationInView(touch.View);
                    Element.HandleTouchMove(Touch.TouchSourceFinger, coord.ToPoint());
                }
            }
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            base.TouchesEnded(touches, evt);
            UITouch touch = touches.AnyObject as UITouch;
            if (touch != null)
            {
                var coord = touch.LocationInView(touch.View);
                Element.HandleTouchUp(Touch.TouchSourceFinger, coord.ToPoint());
            }
        }

        public override void TouchesCancelled(NSSet touches, UIEvent evt)
        {
            // Recognizing a long press cancels the view's own touches; returning while the
            // recognizer is in Began keeps a finger touch-up from being sent, leaving the release
            // to the Ended branch of AnalizeLongPress.
            if (longPress.State == UIGestureRecognizerState.Began)
                return;

            base.TouchesCancelled(touches, evt);
            UITouch touch = touches.AnyObject as UITouch;
            if (touch != null)
            {
                var coord = touch.LocationInView(touch.View);
                Element.HandleTouchUp(Touch.TouchSourceFinger, coord.ToPoint());
            }
        }

        public override void Draw(CGRect rect)
        {
            base.Draw(rect);
            using (CGContext g = UIGraphics.GetCurrentContext())
            {
                IOSGraphics graphics = new IOSGraphics(g);
                // The saved state is restored after painting so the element's transform does not
                // carry over to later drawing on this context.
                var state = graphics.Save();

                Element.SetTransform(graphics);
                Element.Paint(graphics, new Rectangle(0, 0, rect.Width, rect.Height));

                graphics.Restore(state);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Calendar> e)
        {
            base.OnElementChanged(e);

            // Unsubscribing the replaced element stops it from invalidating this renderer.
            if (e.OldElement != null)
            {
                e.OldElement.Repaint -= OnRepaint;
            }

            if (e.NewElement != null)
            {
                e.NewElement.Repaint += OnRepaint;
            }
        }

        void OnRepaint(object sender, RepaintEventArgs e)
        {
            // An empty rectangle means the whole view needs redrawing; otherwise only that area is
            // marked dirty.
            if (e.InvalidRect.IsEmpty)
                this.SetNeedsDisplay();
            else
                this.SetNeedsDisplayInRect(e.InvalidRect.ToCGRect());
        }
    }
}
