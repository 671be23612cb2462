// Stand-in for a platform's IGraphics (AndroidGraphics on a Canvas, the iOS CGContext one): a
// canvas that records what is drawn, in device coordinates (the current transform applied), with
// the pen, brush, text and clip of each call. Text is measured with plain metrics: a glyph is
// 0.6 of the font size wide and a line 1.2 of it high.
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Drawing;

namespace Xamarin.Forms.StandIn
{
	using Brush = IxvoTran.Drawing.Brush;

	/// <summary>One drawing call as the canvas received it.</summary>
	public sealed class DrawnShape
	{
		public string Operation { get; set; }
		public Pen Pen { get; set; }
		public Brush Brush { get; set; }
		public string Text { get; set; }
		public Font Font { get; set; }
		/// <summary>The outline of the call in device coordinates.</summary>
		public List<Point> Points { get; set; }
		public Rectangle? Clip { get; set; }
		public Rectangle Bounds => StandInGraphicsPath.Bounds(Points);
	}

	public sealed class StandInGraphics : IGraphics
	{
		sealed class State
		{
			public IMatrix Transform;
			public Rectangle? Clip;
		}

		IMatrix transform = new StandInMatrix();
		Rectangle? clip;

		public StandInGraphics() : this(null) { }

		public StandInGraphics(Rectangle? bounds)
		{
			DpiX = DpiY = 160;
			clip = bounds;
		}

		/// <summary>What was drawn, in order.</summary>
		public List<DrawnShape> Shapes { get; } = new List<DrawnShape>();

		public double DpiX { get; set; }
		public double DpiY { get; set; }
		public bool SupportsPenWidth0 => true;
		public IMatrix Transform => transform.Clone();

		public object Save() => new State { Transform = transform.Clone(), Clip = clip };

		public void Restore(object state)
		{
			var s = (State)state;
			transform = s.Transform.Clone();
			clip = s.Clip;
		}

		public Size GetImageSize(ImageSource image) => StandInPlatformProvider.ImageSize(image);

		public void SetClip(IGraphicsPath path) => SetClip(path, CombineMode.Replace);
		public void SetClip(Rectangle rect) => SetClip(rect, CombineMode.Replace);
		public void SetClip(IGraphicsPath path, CombineMode mode) => SetClip(path.GetBounds(), mode);

		public void SetClip(Rectangle rect, CombineMode mode)
		{
			rect = transform.TransformRect(rect);
			clip = mode == CombineMode.Intersect && clip.HasValue ? clip.Value.Intersect(rect) : rect;
		}

		public void ResetTransform() => transform.Reset();
		public void TranslateTransform(double dx, double dy) => transform.Translate(dx, dy);
		public void RotateTransform(double angle) => transform.RotateAt(angle);
		public void ScaleTransform(double sx, double sy) => transform.Scale(sx, sy);

		public Size MeasureString(string text, Font font) => MeasureString(text, font, double.MaxValue, StringFormat.Default);

		public Size MeasureString(string text, Font font, double maxWidth, StringFormat format)
		{
			double size = FontSize(font);
			var lines = (text ?? "").Split('\n');
			double width = lines.Max(l => l.Length) * size * 0.6;
			int count = lines.Length;
			if (format != null && format.WrapText && width > maxWidth && maxWidth > 0)
			{
				count = lines.Sum(l => (int)System.Math.Ceiling(l.Length * size * 0.6 / maxWidth));
				width = maxWidth;
			}
			return new Size(width, count * GetFontHeight(font));
		}

		public double GetFontHeight(Font font) => FontSize(font) * 1.2;

		public void BeginHyperLink(string hyperlink, string target) { }
		public void EndHyperLink() { }

