using System;
using System.Windows;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

internal class LinkGeometry
{
	private LinkShape shape;
	private PointCollection points;

	// number of segments
	private int segments;

	public LinkGeometry(LinkShape shape, PointCollection points)
	{
		// Cloned so later changes to the caller's collection do not alter the measured geometry.
		this.points = points.Clone();
		this.shape = shape;
		segments = shape == LinkShape.Bezier ?
			(this.points.Count - 1) / 3 : this.points.Count - 1;
	}

	/// <summary>
	/// Computes the length of the specified segment.
	/// </summary>
	/// <param name="seg">The segment whose length is computed.</param>
	public double SegmentLength(int seg)
	{
		switch (shape)
		{
			case LinkShape.Bezier:
			{
				// A Bezier segment spans four points starting at seg * 3, and neighbouring
				// segments share an end point, so segment 1 uses points 3 to 6.
				int idx = seg * 3;

				PointCollection bzpts = new PointCollection(
					Utilities.ApproxBezier(
						new Point[]
						{
							points[idx++],points[idx++],points[idx++],points[idx]
						}, 0, 30));
				double len = 0;
				// Length is the sum of the chords between the approximated sample points, slightly
				// under the true arc length.
				for (int j = 0; j < bzpts.Count - 1; j++)
				{
					Point pt1 = bzpts[j];
					Point pt2 = bzpts[j + 1];

					double dx = pt1.X - pt2.X;
					double dy = pt1.Y - pt2.Y;

					len += Math.Sqrt(dx * dx + dy * dy);
				}
				return (float)len;
			}
			case LinkShape.Polyline:
			case LinkShape.Cascading:
				// Straight shapes use the two points seg and seg + 1.
				return Utilities.Distance(points[seg], points[seg + 1]);
		}
		// Other shapes measure as zero.
		return 0;

	}

	/// <summary>
	/// Gets the index of the longest segment.
	/// </summary>
	public int LongestSegmentIndex()
	{
		int maxSeg = 0;
		double max = 0;
		for (int i = 0; i < segments; i++)
		{
			double dLength = SegmentLength(i);
			// A strict comparison keeps the first of equal segments, and index 0 is returned when
			// no length exceeds zero.
			if (dLength > max)
			{
				max = dLength;
				maxSeg = i;
			}
		}
		return maxSeg;
	}

	/// <summary>
	/// Returns the coordinates of the middle point of the specified segment.
	/// </summary>
	/// <param name="seg">The segment.</param>
	public Point SegmentMidpoint(int seg)
	{
		if (shape == LinkShape.Bezier)
		{
			int k = seg * 3;
			double x0 = points[k].X, y0 = points[k].Y;
			double x1 = points[++k].X, y1 = points[k].Y;
			double x2 = points[++k].X, y2 = points[k].Y;
			double x3 = points[++k].X, y3 = points[k].Y;

			// t is the parameter value, gt is (1-t)
			double t = 0.5, gt = (1 - t);

			// pre-calculate multipliers
			double m0 = gt * gt * gt;
			// At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
			double m1 = 3 * t * gt * gt;
			double m2 = 3 * t * t * gt;
			double m3 = t * t * t;

			double mx = m0 * x0 + m1 * x1 + m2 * x2 + m3 * x3,
				my = m0 * y0 + m1 * y1 + m2 * y2 + m3 * y3;

			return new Point((float)mx, (float)my);
		}
		else
		{
			Point a = points[seg];
			Point b = points[seg + 1];

			return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}
	}

	/// <summary>
	/// Converts one millimeter into
	/// another measurement unit.
	/// </summary>
	/// <param name="mu">The target unit.</param>
	public static float UnitsPerMillimeter(GraphicsUnit mu)
	{
		return (float)GraphicsUnit.Millimeter.Convert(1, mu);
	}
}
