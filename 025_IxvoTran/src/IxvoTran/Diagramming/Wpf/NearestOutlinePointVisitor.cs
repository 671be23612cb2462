using System.Windows;
using System.Windows.Media;
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Visitor that can be used to find the closest point on the outline of a set of
	/// geometries to a given point.
	/// </summary>
	internal class NearestOutlinePointVisitor : DrawingVisitor
	{
		private Point point;
		private Point nearestPoint;
		private double nearestDistanceSq;

		/// <summary>
		/// Determines which point on the visual is nearest to the given one.
		/// </summary>
		public static Point GetNearestOutlinePointStatic(Visual v, Point point)
		{
			NearestOutlinePointVisitor iv = new NearestOutlinePointVisitor();
			return iv.GetNearestOutlinePoint(v, point);
		}

		/// <summary>
		/// Determines which point on the visual is nearest to the given one.
		/// </summary>
		public Point GetNearestOutlinePoint(Visual v, Point point)
		{
			this.point = point;
			// If no geometry is visited, the result stays the default point.
			nearestDistanceSq = double.MaxValue;
			Accept(v);
			return nearestPoint;
		}

		public override bool Visit(GeometryDrawing d, TransformGroup tg)
		{
			//we need the outline of the geometry, and all Bezier segment
			//must be linearized and the geometry transformed into diagram coords.
			Point pt = new Point(); 
			Point q1 = new Point();
			Point q2 = new Point();

			// Uses the stroked outline so the nearest point lies on the shape's edge.
			var g = ((PathGeometry)d.Geometry.GetOutlinedPathGeometry()).GetFlattenedPathGeometry();
			
			foreach (PathFigure f in g.Figures)
			{
				q2 = tg.Transform(f.StartPoint);
				var pe = Porting.Points(f);

				foreach (Point q3 in pe)
				{
					q1 = q2;
					q2 = tg.Transform(q3);

					pt = Utilities.DistancePoint(point, q1, q2);
					double d2 = Utilities.DistanceSq(pt, point);
					if (d2 < nearestDistanceSq)
					{
						nearestPoint = pt;
						nearestDistanceSq = d2;
					}
				}
			}
			return true;
		}
	}
}
