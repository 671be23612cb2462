using System;
using System.Windows;

namespace IxvoTran.Geometry2D
{
	/// <summary>
	/// Defines 2 dimensional line segments.
	/// </summary>
	public class Line
	{
		/// <summary>
		/// Initializes a new instance of the Line class.
		/// </summary>
		/// <param name="a">Point A of the line segment.</param>
		/// <param name="b">Point B of the line segment.</param>
		public Line(Point a, Point b)
		{
			_a = a;
			_b = b;
		}

		/// <summary>
		/// Initializes a new instance of the Line class.
		/// </summary>
		/// <param name="line">A Line to copy.</param>
		public Line(Line line)
		{
			_a = line._a;
			_b = line._b;
		}

		/// <summary>
		/// Returns the intersection point of two lines.
		/// </summary>
		/// <param name="a">A point determining a line.</param>
		/// <param name="b">A point determining a line.</param>
		/// <returns>Intersection point, given as structure with double.PositiveInfinity,
		/// if there are no intersections at all.</returns>
		public Point IntersectLine(Point a, Point b)
		{
			// Infinity marks "no intersection", which includes two vertical lines, even coincident
			// ones.
			Point pt = new Point(double.PositiveInfinity, double.PositiveInfinity);

			if (_a.X == _b.X && a.X == b.X)
				return pt;
			else
			{
				// A vertical line has no slope, so its X is substituted into the other line's
				// equation.
				if (_a.X == _b.X)
				{
					double coeff2 = (a.Y - b.Y) / (a.X - b.X);
					double composite2 = (a.X * b.Y - b.X * a.Y) / (a.X - b.X);
					pt.X = _a.X;
					pt.Y = coeff2 * pt.X + composite2;
					return pt;
				}

				if (a.X == b.X)
				{
					double coeff1 = (_a.Y - _b.Y) / (_a.X - _b.X);
					double composite1 = (_a.X * _b.Y - _b.X * _a.Y) / (_a.X - _b.X);
					pt.X = a.X;
					pt.Y = coeff1 * pt.X + composite1;
					return pt;
				}

				// Each line is expressed as y = coeff * x + composite. For example, (0,0)-(2,2)
				// gives coeff 1 and composite 0.
				double xcoeff1 = (_a.Y - _b.Y) / (_a.X - _b.X);
				double xcomposite1 = (_a.X * _b.Y - _b.X * _a.Y) / (_a.X - _b.X);
				double xcoeff2 = (a.Y - b.Y) / (a.X - b.X);
				double xcomposite2 = (a.X * b.Y - b.X * a.Y) / (a.X - b.X);
				// Equal slopes, meaning parallel or identical lines, leave the infinite result.
				if (xcoeff1 != xcoeff2)
				{
					pt.X = (xcomposite2 - xcomposite1) / (xcoeff1 - xcoeff2);
					pt.Y = (xcoeff1 * (xcomposite2 - xcomposite1) / (xcoeff1 - xcoeff2) +
							xcomposite1);
				}

				return pt;
			}
		}

		/// <summary>
		/// Returns the intersection point of two lines.
		/// </summary>
		/// <param name="line">Describes a line.</param>
		/// <returns>Intersection point, given as structure with double.PositiveInfinity,
		/// if no intersection exists.</returns>
		public Point IntersectLine(Line line)
		{
			return IntersectLine(line.A, line.B);
		}

		/// <summary>
		/// Returns the intersection point of two segments.
		/// </summary>
		/// <param name="a">A point determining a segment.</param>
		/// <param name="b">A point determining a segment.</param>
		/// <returns>Intersection point, given as structure with double.PositiveInfinity,
		/// if no intersection exists.</returns>
		public Point IntersectSegment(Point a, Point b)
		{
			Point intersection = IntersectLine(a, b);

			// On an axis where a segment is flat, Between widens the range by 0.0001 so rounding
			// in the computed intersection does not reject it.
			bool absX1 = _a.X == _b.X;
			bool absY1 = _a.Y == _b.Y;
			bool absX2 = a.X == b.X;
			bool absY2 = a.Y == b.Y;

			// An infinite intersection fails these range checks, so "no intersection" stays
			// infinite.
			if (Between(intersection.X, _a.X, _b.X, absX1) &&
				Between(intersection.Y, _a.Y, _b.Y, absY1) &&
				Between(intersection.X, a.X, b.X, absX2) &&
				Between(intersection.Y, a.Y, b.Y, absY2))
				return intersection;
			else
			{
				intersection.X = double.PositiveInfinity;
				intersection.Y = double.PositiveInfinity;
				return intersection;
			}
		}

		/// <summary>
		/// Returns the intersection point of two segments.
		/// </summary>
		/// <param name="line">Describes a line.</param>
		/// <returns>Intersection point, given as structure with double.PositiveInfinity,
		/// if no intersection exists.</returns>
		public Point IntersectSegment(Line line)
		{
			return IntersectSegment(line.A, line.B);
		}

		/// <summary>
		/// Returns a value indicating whether a point is within the line segment.
		/// </summary>
		public bool ContainsInSegment(Point point)
		{
			// Check if the point is exactly one of the line end points.
			if (point.Equals(_a) || point.Equals(_b))
				return true;

			//Shortcircuit the trivial cases
			if (!Bounds.Contains(point))
				return false;

			// Check if the point is in the horizontal or vertical line.
			if (_a.X == _b.X)
				return point.X == _a.X;
			if (_a.Y == _b.Y)
				return point.Y == _a.Y;

			// Check if the point is in the diagonal line.
			return
				(point.X - _a.X) * (_b.Y - _a.Y) == (point.Y - _a.Y) * (_b.X - _a.X);
		}

		private bool Between(double x, double y, double z, bool extend)
		{
			double min = Math.Min(y, z);
			double max = Math.Max(y, z);

			if (extend)
			{
				min -= 0.0001;
				max += 0.0001;
			}

			return (min <= x && x <= max);
		}

		/// <summary>
		/// Gets or sets the end point (A) of the line.
		/// </summary>
		public Point A
		{
			get { return _a; }
			set { _a = value; }
		}

		/// <summary>
		/// Gets or sets the end point (B) of the line.
		/// </summary>
		public Point B
		{
			get { return _b; }
			set { _b = value; }
		}

		/// <summary>
		/// Gets the bounds rectangle of the line.
		/// </summary>
		public Rect Bounds
		{
			get
			{
				// Building a Rect from two points orders the corners, so A and B may be given
				// either way round.
				return new Rect(_a, _b);
			}
		}

		private Point _a;
		private Point _b;
	}
}
