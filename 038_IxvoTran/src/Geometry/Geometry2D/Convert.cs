using System;
using System.Drawing;

namespace IxvoTran.Geometry.Geometry2D
{
	/// <summary>
	/// Converts coordinates between formats.
	/// </summary>
	public static class Convert
	{
		/// <summary>
		/// Converts polar coordinates to Cartesian.
		/// </summary>
		/// <param name="coordCenter">The center of the polar coordinate system in Cartesian coordinates.</param>
		/// <param name="angle">The polar angle of the point, in degrees.</param>
		/// <param name="radius">The distance of the point from the center.</param>
		/// <param name="cartesian">Receives the Cartesian coordinates of the point.</param>
		public static void PolarToCartesian(PointF coordCenter, float angle, float radius, ref PointF cartesian)
		{
			// Y is subtracted because screen Y grows downward, so positive angles turn
			// counter-clockwise on screen.
			double a = angle * Math.PI / 180;
			cartesian = new PointF(
				(float)(coordCenter.X + Math.Cos(a) * radius),
				(float)(coordCenter.Y - Math.Sin(a) * radius));
		}

		/// <summary>
		/// Converts Cartesian coordinates to polar.
		/// </summary>
		/// <param name="coordCenter">The center of the polar coordinate system in Cartesian coordinates.</param>
		/// <param name="point">The point in Cartesian coordinates.</param>
		/// <param name="angle">Receives the polar angle, in degrees, between -90 and 270.</param>
		/// <param name="radius">Receives the distance from the center.</param>
		public static void CartesianToPolar(PointF coordCenter, PointF point, ref float angle, ref float radius)
		{
			// A point on the center has no direction; it gets angle 0 and radius 0.
			if (coordCenter == point)
			{
				radius = 0;
				angle = 0;
				return;
			}

			double x = point.X - coordCenter.X;
			double y = point.Y - coordCenter.Y;
			radius = (float)Math.Sqrt(x * x + y * y);

			// Atan covers -90..90, so points to the left get 180 added.
			double a = Math.Atan(-y / x) * 180 / Math.PI;
			if (x < 0)
				a += 180;
			angle = (float)a;
		}
	}
}
