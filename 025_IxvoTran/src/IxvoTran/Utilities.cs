using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using PointCollection = IxvoTran.Diagramming.Wpf.PointCollection;

namespace IxvoTran
{
	// Stands in no WPF copy (099 holds a GDI+ IxvoTran.Utilities); written from its WPF callers:
	// the link shapes and routers (distances, Bezier math), the node drawing and persistence
	// (rectangle helpers, percentages), the presenters (bindings, render invalidation) and the
	// drawing visitors (transform stacks). Each member does what its call sites use it for.
	/// <summary>
	/// Geometry, drawing and binding helpers of the WPF diagram.
	/// </summary>
	internal static class Utilities
	{
		#region Points and distances

		public static double Distance(this Point a, Point b)
		{
			double dx = a.X - b.X, dy = a.Y - b.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public static double Distance(double a, double b)
		{
			return Math.Sqrt(a * a + b * b);
		}

		/// <summary>Returns the squared distance between two points.</summary>
		public static double DistanceSq(Point a, Point b)
		{
			double dx = a.X - b.X, dy = a.Y - b.Y;
			return dx * dx + dy * dy;
		}

		public static Point Mid(Point a, Point b)
		{
			return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}

		public static double Radians(this double degrees)
		{
			return degrees * Math.PI / 180;
		}

		public static double Degrees(double radians)
		{
			return radians * 180 / Math.PI;
		}

		/// <summary>Returns the vector turned 90 degrees to the left (counterclockwise on screen).</summary>
		public static Vector Left(Vector v)
		{
			return new Vector(v.Y, -v.X);
		}

		/// <summary>Returns the vector turned 90 degrees to the right.</summary>
		public static Vector Right(Vector v)
		{
			return new Vector(-v.Y, v.X);
		}

		/// <summary>
		/// Returns 1 if the three points turn counterclockwise, -1 if clockwise and 0 if they lie
		/// on a line.
		/// </summary>
		public static int Ccw(Point p0, Point p1, Point p2)
		{
			double d = (p1.X - p0.X) * (p2.Y - p0.Y) - (p1.Y - p0.Y) * (p2.X - p0.X);
			return d > 0 ? 1 : d < 0 ? -1 : 0;
		}

		/// <summary>Returns the point of segment ab nearest to the point.</summary>
		public static Point NearestPointOnSegment(Point point, Point a, Point b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double len2 = dx * dx + dy * dy;
			double t = len2 == 0 ? 0 : ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / len2;
			t = Math.Max(0, Math.Min(1, t));
			return new Point(a.X + t * dx, a.Y + t * dy);
		}

		/// <summary>Returns the point of segment q1q2 nearest to the point.</summary>
		public static Point DistancePoint(Point point, Point q1, Point q2)
		{
			return NearestPointOnSegment(point, q1, q2);
		}

		public static double DistToLineSegment(Point point, Point a, Point b)
		{
			return Distance(point, NearestPointOnSegment(point, a, b));
		}

		public static double DistToPolyline(Point point, PointCollection points, int count)
		{
			int segment = 0;
			return DistToPolyline(point, points, count, ref segment);
		}

		public static double DistToPolyline(Point point, PointCollection points, int count, ref int segment)
		{
			double best = double.MaxValue;
			for (int i = 0; i < count - 1; i++)
			{
				double d = DistToLineSegment(point, points[i], points[i + 1]);
				if (d < best)
				{
					best = d;
					segment = i;
				}
			}
			return best;
		}

		/// <summary>
		/// Returns whether segments p1p2 and p3p4 cross, and where.
		/// </summary>
		public static bool SegmentIntersection(Point p1, Point p2, Point p3, Point p4, out Point hit)
		{
			hit = new Point();
			double d = (p2.X - p1.X) * (p4.Y - p3.Y) - (p2.Y - p1.Y) * (p4.X - p3.X);
			if (d == 0)
				return false;
			double t = ((p3.X - p1.X) * (p4.Y - p3.Y) - (p3.Y - p1.Y) * (p4.X - p3.X)) / d;
			double u = ((p3.X - p1.X) * (p2.Y - p1.Y) - (p3.Y - p1.Y) * (p2.X - p1.X)) / d;
			if (t < 0 || t > 1 || u < 0 || u > 1)
				return false;
			hit = new Point(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y));
			return true;
		}

