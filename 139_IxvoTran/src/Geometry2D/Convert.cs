using System;
using System.Windows;
using IxvoTran.Diagramming;

namespace IxvoTran.Geometry2D
{
	/// <summary>
	/// Provides common conversions in Cartesian and Polar coordinate systems.
	/// </summary>
	public static class Convert
	{
		/// <summary>
		/// Converts from polar to Cartesian coordinates.
		/// </summary>
		public static Point PolarToCartesian(Point coordCenter, double a, double r)
		{
			double rads = a.Radians();

			// Y is subtracted so angles run counterclockwise on a Y-down surface. For example, a
			// 90 and r 10 around (0,0) give (0,-10).
			return new Point(
				coordCenter.X + Math.Cos(rads) * r,
				coordCenter.Y - Math.Sin(rads) * r
			);
		}

		/// <summary>
		/// Converts from Cartesian to polar coordinates.
		/// </summary>
		public static void CartesianToPolar(Point coordCenter, Point point, ref double a, ref double r)
		{
			if (coordCenter == point)
			{
				a = r = 0;
				return;
			}

			double dx = point.X - coordCenter.X;
			double dy = point.Y - coordCenter.Y;

			r = coordCenter.Distance(point);
			// Atan yields -90..90 and dx < 0 adds 180, so the angle lies in -90..270. dx 0 divides
			// to an infinity and yields ±90.
			a = Math.Atan(-dy / dx) * 180 / Math.PI;

			if (dx < 0)
				a += 180;
		}
	}
}
