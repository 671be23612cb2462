// Stand-in for CoreGraphics' CGPath: the path's elements (move, line, curve, close), with its
// current point and the bounding box of its points.
using System;
using System.Collections.Generic;

namespace CoreGraphics
{
	public enum CGPathElementType { MoveToPoint, AddLineToPoint, AddQuadCurveToPoint, AddCurveToPoint, CloseSubpath }

	public struct CGPathElement
	{
		public CGPathElementType Type;
		public CGPoint Point1, Point2, Point3;
	}

	public class CGPath : IDisposable
	{
		public delegate void ApplierFunction(CGPathElement element);

		readonly List<CGPathElement> elements = new List<CGPathElement>();
		CGPoint start;

		public CGPath()
		{
		}

		/// <summary>A copy of a path mapped through a transform.</summary>
		public CGPath(CGPath reference, CGAffineTransform transform)
		{
			foreach (var e in reference.elements)
				elements.Add(new CGPathElement
				{
					Type = e.Type,
					Point1 = transform.TransformPoint(e.Point1),
					Point2 = transform.TransformPoint(e.Point2),
					Point3 = transform.TransformPoint(e.Point3)
				});
			CurrentPoint = transform.TransformPoint(reference.CurrentPoint);
			start = transform.TransformPoint(reference.start);
		}

		public bool IsEmpty => elements.Count == 0;

		public CGPoint CurrentPoint { get; private set; }

		public IReadOnlyList<CGPathElement> Elements => elements;

		void Add(CGPathElementType type, CGPoint p1, CGPoint p2 = default, CGPoint p3 = default)
		{
			elements.Add(new CGPathElement { Type = type, Point1 = p1, Point2 = p2, Point3 = p3 });
		}

		public void MoveToPoint(CGPoint point)
		{
			Add(CGPathElementType.MoveToPoint, point);
			CurrentPoint = start = point;
		}

		public void MoveToPoint(nfloat x, nfloat y) => MoveToPoint(new CGPoint(x, y));

		public void AddLineToPoint(CGPoint point)
		{
			if (IsEmpty)
				throw new InvalidOperationException("no current point");
			Add(CGPathElementType.AddLineToPoint, point);
			CurrentPoint = point;
		}

		public void AddLineToPoint(nfloat x, nfloat y) => AddLineToPoint(new CGPoint(x, y));

		public void AddCurveToPoint(CGPoint cp1, CGPoint cp2, CGPoint point)
		{
			if (IsEmpty)
				throw new InvalidOperationException("no current point");
			Add(CGPathElementType.AddCurveToPoint, cp1, cp2, point);
			CurrentPoint = point;
		}

		public void CloseSubpath()
		{
			Add(CGPathElementType.CloseSubpath, default);
			CurrentPoint = start;
		}

		public void AddLines(CGPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
				if (i == 0)
					MoveToPoint(points[i]);
				else
					AddLineToPoint(points[i]);
		}

		public void AddRect(CGRect rect)
		{
			MoveToPoint(new CGPoint(rect.Left, rect.Top));
			AddLineToPoint(new CGPoint(rect.Right, rect.Top));
			AddLineToPoint(new CGPoint(rect.Right, rect.Bottom));
			AddLineToPoint(new CGPoint(rect.Left, rect.Bottom));
			CloseSubpath();
		}

		public void AddEllipseInRect(CGRect rect) => AddRoundedRect(rect, rect.Width / 2, rect.Height / 2);

		/// <summary>A rectangle with elliptic corners, each a quarter cubic arc.</summary>
		public void AddRoundedRect(CGRect rect, nfloat cornerWidth, nfloat cornerHeight)
		{
			double rx = Math.Min(cornerWidth, rect.Width / 2), ry = Math.Min(cornerHeight, rect.Height / 2), k = 0.5522848 * rx, m = 0.5522848 * ry;
			double l = rect.Left, t = rect.Top, r = rect.Right, b = rect.Bottom;
			MoveToPoint(new CGPoint(r - rx, t));
			AddCurveToPoint(new CGPoint(r - rx + k, t), new CGPoint(r, t + ry - m), new CGPoint(r, t + ry));
			AddLineToPoint(new CGPoint(r, b - ry));
			AddCurveToPoint(new CGPoint(r, b - ry + m), new CGPoint(r - rx + k, b), new CGPoint(r - rx, b));
			AddLineToPoint(new CGPoint(l + rx, b));
			AddCurveToPoint(new CGPoint(l + rx - k, b), new CGPoint(l, b - ry + m), new CGPoint(l, b - ry));
			AddLineToPoint(new CGPoint(l, t + ry));
			AddCurveToPoint(new CGPoint(l, t + ry - m), new CGPoint(l + rx - k, t), new CGPoint(l + rx, t));
			CloseSubpath();
		}

		public void AddPath(CGPath path)
		{
			foreach (var e in path.elements)
				elements.Add(e);
			CurrentPoint = path.CurrentPoint;
			start = path.start;
		}

		public void Apply(ApplierFunction function)
		{
			foreach (var e in elements.ToArray())
				function(e);
		}

		/// <summary>The bounds of all the points, control points included.</summary>
		public CGRect BoundingBox
		{
			get
			{
				double l = double.MaxValue, t = double.MaxValue, r = double.MinValue, b = double.MinValue;
				foreach (var e in elements)
				{
					int count = e.Type == CGPathElementType.CloseSubpath ? 0 : e.Type == CGPathElementType.AddCurveToPoint ? 3 : 1;
					var points = new[] { e.Point1, e.Point2, e.Point3 };
					for (int i = 0; i < count; i++)
					{
						l = Math.Min(l, points[i].X); r = Math.Max(r, points[i].X);
						t = Math.Min(t, points[i].Y); b = Math.Max(b, points[i].Y);
					}
				}
				return l > r ? CGRect.Empty : CGRect.FromLTRB(l, t, r, b);
			}
		}

		public CGRect PathBoundingBox => BoundingBox;

		/// <summary>The path flattened to polylines (a curve becomes 16 segments), one per
		/// subpath.</summary>
		public List<List<CGPoint>> Flatten()
		{
			var result = new List<List<CGPoint>>();
			List<CGPoint> current = null;
			foreach (var e in elements)
			{
				switch (e.Type)
				{
					case CGPathElementType.MoveToPoint:
						current = new List<CGPoint> { e.Point1 };
						result.Add(current);
						break;
					case CGPathElementType.AddLineToPoint:
						current.Add(e.Point1);
						break;
					case CGPathElementType.AddCurveToPoint:
						var p0 = current[current.Count - 1];
						for (int i = 1; i <= 16; i++)
						{
							double s = i / 16.0, u = 1 - s;
							current.Add(new CGPoint(
								u * u * u * p0.X + 3 * u * u * s * e.Point1.X + 3 * u * s * s * e.Point2.X + s * s * s * e.Point3.X,
								u * u * u * p0.Y + 3 * u * u * s * e.Point1.Y + 3 * u * s * s * e.Point2.Y + s * s * s * e.Point3.Y));
						}
						break;
					case CGPathElementType.CloseSubpath:
						if (current != null && current.Count > 0)
							current.Add(current[0]);
						break;
				}
			}
			return result;
		}

		public void Dispose()
		{
		}
	}
}