		public static bool SegmentIntersect(Point p1, Point p2, Point p3, Point p4, ref Point hit)
		{
			Point result;
			if (!SegmentIntersection(p1, p2, p3, p4, out result))
				return false;
			hit = result;
			return true;
		}

		/// <summary>
		/// Returns the points where segment ab crosses the edges of a convex polygon.
		/// </summary>
		public static List<Point> lineSegmentConvexPolygonIntersection(IList<Point> polygon, Point a, Point b)
		{
			List<Point> result = new List<Point>();
			for (int i = 0; i < polygon.Count; i++)
			{
				Point hit;
				if (SegmentIntersection(a, b, polygon[i], polygon[(i + 1) % polygon.Count], out hit))
					result.Add(hit);
			}
			return result;
		}

		/// <summary>
		/// Returns the point at the specified distance along a polyline.
		/// </summary>
		public static Point PointAlongLength(double length, IList<Point> points)
		{
			for (int i = 0; i < points.Count - 1; i++)
			{
				double segment = Distance(points[i], points[i + 1]);
				if (length <= segment && segment > 0)
				{
					double t = length / segment;
					return new Point(points[i].X + t * (points[i + 1].X - points[i].X),
						points[i].Y + t * (points[i + 1].Y - points[i].Y));
				}
				length -= segment;
			}
			return points.Count > 0 ? points[points.Count - 1] : new Point();
		}

		/// <summary>Returns the length of a polyline.</summary>
		public static double Length(IList<Point> points)
		{
			double length = 0;
			for (int i = 0; i < points.Count - 1; i++)
				length += Distance(points[i], points[i + 1]);
			return length;
		}

		/// <summary>
		/// Returns whether any segment of the polyline lies in or crosses the rectangle.
		/// </summary>
		public static bool PolylineIntersectsRect(Rect rect, IList<Point> points)
		{
			return PolylineIntersectsRect(rect, new PointCollection(points));
		}

		/// <summary>Returns whether a polyline crosses or lies in a rectangle.</summary>
		public static bool PolylineIntersectsRect(Rect rect, PointCollection points)
		{
			for (int i = 0; i < points.Count; i++)
				if (rect.Contains(points[i]))
					return true;
			Point[] corners = { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft };
			for (int i = 0; i < points.Count - 1; i++)
				for (int j = 0; j < 4; j++)
				{
					Point hit;
					if (SegmentIntersection(points[i], points[i + 1], corners[j], corners[(j + 1) % 4], out hit))
						return true;
				}
			return false;
		}

		#endregion

		#region Bezier curves

		/// <summary>Returns the point of a cubic Bezier curve at parameter t.</summary>
		public static Point BezierPoint(Point p0, Point p1, Point p2, Point p3, double t)
		{
			double mt = 1 - t;
			double a = mt * mt * mt, b = 3 * mt * mt * t, c = 3 * mt * t * t, d = t * t * t;
			return new Point(a * p0.X + b * p1.X + c * p2.X + d * p3.X, a * p0.Y + b * p1.Y + c * p2.Y + d * p3.Y);
		}

		/// <summary>
		/// Returns the point at parameter t of the Bezier segment with the specified index of a
		/// poly-Bezier (anchor, control, control, anchor, ...).
		/// </summary>
		public static Point GetBezierPt(PointCollection points, int segment, double t)
		{
			int i = segment * 3;
			return BezierPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t);
		}

