using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Geometry, brush and type-loading helpers of the diagram items, links, layouts and
	/// components. Written from its callers; each member does what its call sites use it for.
	/// </summary>
	internal static class InternalUtils
	{
		#region Brushes

		/// <summary>
		/// Creates a linear gradient at the specified angle with four color stops.
		/// </summary>
		public static IxvoTran.Drawing.Brush LinearGradient(float angle,
			double position1, Color color1, double position2, Color color2,
			double position3, Color color3, double position4, Color color4)
		{
			var brush = new IxvoTran.Drawing.LinearGradientBrush(color1, color4, angle);
			var blend = new ColorBlend(4);
			blend.Colors = new Color[] { color1, color2, color3, color4 };
			blend.Positions = new float[] { (float)position1, (float)position2, (float)position3, (float)position4 };
			brush.InterpolationColors = blend;
			return brush;
		}

		/// <summary>
		/// Creates a linear gradient whose four stop colors are given as text (see
		/// Converter.ToColor).
		/// </summary>
		public static IxvoTran.Drawing.Brush LinearGradient(float angle,
			double position1, string color1, double position2, string color2,
			double position3, string color3, double position4, string color4)
		{
			return LinearGradient(angle,
				position1, Converter.ToColor(color1), position2, Converter.ToColor(color2),
				position3, Converter.ToColor(color3), position4, Converter.ToColor(color4));
		}

		/// <summary>
		/// Returns a copy of the brush whose colors have the specified alpha.
		/// </summary>
		public static IxvoTran.Drawing.Brush SetBrushAlpha(IxvoTran.Drawing.Brush brush, int alpha)
		{
			var solid = brush as IxvoTran.Drawing.SolidBrush;
			if (solid != null)
				return new IxvoTran.Drawing.SolidBrush(Color.FromArgb(alpha, solid.Color));

			var gradient = brush as IxvoTran.Drawing.LinearGradientBrush;
			if (gradient != null)
			{
				var copy = (IxvoTran.Drawing.LinearGradientBrush)gradient.Clone();
				Color[] colors = copy.LinearColors;
				copy.LinearColors = new Color[] {
					Color.FromArgb(alpha, colors[0]), Color.FromArgb(alpha, colors[1]) };
				if (copy.InterpolationColors != null)
				{
					Color[] stops = copy.InterpolationColors.Colors;
					for (int i = 0; i < stops.Length; i++)
						stops[i] = Color.FromArgb(alpha, stops[i]);
				}
				return copy;
			}

			var hatch = brush as IxvoTran.Drawing.HatchBrush;
			if (hatch != null)
			{
				var copy = (IxvoTran.Drawing.HatchBrush)hatch.Clone();
				copy.ForegroundColor = Color.FromArgb(alpha, hatch.ForegroundColor);
				copy.BackgroundColor = Color.FromArgb(alpha, hatch.BackgroundColor);
				return copy;
			}

			return (IxvoTran.Drawing.Brush)brush.Clone();
		}

		#endregion

		#region Points and rectangles

		public static PointF MidPoint(PointF a, PointF b)
		{
			return new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}

		/// <summary>
		/// Returns the point symmetric to <paramref name="point"/> about <paramref name="center"/>.
		/// </summary>
		public static PointF MirrorPoint(PointF point, PointF center)
		{
			return new PointF(2 * center.X - point.X, 2 * center.Y - point.Y);
		}

		public static PointF GetCenter(RectangleF rect)
		{
			return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// Returns the rectangle of the same size moved so that its center is at the point.
		/// </summary>
		public static RectangleF SetCenter(RectangleF rect, PointF center)
		{
			return new RectangleF(center.X - rect.Width / 2, center.Y - rect.Height / 2,
				rect.Width, rect.Height);
		}

		/// <summary>
		/// Scales the rectangle's size, keeping its top-left corner.
		/// </summary>
		public static RectangleF ScaleRect(RectangleF rect, float scaleX, float scaleY)
		{
			return new RectangleF(rect.X, rect.Y, rect.Width * scaleX, rect.Height * scaleY);
		}

		/// <summary>
		/// Scales the rectangle's size, keeping its center.
		/// </summary>
		public static RectangleF ScaleRectCentered(RectangleF rect, float scaleX, float scaleY)
		{
			return SetCenter(ScaleRect(rect, scaleX, scaleY), GetCenter(rect));
		}

		/// <summary>
		/// Returns the union of two rectangles; an empty rectangle does not count.
		/// </summary>
		public static RectangleF UnionNonEmptyRects(RectangleF a, RectangleF b)
		{
			if (a.Width == 0 && a.Height == 0)
				return b;
			if (b.Width == 0 && b.Height == 0)
				return a;
			return RectangleF.Union(a, b);
		}

		public static RectangleF UnionRects(RectangleF a, RectangleF b)
		{
			return RectangleF.Union(a, b);
		}

		/// <summary>
		/// Returns the position of a point within a rectangle, in percents of its size.
		/// </summary>
		public static PointF Relative(PointF point, RectangleF rect)
		{
			return new PointF(
				rect.Width == 0 ? 0 : (point.X - rect.X) * 100 / rect.Width,
				rect.Height == 0 ? 0 : (point.Y - rect.Y) * 100 / rect.Height);
		}

		/// <summary>
		/// Returns the point at the specified position (in percents of the size, see Relative)
		/// within a rectangle.
		/// </summary>
		public static PointF InterpolatePoint(PointF relative, RectangleF rect)
		{
			return new PointF(
				rect.X + relative.X * rect.Width / 100,
				rect.Y + relative.Y * rect.Height / 100);
		}

		/// <summary>
		/// Returns the four corners of the rectangle, clockwise from the top-left.
		/// </summary>
		public static PointF[] RectangleToPoints(RectangleF rect)
		{
			return new PointF[]
			{
				new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)
			};
		}

		/// <summary>
		/// Returns the anchor points node labels attach to: 0..3 the corners clockwise from the
		/// top-left, 4..7 the middles of the top, right, bottom and left edges, 8..11 the corners
		/// moved <paramref name="inset"/> into the rectangle, and 12 the center.
		/// </summary>
		public static PointF[] GetRectPoints(RectangleF rect, float inset)
		{
			float cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2;
			return new PointF[]
			{
				new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom),
				new PointF(cx, rect.Top), new PointF(rect.Right, cy),
				new PointF(cx, rect.Bottom), new PointF(rect.Left, cy),
				new PointF(rect.Left + inset, rect.Top + inset), new PointF(rect.Right - inset, rect.Top + inset),
				new PointF(rect.Right - inset, rect.Bottom - inset), new PointF(rect.Left + inset, rect.Bottom - inset),
				new PointF(cx, cy)
			};
		}

		/// <summary>
		/// Rotates a point about a pivot by the specified angle in degrees (clockwise on screen).
		/// </summary>
		public static PointF RotatePoint(PointF point, PointF pivot, float angle)
		{
			if (angle == 0)
				return point;
			double rad = angle * Math.PI / 180;
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			double dx = point.X - pivot.X, dy = point.Y - pivot.Y;
			return new PointF(
				(float)(pivot.X + dx * cos - dy * sin),
				(float)(pivot.Y + dx * sin + dy * cos));
		}

		/// <summary>
		/// Rotates the points in place about a pivot by the specified angle in degrees.
		/// </summary>
		public static void RotatePoints(PointF[] points, PointF pivot, float angle)
		{
			for (int i = 0; i < points.Length; i++)
				points[i] = RotatePoint(points[i], pivot, angle);
		}

		/// <summary>
		/// Converts an angle from radians to degrees.
		/// </summary>
		public static double hoo(double radians)
		{
			return radians * 180 / Math.PI;
		}

		/// <summary>
		/// Converts a length from one unit of measure to another.
		/// </summary>
		public static float ConvertUnits(float value, MeasureUnit from, MeasureUnit to)
		{
			return (float)from.Convert(value, to, null);
		}

		#endregion

		#region Polylines

		/// <summary>
		/// Returns the length of the polyline.
		/// </summary>
		public static double hpl(PointF[] points)
		{
			double length = 0;
			for (int i = 0; i < points.Length - 1; i++)
				length += Utilities.Distance(points[i], points[i + 1]);
			return length;
		}

		/// <summary>
		/// Returns the point at the specified distance from the start of the polyline; past its
		/// end, the last point.
		/// </summary>
		public static PointF PointAlongLength(float length, IList<PointF> points)
		{
			if (points.Count == 0)
				return PointF.Empty;

			for (int i = 0; i < points.Count - 1; i++)
			{
				float segment = Utilities.Distance(points[i], points[i + 1]);
				if (length <= segment && segment > 0)
				{
					float t = length / segment;
					return new PointF(
						points[i].X + (points[i + 1].X - points[i].X) * t,
						points[i].Y + (points[i + 1].Y - points[i].Y) * t);
				}
				length -= segment;
			}

			return points[points.Count - 1];
		}

		/// <summary>
		/// Returns the point at the specified distance from the start of the polyline.
		/// </summary>
		public static PointF PointAlongLength(float length, PointF[] points)
		{
			return PointAlongLength(length, (IList<PointF>)points);
		}

		/// <summary>
		/// Returns the distance from a point to the polyline made of the first
		/// <paramref name="count"/> points.
		/// </summary>
		public static float DistToPolyline(PointF point, PointF[] points, int count)
		{
			int segment = 0;
			return DistToPolyline(point, points, count, ref segment);
		}

		/// <summary>
		/// Returns the distance from a point to the polyline made of the first
		/// <paramref name="count"/> points, and the index of the nearest segment.
		/// </summary>
		public static float DistToPolyline(PointF point, PointF[] points, int count, ref int segment)
		{
			if (count == 1)
			{
				segment = 0;
				return Utilities.Distance(point, points[0]);
			}

			float best = float.MaxValue;
			for (int i = 0; i < count - 1; i++)
			{
				float d = Utilities.DistToSegment(point, points[i], points[i + 1]);
				if (d < best)
				{
					best = d;
					segment = i;
				}
			}
			return best;
		}

		public static float DistToPolyline(PointF point, PointCollection points, int count)
		{
			return DistToPolyline(point, points.GetArray(), count);
		}

		public static float DistToPolyline(PointF point, PointCollection points, int count, ref int segment)
		{
			return DistToPolyline(point, points.GetArray(), count, ref segment);
		}

		#endregion

		#region Bézier curves

		/// <summary>
		/// Returns <paramref name="steps"/> + 1 points along the Bézier segment that starts at
		/// index <paramref name="start"/> of the control points.
		/// </summary>
		public static PointCollection ApproxBezier(PointF[] points, int start, int steps)
		{
			return new PointCollection(Utilities.ApproxBezier(points, start, steps));
		}

		/// <summary>
		/// Returns the distance from a point to a curve of Bézier segments, and the index of the
		/// nearest segment.
		/// </summary>
		public static double DistanceToBezier(PointF point, PointCollection points, out int segment)
		{
			PointF[] pts = points.GetArray();
			segment = 0;
			double best = double.MaxValue;
			for (int start = 0, s = 0; start + 3 < pts.Length; start += 3, s++)
			{
				double d = Utilities.DistToBezier(point, new PointF[] {
					pts[start], pts[start + 1], pts[start + 2], pts[start + 3] }, 4);
				if (d < best)
				{
					best = d;
					segment = s;
				}
			}
			return best;
		}

		/// <summary>
		/// Returns the parameter (0..1) of the point of a Bézier segment nearest to the specified
		/// point, sampling the segment <paramref name="steps"/> times.
		/// </summary>
		public static float FindBezierParameter(PointF[] bezier, PointF point, int steps)
		{
			float bestT = 0, best = float.MaxValue;
			for (int i = 0; i <= steps; i++)
			{
				float t = (float)i / steps;
				float d = Utilities.Distance(point, Utilities.BezierPoint(bezier[0], bezier[1], bezier[2], bezier[3], t));
				if (d < best)
				{
					best = d;
					bestT = t;
				}
			}
			return bestT;
		}

		/// <summary>
		/// Splits a Bézier segment at parameter t into two segments (de Casteljau).
		/// </summary>
		public static PointF[][] SplitBezier(PointF[] bezier, float t)
		{
			PointF p01 = Lerp(bezier[0], bezier[1], t), p12 = Lerp(bezier[1], bezier[2], t);
			PointF p23 = Lerp(bezier[2], bezier[3], t);
			PointF p012 = Lerp(p01, p12, t), p123 = Lerp(p12, p23, t);
			PointF mid = Lerp(p012, p123, t);
			return new PointF[][]
			{
				new PointF[] { bezier[0], p01, p012, mid },
				new PointF[] { mid, p123, p23, bezier[3] }
			};
		}

		private static PointF Lerp(PointF a, PointF b, float t)
		{
			return new PointF(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
		}

		#endregion

		#region Arcs

		/// <summary>
		/// Finds the top-left corner of the bounding box of the ellipse with radii rx and ry that
		/// passes through start and end (the arc drawn clockwise or not, the smaller or the larger
		/// one), and the start and end angles of the arc in degrees.
		/// </summary>
		public static void FindArcVertex(PointF start, PointF end, bool clockwise, bool smaller,
			float rx, float ry, int rotation, out PointF vertex, out float startAngle, out float endAngle)
		{
			// Work in a space where the ellipse is a unit-scaled circle.
			double x1 = start.X / rx, y1 = start.Y / ry, x2 = end.X / rx, y2 = end.Y / ry;
			double mx = (x1 + x2) / 2, my = (y1 + y2) / 2;
			double dx = x2 - x1, dy = y2 - y1;
			double half = Math.Sqrt(dx * dx + dy * dy) / 2;
			double h = half < 1 ? Math.Sqrt(1 - half * half) : 0;
			double len = 2 * half;
			double nx = len == 0 ? 0 : -dy / len, ny = len == 0 ? 0 : dx / len;

			// Of the two centers, pick the one that gives the requested arc.
			double sign = (clockwise == smaller) ? 1 : -1;
			double cx = mx + sign * h * nx, cy = my + sign * h * ny;

			double a1 = Math.Atan2(y1 - cy, x1 - cx) * 180 / Math.PI;
			double a2 = Math.Atan2(y2 - cy, x2 - cx) * 180 / Math.PI;
			double sweep = a2 - a1;
			if (clockwise && sweep < 0) sweep += 360;
			if (!clockwise && sweep > 0) sweep -= 360;

			vertex = new PointF((float)(cx * rx), (float)(cy * ry));
			startAngle = (float)a1;
			endAngle = (float)sweep;
		}

		#endregion

		#region Files and types

		/// <summary>
		/// Returns the path stored for a file in a saved document: relative to the application
		/// folder when the file lies under it, else the full path.
		/// </summary>
		public static string StorePath(string path)
		{
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string full = Path.GetFullPath(path);
			if (full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				return full.Substring(baseDir.Length);
			return full;
		}

		/// <summary>
		/// Returns the full path of a file stored by StorePath.
		/// </summary>
		public static string RestorePath(string path)
		{
			if (Path.IsPathRooted(path))
				return path;
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
		}

		/// <summary>
		/// Returns the loaded assembly with the specified simple or full name, or null.
		/// </summary>
		public static Assembly GetLoadedAssembly(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				AssemblyName assemblyName = assembly.GetName();
				if (assemblyName.Name == name || assemblyName.FullName == name)
					return assembly;
			}
			return null;
		}

		/// <summary>
		/// Returns the type with the specified name from a loaded assembly, or null.
		/// </summary>
		public static Type GetLoadedType(string typeName, string assemblyName)
		{
			Assembly assembly = GetLoadedAssembly(assemblyName);
			if (assembly != null)
			{
				Type type = assembly.GetType(typeName);
				if (type != null)
					return type;
			}
			return Type.GetType(typeName);
		}

		#endregion
	}
}
