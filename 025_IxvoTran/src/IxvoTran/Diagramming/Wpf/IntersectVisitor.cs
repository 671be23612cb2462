using System;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Helper class used to calculate the exact intersection point of two vectors
	/// with the given drawing visual.
	/// </summary>
	internal class IntersectVisitor : DrawingVisitor
	{
		private Point startPoint;
		private Point endPoint;
		private Point bestCrossPoint;
		private double bestDistanceSq;
		private bool found;

		/// <summary>
		/// Determines the intersection point of the given vector with
		/// the drawing visual.
		/// </summary>
		public static bool IntersectStatic(Visual v, Size s, Point startPoint, Point endPoint, ref Point pt)
		{
			IntersectVisitor iv = new IntersectVisitor();
			bool res = iv.Intersect(v, startPoint, endPoint, ref pt);
			Rect rect = new Rect(s);
			// Falls back to the view's bounding rectangle when no hit exists or the hit lies
			// outside the size.
			if (!res || !rect.Contains(pt))
			{
				//if the point is off the visual, use the visual bounds
				RectangleGeometry rg = new RectangleGeometry(rect);
				GeometryCollection gc = Utilities.Intersections(rg, startPoint, endPoint);
				res = Utilities.Nearest(gc, endPoint, ref pt);
			}
			return res;
		}

		/// <summary>
		/// Determines the intersection point of the given vector with
		/// the drawing visual.
		/// </summary>
		public bool Intersect(Visual v, Point startPoint, Point endPoint, ref Point pt)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			found = false;
			// Reset per call, so one instance can be reused.
			bestDistanceSq = double.MaxValue;
			Accept(v);
			if (found)
				pt = bestCrossPoint;
			return found;
		}

		public override bool Visit(GeometryDrawing d, TransformGroup tg)
		{
			//to make the intersect visitor work with path geometries,
			//we need to flatten them and linearize all Bezier segments
			Point p = new Point();
			Point q1 = new Point();
			Point q2 = new Point();

			// Curves are flattened into line segments so only segment intersection tests are
			// needed.
			PathGeometry g = d.Geometry.GetFlattenedPathGeometry();
			foreach (PathFigure f in g.Figures)
			{
				q2 = tg.Transform(f.StartPoint);

				foreach (Point q3 in Porting.Points(f))
				{
					q1 = q2;
					q2 = tg.Transform(q3);

					if (Utilities.SegmentIntersect(
						q1, q2, startPoint, endPoint, ref p))
					{
						// Ranks hits by the crossing point's distance to endPoint.
						double d2 = Utilities.DistanceSq(endPoint, p);
						if (d2 < bestDistanceSq)
						{
							found = true;
							bestCrossPoint = p;
							bestDistanceSq = d2;
						}
					}
				}
			}
			return true;
		}
	}
}
