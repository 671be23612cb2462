using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using IxvoTran.Common.Android;
using Xamarin.Forms.Platform.Android;

namespace IxvoTran.Charting.Android
{
	/// <summary>
	/// Represents an implementation of the <see cref="IMenuItem"/> renderer class
	/// for Android based devices.
	/// </summary>
	/// <remarks>
	/// This class inherit the Xamarin.Forms <see cref="ImageRenderer" />
	/// class for implementing the platform specific renderer while
	/// providing optimal user interaction and performances.
	/// </remarks>
	class MenuItemRenderer : ImageRenderer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MenuItemRenderer"/> class.
		/// </summary>
		/// <param name="context">The application context.</param>
		public MenuItemRenderer(Context context) : base(context)
		{
			// Clears the skip-draw flag and forces a software layer, as the dashboard renderer
			// does.
			SetWillNotDraw(false);
			SetLayerType(LayerType.Software, null);
		}

		/// <summary>
		/// Overrides the draw method for drawing the control content in the specified canvas.
		/// </summary>
		/// <param name="canvas">The <see cref="Canvas"/> instance containing the graphics
		/// to be drawn to.</param>
		public override void Draw(Canvas canvas)
		{
			// With no IMenuItem element, Draw returns without drawing anything; the base image is
			// not drawn either.
			IMenuItem menuItem = Element as IMenuItem;

			if (menuItem == null)
				return;

			// Saves the canvas before any drawing; the Restore below returns it to this state.
			canvas.Save();

			var graphics = new AndroidGraphics(canvas);
			graphics.ImageReady += OnImageReady;

			IWindowManager wm = Context.GetSystemService("window").JavaCast<IWindowManager>();
			DisplayMetrics metrics = new DisplayMetrics();

			Display d = wm.DefaultDisplay;
			d.GetMetrics(metrics);

			graphics.DpiX = (int)metrics.DensityDpi;
			graphics.DpiY = (int)metrics.DensityDpi;

			if (metrics.DensityDpi == DisplayMetricsDensity.Default)  // 0
			{
				graphics.DpiX = (metrics.Density * DisplayMetrics.DensityDefault);    // 160
				graphics.DpiY = (metrics.Density * DisplayMetrics.DensityDefault);    // 160
			}


			// The circle fills the whole canvas, so a non-square canvas gives an ellipse.
			graphics.FillEllipse(menuItem.FillBrush, 0, 0, canvas.Width, canvas.Height);
			graphics.DrawEllipse(menuItem.StrokeColor, 0, 0, canvas.Width, canvas.Height);

			// Drops any state left by the background drawing before the icon transform is applied.
			canvas.Restore();
			canvas.Save();

			// Scales about the centre, so the icon is drawn at half size in the middle of the
			// circle: on a 100x100 canvas it covers 25..75.
			canvas.Translate(canvas.Width / 2, canvas.Height / 2);
			canvas.Scale(0.5f, 0.5f);
			canvas.Translate(-canvas.Width / 2, -canvas.Height / 2);

			base.Draw(canvas);
			canvas.Restore();
		}

		private void OnImageReady(object sender, EventArgs e)
		{
			(sender as AndroidGraphics).ImageReady -= OnImageReady;
			this.Invalidate();
		}
	}
}
