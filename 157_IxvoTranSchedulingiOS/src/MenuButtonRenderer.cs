/*
 * Draws an IMenuButton element as a filled, outlined ellipse with its image centred inside, all
 * sized from ButtonSize. GetDesiredSize reports that same ButtonSize, so the measured and drawn
 * areas match; elements that are not IMenuButton request the whole constraint and get no custom
 * drawing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using CoreGraphics;
using UIKit;
using Foundation;
using IxvoTran.Common.iOS;

namespace IxvoTran.Scheduling.iOS
{
    internal class MenuButtonRenderer : ViewRenderer
    {
        public MenuButtonRenderer()
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            var button = Element as IMenuButton;
            if (button == null)
            {
                return new SizeRequest(new Size(widthConstraint, heightConstraint));
            }

            // The desired size is ButtonSize, the same size that drawing uses.
            return new SizeRequest(button.ButtonSize);
        }

        public override void Draw(CGRect rect)
        {
            using (CGContext context = UIKit.UIGraphics.GetCurrentContext())
            {
                IOSGraphics graphics = new IOSGraphics(context);
                var state = graphics.Save();

                var proxy = Element as IMenuButton;
                if (proxy == null) return;
                var shapeBounds = new Rectangle(0, 0, proxy.ButtonSize.Width, proxy.ButtonSize.Height);
                // Shrinking by one unit on every side keeps the outline inside the drawn area.
                shapeBounds = shapeBounds.Inflate(-1, -1);

                graphics.FillEllipse(proxy.FillBrush, shapeBounds);
                graphics.DrawEllipse(proxy.Stroke, shapeBounds);

                // Subtracting half leaves half the size, and the quarter offset centres it, so the
                // image fills the middle half; a 40-wide button gets a 20-wide image at x 10.
                double centerWidth = proxy.ButtonSize.Width - proxy.ButtonSize.Width / 2;
                double offsetX = proxy.ButtonSize.Width / 4;

                double centerHeight = proxy.ButtonSize.Height - proxy.ButtonSize.Height / 2;
                double offsetY = proxy.ButtonSize.Height / 4;

                graphics.DrawImage(proxy.Image, new Rectangle(offsetX, offsetY, centerWidth, centerHeight));

                graphics.Restore(state);
            }

            // The base view draws after the custom painting.
            base.Draw(rect);
        }
    }
}
