/*
 * Builds closed PathGeometry outlines for gauge bands: a straight four-sided band whose edges sit
 * at start and end offsets from a base point, or a curved band whose inner and outer radii change
 * linearly from the start angle to the end angle. The short overloads forward to the long ones
 * with all four flags set to true. The curved band goes out along its inner edge in 40 arc steps,
 * takes a line to the outer edge at the end angle, and comes back along the outer edge to the
 * start. No state is shared; both builders use the two static helpers.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace GaugeGeometry
{
	internal class GeometryBuilder
	{
		/// <summary>
		/// Linear interpolation: returns the value at argument on the line from (arg3, value1) to
		/// (arg4, value2); for example 10 to 20 over 0 to 90 gives 15 at 45.
		/// </summary>
		private static double InterpolateEndpoints(double value1, double value2, double arg3, double arg4, double argument)
		{
			// An empty argument range would divide by zero, so value1 is returned instead.
			if (arg3 == arg4)
				return value1;
            if (value1 == value2)
                return value1;

			double factor = (argument - arg3) / (arg4 - arg3);
			return value1 + (value2 - value1) * factor;
		}

		private static double Deg2Rad(double deg)
		{
			return deg * Math.PI / 180d;
		}

		public static Geometry CreateLinearGeometry(
			double centerX,
			double centerY,
			double startInnerOffset,
			double startOuterOffset,
			double endInnerOffset,
			double endOuterOffset,
			double length,
			bool isVertical)
		{
			return CreateLinearGeometry(
				centerX, centerY,
				startInnerOffset, startOuterOffset,
				endInnerOffset, endOuterOffset,
				length,
				isVertical,
				true, true, true, true);
		}

		public static Geometry CreateLinearGeometry(
			double centerX,
			double centerY,
			double startInnerOffset,
			double startOuterOffset,
			double endInnerOffset,
			double endOuterOffset,
			double length,
			bool isVertical,
			bool capStart,
			bool capEnd,
			bool strokeInner,
			bool strokeOuter)
		{
			PathFigure figure = new PathFigure();
			// In vertical mode the offsets move points along X and length runs along Y, so the
			// start edge lies at centerY + length and the end edge at centerY.
			if (isVertical)
			{
				figure.StartPoint = new Point(centerX + startInnerOffset, centerY + length);
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + startOuterOffset, centerY + length) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + endOuterOffset, centerY) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + endInnerOffset, centerY) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + startInnerOffset, centerY + length) });
			}
			else
			{
				// In horizontal mode the offsets move points along Y; the start edge is at centerX
				// and the end edge at centerX + length.
				figure.StartPoint = new Point(centerX, centerY + startInnerOffset);
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX, centerY + startOuterOffset) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + length, centerY + endOuterOffset) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX + length, centerY + endInnerOffset) });
				figure.Segments.Add(new LineSegment() { Point = new Point(centerX, centerY + startInnerOffset) });
			}

			figure.IsClosed = true;

			PathGeometry g = new PathGeometry();
			g.Figures.Add(figure);
			return g;
		}

		public static Geometry CreateRadialGeometry(
			double centerX,
			double centerY,
			double startInnerRadius,
			double startOuterRadius,
			double endInnerRadius,
			double endOuterRadius,
			double startAngle,
			double endAngle)
		{
			return CreateRadialGeometry(
				centerX, centerY,
				startInnerRadius, startOuterRadius,
				endInnerRadius, endOuterRadius,
				startAngle, endAngle,
				true, true, true, true);
		}

		public static Geometry CreateRadialGeometry(
			double centerX,
			double centerY,
			double startInnerRadius,
			double startOuterRadius,
			double endInnerRadius,
			double endOuterRadius,
			double startAngle,
			double endAngle,
			bool capStart,
			bool capEnd,
			bool strokeInner,
			bool strokeOuter)
		{
			PathFigure figure = new PathFigure();

			// Angles are in degrees, with cosine giving X and sine giving Y; because screen Y
			// grows downward, a rising angle turns clockwise on screen.
			double angle = startAngle;
			double radius = InterpolateEndpoints(startInnerRadius, endInnerRadius, startAngle, endAngle, angle);
			figure.StartPoint = new Point(
				centerX + radius * Math.Cos(Deg2Rad(angle)),
				centerY + radius * Math.Sin(Deg2Rad(angle)));

			// The step count is fixed at 40, so a span from 0 to 270 degrees gives steps of 6.75
			// degrees.
			int stepCount = 40;
			double step = (endAngle - startAngle) / stepCount;
			int a;
			for (a = 0; a < stepCount; a++)
			{
				double newAngle = startAngle + (a + 1) * step;
				double newRadius = InterpolateEndpoints(startInnerRadius, endInnerRadius, startAngle, endAngle, newAngle);
				Point newPoint = new Point(
					centerX + newRadius * Math.Cos(Deg2Rad(newAngle)),
					centerY + newRadius * Math.Sin(Deg2Rad(newAngle)));

				// When the two ends of a step have different radii, their average is used as the
				// arc size. On the inner edge a negative average adds no arc for that step.
				double r = (radius + newRadius) / 2;
				if (r >= 0)
				{
					figure.Segments.Add(new ArcSegment()
					{
						Point = newPoint,
						Size = new Size(r, r),
						RotationAngle = 0,
						IsLargeArc = step > 180,
						SweepDirection = newAngle > angle ? SweepDirection.Clockwise : SweepDirection.Counterclockwise
					});
				}

				angle = newAngle;
				radius = newRadius;
			}


			// This line forms the end cap, joining the inner edge to the outer edge at the end
			// angle.
			angle = endAngle;
			radius = InterpolateEndpoints(startOuterRadius, endOuterRadius, startAngle, endAngle, angle);
			figure.Segments.Add(new LineSegment()
			{
				Point = new Point(
					centerX + radius * Math.Cos(Deg2Rad(angle)),
					centerY + radius * Math.Sin(Deg2Rad(angle)))
			});

			// The outer edge is walked backward with a running from 39 down to 0, so the last
			// point lands on startAngle.
			for (a = stepCount - 1; a >= 0; a--)
			{
				double newAngle = startAngle + a * step;
				double newRadius = InterpolateEndpoints(startOuterRadius, endOuterRadius, startAngle, endAngle, newAngle);
				Point newPoint = new Point(
					centerX + newRadius * Math.Cos(Deg2Rad(newAngle)),
					centerY + newRadius * Math.Sin(Deg2Rad(newAngle)));

				double r = (radius + newRadius) / 2;
				figure.Segments.Add(new ArcSegment()
				{
					Point = newPoint,
					Size = new Size(r, r),
					RotationAngle = 0,
					IsLargeArc = step > 180,
					SweepDirection = newAngle > angle ? SweepDirection.Clockwise : SweepDirection.Counterclockwise
				});

				angle = newAngle;
				radius = newRadius;
			}

			// This line forms the start cap, returning to the inner start point.
			figure.Segments.Add(new LineSegment() { Point = figure.StartPoint });

			figure.IsClosed = true;

			PathGeometry g = new PathGeometry();
			g.Figures.Add(figure);
			return g;
		}
	}
}
