using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;
using IxvoTran.Drawing;
using IxvoTran.Charting;
using Pen = System.Drawing.Pen;


namespace IxvoTran.Reporting.Design
{
	/// <summary>
	///   Base class for all chart and chart bas designers.
	///   Provides implementation of the DrawDesign member.
	/// </summary>
	internal abstract class ChartDesigner : RectDesigner
	{

		private static Pen pen;

		/// <summary>
		/// The pen is created once and shared by every chart designer; a width of zero draws a
		/// one-pixel line at any zoom.
		/// </summary>
		static ChartDesigner()
		{
			// create outline pen
			pen = new Pen( Color.Magenta, 0f );
		}
	
		/// <summary>
		///  Draws the appearance of the associated control at design-time.
		/// </summary>
		/// <param name="graphics">The drawing surface.</param>
		public override void DrawDesign( Graphics graphics, DrawContext context )
		{
			// The outline uses the box snapped to device pixels, while the chart itself is drawn
			// into the unsnapped bounding box.
			RectangleF pixelBox = Utilities.AlignToDevice( this.BoundingBox,
				graphics);

            Chart current = (this.Component as Chart).Run_( this.Report ) as Chart;

            current.Draw_( new GdiGraphics( graphics ), this.BoundingBox, context );

			// The outline is drawn after the chart so the chart cannot paint over it.
			graphics.DrawRectangle( pen, pixelBox.X, pixelBox.Y, pixelBox.Width, pixelBox.Height );

			this.DrawOrderingNumber (graphics);
		}

	}
}
