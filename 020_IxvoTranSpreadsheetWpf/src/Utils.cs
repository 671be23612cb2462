using System.Collections.Generic;
using FillMode = System.Drawing.Drawing2D.FillMode;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
using System.Windows;
using System.Windows.Media;
using GdiBrush = System.Drawing.Brush;
using GdiColor = System.Drawing.Color;
using GdiPen = System.Drawing.Pen;
using Point = System.Windows.Point;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Geometry = System.Windows.Media.Geometry;

	/// <summary>
	/// WPF drawing to GDI+ (PdfGraphics) conversions of the PDF export: geometries become graphics
	/// paths (flattened to lines), brushes and pens GDI+ brushes and pens, transforms matrices.
	/// Written from PdfExporter's calls; no part holds it.
	/// </summary>
	internal static class Utils
	{
		private static double scaleFactor = 1;

		/// <summary>
		/// Pixels to PDF points: the factor of <see cref="scaleTransform"/>.
		/// </summary>
		public static double scale
		{
			get { return scaleFactor; }
			set { scaleFactor = value; }
		}

		public static Transform scaleTransform
		{
			get { return new ScaleTransform(scaleFactor, scaleFactor); }
		}

		/// <summary>
		/// The figures of the geometry, transformed, one path for the whole geometry.
		/// </summary>
		public static List<GraphicsPath> CreateGraphicsPath(Geometry geometry, Transform transform)
		{
			GraphicsPath path = ToPath(geometry.GetFlattenedPathGeometry(), transform.Value);
			return new List<GraphicsPath> { path };
		}

		/// <summary>
		/// The figures of the drawing's geometry, without its own transform (the caller applies it).
		/// </summary>
		public static IEnumerable<GraphicsPath> CreateGraphicsPath(GeometryDrawing drawing)
		{
			Geometry geometry = drawing.Geometry.Clone();
			geometry.Transform = Transform.Identity;
			yield return ToPath(geometry.GetFlattenedPathGeometry(), Matrix.Identity);
		}

		private static GraphicsPath ToPath(PathGeometry flattened, Matrix matrix)
		{
			var path = new GraphicsPath(flattened.FillRule == FillRule.EvenOdd ? FillMode.Alternate : FillMode.Winding);
			foreach (PathFigure figure in flattened.Figures)
			{
				var points = new List<System.Drawing.PointF> { ToPointF(matrix.Transform(figure.StartPoint)) };
				foreach (PathSegment segment in figure.Segments)
				{
					if (segment is PolyLineSegment poly)
						foreach (Point p in poly.Points)
							points.Add(ToPointF(matrix.Transform(p)));
					else if (segment is LineSegment line)
						points.Add(ToPointF(matrix.Transform(line.Point)));
				}
				path.StartFigure();
				if (points.Count > 1)
					path.AddLines(points.ToArray());
				if (figure.IsClosed)
					path.CloseFigure();
			}
			return path;
		}

		public static GdiBrush CreateBrush(Brush brush)
		{
			return new System.Drawing.SolidBrush(BrushColor(brush));
		}

		/// <summary>
		/// A solid brush, or a linear gradient between the first and last stops over the bounds.
		/// </summary>
		public static GdiBrush CreateBrush(Brush brush, Rect bounds, Transform transform)
		{
			var linear = brush as LinearGradientBrush;
			if (linear != null && linear.GradientStops.Count > 1 && !bounds.IsEmpty)
			{
				Point start = linear.StartPoint, end = linear.EndPoint;
				if (linear.MappingMode == BrushMappingMode.RelativeToBoundingBox)
				{
					start = new Point(bounds.X + start.X * bounds.Width, bounds.Y + start.Y * bounds.Height);
					end = new Point(bounds.X + end.X * bounds.Width, bounds.Y + end.Y * bounds.Height);
				}
				start = transform.Transform(start);
				end = transform.Transform(end);
				if (start != end)
					return new System.Drawing.Drawing2D.LinearGradientBrush(ToPointF(start), ToPointF(end),
						ToGdi(linear.GradientStops[0].Color, brush.Opacity),
						ToGdi(linear.GradientStops[linear.GradientStops.Count - 1].Color, brush.Opacity));
			}
			return CreateBrush(brush);
		}

		public static GdiPen CreatePen(Pen pen, Rect bounds, Transform transform)
		{
			Matrix m = transform.Value;
			double factor = System.Math.Sqrt(System.Math.Abs(m.M11 * m.M22 - m.M12 * m.M21));
			var result = new GdiPen(BrushColor(pen.Brush), (float)(pen.Thickness * factor));
			if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 1)
			{
				var dashes = new float[pen.DashStyle.Dashes.Count];
				for (int i = 0; i < dashes.Length; i++)
					dashes[i] = (float)System.Math.Max(pen.DashStyle.Dashes[i], 0.1);
				result.DashPattern = dashes;
			}
			return result;
		}

		public static System.Drawing.Drawing2D.Matrix CreateMatrix(Transform transform)
		{
			return transform.Value.ToSystemMatrix();
		}

		private static GdiColor BrushColor(Brush brush)
		{
			var solid = brush as SolidColorBrush;
			if (solid != null)
				return ToGdi(solid.Color, brush.Opacity);
			var gradient = brush as GradientBrush;
			if (gradient != null && gradient.GradientStops.Count > 0)
				return ToGdi(gradient.GradientStops[0].Color, brush.Opacity);
			return GdiColor.Transparent;
		}

		private static GdiColor ToGdi(Color color, double opacity)
		{
			return GdiColor.FromArgb((int)(color.A * opacity), color.R, color.G, color.B);
		}

		private static System.Drawing.PointF ToPointF(Point point)
		{
			return new System.Drawing.PointF((float)point.X, (float)point.Y);
		}
	}
}
