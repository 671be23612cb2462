/*
 * Draws a scroll toggle button through its shared element and flips its IsActive state on each
 * press. Property changes trigger a redraw, so the new state shows at once.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AGfx = IxvoTran.Common.Android.AndroidGraphics;
using AColor = global::Android.Graphics.Color;
using AGfxFact = IxvoTran.Common.Android.AndroidGraphicsFactory;
using AGfxFound = IxvoTran.Common.Android.AndroidUtilities;
using APen = IxvoTran.Drawing.Pen;
using ABrush = IxvoTran.Drawing.Brush;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Android
{
    public class ScrollToggleViewRenderer : VisualElementRenderer<ScrollToggleView>
    {
        public ScrollToggleViewRenderer(Context context) : base(context)
        {
            // Drawing is enabled and forced to software so Draw runs and paints on a CPU canvas.
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
        }

        public override void Draw(Canvas canvas)
        {
            int saveCount = canvas.Save();
            AGfx gfx = new AGfx(canvas);

            double left = 0;
            double top = 0;
            double width = (double)canvas.Width;
            double height = (double)canvas.Height;
            Rectangle bounds = new Rectangle(left, top, width, height);

            // The element paints itself into the full canvas rectangle. The canvas state is
            // restored before the base view draws.
            this.Element.Draw(gfx, bounds);

            canvas.Restore();

            base.Draw(canvas);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            this.Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                // Each press flips IsActive once. Returning true claims the gesture, so the rest
                // of the gesture is not passed to the base handler.
                case MotionEventActions.Down:
                    this.Element.IsActive = !this.Element.IsActive;
                    return true;
            }

            return base.OnTouchEvent(e);
        }
    }
}