		/// <summary>
		/// Approximates the Bezier segment that starts at the specified index by a polyline of
		/// the specified number of steps.
		/// </summary>
		public static Point[] ApproxBezier(Point[] points, int start, int steps)
		{
			Point[] result = new Point[steps + 1];
			for (int i = 0; i <= steps; i++)
				result[i] = BezierPoint(points[start], points[start + 1], points[start + 2], points[start + 3], (double)i / steps);
			return result;
		}

		/// <summary>
		/// Returns the distance from the point to a poly-Bezier curve.
		/// </summary>
		public static double DistToBezier(Point point, PointCollection points, out int segment)
		{
			segment = 0;
			double best = double.MaxValue;
			for (int s = 0; s * 3 + 3 < points.Count; s++)
			{
				PointCollection part = new PointCollection(new Point[] { points[s * 3], points[s * 3 + 1], points[s * 3 + 2], points[s * 3 + 3] });
				double d = DistToBezier(point, part, 4);
				if (d < best)
				{
					best = d;
					segment = s;
				}
			}
			return best;
		}

		/// <summary>Returns the distance from a point to a poly-Bezier curve.</summary>
		public static double DistToBezier(Point point, PointCollection points, int count)
		{
			Point[] array = new Point[count];
			for (int i = 0; i < count; i++)
				array[i] = points[i];
			double best = double.MaxValue;
			for (int start = 0; start + 3 < count; start += 3)
			{
				Point[] approx = ApproxBezier(array, start, 30);
				for (int i = 0; i < approx.Length - 1; i++)
					best = Math.Min(best, DistToLineSegment(point, approx[i], approx[i + 1]));
			}
			return best;
		}

		/// <summary>
		/// Returns the parameter of the point of a Bezier segment nearest to the point, sampled at
		/// the specified number of subdivisions.
		/// </summary>
		public static double NearestPointBezierParam(Point[] bezier, Point point, int subdivisions)
		{
			double bestT = 0, best = double.MaxValue;
			for (int i = 0; i <= subdivisions; i++)
			{
				double t = (double)i / subdivisions;
				double d = DistanceSq(point, BezierPoint(bezier[0], bezier[1], bezier[2], bezier[3], t));
				if (d < best)
				{
					best = d;
					bestT = t;
				}
			}
			return bestT;
		}

		/// <summary>
		/// Splits a Bezier segment at parameter t (de Casteljau) into two segments.
		/// </summary>
		public static Point[][] SplitBezier(Point[] bezier, double t)
		{
			Point p01 = Lerp(bezier[0], bezier[1], t), p12 = Lerp(bezier[1], bezier[2], t), p23 = Lerp(bezier[2], bezier[3], t);
			Point p012 = Lerp(p01, p12, t), p123 = Lerp(p12, p23, t);
			Point mid = Lerp(p012, p123, t);
			return new Point[][]
			{
				new Point[] { bezier[0], p01, p012, mid },
				new Point[] { mid, p123, p23, bezier[3] }
			};
		}

		private static Point Lerp(Point a, Point b, double t)
		{
			return new Point(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
		}

		#endregion

		#region Rectangles

		public static Rect FromLTRB(double left, double top, double right, double bottom)
		{
			return new Rect(new Point(left, top), new Point(right, bottom));
		}

		public static Rect NewRect(Point center, double size)
		{
			return new Rect(center.X - size / 2, center.Y - size / 2, size, size);
		}

		/// <summary>Returns the rectangle at a location with a size.</summary>
		public static Rect NewRect(Point location, Size size)
		{
			return new Rect(location, size);
		}

		public static Point Center(Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		public static Point GetCenter(Rect rect)
		{
			return Center(rect);
		}

		public static Point GetRectCenter(Rect rect)
		{
			return Center(rect);
		}

		public static Point MiddlePoint(Rect rect)
		{
			return Center(rect);
		}

		public static Point TopCenter(Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Top);
		}

		public static Point BottomCenter(Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Bottom);
		}

		public static Point MiddleLeft(Rect rect)
		{
			return new Point(rect.Left, rect.Y + rect.Height / 2);
		}

