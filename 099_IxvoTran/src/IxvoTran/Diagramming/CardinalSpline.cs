/*
 * Turns a polyline route into cubic Bezier points for a smooth curve through every route point,
 * and builds XAML path figures from them. The constructor pads the route with one extra point at
 * each end, then Calculate replaces the padded list with the first route point followed by three
 * points per segment (two control points, then the segment end).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Calculates control points for a Cardinal spline
	/// </summary>
	internal class CardinalSpline
	{
		private List<Point> points;

		public CardinalSpline(IList<Point> route) : this(route, null, null)
		{
		}
		
		/// <summary>
		/// sp and ep act as neighbours beyond the first and last route points; they only shape the
		/// end tangents and do not appear in the output. The route needs at least two points.
		/// </summary>
		public CardinalSpline(IList<Point> route, Point? sp, Point? ep)
		{
			if(sp == null)
				sp = LineExtentPoint(route[1], route[0]);
			
			if(ep == null)
				ep = LineExtentPoint(route[route.Count - 2], route[route.Count - 1]);
			
			Debug.Assert(sp != null, "sp != null");
			Debug.Assert(ep != null, "ep != null");
			
			points = new List<Point>(route);
			points.Insert(0, sp.Value);
			points.Add(ep.Value);
			
			points = Calculate(points.ToArray(), 0.5f);			
		}

		/// <summary>
		/// For p1 (0,0) and p2 (10,0) the result is (20,0), i.e. 2*p2 - p1.
		/// </summary>
		private Point LineExtentPoint(Point p1, Point p2)
		{
			// Returns a point twice as far as P2 from P1, 
			// but on a straight line extending from P1 to P2
			// End result is that the actual line begins at P2,
			// which represents the connection point with the node (triangle)

			Point EP = new Point(0, 0);
			
			double DX = p1.X - p2.X;
			double DY = p1.Y - p2.Y;
			
			EP.X = p2.X - DX;
			EP.Y = p2.Y - DY;
			
			return EP;
		}

		internal List<Point> Points 
		{ 
			get { return points; } 
		}

		public PathFigure GetFigure()
		{
			var pts = points;
			var figure = new PathFigure();
			figure.StartPoint = pts[0];
			for (int i = 0; i < pts.Count - 1; i += 3)
			{
				var segment = figure.Segments;
				var bezier = new BezierSegment() { Point1 = pts[i + 1], Point2 = pts[i + 2], Point3 = pts[i + 3] };
				segment.Add(bezier);
			}

			return figure;
		}

		/// <summary>
		/// Appends segments only, so the figure must already start at pts[0].
		/// </summary>
		public void FillFigure(PathFigure figure)
		{
			var pts = points;
			for (int i = 0; i < pts.Count - 1; i += 3)
			{
				var segment = figure.Segments;
				var bezier = new BezierSegment() { Point1 = pts[i + 1], Point2 = pts[i + 2], Point3 = pts[i + 3] };
				segment.Add(bezier);
			}
		}

		/// <summary>
		/// Each j builds the segment from rout[j] to rout[j+1], with rout[j-1] and rout[j+2] as
		/// neighbours; a 3-point route padded to 5 gives j = 1, 2 and 7 output points.
		/// </summary>
		private List<Point> Calculate(Point[] rout, double k)
		{
			List<Point> res = new List<Point>();

			for (int j = 1; j < rout.Length - 2; j++)
			{
				int i2 = (j + 1) % rout.Length;
				int i3 = (i2 + 1) % rout.Length;
				int i1 = (j - 1) < 0 ? rout.Length - 1 : j - 1;

				Vector p1 = new Vector(rout[i1]);
				Vector p1_ = new Vector(rout[j]);

				Vector p2 = new Vector(rout[j]);
				Vector p2_ = new Vector(rout[i2]);
				Vector p3 = new Vector(rout[i3]);

				double t1 = (Vector.Subtract(p2, p1).Length);
				double t2 = (Vector.Subtract(p2_, p2).Length);
				double t3 = (Vector.Subtract(p3, p2_).Length);

				// Chord lengths raised to k weight the tangents; a zero-length chord to the
				// previous point puts v1 on the segment start instead of dividing by zero.
				Vector v1;
				if (Math.Abs(t1) < 0.00001)
					v1 = p2;
				else
				{
					v1 = Vector.Multiply(p2_, Math.Pow(t1, 2 * k));
					v1 = Vector.Subtract(v1, Vector.Multiply(p1, Math.Pow(t2, 2 * k)));
					v1 = Vector.Add(v1, Vector.Multiply(p2, 2 * Math.Pow(t1, 2 * k) + 3 * Math.Pow(t1, k) * Math.Pow(t2, k) + Math.Pow(t2, 2 * k)));
					v1 = Vector.Multiply(v1, 1 / (3 * Math.Pow(t1, k) * (Math.Pow(t1, k) + Math.Pow(t2, k))));
				}

				Vector v2;
				if (Math.Abs(t3) < 0.00001)
					v2 = p2_;
				else
				{
					v2 = Vector.Multiply(p2, Math.Pow(t3, 2 * k));
					v2 = Vector.Subtract(v2, Vector.Multiply(p3, Math.Pow(t2, 2 * k)));
					v2 = Vector.Add(v2, Vector.Multiply(p2_, 2 * Math.Pow(t3, 2 * k) + 3 * Math.Pow(t3, k) * Math.Pow(t2, k) + Math.Pow(t2, 2 * k)));
					v2 = Vector.Multiply(v2, 1 / (3 * Math.Pow(t3, k) * (Math.Pow(t3, k) + Math.Pow(t2, k))));
				}

				// The segment start is written once; later segments begin at the previous
				// segment's end.
				if (j == 1)
				{
					res.Add((Point)p1_);
				}
				
				res.Add((Point)v1);
				res.Add((Point)v2);
				res.Add((Point)p2_);
			}

			return res;
		}
	}
}
