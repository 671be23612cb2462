using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Mapping;

namespace IxvoTran.Mapping.WinForms
{
	/// <summary>
	/// Represents a location on map that is highlighted by drawing
	/// a circle with specified radius, and a text label below it.
	/// </summary>
	public class DecorationBubble : Decoration
	{
		private int radius;
		private System.Drawing.Color borderColor;
		private System.Drawing.Color fillColor;

		/// <summary>
		/// Initializes a new instance of the DecorationBubble class.
		/// </summary>
		/// <param name="radius">Radius of the bubble</param>
		/// <param name="fillColor">Fill color of the bubble</param>
		/// <param name="borderColor">Border color of the bubble</param>
		/// <param name="latitude">Latitude of the bubble center</param>
		/// <param name="longitude">Longitude of the bubble center</param>
		public DecorationBubble(int radius, System.Drawing.Color fillColor, System.Drawing.Color borderColor, double latitude, double longitude) :
			base(latitude, longitude)
		{
			Radius = radius;
			FillColor = fillColor;
			BorderColor = borderColor;
		}

		/// <summary>
		/// Overridden. Draws the decoration.
		/// </summary>
		/// <param name="canvas">The canvas on which the decoration should draw</param>
		protected override void Draw(ICanvas canvas)
		{
			// Only a GdiCanvas can be drawn on, so any other canvas leaves the bubble undrawn.
			if (!(canvas is GdiCanvas gdiCanvas))
				return;

			PointF point = ToDevicePoint(gdiCanvas);
			Graphics g = gdiCanvas.Graphics;

			GraphicsState state = g.Save();
			// The transform is cleared so Radius is measured in device pixels and the bubble keeps
			// its size at every zoom level.
			g.ResetTransform();

			using var fillBrush = new SolidBrush(FillColor);
			// A width of 0 draws the border one device pixel wide.
			using var borderPen = new Pen(BorderColor, 0F);
			// The center is truncated before the radius is subtracted. A center of (100.7, 50.2)
			// with Radius 5 gives a 10 by 10 box at (95, 45).
			g.FillEllipse(fillBrush, (int)point.X - Radius, (int)point.Y - Radius, 2 * Radius, 2 * Radius);
			g.DrawEllipse(borderPen, (int)point.X - Radius, (int)point.Y - Radius, 2 * Radius, 2 * Radius);

			// Restoring the state brings back the transform for whatever is drawn next.
			g.Restore(state);
		}

		/// <summary>
		/// Overridden. Draws the label of the decoration.
		/// </summary>
		/// <param name="canvas">The canvas on which the decoration should draw the label</param>
		protected override void DrawLabel(ICanvas canvas)
		{
			if (!(canvas is GdiCanvas gdiCanvas))
				return;

			PointF point = ToDevicePoint(gdiCanvas);
			Graphics g = gdiCanvas.Graphics;

			GraphicsState state = g.Save();
			g.ResetTransform();

			// The label's top edge sits 2 pixels below the circle, centered on its X.
			System.Drawing.Point labelPoint = new System.Drawing.Point((int)point.X, (int)point.Y + Radius + 2);

			System.Drawing.Font font = new System.Drawing.Font(Label.FontName, (float)Label.FontSize);
			StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
			g.DrawString(Label.Text, font, Brushes.Black, labelPoint, format);
			format.Dispose();
			font.Dispose();

			g.Restore(state);
		}

		/// <summary>
		/// Overridden. Highlights the decoration.
		/// </summary>
		/// <param name="canvas">The canvas on which the decoration should be highlighted.</param>
		protected override void Highlight(ICanvas canvas)
		{
			if (!(canvas is GdiCanvas gdiCanvas))
				return;

			PointF point = ToDevicePoint(gdiCanvas);
			Graphics g = gdiCanvas.Graphics;

			GraphicsState state = g.Save();
			g.ResetTransform();

			// An alpha of 180 lays a mostly opaque white over the bubble.
			using var fillBrush = new SolidBrush(System.Drawing.Color.FromArgb(180, System.Drawing.Color.White));
			g.FillEllipse(fillBrush, (int)point.X - Radius, (int)point.Y - Radius, 2 * Radius, 2 * Radius);

			g.Restore(state);
		}

		/// <summary>
		/// Converts the bubble center to device pixels. The map transform turns geographic
		/// coordinates into world space, and the Graphics transform then turns them into device
		/// pixels.
		/// </summary>
		private PointF ToDevicePoint(GdiCanvas gdiCanvas)
		{
			// X holds the longitude and Y the latitude, the same order HitTest uses.
			PointF[] worldPointArr = new PointF[] { new PointF((float)Longitude, (float)Latitude) };
			gdiCanvas.Transform.TransformPoints(worldPointArr);
			gdiCanvas.Graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, worldPointArr);
			return worldPointArr[0];
		}

		/// <summary>
		/// Overridden. Checks whether the specified point is within the area of the bubble.
		/// </summary>
		/// <param name="point">Test point, in geographical coordinates (latitude and longitude)</param>
		/// <param name="transform">Transform that performs conversions between geographical and
		/// device coordinates</param>
		protected override bool HitTest(Point point, ITransform transform)
		{
			var location = new Point(Longitude, Latitude);
			location = transform.WorldToDevice(location);

			var test = transform.WorldToDevice(point);
			// The distance is in device pixels, and a point exactly on the edge counts as a hit.
			return location.Distance(test) <= Radius;
		}

		/// <summary>
		/// Gets or sets the radius of the bubble.
		/// </summary>
		public int Radius
		{
			get => radius;
			set => radius = value;
		}

		/// <summary>
		/// Gets or sets the border color of the bubble.
		/// </summary>
		public System.Drawing.Color BorderColor
		{
			get => borderColor;
			set => borderColor = value;
		}

		/// <summary>
		/// Gets or sets the filling color of the bubble.
		/// </summary>
		public System.Drawing.Color FillColor
		{
			get => fillColor;
			set => fillColor = value;
		}
	}
}
