/*
 * Paints a rectangle at the element's position and render size, filling it first and then drawing
 * its outline over the fill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// Places a rectangle on a gauge.
    /// </summary>
	public class RectangleElement : VisualElement
	{
		internal override void Paint(IGraphics g)
		{
			// A null Fill or Stroke skips that step, so an element with neither draws nothing.
			if (this.Fill != null)
			{
				// create brush
				RectangleF bounds = new RectangleF((float)this.X, (float)this.Y, this.RenderSize.Width, this.RenderSize.Height);
				// The brush spans the same bounds it fills, so a gradient stretches across the
				// whole rectangle.
				using (System.Drawing.Brush brush = this.Fill.CreateGdiBrush(bounds))
				{
					g.FillRectangle(brush, (float)this.X, (float)this.Y, this.RenderSize.Width, this.RenderSize.Height);
				}
			}

			if (this.Stroke != null)
			{
				// create pen
                using (System.Drawing.Pen pen = this.Stroke.CreateGdiPen(g))
                {
                    g.DrawRectangle(pen, (float)this.X, (float)this.Y, this.RenderSize.Width, this.RenderSize.Height);
                }
			}
		}
    }
}
