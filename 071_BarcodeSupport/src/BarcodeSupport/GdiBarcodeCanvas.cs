using System;
using IxvoTran.Barcodes;
using System.Drawing;

namespace BarcodeSupport
{
	/// <summary>
	/// Rounds coordinates to whole pixels in auto-size mode so module edges stay crisp; otherwise
	/// it keeps fractional values for stretched drawing.
	/// </summary>
	class GdiBarcodeCanvas : BarcodeCanvas
	{
		private Graphics graphics;
		private bool autoSize;
		private Color foreColor;
		private Font font;
		public GdiBarcodeCanvas(Graphics graphics, bool autoSize, Color foreColor, Font font)
		{
			this.graphics = graphics;
			this.autoSize = autoSize;
			this.foreColor = foreColor;
			this.font = font;
		}

		/// <summary>
		/// The function draws a rectangle.
		/// </summary>
		/// <param name="x">Double value of X-coordinate of upper left vertex.</param>
		/// <param name="y">Double value of Y-coordinate of upper left vertex.</param>
		/// <param name="w">Double value of rectangle's width.</param>
		/// <param name="h">Double value of rectangle's height.</param>
		public void DrawRect(double x, double y, double w, double h)
		{
			SolidBrush brush = new SolidBrush(this.foreColor);
			if(this.autoSize)
			{
				// Each value is rounded on its own, so a module's width can differ by one pixel
				// from the rounded difference of its edges.
				graphics.FillRectangle(brush, (int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(w), (int)Math.Round(h));
			}
			else
			{
				graphics.FillRectangle(brush, (float)x, (float)y, (float)w, (float)h);
			}
	
			brush.Dispose();
		}

		public void DrawChar(double x, double y, char c)
		{
			DrawString(x, y, c.ToString());
		}

		/// <summary>
		/// The function draws a text.
		/// </summary>
		/// <param name="x">Double value of X-coordinate of the string upper left vertex.</param>
		/// <param name="y">Double value of Y-coordinate of the string upper left vertex.</param>
		/// <param name="s">Text to be drawn.</param>
		public void DrawString(double x, double y, string s)
		{		
			SolidBrush foreBrush = new SolidBrush(this.foreColor);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Near;
			// x is the centre of the text horizontally and y its top.
			format.Alignment = StringAlignment.Center;
			if (this.autoSize)
			{
				// Truncates rather than rounds, unlike DrawRect.
				graphics.DrawString(s, this.font, foreBrush, (int)x, (int)y, format);
			}
			else
			{
				graphics.DrawString(s, this.font, foreBrush, (float)x, (float)y, format);
			}
			foreBrush.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// Converts a position in millimeters to pixels.
		/// </summary>
		public double MillimeterToUnitPos(double millimeters)
		{
			millimeters = graphics.DpiX * millimeters / 25.4;
			if (!this.autoSize)
			{
				return millimeters;
			}
			return (int)Math.Round(millimeters);
		}

		/// <summary>
		/// Converts a size in millimeters to pixels.
		/// </summary>
		public double MillimeterToUnitSize(double millimeters)
		{
			millimeters = graphics.DpiX * millimeters / 25.4;
			if (this.autoSize)
			{
				// In auto-size mode sizes never fall below two pixels, so thin modules stay
				// visible; for example, 0.33 mm at 96 DPI is about 1.25, which becomes 2.
				if (millimeters < 2.0)
				{
					return 2.0;
				}
			}	
			if (!this.autoSize)
			{
				return millimeters;
			}
			return (int)Math.Round(millimeters);
		}
	}
}
