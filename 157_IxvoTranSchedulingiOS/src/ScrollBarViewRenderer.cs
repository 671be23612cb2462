/*
 * Lets a ScrollBarView paint itself onto the native view: Draw hands the element an IOSGraphics
 * wrapper and a rectangle of the redraw size at the origin, and every element property change
 * requests a full redraw.
 */
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms;
using CoreGraphics;
using UIKit;
using IxvoTran.Common.iOS;
using System.ComponentModel;

namespace IxvoTran.Scheduling.iOS
{
    internal class ScrollBarViewRenderer : VisualElementRenderer<ScrollBarView>
    {
        public ScrollBarViewRenderer()
        {
        }

        public override void Draw(CGRect rect)
        {
            base.Draw(rect);
            using (CGContext g = UIGraphics.GetCurrentContext())
            {
                // Saving and restoring around the element's drawing keeps any state changes it
                // makes from lasting on the context.
                g.SaveState();
                IOSGraphics graphics = new IOSGraphics(g);
                var layout = new Rectangle(0, 0, rect.Width, rect.Height);
                Element.Draw(graphics, layout);
                g.RestoreState();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            SetNeedsDisplay();
        }
    }
}