		public static Point MiddleRight(Rect rect)
		{
			return new Point(rect.Right, rect.Y + rect.Height / 2);
		}

		public static Rect SetCenter(Rect rect, Point center)
		{
			return new Rect(center.X - rect.Width / 2, center.Y - rect.Height / 2, rect.Width, rect.Height);
		}

		public static Rect RectangleCenteredAt(Point center, Size size)
		{
			return new Rect(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height);
		}

		public static Rect RectangleCenteredAt(Point center, double width, double height)
		{
			return RectangleCenteredAt(center, new Size(width, height));
		}

		public static bool PointInRect(Point point, Rect rect)
		{
			return rect.Contains(point);
		}

		/// <summary>Scales the rectangle's size around its center.</summary>
		public static Rect ScaleRectSize(Rect rect, double scaleX, double scaleY)
		{
			Point c = Center(rect);
			return RectangleCenteredAt(c, new Size(rect.Width * scaleX, rect.Height * scaleY));
		}

		/// <summary>
		/// Returns the largest size of the content's proportions that fits the available size.
		/// </summary>
		public static Size ScaleSize(Size available, Size content)
		{
			if (content.Width <= 0 || content.Height <= 0)
				return available;
			double ratio = Math.Min(available.Width / content.Width, available.Height / content.Height);
			return new Size(content.Width * ratio, content.Height * ratio);
		}

		public static Size ExpandByPadding(Size size, Thickness padding, double scale)
		{
			return new Size(size.Width + (padding.Left + padding.Right) * scale, size.Height + (padding.Top + padding.Bottom) * scale);
		}

		/// <summary>
		/// Returns the points of a Bezier curve through the polyline's points (the routers'
		/// form of InternalUtils.ConvertPolylineToBezier).
		/// </summary>
		public static List<Point> ConvertPolylineToBezier(List<Point> points)
		{
			PointCollection bezier = IxvoTran.Diagramming.Wpf.InternalUtils.ConvertPolylineToBezier(
				new PointCollection(points));
			List<Point> result = new List<Point>(bezier.Count);
			for (int i = 0; i < bezier.Count; i++)
				result.Add(bezier[i]);
			return result;
		}

		/// <summary>Returns the rectangle grown outwards by the padding times the scale on each side.</summary>
		public static Rect ExpandByPadding(Rect rect, Thickness padding, double scale)
		{
			return new Rect(rect.X - padding.Left * scale, rect.Y - padding.Top * scale,
				rect.Width + (padding.Left + padding.Right) * scale, rect.Height + (padding.Top + padding.Bottom) * scale);
		}

		/// <summary>Returns a horizontal position as a percentage of the rectangle's width.</summary>
		public static double XPercentage(double x, Rect rect)
		{
			return rect.Width == 0 ? 0 : (x - rect.Left) * 100 / rect.Width;
		}

		/// <summary>Returns a vertical position as a percentage of the rectangle's height.</summary>
		public static double YPercentage(double y, Rect rect)
		{
			return rect.Height == 0 ? 0 : (y - rect.Top) * 100 / rect.Height;
		}

		/// <summary>
		/// Maps a rectangle given in percents of a size to that size.
		/// </summary>
		internal static Rect PercentToRect(Rect percentRect, Size size)
		{
			return new Rect(percentRect.X * size.Width / 100, percentRect.Y * size.Height / 100,
				percentRect.Width * size.Width / 100, percentRect.Height * size.Height / 100);
		}

		/// <summary>
		/// Maps a rectangle given in percents of another rectangle to that rectangle.
		/// </summary>
		internal static Rect PercentToRect(Rect percentRect, Rect mapTo)
		{
			Rect r = PercentToRect(percentRect, mapTo.Size);
			r.Offset(mapTo.X, mapTo.Y);
			return r;
		}

		#endregion

		#region Geometry building

