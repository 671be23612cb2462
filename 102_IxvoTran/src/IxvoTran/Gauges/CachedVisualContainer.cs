using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// A container that keeps the picture of its children in a bitmap and draws the bitmap until
	/// something in it changes. The gauges hold their unchanging decorations in it when
	/// <see cref="BaseGauge.CacheVisuals"/> is on.
	/// </summary>
	internal class CachedVisualContainer : VisualElementContainer
	{
		Bitmap cache;

		internal override void Paint(IGraphics graphics)
		{
			if (!IsVisible || RenderSize.IsEmpty)
				return;

			int width = (int)Math.Ceiling(RenderSize.Width);
			int height = (int)Math.Ceiling(RenderSize.Height);
			if (width <= 0 || height <= 0)
				return;

			if (cache == null || cache.Width != width || cache.Height != height)
			{
				DropCache();
				cache = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics bitmapGraphics = Graphics.FromImage(cache))
				{
					bitmapGraphics.SmoothingMode = graphics.SmoothingMode;
					bitmapGraphics.TextRenderingHint = graphics.TextRenderingHint;
					// The children are drawn at the container's origin; the bitmap is then
					// placed where the container is.
					base.Paint(new GdiGraphics(bitmapGraphics));
				}
			}

			graphics.DrawImage(cache, 0, 0, width, height);
		}

		internal override void OnInvalidated(EventArgs e)
		{
			// Any change below the container, and any new layout, makes the picture stale.
			DropCache();
			base.OnInvalidated(e);
		}

		internal override void SetLayoutState(LayoutState state)
		{
			if (state < LayoutState.Arranged)
				DropCache();
			base.SetLayoutState(state);
		}

		private void DropCache()
		{
			if (cache != null)
			{
				cache.Dispose();
				cache = null;
			}
		}
	}
}