		public void FillRectangle(Brush brush, double x, double y, double width, double height) =>
			Record("FillRectangle", null, brush, Corners(new Rectangle(x, y, width, height)));
		public void FillRectangle(Brush brush, Rectangle rect) => FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
		public void FillEllipse(Brush brush, double x, double y, double width, double height) =>
			Record("FillEllipse", null, brush, StandInGraphicsPath.ArcPoints(x, y, width, height, 0, 360));
		public void FillEllipse(Brush brush, Rectangle rect) => FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
		public void FillPath(Brush brush, IGraphicsPath path) => Record("FillPath", null, brush, path.PathPoints);

		public void DrawRectangle(Pen pen, double x, double y, double width, double height) =>
			Record("DrawRectangle", pen, null, Corners(new Rectangle(x, y, width, height)));
		public void DrawRectangle(Pen pen, Rectangle rect) => DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		public void DrawLine(Pen pen, double x1, double y1, double x2, double y2) =>
			Record("DrawLine", pen, null, new[] { new Point(x1, y1), new Point(x2, y2) });
		public void DrawLine(Pen pen, Point p1, Point p2) => Record("DrawLine", pen, null, new[] { p1, p2 });
		public void DrawLines(Pen pen, IList<Point> points) => Record("DrawLines", pen, null, points);
		public void DrawEllipse(Pen pen, double x, double y, double width, double height) =>
			Record("DrawEllipse", pen, null, StandInGraphicsPath.ArcPoints(x, y, width, height, 0, 360));
		public void DrawEllipse(Pen pen, Rectangle rect) => DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
		public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4) =>
			Record("DrawBezier", pen, null, StandInGraphicsPath.BezierPoints(p1, p2, p3, p4));

		public void DrawBeziers(Pen pen, IList<Point> points)
		{
			var path = new StandInGraphicsPath();
			path.AddBeziers(points);
			Record("DrawBeziers", pen, null, path.PathPoints);
		}

		public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle) =>
			Record("DrawArc", pen, null, StandInGraphicsPath.ArcPoints(x, y, width, height, startAngle, sweepAngle));
		public void DrawArc(Pen pen, Rectangle rect, double startAngle, double sweepAngle) =>
			DrawArc(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		public void DrawPoint(Pen pen, double x, double y) => Record("DrawPoint", pen, null, new[] { new Point(x, y) });
		public void DrawPath(Pen pen, IGraphicsPath path) => Record("DrawPath", pen, null, path.PathPoints);

		public void DrawString(string text, Font font, Brush brush, double x, double y) =>
			DrawString(text, font, brush, new Rectangle(new Point(x, y), MeasureString(text, font)), StringFormat.Default);

		public void DrawString(string text, Font font, Brush brush, Point location, StringFormat format) =>
			DrawString(text, font, brush, new Rectangle(location, MeasureString(text, font)), format);

		public void DrawString(string text, Font font, Brush brush, Rectangle rect) =>
			DrawString(text, font, brush, rect, StringFormat.Default);

		public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			var shape = Record("DrawString", null, brush, Corners(rect));
			shape.Text = text;
			shape.Font = font;
		}

		public void DrawImage(ImageSource image, double x, double y) =>
			DrawImage(image, new Rectangle(new Point(x, y), GetImageSize(image)));

		public void DrawImage(ImageSource image, Rectangle rect) => Record("DrawImage", null, null, Corners(rect));

		public void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign, double rotationAngle, Point pivot)
		{
			var state = Save();
			transform.RotateAt(rotationAngle, pivot);
			DrawImage(image, rect);
			Restore(state);
		}

		DrawnShape Record(string operation, Pen pen, Brush brush, IEnumerable<Point> points)
		{
			var device = points.ToList();
			transform.TransformPoints(device);
			var shape = new DrawnShape { Operation = operation, Pen = pen, Brush = brush, Points = device, Clip = clip };
			Shapes.Add(shape);
			return shape;
		}

		static Point[] Corners(Rectangle r) =>
			new[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };

		static double FontSize(Font font) => font.FontSize > 0 ? font.FontSize : 14;
	}
}