		/// <summary>
		/// Adds a rounded rectangle to the figure; the radius is clamped to half the shorter side.
		/// </summary>
		public static void AddRoundRect(PathFigure figure, Rect rect, double radius, bool isClosed)
		{
			AddRoundRect(figure, rect.X, rect.Y, rect.Width, rect.Height, radius, isClosed);
		}

		/// <summary>
		/// Adds a rounded rectangle to the figure; the radius is clamped to half the shorter side.
		/// </summary>
		public static void AddRoundRect(PathFigure figure, double x, double y, double width, double height, double radius, bool isClosed)
		{
			double r = Math.Max(0, Math.Min(radius, Math.Min(width, height) / 2));
			Size arc = new Size(r, r);
			figure.StartPoint = new Point(x + r, y);
			figure.Segments.Add(new LineSegment(new Point(x + width - r, y), true));
			figure.Segments.Add(new ArcSegment(new Point(x + width, y + r), arc, 0, false, SweepDirection.Clockwise, true));
			figure.Segments.Add(new LineSegment(new Point(x + width, y + height - r), true));
			figure.Segments.Add(new ArcSegment(new Point(x + width - r, y + height), arc, 0, false, SweepDirection.Clockwise, true));
			figure.Segments.Add(new LineSegment(new Point(x + r, y + height), true));
			figure.Segments.Add(new ArcSegment(new Point(x, y + height - r), arc, 0, false, SweepDirection.Clockwise, true));
			figure.Segments.Add(new LineSegment(new Point(x, y + r), true));
			figure.Segments.Add(new ArcSegment(new Point(x + r, y), arc, 0, false, SweepDirection.Clockwise, true));
			figure.IsClosed = isClosed;
		}

		/// <summary>
		/// Returns the outlines of the geometry's parts that the segment from start to end crosses.
		/// </summary>
		public static GeometryCollection Intersections(Geometry geometry, Point start, Point end)
		{
			GeometryCollection result = new GeometryCollection();
			PathGeometry line = new PathGeometry();
			PathFigure figure = new PathFigure { StartPoint = start };
			figure.Segments.Add(new LineSegment(end, true));
			line.Figures.Add(figure);
			PathGeometry flattened = geometry.GetFlattenedPathGeometry();
			foreach (PathFigure f in flattened.Figures)
			{
				PathGeometry part = new PathGeometry();
				part.Figures.Add(f);
				if (part.FillContainsWithDetail(line) != IntersectionDetail.Empty ||
					part.StrokeContainsWithDetail(new Pen(Brushes.Black, 1), line) != IntersectionDetail.Empty)
					result.Add(part);
			}
			return result;
		}

		/// <summary>
		/// Finds the vertex of the geometries nearest to the point; returns whether there is one.
		/// </summary>
		public static bool Nearest(GeometryCollection geometries, Point point, ref Point nearest)
		{
			bool found = false;
			double best = double.MaxValue;
			foreach (Geometry geometry in geometries)
			{
				foreach (PathFigure figure in geometry.GetFlattenedPathGeometry().Figures)
				{
					Point prev = figure.StartPoint;
					foreach (PathSegment segment in figure.Segments)
					{
						PolyLineSegment poly = segment as PolyLineSegment;
						LineSegment line = segment as LineSegment;
						IList<Point> pts = poly != null ? (IList<Point>)poly.Points : line != null ? new Point[] { line.Point } : new Point[0];
						foreach (Point p in pts)
						{
							Point candidate = NearestPointOnSegment(point, prev, p);
							double d = DistanceSq(point, candidate);
							if (d < best)
							{
								best = d;
								nearest = candidate;
								found = true;
							}
							prev = p;
						}
					}
				}
			}
			return found;
		}

		#endregion

		#region Transforms

		/// <summary>Returns the transform, or the identity for null.</summary>
		public static Transform SafeTransform(Transform transform)
		{
			return transform ?? Transform.Identity;
		}

