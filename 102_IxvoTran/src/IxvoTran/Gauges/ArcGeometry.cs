using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Builds the figures of scales and ranges: straight bands for linear scales and arc bands
	/// for oval ones, in the scale's absolute coordinates. Angles are in degrees, clockwise from
	/// the x axis, as the scales rotate their ticks and pointers.
	/// </summary>
	internal static class ArcGeometry
	{
		/// <summary>
		/// Degrees between two points of an arc edge.
		/// </summary>
		const float ArcStep = 2f;

		/// <summary>
		/// A linear scale's band of the specified length from (left, top). Across the band, its
		/// start edge runs from startFrom to startTo and its end edge from endFrom to endTo, both
		/// measured from top (horizontal) or left (vertical). A vertical band starts at the bottom.
		/// </summary>
		internal static PathFigure CreateGeometry(float left, float top,
			float startFrom, float startTo, float endFrom, float endTo,
			float length, bool isVertical)
		{
			return CreateFillGeometry(left, top, startFrom, startTo, endFrom, endTo,
				length, isVertical, true, true, true, true);
		}

		/// <summary>
		/// A linear range's band of the specified length (sweep) from (x, y): horizontal bands run
		/// right from x, vertical ones down from y to the range's start at y + sweep. The inner and
		/// outer edges are offsets across the band from y (horizontal) or x (vertical).
		/// </summary>
		internal static PathFigure CreateFillGeometry(float x, float y,
			float startInner, float startOuter, float endInner, float endOuter,
			float sweep, bool isVertical, bool capStart, bool capEnd, bool strokeInside, bool strokeOutside)
		{
			if (isVertical)
				return CreateBand(new PointF[] {
					new PointF(x + startInner, y + sweep), new PointF(x + endInner, y),
					new PointF(x + endOuter, y), new PointF(x + startOuter, y + sweep) },
					strokeInside, capEnd, strokeOutside, capStart);

			return CreateBand(new PointF[] {
				new PointF(x, y + startInner), new PointF(x + sweep, y + endInner),
				new PointF(x + sweep, y + endOuter), new PointF(x, y + startOuter) },
				strokeInside, capEnd, strokeOutside, capStart);
		}

		/// <summary>
		/// An oval scale's band around (cx, cy) from startAngle to endAngle. Its inner edge runs
		/// from innerStart to innerEnd radius, its outer edge from outerStart to outerEnd.
		/// </summary>
		internal static PathFigure CreateArc(float cx, float cy,
			float innerStart, float outerStart, float innerEnd, float outerEnd,
			float startAngle, float endAngle)
		{
			return CreateArc2(cx, cy, innerStart, outerStart, innerEnd, outerEnd,
				startAngle, endAngle, true, true, true, true);
		}

		/// <summary>
		/// An oval range's band around (cx, cy) from startAngle to endAngle. At the start angle
		/// it runs across from startInner to startOuter radius, at the end angle from endInner to
		/// endOuter. The flags choose which of its sides are stroked.
		/// </summary>
		internal static PathFigure CreateArc2(float cx, float cy,
			float startInner, float startOuter, float endInner, float endOuter,
			float startAngle, float endAngle,
			bool capStart, bool capEnd, bool strokeInside, bool strokeOutside)
		{
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(endAngle - startAngle) / ArcStep));

			PathFigure figure = NewFigure(capStart && capEnd && strokeInside && strokeOutside);
			figure.StartPoint = PointAt(cx, cy, startAngle, startInner);

			// The inner edge from the start angle to the end angle, with the radius changing
			// evenly along the way.
			for (int i = 1; i <= steps; i++)
			{
				float t = (float)i / steps;
				figure.Segments.Add(new LineSegment(PointAt(cx, cy,
					startAngle + (endAngle - startAngle) * t,
					startInner + (endInner - startInner) * t), strokeInside));
			}

			figure.Segments.Add(new LineSegment(PointAt(cx, cy, endAngle, endOuter), capEnd));

			// The outer edge back to the start angle.
			for (int i = steps - 1; i >= 0; i--)
			{
				float t = (float)i / steps;
				figure.Segments.Add(new LineSegment(PointAt(cx, cy,
					startAngle + (endAngle - startAngle) * t,
					startOuter + (endOuter - startOuter) * t), strokeOutside));
			}

			figure.Segments.Add(new LineSegment(figure.StartPoint, capStart));
			return figure;
		}

		/// <summary>
		/// A four-sided band through the corners in order: inner start, inner end, outer end,
		/// outer start. The flags stroke the inner side, the end cap, the outer side and the start
		/// cap.
		/// </summary>
		private static PathFigure CreateBand(PointF[] corners,
			bool strokeInside, bool capEnd, bool strokeOutside, bool capStart)
		{
			PathFigure figure = NewFigure(strokeInside && capEnd && strokeOutside && capStart);
			figure.StartPoint = corners[0];
			figure.Segments.Add(new LineSegment(corners[1], strokeInside));
			figure.Segments.Add(new LineSegment(corners[2], capEnd));
			figure.Segments.Add(new LineSegment(corners[3], strokeOutside));
			figure.Segments.Add(new LineSegment(corners[0], capStart));
			return figure;
		}

		private static PathFigure NewFigure(bool isClosed)
		{
			PathFigure figure = new PathFigure();
			figure.RelativeCoordinates = false;
			// A figure with an unstroked side stays open, so closing it does not draw that side.
			figure.IsClosed = isClosed;
			return figure;
		}

		private static PointF PointAt(float cx, float cy, float angle, float radius)
		{
			double radians = angle * Math.PI / 180;
			return new PointF(cx + (float)(radius * Math.Cos(radians)), cy + (float)(radius * Math.Sin(radians)));
		}
	}
}
