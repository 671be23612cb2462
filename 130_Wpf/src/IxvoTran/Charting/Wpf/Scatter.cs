using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A marker drawn at a data point of a line series, or for a bar annotation. Its shape is
	/// centred on the point it is placed at.
	/// </summary>
	public class Scatter : ChartElement
	{
		internal Point _center;
		internal double _scatterSize;
		internal ScatterType _scatterType;
		internal int _scatterIndex;
		internal int _seriesIndex;

		/// <summary>
		/// False when clipping to the plot area hides the marker.
		/// </summary>
		internal bool clipVisible = true;

		/// <summary>
		/// Gets the data point the marker stands for.
		/// </summary>
		public Point Center => _center;

		/// <summary>
		/// Creates the marker's shape, drawn around (0, 0) so that placing it at a point centres it
		/// there. The stick types draw a line of the marker size to the right of (horizontal) or
		/// below (vertical) the point.
		/// </summary>
		public override Shape CreateShape()
		{
			double r = _scatterSize / 2;
			Geometry geometry;
			switch (_scatterType)
			{
				case ScatterType.Square:
					geometry = new RectangleGeometry(new Rect(-r, -r, _scatterSize, _scatterSize));
					break;
				case ScatterType.Diamond:
					geometry = Polygon(new Point(0, -r), new Point(r, 0), new Point(0, r), new Point(-r, 0));
					break;
				case ScatterType.Triangle:
					geometry = Polygon(new Point(0, -r), new Point(r, r), new Point(-r, r));
					break;
				case ScatterType.InvertedTriangle:
					geometry = Polygon(new Point(-r, -r), new Point(r, -r), new Point(0, r));
					break;
				case ScatterType.Cross:
					geometry = Lines(new Point(-r, -r), new Point(r, r), new Point(-r, r), new Point(r, -r));
					break;
				case ScatterType.Plus:
					geometry = Lines(new Point(-r, 0), new Point(r, 0), new Point(0, -r), new Point(0, r));
					break;
				case ScatterType.Star:
					geometry = Lines(new Point(-r, 0), new Point(r, 0), new Point(0, -r), new Point(0, r),
						new Point(-r * 0.7, -r * 0.7), new Point(r * 0.7, r * 0.7), new Point(-r * 0.7, r * 0.7), new Point(r * 0.7, -r * 0.7));
					break;
				case ScatterType.HorStick:
					geometry = Lines(new Point(0, 0), new Point(_scatterSize, 0));
					break;
				case ScatterType.VertStick:
					geometry = Lines(new Point(0, 0), new Point(0, _scatterSize));
					break;
				default:
					geometry = new EllipseGeometry(new Point(0, 0), r, r);
					break;
			}
			return ApplyAppearance(new Path { Data = geometry });
		}

		static Geometry Polygon(params Point[] points)
		{
			PathFigure figure = new PathFigure { StartPoint = points[0], IsClosed = true };
			for (int i = 1; i < points.Length; i++)
				figure.Segments.Add(new LineSegment(points[i], true));
			return new PathGeometry(new[] { figure });
		}

		static Geometry Lines(params Point[] ends)
		{
			GeometryGroup group = new GeometryGroup();
			for (int i = 0; i + 1 < ends.Length; i += 2)
				group.Children.Add(new LineGeometry(ends[i], ends[i + 1]));
			return group;
		}
	}
}
