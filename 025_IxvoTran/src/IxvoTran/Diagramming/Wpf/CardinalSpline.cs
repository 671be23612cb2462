/*
 * Turns a list of points into a smooth curve that passes through each of them, for drawing in WPF.
 * The constructor adds an extra point at each end of the list. It then converts the padded list
 * once into cubic Bezier control points, using Catmull-Rom with alpha 0.5, and stores the result.
 * CreateFigure and Draw only read that stored list. At least two points are required, because the
 * default end points are derived from the first two and the last two.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Utility class that implements catmull-rom spline.
	/// </summary>
	/// <exclude/>
	internal class CardinalSpline
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CardinalSpline" /> class.
		/// </summary>
		/// <param name="points">List of control points.</param>
		public CardinalSpline(IList<Point> points)
			: this(points, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CardinalSpline" /> class.
		/// </summary>
		/// <param name="points">List of control points.</param>
		/// <param name="from">First control point.</param>
		/// <param name="to">Last control point.</param>
		public CardinalSpline(
			IList<Point> points,
			Point? from,
			Point? to)
		{
			// A missing end point is made by mirroring the second point through the first, so the
			// first real segment still has an outer neighbour. The same applies to the last point.
			if (!from.HasValue)
				from = this.SymmetricPoint(points[1], points[0]);
			if (!to.HasValue)
				to = this.SymmetricPoint(points[points.Count - 2], points[points.Count - 1]);

			splinePoints = new List<Point>(points);
			splinePoints.Insert(0, from.Value);
			splinePoints.Add(to.Value);
			splinePoints = CatmullRomToBezier(splinePoints.ToArray(), 0.5);
		}

		/// <summary>
		/// Computes center minus (point minus center). For example, point (2,0) and center (0,0)
		/// give (-2,0).
		/// </summary>
		private Point SymmetricPoint(Point point, Point center)
		{
			Point result = new Point(0, 0);
			var vectorX = point.X - center.X;
			var vectorY = point.Y - center.Y;
			result.X = center.X - vectorX;
			result.Y = center.Y - vectorY;
			return result;
		}

		public void Draw(DrawingContext graphics, Pen pen)
		{
			PathGeometry geom = new PathGeometry();
			geom.Figures.Add(CreateFigure());
			// The null brush means the curve is stroked only, never filled.
			graphics.DrawGeometry(null, pen, geom);
		}

		public PathFigure CreateFigure()
		{
			var points = splinePoints;

			PathFigure figure = new PathFigure();
			figure.StartPoint = points[0];
			// The stored list is one start point followed by three points per segment: two control
			// points, then the endpoint. Stepping by 3 consumes one segment on each pass.
			for (int i = 0; i < points.Count - 1; i += 3)
			{
				figure.Segments.Add(new BezierSegment(
					points[i + 1],
					points[i + 2],
					points[i + 3],
					true));
			}
			return figure;
		}

		private List<Point> CatmullRomToBezier(Point[] p, double alpha)
		{
			List<Point> result = new List<Point>();
			int startIndex = 1;
			int endIndex = p.Length - 2;

			// Each pass builds the segment from p[i] to p[i+1], using p[i-1] and p[i+2] as
			// neighbours, so the padding points are never endpoints. For 3 input points the padded
			// array holds 5, i runs from 1 to 2, and the result is two segments and 7 points.
			for (int i = startIndex; i < endIndex; i++)
			{
				int p1 = (i + 1) % p.Length;
				int p2 = (p1 + 1) % p.Length;
				int p0 = i - 1 < 0 ? p.Length - 1 : i - 1;

				Vector point0 = (Vector)p[p0];
				Vector point1 = (Vector)p[i];
				Vector point2 = (Vector)p[p1];
				Vector point3 = (Vector)p[p2];

				double d1 = Vector.Subtract(point1, point0).Length;
				double d2 = Vector.Subtract(point2, point1).Length;
				double d3 = Vector.Subtract(point3, point2).Length;

				Vector cp1;
				// A zero-length neighbour span, as from a duplicated point, would divide by zero,
				// so the control point falls back to the segment's own start. The d3 check does
				// the same for the segment's end.
				if (Math.Abs(d1) < 0.00001)
					cp1 = point1;
				else
				{
					cp1 = Vector.Multiply(point2, Math.Pow(d1, 2 * alpha));
					cp1 = Vector.Subtract(cp1, Vector.Multiply(point0, Math.Pow(d2, 2 * alpha)));
					cp1 = Vector.Add(cp1, Vector.Multiply(point1, 2 * Math.Pow(d1, 2 * alpha) + 3 * Math.Pow(d1, alpha) * Math.Pow(d2, alpha) + Math.Pow(d2, 2 * alpha)));
					cp1 = Vector.Multiply(cp1, 1 / (3 * Math.Pow(d1, alpha) * (Math.Pow(d1, alpha) + Math.Pow(d2, alpha))));
				}

				Vector cp2;
				if (Math.Abs(d3) < 0.00001)
					cp2 = point2;
				else
				{
					cp2 = Vector.Multiply(point1, Math.Pow(d3, 2 * alpha));
					cp2 = Vector.Subtract(cp2, Vector.Multiply(point3, Math.Pow(d2, 2 * alpha)));
					cp2 = Vector.Add(cp2, Vector.Multiply(point2, 2 * Math.Pow(d3, 2 * alpha) + 3 * Math.Pow(d3, alpha) * Math.Pow(d2, alpha) + Math.Pow(d2, 2 * alpha)));
					cp2 = Vector.Multiply(cp2, 1 / (3 * Math.Pow(d3, alpha) * (Math.Pow(d3, alpha) + Math.Pow(d2, alpha))));
				}

				// The start point is added only once, because each later segment begins at the
				// previous segment's endpoint.
				if (i == startIndex)
					result.Add((Point)point1);
				result.Add((Point)cp1);
				result.Add((Point)cp2);
				result.Add((Point)point2);
			}
			return result;
		}

		/// <summary>
		/// Filled once by the constructor in the Bezier layout that CreateFigure walks.
		/// </summary>
		private List<Point> splinePoints;
	}
}
