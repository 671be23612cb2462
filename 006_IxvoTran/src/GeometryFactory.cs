/*
 * Builds closed WPF PathGeometry shapes: straight-edged quadrilaterals, and bands between two
 * radius curves around a centre point. CreateQuad and CreateArcBand pass true for every stroke
 * flag to their Detailed variants. In the Detailed variants, each flag sets IsStroked on one edge,
 * so that edge can be filled but left undrawn. Angles are in degrees from the positive x axis, and
 * because WPF's y axis points down, increasing angles turn clockwise on screen.
 */
using System;
using System.Windows;
using System.Windows.Media;

internal class GeometryFactory
{
	public static Geometry CreateQuad(double x, double y, double left, double right,
		double top, double bottom, double topSide, bool fillRect)
	{
		return CreateQuadDetailed(x, y, left, right, top, bottom, topSide, fillRect, true, true, true, true);
	}

	public static Geometry CreateQuadDetailed(
		double x,
		double y,
		double left,
		double right,
		double top,
		double bottom,
		double topSide,
		bool fillRect,
		bool isLeftSideStroked,
		bool isRightSideStroked,
		bool isBottomStroked,
		bool isTopStroked)
	{
		PathFigure figure = new PathFigure();

		// With fillRect, left and right are x offsets on row y + topSide, and bottom and top are x
		// offsets on row y. Otherwise the same values become y offsets on column x and on column x
		// + topSide.
		if (fillRect)
		{
			figure.StartPoint = new Point(x + left, y + topSide);
			figure.Segments.Add(new LineSegment(new Point(x + right, y + topSide), isLeftSideStroked));
			figure.Segments.Add(new LineSegment(new Point(x + bottom, y), isTopStroked));
			figure.Segments.Add(new LineSegment(new Point(x + top, y), isRightSideStroked));
			figure.Segments.Add(new LineSegment(new Point(x + left, y + topSide), isBottomStroked));
		}
		else
		{
			figure.StartPoint = new Point(x, y + left);
			figure.Segments.Add(new LineSegment(new Point(x, y + right), isLeftSideStroked));
			figure.Segments.Add(new LineSegment(new Point(x + topSide, y + bottom), isTopStroked));
			figure.Segments.Add(new LineSegment(new Point(x + topSide, y + top), isRightSideStroked));
			figure.Segments.Add(new LineSegment(new Point(x, y + left), isBottomStroked));
		}
		figure.IsClosed = true;

		PathGeometry geometry = new PathGeometry();
		geometry.Figures.Add(figure);
		return geometry;
	}

	public static Geometry CreateArcBand(double x, double y, double inR, double outR,
							 double inEndR, double outEndR, double startDeg, double endDeg)
	{
		return CreateArcBandDetailed(x, y, inR, outR, inEndR, outEndR, startDeg, endDeg, true, true, true, true);
	}

	public static Geometry CreateArcBandDetailed(
		double x,
		double y,
		double inR,
		double outR,
		double inEndR,
		double outEndR,
		double startDeg,
		double endDeg,
		bool showArcArc1,
		bool showArcSegm2,
		bool showSegmArc,
		bool showArcArc2)
	{
		PathFigure figure = new PathFigure();

		double angle = startDeg;
		// The inner edge's radius moves linearly from inR at startDeg to inEndR at endDeg; for
		// example, inR 10 and inEndR 20 over 0 to 90 degrees gives 15 at 45.
		double radiusSide = GetInterpolatedValue(inR, inEndR, startDeg, endDeg, angle);
		figure.StartPoint = new Point(x + radiusSide * Math.Cos(DegToRad(angle)),
			y + radiusSide * Math.Sin(DegToRad(angle)));

		// Each edge is approximated by 40 arcs, so 0 to 90 degrees gives steps of 2.25 degrees; if
		// endDeg is below startDeg the step is negative and the sweep runs counterclockwise.
		int count = 40;
		double step = (endDeg - startDeg) / count;
		for (int i = 0; i < count; i++)
		{
			double nextAngle = startDeg + (i + 1) * step;
			double nextRadius = GetInterpolatedValue(inR, inEndR, startDeg, endDeg, nextAngle);
			Point point = new Point(x + nextRadius * Math.Cos(DegToRad(nextAngle)),
				y + nextRadius * Math.Sin(DegToRad(nextAngle)));

			// Each arc uses the mean of its two end radii as its circle radius. A negative mean
			// adds no segment, so the next arc starts from the last point added.
			double radius = (radiusSide + nextRadius) / 2;
			if (radius >= 0)
			{
				figure.Segments.Add(new ArcSegment()
				{
					Point = point,
					Size = new Size(radius, radius),
					RotationAngle = 0,
					IsLargeArc = step > 180,
					SweepDirection = nextAngle > angle ? SweepDirection.Clockwise : SweepDirection.Counterclockwise,
					IsStroked = showSegmArc
				});
			}

			angle = nextAngle;
			radiusSide = nextRadius;
		}

		// Crosses radially from the inner edge to the outer edge at endDeg; the second loop then
		// walks the outer edge back to startDeg.
		angle = endDeg;
		radiusSide = GetInterpolatedValue(outR, outEndR, startDeg, endDeg, angle);
		figure.Segments.Add(new LineSegment()
		{
			Point = new Point(x + radiusSide * Math.Cos(DegToRad(angle)),
			y + radiusSide * Math.Sin(DegToRad(angle)))
			,
			IsStroked = showArcSegm2
		});

		for (int i = count - 1; i >= 0; i--)
		{
			double nextAngle = startDeg + i * step;
			double nextRadius = GetInterpolatedValue(outR, outEndR, startDeg, endDeg, nextAngle);
			Point point = new Point(x + nextRadius * Math.Cos(DegToRad(nextAngle)),
			y + nextRadius * Math.Sin(DegToRad(nextAngle)));

			double radius = (radiusSide + nextRadius) / 2;
			figure.Segments.Add(new ArcSegment()
			{
				Point = point,
				Size = new Size(radius, radius),
				RotationAngle = 0,
				IsLargeArc = step > 180,
				SweepDirection = nextAngle > angle ? SweepDirection.Clockwise : SweepDirection.Counterclockwise,
				IsStroked = showArcArc2
			});

			angle = nextAngle;
			radiusSide = nextRadius;
		}

		figure.Segments.Add(new LineSegment() { Point = figure.StartPoint, IsStroked = showArcArc1 });
		figure.IsClosed = true;

		PathGeometry geometry = new PathGeometry();
		geometry.Figures.Add(figure);
		return geometry;
	}

	private static double GetInterpolatedValue(double start, double end, double min, double max, double actualValue)
	{
		// Equal bounds return start, which avoids dividing by zero; values outside min..max are
		// not clamped, so the result extrapolates.
		if (min == max)
			return start;
		if (start == end)
			return start;

		double factor = (actualValue - min) / (max - min);
		return start + (end - start) * factor;
	}

	private static double DegToRad(double value)
	{
		return value * Math.PI / 180;
	}
}