		/// <summary>Returns the transform's matrix, or the identity for null.</summary>
		internal static Matrix GetMatrix(Transform transform)
		{
			return transform != null ? transform.Value : Matrix.Identity;
		}

		/// <summary>Pushes a matrix on a transform stack kept in a transform group.</summary>
		internal static void Push(TransformGroup stack, Matrix matrix)
		{
			stack.Children.Add(new MatrixTransform(matrix));
		}

		/// <summary>Pops the top of a transform stack and returns the specified result.</summary>
		internal static bool Pop(TransformGroup stack, bool result)
		{
			if (stack.Children.Count > 0)
				stack.Children.RemoveAt(stack.Children.Count - 1);
			return result;
		}

		/// <summary>Pushes a transform on a transform stack kept in a transform group.</summary>
		public static void Push(TransformGroup stack, Transform transform)
		{
			stack.Children.Add(transform);
		}

		/// <summary>
		/// Returns the point rounded to whole device pixels of the visual.
		/// </summary>
		public static Point SnapToDevicePixel(Point point, Visual visual)
		{
			PresentationSource source = visual != null ? PresentationSource.FromVisual(visual) : null;
			if (source == null || source.CompositionTarget == null)
				return new Point(Math.Round(point.X) + 0.5, Math.Round(point.Y) + 0.5);

			Matrix toDevice = source.CompositionTarget.TransformToDevice;
			Point device = toDevice.Transform(point);
			device = new Point(Math.Round(device.X) + 0.5, Math.Round(device.Y) + 0.5);
			Matrix fromDevice = source.CompositionTarget.TransformFromDevice;
			return fromDevice.Transform(device);
		}

		#endregion

		#region Drawing and binding

		/// <summary>Returns the color of a solid brush, or transparent for other brushes.</summary>
		public static Color GetBrushColor(Brush brush)
		{
			SolidColorBrush solid = brush as SolidColorBrush;
			return solid != null ? solid.Color : Colors.Transparent;
		}

		/// <summary>
		/// Draws an image into the rectangle with the specified alignment.
		/// </summary>
		public static void DrawImage(DrawingContext graphics, ImageSource image, Rect rect, ImageAlign align, GraphicsUnit unit)
		{
			if (image == null || rect.IsEmpty)
				return;

			Size size = new Size(image.Width, image.Height);
			Rect target;
			switch (align)
			{
				case ImageAlign.Stretch:
					target = rect;
					break;
				case ImageAlign.Fit:
					target = RectangleCenteredAt(Center(rect), ScaleSize(rect.Size, size));
					break;
				case ImageAlign.Tile:
					graphics.PushClip(new RectangleGeometry(rect));
					for (double y = rect.Top; y < rect.Bottom; y += size.Height)
						for (double x = rect.Left; x < rect.Right; x += size.Width)
							graphics.DrawImage(image, new Rect(new Point(x, y), size));
					graphics.Pop();
					return;
				default:
					target = AlignRect(rect, size, align);
					break;
			}
			graphics.DrawImage(image, target);
		}

		private static Rect AlignRect(Rect rect, Size size, ImageAlign align)
		{
			string name = align.ToString();
			double x = rect.X + (rect.Width - size.Width) / 2;
			double y = rect.Y + (rect.Height - size.Height) / 2;
			if (name.EndsWith("Left")) x = rect.Left;
			else if (name.EndsWith("Right")) x = rect.Right - size.Width;
			if (name.StartsWith("Top")) y = rect.Top;
			else if (name.StartsWith("Bottom")) y = rect.Bottom - size.Height;
			return new Rect(new Point(x, y), size);
		}

		/// <summary>
		/// Binds the target property of the target object to the source property of the source.
		/// </summary>
		public static void Bind(DependencyObject target, DependencyProperty targetProperty, object source, DependencyProperty sourceProperty)
		{
			BindingOperations.SetBinding(target, targetProperty, new Binding { Path = new PropertyPath(sourceProperty), Source = source });
		}

