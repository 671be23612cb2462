using System;
using System.Drawing;
using IxvoTran.Barcodes;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// The surface a <see cref="Barcode"/> item draws its code on: millimetres are converted to the
	/// report's measure unit and positions start at the item's top-left corner.
	/// </summary>
	internal class ReportBarcodeCanvas : BarcodeCanvas
	{
		private IGraphics graphics;
		private GraphicsUnit unit;
		private PointF origin;
		private Color color;
		private Font font;

		public ReportBarcodeCanvas(IGraphics graphics, GraphicsUnit unit, PointF origin, Color color, Font font)
		{
			this.graphics = graphics;
			this.unit = unit;
			this.origin = origin;
			this.color = color;
			this.font = font;
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
				graphics.FillRectangle(brush, origin.X + (float)x, origin.Y + (float)y, (float)w, (float)h);
		}

		public void DrawChar(double x, double y, char c)
		{
			DrawString(x, y, c.ToString());
		}

		public void DrawString(double x, double y, string s)
		{
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Near;
				graphics.DrawString(s, font, brush, origin.X + (float)x, origin.Y + (float)y, format);
			}
		}

		public double MillimeterToUnitPos(double millimeters)
		{
			return UnitConverter.ConvertLength((float)millimeters, GraphicsUnit.Millimeter, unit);
		}

		public double MillimeterToUnitSize(double millimeters)
		{
			return UnitConverter.ConvertLength((float)millimeters, GraphicsUnit.Millimeter, unit);
		}

		/// <summary>
		/// The height of the human-readable line under a linear code, in canvas units.
		/// </summary>
		internal double MeasureTextHeight(string text)
		{
			return graphics.MeasureString(text, font).Height;
		}
	}
}
