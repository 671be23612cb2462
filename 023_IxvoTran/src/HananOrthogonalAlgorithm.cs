/*
 * Computes circles around point sets and does plane geometry on PointD values. Circle.FromPoints
 * handles two or three points directly and shrinks larger sets to a triangle of points, using
 * GeometryUtil's law-of-cosines angles, before calling FromDiameter or FromThreePoints. ToPolar
 * and FromPolar convert between cartesian points and (angle, radius) pairs, and RotateAround
 * chains them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

internal class LayoutNode
{
	internal Vertex Owner;
	internal List<LayoutNode> Children;
	internal double Prelim, Modifier, Shift, Change, Extent, Offset;
}

internal class Circle
{
	internal double CenterX;
	internal double CenterY;
	internal double Radius;

	internal Circle(double x, double y, double r)
	{
		this.CenterX = x;
		this.CenterY = y;
		this.Radius = r;
	}

	internal static Circle FromPoints(List<PointD> cycle)
	{
		if (cycle.Count == 2)
		{
			return FromDiameter(cycle[0], cycle[1]);
		}
		else if (cycle.Count == 3)
		{
			// Takes the first pair whose diameter circle holds the third point; only if none does,
			// it uses the circle through all three.
			return DiameterContaining(cycle[0], cycle[1], cycle[2])
				?? DiameterContaining(cycle[1], cycle[2], cycle[0])
				?? DiameterContaining(cycle[0], cycle[2], cycle[1])
				?? FromThreePoints(cycle[0], cycle[1], cycle[2]);
		}
		else
		{
			// node with highest y
			PointD maxY = new PointD(0, double.MaxValue);
			foreach (var p in cycle)
				if (p.Y < maxY.Y)
					maxY = p;

			double minPhi = double.MaxValue;
			PointD minPhiPoint = new PointD();

			// reduce it to the simplest case
			foreach (var p in cycle)
			{
				if (maxY.Equals(p))
					continue;

				// point to complete right triangle
				PointD q = new PointD(p.X, maxY.Y);

				// Angle at maxY between p and the horizontal through maxY; the smallest one picks
				// the second vertex.
				double cphi = GeometryUtil.AngleAt(maxY, p, q);

				if (cphi < minPhi)
				{
					minPhi = cphi;
					minPhiPoint = p;
				}
			}

			Set<PointD> remove = new Set<PointD>();
			while (true)
			{
				minPhi = double.MaxValue;

				PointD minPhiPointO = new PointD();
				foreach (var p in cycle)
				{
					if (maxY.Equals(p))
						continue;

					if (minPhiPoint.Equals(p))
						continue;

					if (remove.Contains(p))
						continue;

					// Angle under which p sees the chord maxY–minPhiPoint; the smallest picks the
					// third vertex, skipping points already dropped.
					double psi = GeometryUtil.AngleAt(p, maxY, minPhiPoint);

					if (psi < minPhi)
					{
						minPhi = psi;
						minPhiPointO = p;
					}
				}

				double phi1 = minPhi;
				double phi2 = GeometryUtil.AngleAt(maxY, minPhiPoint, minPhiPointO);
				// phi1 is the angle at minPhiPointO, phi2 the angle at maxY, phi3 the angle at
				// minPhiPoint.
				double phi3 = Math.PI - phi1 - phi2;

				if (phi1 < Math.PI / 2 && phi2 < Math.PI / 2 && phi3 < Math.PI / 2)	// original case, no angle is > 90°
				{
					return FromThreePoints(maxY, minPhiPoint, minPhiPointO);
				}
				else if (phi1 >= Math.PI / 2)
				{
					// A non-acute angle at minPhiPointO puts it inside or on the circle over this
					// chord.
					return FromDiameter(maxY, minPhiPoint);
				}
				else if (phi2 >= Math.PI / 2)
				{
					// A non-acute angle at a chord end drops that end in favour of minPhiPointO
					// and repeats.
					remove.Add(maxY);
					maxY = minPhiPointO;
				}
				else if (phi3 >= Math.PI / 2)
				{
					remove.Add(minPhiPoint);
					minPhiPoint = minPhiPointO;
				}
				else
				{
					// Reached only if an angle is NaN; the method then returns null.
					break;
				}
			}

			return null;
		}
	}

	internal static Circle FromThreePoints(PointD a, PointD b, PointD c)
	{
		// assuming no zero division can occur

		// special cases
		if (a.X == b.X)
		{
			// These swaps keep a vertical pair out of the slopes below, which would divide by
			// zero.
			var tmp = c;
			c = b;
			b = tmp;
		}
		else if (c.X == b.X)
		{
			var tmp = a;
			a = b;
			b = tmp;
		}

		double ax = a.X, ay = a.Y;
		double bx = b.X, by = b.Y;
		double cx = c.X, cy = c.Y;

		double fac1 = (by - ay) / (bx - ax);
		double fac2 = (cy - by) / (cx - bx);

		// Equal slopes mean the points are collinear, so no circle passes through all three.
		if (fac2 == fac1)
			return null;

		// Intersects the perpendicular bisectors of a–b and b–c. For a=(0,0), b=(2,2), c=(4,0):
		// fac1=1, fac2=-1, x=(0-2-6)/-4=2, y=-(2-1)/1+1=0, r=2.
		double x = (fac1 * fac2 * (ay - cy) + fac2 * (ax + bx) - fac1 * (bx + cx)) / (2.0 * (fac2 - fac1));
		double y = fac1 != 0 ? -(x - (ax + bx) / 2) / fac1 + (ay + by) / 2 : -(x - (bx + cx) / 2) / fac2 + (by + cy) / 2;

		double vx = x - ax;
		double vy = y - ay;
		double r = Math.Sqrt(vx * vx + vy * vy);

		return new Circle(x, y, r);
	}

	private static Circle DiameterContaining(PointD a, PointD b, PointD c)
	{
		Circle e = FromDiameter(a, b);
		return GeometryUtil.Distance(c, new PointD(e.CenterX, e.CenterY)) <= e.Radius ? e : null;
	}

	internal static Circle FromDiameter(PointD a, PointD b)
	{
		double x = (a.X + b.X) / 2;
		double y = (a.Y + b.Y) / 2;

		double vx = x - a.X;
		double vy = y - a.Y;
		double r = Math.Sqrt(vx * vx + vy * vy);

		return new Circle(x, y, r);
	}
}

internal static class GeometryUtil
{
	internal static double Distance(PointD v1, PointD v2)
	{
		double dx = v1.X - v2.X;
		double dy = v1.Y - v2.Y;
		return Math.Sqrt(dx * dx + dy * dy);
	}

	internal static double AngleAt(PointD v1, PointD v2, PointD v3)
	{
		if (v2.X == v3.X && v2.Y == v3.Y) return 0;

		double a = Distance(v1, v2);
		double b = Distance(v1, v3);
		double c = Distance(v2, v3);

		// v1 on v2 or v3 gives π/2, the angle to a point straight above or below v1.
		if (a == 0 || b == 0) return Math.PI / 2;

		// The law of cosines gives the angle at v1.
		return Math.Acos((a * a + b * b - c * c) / (2 * a * b));
	}

	/// <summary>
	/// Compute polar coordinates with origin at point 1
	/// </summary>
	internal static PointD ToPolar(PointD p1, PointD p2)
	{
		// spoof if they're the same
		if (p1.Equals(p2))
			return new PointD(0, 0);

		double dx = p2.X - p1.X;
		double dy = p2.Y - p1.Y;

		double r = Distance(p1, p2);
		// X holds the angle and Y the radius. dy is negated because Y grows downward, and atan's
		// half-turn range needs π added for dx<0; for example, dx=-1, dy=0 gives π.
		double angle = Math.Atan(-dy / dx);

		// manual quadrant correction
		if (dx < 0)
			angle += Math.PI;

		return new PointD(angle, r);
	}

	/// <summary>
	/// Compute cartesian coordinates with origin at p
	/// </summary>
	internal static PointD FromPolar(PointD p, PointD polar)
	{
		if (polar.Y == 0)
			return p;

		return new PointD(p.X + Math.Cos(polar.X) * polar.Y, 
			p.Y - Math.Sin(polar.X) * polar.Y);
	}

	internal static PointD RotateAround(PointD newOrigin, PointD p, double adjustAngle)
	{
		// Turns newOrigin's polar position around p by adjustAngle, so newOrigin, not p, is the
		// point rotated.
		PointD pPolarAroundO1 = ToPolar(p, newOrigin);
		pPolarAroundO1.X += adjustAngle;

		return FromPolar(p, pPolarAroundO1);
	}
}