		/// <summary>
		/// Returns the rectangle an image (or other content) of the size gets in the bounds with
		/// the alignment.
		/// </summary>
		public static Rect ImageRect(ImageAlign align, Rect bounds, Size size)
		{
			return AlignRect(bounds, size, align);
		}

		/// <summary>
		/// Returns the center of the rectangle: the point a data item's bounds stand for.
		/// </summary>
		public static Point GetPoint(this Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// Binds a property of the target to the same property (sourceProperty) of the source:
		/// the form ItemPresenter calls as an extension of the source property.
		/// </summary>
		public static void Bind(this DependencyProperty sourceProperty, DependencyObject target, DependencyProperty targetProperty, object source)
		{
			Bind(target, targetProperty, source, sourceProperty);
		}

		/// <summary>
		/// Binds a property of the target to a property of the source, both ways.
		/// </summary>
		internal static void BindTwoWay(DependencyObject target, DependencyProperty targetProperty, object source, DependencyProperty sourceProperty)
		{
			BindingOperations.SetBinding(target, targetProperty, new Binding { Path = new PropertyPath(sourceProperty), Source = source, Mode = BindingMode.TwoWay });
		}

		/// <summary>
		/// Redraws the renderers of the visual's item presenters.
		/// </summary>
		public static void InvalidateRenderers(Visual visual)
		{
			int count = VisualTreeHelper.GetChildrenCount(visual);
			for (int i = 0; i < count; i++)
			{
				Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
				UIElement element = child as UIElement;
				if (element != null)
					element.InvalidateVisual();
				if (child != null)
					InvalidateRenderers(child);
			}
		}

		#endregion

		#region Navigation directions

		public static readonly Vector LeftDir = new Vector(-1, 0);
		public static readonly Vector RightDir = new Vector(1, 0);
		public static readonly Vector UpDir = new Vector(0, -1);
		public static readonly Vector DownDir = new Vector(0, 1);

		#endregion

		#region Export helpers

		/// <summary>
		/// Returns the polyline of a figure: its start point and the points of its flattened
		/// segments, ending at the start again when the figure is closed (the DXF writer's
		/// outlines).
		/// </summary>
		public static Point[] Flatten(PathFigure figure)
		{
			PathFigure flat = figure.GetFlattenedPathFigure();
			List<Point> points = new List<Point>();
			points.Add(flat.StartPoint);
			foreach (PathSegment segment in flat.Segments)
			{
				LineSegment line = segment as LineSegment;
				if (line != null)
					points.Add(line.Point);
				PolyLineSegment polyline = segment as PolyLineSegment;
				if (polyline != null)
					points.AddRange(polyline.Points);
			}
			if (flat.IsClosed && points[points.Count - 1] != points[0])
				points.Add(points[0]);
			return points.ToArray();
		}

		/// <summary>
		/// Returns the points of a path's figures, curves flattened (the SVG importer's links).
		/// </summary>
		public static Point[] GetPathPoints(PathGeometry path)
		{
			List<Point> points = new List<Point>();
			foreach (PathFigure figure in path.Figures)
				points.AddRange(Porting.Points(figure));
			return points.ToArray();
		}

		/// <summary>
		/// Saves an image as a JPEG file; no file is written for a null image.
		/// </summary>
		public static void SaveJpeg(System.Windows.Media.Imaging.BitmapSource image, string path)
		{
			if (image == null)
				return;
			System.Windows.Media.Imaging.JpegBitmapEncoder encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
			encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(image));
			using (System.IO.FileStream stream = System.IO.File.Create(path))
				encoder.Save(stream);
		}

		/// <summary>
		/// Returns text without its formatting tags, as the styled text of items lays it out.
		/// </summary>
		public static string GetPlainText(string text, ITextAttributes attributes)
		{
			IxvoTran.Text.StyledText styledText = new IxvoTran.Text.StyledText();
			styledText.Setup(text, attributes);
			return styledText.PlainText;
		}

		#endregion
	}
}
