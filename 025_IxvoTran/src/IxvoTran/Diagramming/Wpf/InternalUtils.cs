using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy (099 holds a GDI+ one); written from its WPF callers: ConnectionPoint
	// (RectPtToPercent, RectPtFromPercent), FreeFormNode and the templates (RotatePointAt,
	// RotatePoint, SizePtFromPercent), the link router and distributor (EnsureBezierPoints,
	// ConvertPolylineToBezier), BezierLinkShape (SymmetricPt, ApproxBezier), the controllers
	// (MidPoint, GetCenter), the visitors (UnionRects), Expander (DrawExpandButton) and the type
	// binders (GetLoadedType/Assembly). Each member does what its call sites use.
	/// <summary>
	/// Geometry and type-loading helpers of the diagram items, links and controllers.
	/// </summary>
	internal static class InternalUtils
	{
		internal static readonly Point EmptyPoint = new Point();

		/// <summary>The "not set" colour: the registered default of the shape designer's stroke and fill colours.</summary>
		internal static readonly Color Empty = new Color();

		internal static Point MidPoint(Point a, Point b)
		{
			return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}

		internal static Point GetCenter(Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		internal static Point Center(Rect rect)
		{
			return GetCenter(rect);
		}

		/// <summary>Returns the union of two rectangles; an empty one is ignored.</summary>
		internal static Rect UnionRects(Rect a, Rect b)
		{
			if (a.IsEmpty || a.Width == 0 && a.Height == 0 && a.X == 0 && a.Y == 0)
				return b;
			if (b.IsEmpty)
				return a;
			Rect r = a;
			r.Union(b);
			return r;
		}

		/// <summary>Returns the union of two rectangles, ignoring those without area.</summary>
		internal static Rect UnionNonEmptyRects(Rect a, Rect b)
		{
			if (a.IsEmpty || a.Width <= 0 && a.Height <= 0)
				return b;
			if (b.IsEmpty || b.Width <= 0 && b.Height <= 0)
				return a;
			Rect r = a;
			r.Union(b);
			return r;
		}

		/// <summary>Returns the mirror image of a point through a center point.</summary>
		internal static Point SymmetricPt(Point point, Point center)
		{
			return new Point(2 * center.X - point.X, 2 * center.Y - point.Y);
		}

		/// <summary>
		/// Returns the position of a point in a rectangle as percentages of its size.
		/// </summary>
		internal static Point RectPtToPercent(Point point, Rect rect)
		{
			return new Point(
				rect.Width == 0 ? 0 : (point.X - rect.X) * 100 / rect.Width,
				rect.Height == 0 ? 0 : (point.Y - rect.Y) * 100 / rect.Height);
		}

		/// <summary>
		/// Returns the point of a rectangle given as percentages of its size.
		/// </summary>
		internal static Point RectPtFromPercent(Point percent, Rect rect)
		{
			return new Point(rect.X + percent.X * rect.Width / 100, rect.Y + percent.Y * rect.Height / 100);
		}

		/// <summary>
		/// Returns the point of a size given as percentages of it.
		/// </summary>
		internal static Point SizePtFromPercent(Point percent, Size size)
		{
			return new Point(percent.X * size.Width / 100, percent.Y * size.Height / 100);
		}

		/// <summary>Rotates a point around a pivot by an angle in degrees.</summary>
		internal static Point RotatePointAt(Point point, Point pivot, double angle)
		{
			if (angle == 0)
				return point;
			double a = angle * Math.PI / 180;
			double cos = Math.Cos(a), sin = Math.Sin(a);
			double dx = point.X - pivot.X, dy = point.Y - pivot.Y;
			return new Point(pivot.X + dx * cos - dy * sin, pivot.Y + dx * sin + dy * cos);
		}

		/// <summary>Rotates a point around the origin by an angle in degrees.</summary>
		internal static Point RotatePoint(Point point, double angle)
		{
			return RotatePointAt(point, new Point(), angle);
		}

		/// <summary>
		/// Returns Bezier control points for the points: unchanged when they already form a
		/// poly-Bezier (3n + 1 points), else the curve through them.
		/// </summary>
		internal static PointCollection EnsureBezierPoints(PointCollection points)
		{
			if (points.Count >= 4 && (points.Count - 1) % 3 == 0)
				return points;
			return ConvertPolylineToBezier(points);
		}

		/// <summary>
		/// Converts a polyline to a poly-Bezier whose segments follow the polyline's segments.
		/// </summary>
		internal static PointCollection ConvertPolylineToBezier(PointCollection points)
		{
			PointCollection result = new PointCollection(0);
			if (points.Count == 0)
				return result;
			result.Add(points[0]);
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point a = points[i], b = points[i + 1];
				result.Add(new Point(a.X + (b.X - a.X) / 3, a.Y + (b.Y - a.Y) / 3));
				result.Add(new Point(a.X + 2 * (b.X - a.X) / 3, a.Y + 2 * (b.Y - a.Y) / 3));
				result.Add(b);
			}
			return result;
		}

		/// <summary>
		/// Approximates the Bezier segment starting at the specified index by a polyline.
		/// </summary>
		internal static PointCollection ApproxBezier(Point[] points, int start, int steps)
		{
			return ApproxBezier(new PointCollection(points), start, steps);
		}

		/// <summary>
		/// Returns the points of a Bezier segment of the collection, sampled in steps.
		/// </summary>
		internal static PointCollection ApproxBezier(PointCollection points, int start, int steps)
		{
			Point[] array = new Point[points.Count];
			for (int i = 0; i < points.Count; i++)
				array[i] = points[i];
			return new PointCollection(IxvoTran.Utilities.ApproxBezier(array, start, steps));
		}

		/// <summary>
		/// Draws the plus or minus button of an expandable node.
		/// </summary>
		internal static void DrawExpandButton(DrawingContext graphics, bool expanded, Rect rect,
			GraphicsUnit unit, Brush brush, DiagramNode node)
		{
			Pen pen = new Pen(Brushes.Black, Constants.GetPixel(unit));
			graphics.DrawRectangle(brush, pen, rect);

			double inset = rect.Width / 4;
			Point center = GetCenter(rect);
			Pen signPen = new Pen(Brushes.White, Math.Max(Constants.GetPixel(unit), rect.Width / 8));
			graphics.DrawLine(signPen, new Point(rect.Left + inset, center.Y), new Point(rect.Right - inset, center.Y));
			if (!expanded)
				graphics.DrawLine(signPen, new Point(center.X, rect.Top + inset), new Point(center.X, rect.Bottom - inset));
		}

		/// <summary>
		/// Returns the loaded assembly with the specified short name, if any.
		/// </summary>
		internal static Assembly GetLoadedAssembly(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (assembly.GetName().Name == name)
					return assembly;
			return null;
		}

		/// <summary>
		/// Returns the type with the specified name from the loaded assembly with the specified
		/// name, if both are loaded.
		/// </summary>
		internal static Type GetLoadedType(string typeName, string assemblyName)
		{
			Assembly assembly = GetLoadedAssembly(assemblyName);
			return assembly != null ? assembly.GetType(typeName) : null;
		}
	}
}
