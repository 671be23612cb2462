/*
 * Draws IMenuItem elements as a filled, outlined ellipse with the item's image centred inside.
 * Layout size comes from ItemSize, and drawing uses the same size, so the two always match.
 */
using CoreGraphics;
using IxvoTran.Common.iOS;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace IxvoTran.Charting.iOS
{
    public class MenuItemRenderer : ImageRenderer
    {
        public MenuItemRenderer()
        {
        }

        public override SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            IMenuItem item = this.Element as IMenuItem;
            // Without an IMenuItem the full constraints are requested; otherwise the item's
            // ItemSize, the same size that drawing uses.
            if (item == null)
            {
                return new SizeRequest(new Size(widthConstraint, heightConstraint));
            }
            else
            {
                return new SizeRequest(item.ItemSize);
            }
        }

        public override void Draw(CGRect rect)
        {
            using (CGContext cgContext = UIGraphics.GetCurrentContext())
            {
                var graphics = new IOSGraphics(cgContext);
                object state = graphics.Save();
                
                IMenuItem item = Element as IMenuItem;
                if (item == null)
                    return;

                Rectangle clipRect = new Rectangle(0, 0, item.ItemSize.Width, item.ItemSize.Height);
                // Shrinking by one point on each side keeps the ellipse outline inside the view.
                // For a 40×40 item the ellipse sits at (1, 1, 38, 38).
                clipRect = clipRect.Inflate(-1, -1);

                graphics.FillEllipse(item.FillBrush, clipRect);

                graphics.DrawEllipse(item.StrokeColor, clipRect);

                // The image fills the middle half on each axis. For a 40×40 item that is m = 10,
                // width = 20, offset = 10 and height = 20, so the rect is (10, 10, 20, 20).
                var m = item.ItemSize.Width / 4;
                var width = item.ItemSize.Width - item.ItemSize.Width / 2;
                var offset = item.ItemSize.Height / 4;
                var height = item.ItemSize.Height - item.ItemSize.Height / 2;
                graphics.DrawImage(item.Image, new Rectangle(m, offset, width, height), 
                    Drawing.ImageAlignment.Fit, 0, Point.Zero);

                graphics.Restore(state);
            }
            base.Draw(rect);
        }
    }
}
