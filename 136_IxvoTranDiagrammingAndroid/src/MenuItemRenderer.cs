/*
 * Paints a round menu button. IMenuItem supplies the fill brush and stroke colour for a circle
 * inset from the view edges, and the image renderer then draws the item's picture at half size,
 * centred. Any property change on the element triggers a redraw.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using IxvoTran.Common.Android;
using IxvoTran.Diagramming.Controls;
using IxvoTran.Drawing;
using Xamarin.Forms.Platform.Android;
using AImage = Xamarin.Forms.Platform.Android.ImageRenderer;
using AMenuItem = IxvoTran.Diagramming.Android.AndroidMenuItem;
using APen = IxvoTran.Drawing.Pen;
using AGfx = IxvoTran.Common.Android.AndroidGraphics;
using Android.Util;
using ADisplay = Android.Views.Display;
using AColor = Android.Graphics.Color;
using AGfxFact = IxvoTran.Common.Android.AndroidGraphicsFactory;
using AGfxFoundation = IxvoTran.Common.Android.AndroidUtilities;
using ABrush = IxvoTran.Drawing.Brush;
using APath = Android.Graphics.Path;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Android
{
    public class MenuItemRenderer : AImage
    {
        public MenuItemRenderer(Context context) : base(context)
        {
            // Drawing is enabled and forced into a software layer so the custom Draw runs and
            // paints on a CPU canvas.
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
        }

        /// <summary>
        /// The old element's handler is removed before the base swaps elements, and the new element
        /// gets one afterwards. Only one element drives redraws at a time.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            if (e.OldElement != null)
            {
                e.OldElement.PropertyChanged -= OnPropertyChanged;
            }

            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += OnPropertyChanged;
            }
        }

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            Invalidate();
        }

        public override void Draw(global::Android.Graphics.Canvas canvas)
        {
            // Elements that do not implement IMenuItem draw nothing at all, not even the base
            // image.
            var menuItem = Element as IMenuItem;
            if (menuItem == null)
                return;

            canvas.Save();

            AGfx gfx = new AGfx(canvas);
            gfx.ImageReady += OnImageReady;

            IWindowManager wm = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            DisplayMetrics metrics = new DisplayMetrics();

            ADisplay display = wm.DefaultDisplay;
#pragma warning disable CS0618 // Type or member is obsolete
            display.GetMetrics(metrics);
#pragma warning restore CS0618 // Type or member is obsolete

#pragma warning disable CS0618 // Type or member is obsolete
            // Same density logic as the diagram view: the density bucket, or Density × 160 when
            // the bucket reads zero.
            gfx.DpiX = (int)metrics.DensityDpi;
            gfx.DpiY = (int)metrics.DensityDpi;
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
            if (metrics.DensityDpi == 0)
            {
                gfx.DpiX = (metrics.Density * 160.0f);
                gfx.DpiY = (metrics.Density * 160.0f);
            }
#pragma warning restore CS0618 // Type or member is obsolete

            // The 5-pixel inset keeps the 2-pixel outline inside the view. On a 100×100 canvas the
            // ellipse spans 5 to 95 on each axis.
            gfx.FillEllipse(menuItem.FillBrush, 5, 5, canvas.Width - 10, canvas.Height - 10);
            gfx.DrawEllipse(new IxvoTran.Drawing.Pen(menuItem.StrokeColor.Color, 2), 5, 5, canvas.Width - 10, canvas.Height - 10);

            canvas.Restore();

            // The first save/restore pair isolates the circle. The second scales around the canvas
            // centre: translate to the centre, halve, translate back. A 100-wide canvas maps the
            // image's x 0 to 25 and x 100 to 75.
            canvas.Save();

            canvas.Translate(canvas.Width / 2, canvas.Height / 2);
            canvas.Scale(0.5f, 0.5f);

            canvas.Translate(-canvas.Width / 2, -canvas.Height / 2);

            base.Draw(canvas);

            canvas.Restore();
        }

        /// <summary>
        /// Unsubscribes before invalidating, so each per-frame wrapper causes at most one extra
        /// redraw.
        /// </summary>
        void OnImageReady(object sender, EventArgs e)
        {
            (sender as AndroidGraphics).ImageReady -= OnImageReady;
            Invalidate();
        }
    }
}
