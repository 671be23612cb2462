using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Path = Android.Graphics.Path;
using XfRectangle = Xamarin.Forms.Rectangle;

namespace IxvoTran.Common.Android
{
	/// <summary>
	/// Constructs renderers implemented using Android.Graphics
	/// </summary>
	public sealed class AndroidGraphicsFactory : IGraphicsFactory
	{
		/// <summary>
		/// Gets a value indicating whether this graphics factory can create graphics renderer and path.
		/// The context is required to compute the screen size and DPI. It must be set before the publicly
		/// accessible diagram API is used, for example the diagram is deserialized or loaded from XML.
		/// </summary>
		public bool IsContextReady => Context != null;

		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		public static Context Context;

		/// <summary>
		/// Creates a new instance of the <see cref="AndroidGraphicsFactory"/> class.
		/// </summary>
		public AndroidGraphicsFactory()
		{
		}

		/// <summary>
		/// Creates a graphics renderer.
		/// </summary>
		/// <returns>The new graphics renderer instance.</returns>
		public IGraphics CreateGraphics()
		{
			// The canvas has no bitmap attached here; the renderer is given its drawing target
			// later.
			var canvas = new Canvas();
			var graphics = new AndroidGraphics(canvas);

			// Without a Context the renderer keeps whatever DpiX and DpiY AndroidGraphics starts
			// with, so output may be scaled differently than on screen.
			var context = AndroidGraphicsFactory.Context;
			if (context != null)
			{
				// The density comes from the default display, so on a device with several displays
				// it describes the primary one.
				var wm = context.GetSystemService(global::Android.Content.Context.WindowService)
					.JavaCast<IWindowManager>();
				var display = wm.DefaultDisplay;
				var metrics = new DisplayMetrics();
				display.GetMetrics(metrics);
				graphics.DpiX = (int)metrics.DensityDpi;
				graphics.DpiY = (int)metrics.DensityDpi;
				// DensityDpi can read as 0 on some displays; Density is the scale factor over the
				// 160 dpi baseline, so a Density of 2.75 gives 2.75 * 160 = 440 dpi.
				if (metrics.DensityDpi == 0)
				{
					graphics.DpiX = metrics.Density * 160;
					graphics.DpiY = metrics.Density * 160;
				}
			}

			return graphics;
		}

		/// <summary>
		/// Creates a graphics renderer that can draw onto image of the specified dimensions.
		/// </summary>
		/// <returns>The new graphics renderer instance.</returns>
		/// <param name="bounds">The dimensions of the image being rendered onto.</param>
		public IGraphics CreateImageGraphics(XfRectangle bounds)
		{
			// Used only when no Context has been set, so off-screen images still get a nonzero
			// resolution instead of failing.
			const float metricsDefaultDpi = 440.0f;
			var dpi = metricsDefaultDpi;

			var context = AndroidGraphicsFactory.Context;
			if (context != null)
			{
				var wm = context.GetSystemService(global::Android.Content.Context.WindowService)
					.JavaCast<IWindowManager>();
				var metrics = new DisplayMetrics();
				wm.DefaultDisplay.GetMetrics(metrics);
				// The cast truncates to whole dpi, but dpi stays a float so the Density fallback
				// below can keep a fraction.
				dpi = (int)metrics.DensityDpi;
				if (metrics.DensityDpi == 0)
					dpi = metrics.Density * 160;
			}

			var canvas = new Canvas();
			// Width and height are narrowed from double to float, so very large bounds lose
			// precision.
			return new AndroidGraphics(canvas, (float)bounds.Width, (float)bounds.Height, dpi);
		}

		/// <summary>
		/// Creates an empty path.
		/// </summary>
		/// <returns>The new path instance.</returns>
		public IGraphicsPath CreatePath()
		{
			return new AndroidGraphicsPath();
		}

		/// <summary>
		/// Creates an empty path with the specified fill mode.
		/// </summary>
		/// <param name="fillMode">The fill mode to use.</param>
		/// <returns>The new path instance.</returns>
		public IGraphicsPath CreatePath(FillMode fillMode)
		{
			return new AndroidGraphicsPath(fillMode);
		}

		/// <summary>
		/// Creates a path defining a rectangle.
		/// </summary>
		/// <param name="rect">The rectangle boundaries.</param>
		/// <returns>The new path instance.</returns>
		public IGraphicsPath CreatePath(XfRectangle rect)
		{
			var path = new AndroidGraphicsPath();
			// The rectangle is added to a path that uses the default fill mode.
			path.AddRectangle(rect);
			return path;
		}

		/// <summary>
		/// Creates a transformation matrix.
		/// </summary>
		/// <returns>The new matrix instance.</returns>
		public IMatrix CreateMatrix()
		{
			return new AndroidMatrix();
		}
	}
}
