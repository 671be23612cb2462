/*
 * Fits an ellipse through three points for a given rotation and axis ratio, then turns the first
 * and last points into a start angle and signed sweep around the fitted center. The constructor
 * calls SolveEllipse for center and radii, rotates the points about that center, converts them to
 * polar angles, and uses the turn direction of the original points to pick the sweep's sign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Utilities = IxvoTran.Utilities;

internal class ArcGeometry
{
	public Point Center { get; set; }
	public Rect Bounds { get; set; }
	public double Start { get; set; }
	public double Sweep { get; set; }

	public ArcGeometry(List<Point> corners, double rotate, double tolerance)
	{
		// SolveEllipse takes radians, while Matrix.Rotate below takes degrees.
		var rotationRadian = rotate * System.Math.PI / 180;
		double centerX, centerY, radiusX, radiusY;
		SolveEllipse(
			corners[0].X, corners[0].Y, 
			corners[1].X, corners[1].Y, 
			corners[2].X, corners[2].Y, 
			rotationRadian, tolerance, 
			out centerX, out centerY, out radiusX, out radiusY);
		var startAngle = 0.0;
		var startRadius = 0.0;
		var midAngle = 0.0;
		var midRadius = 0.0;
		var endAngle = 0.0;
		var endRadius = 0.0;

		var points = new List<Point>(corners);

		// Rotating the points about the fitted center makes the polar angles below measured in the
		// ellipse's own axes.
		if (rotate != 0)
		{
			var m = new System.Windows.Media.Matrix();
			m.Translate(-centerX, -centerY);
			m.Rotate(rotate);
			m.Translate(centerX, centerY);
			var pts = points.ToArray();
			m.Transform(pts);
			points.Clear();
			points.AddRange(pts);
		}
		this.Center = new Point(centerX, centerY);
		IxvoTran.Geometry2D.Convert.CartesianToPolar(this.Center, points[0], ref startAngle, ref startRadius);
		IxvoTran.Geometry2D.Convert.CartesianToPolar(this.Center, points[1], ref midAngle, ref midRadius);
		IxvoTran.Geometry2D.Convert.CartesianToPolar(this.Center, points[2], ref endAngle, ref endRadius);

		var width = radiusX;
		var height = radiusY;

		// Bounds is axis-aligned around the center with half-sizes radiusX and radiusY; it ignores
		// the rotation.
		this.Bounds = new Rect(Center.X - width, Center.Y - height, 2 * width, 2 * height);

		// Direction comes from the unrotated corners; rotating all points about one center leaves
		// the turn direction the same.
		var clockWise = Utilities.Ccw(corners[0], corners[1], corners[2]) == 1;

		startAngle = -startAngle;
		endAngle = -endAngle;
		// Start is stored before either branch below adds 360, so it keeps the unadjusted angle.
		this.Start = startAngle;

		// Clockwise gives a sweep of 0 up to 360: start 350 and end 10 make end 370, sweep 20.
		// Otherwise the sweep is negative: start 10 and end 350 make start 370, sweep -20.
		if (clockWise)
		{
			if (endAngle < startAngle)
				endAngle += 360;

			this.Sweep = endAngle - startAngle;
		}
		else
		{
			if (startAngle < endAngle)
				startAngle += 360;

			this.Sweep = endAngle - startAngle;
		}
	}

	/// <summary>
	/// Solves for the center of an ellipse rotated by rot radians with radiusX = tol * radiusY
	/// through three points. All outputs stay NaN when tol is near zero or no single center exists.
	/// </summary>
	public static void SolveEllipse(double x, double y,
		double xa, double ya,
		double xb, double yb, double rot, double tol,
		out double centerX, out double centerY, out double radiusX, out double radiusY)
	{
		centerX = double.NaN;
		centerY = double.NaN;
		radiusX = double.NaN;
		radiusY = double.NaN;

		if (System.Math.Abs(tol) < 1e-8) return;

		var cdelta = System.Math.Cos(rot);
		var sdelta = System.Math.Sin(rot);

		var dx1 = x * cdelta + y * sdelta;
		var dy1 = x * sdelta - y * cdelta;

		var dx2 = xa * cdelta + ya * sdelta;
		var dy2 = xa * sdelta - ya * cdelta;

		var dx3 = xb * cdelta + yb * sdelta;
		var dy3 = xb * sdelta - yb * cdelta;

		var tol2 = System.Math.Pow(tol, 2);

		// Subtracting the ellipse equation at the first point from that at the second gives
		// (C+F)·centerX + (D+G)·centerY = -(B+E); the e-suffixed terms do the same with the third
		// point.
		var B = System.Math.Pow(dx2, 2) - System.Math.Pow(dx1, 2);

		var C = 2 * cdelta * (dx1 - dx2);
		var D = 2 * sdelta * (dx1 - dx2);

		var E = (System.Math.Pow(dy2, 2) - System.Math.Pow(dy1, 2)) * tol2;
		var F = 2 * sdelta * (dy1 - dy2) * tol2;
		var G = 2 * cdelta * (dy2 - dy1) * tol2;

		var Be = System.Math.Pow(dx3, 2) - System.Math.Pow(dx1, 2);
		var Ce = 2 * cdelta * (dx1 - dx3);
		var De = 2 * sdelta * (dx1 - dx3);

		var Ee = (System.Math.Pow(dy3, 2) - System.Math.Pow(dy1, 2)) * tol2;
		var Fe = 2 * sdelta * (dy1 - dy3) * tol2;
		var Ge = 2 * cdelta * (dy3 - dy1) * tol2;

		// q is the determinant of those two linear equations; near zero, as with collinear points,
		// the NaN outputs remain.
		var q = (D + G) * (Ce + Fe) - (De + Ge) * (C + F);

		if (System.Math.Abs(q) < 1e-8) return;

		var h = (C + F);

		centerY = ((Ee + Be) * (C + F) - (B + E) * (Ce + Fe)) / q;
		// centerX comes from the first equation unless its coefficient h is near zero, then from
		// the second.
		if (System.Math.Abs(h) < 1e-8)
			centerX = -(Be + (centerY * De) + Ee + (centerY * Ge)) / (Ce + Fe);
		else
			centerX = -(B + (centerY * D) + E + (centerY * G)) / h;

		// With (u, v) the first point's offset in the rotated frame, u²/(tol·r)² + v²/r² = 1 gives
		// this r. Points (1,0), (0,1), (-1,0) with rot 0 and tol 1 yield center (0,0) and both
		// radii 1.
		radiusY = System.Math.Sqrt(
						  (
							 System.Math.Pow(
								((x - centerX) * cdelta) + ((y - centerY) * sdelta), 2)
							  + System.Math.Pow(
								((x - centerX) * sdelta) - ((y - centerY) * cdelta), 2) * tol2) / tol2);
		radiusX = tol * radiusY;
	}
}
