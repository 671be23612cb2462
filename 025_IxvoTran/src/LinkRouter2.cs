/*
 * Base link router: links are drawn, measured and hit-tested as polylines through their points.
 * Editing hooks (moving, removing, inserting points) are virtual and do nothing here. DrawLink
 * chooses between bridged crossings, rounded corners and a plain polyline. Both fancy paths can
 * either draw each piece directly or collect pieces into a PathFigure and stroke it once, which
 * they do when the pen is thicker than an approximation size. DrawBridgesOverIntersection calls
 * CreateRoundedPoints with drawLastPoint false and resumes from the point it returns.
 */
using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using Convert = IxvoTran.Geometry2D.Convert;
using PointCollection = IxvoTran.Diagramming.Wpf.PointCollection;
using Utilities = IxvoTran.Utilities;

/// <summary>
/// Base router that renders links as polylines.
/// </summary>
internal class LinkRouter2
{
	/// <summary>
	/// Axis-aligned box of the link's points. Stroke thickness is added on every side only when
	/// includeBorder is set and the thickness is positive.
	/// </summary>
	public virtual Rect Bounds(DiagramLink link, bool includeBorder)
	{
		PointCollection points = link.Points;
		double minX = double.PositiveInfinity;
		double maxX = double.NegativeInfinity;
		double minY = double.PositiveInfinity;
		double maxY = double.NegativeInfinity;

		for (int i = points.Count - 1; 0 <= i; i--)
		{
			Point point = points[i];
			minX = System.Math.Min(minX, point.X);
			minY = System.Math.Min(minY, point.Y);
			maxX = System.Math.Max(maxX, point.X);
			maxY = System.Math.Max(maxY, point.Y);
		}

		if (includeBorder)
		{
			double thickness = link.StrokeThickness;
			if (0 < thickness)
			{
				minX -= thickness;
				minY -= thickness;
				maxX += thickness;
				maxY += thickness;
			}
		}

		return new Rect(minX, minY, maxX - minX, maxY - minY);

	}

	/// <summary>
	/// Default editing hooks: every point is movable, and moving, modifying, removing and inserting
	/// change nothing.
	/// </summary>
	public virtual bool CanMovePoint(DiagramLink link, int pointIndex)
	{
		return true;
	}

	public virtual void MovePoint(DiagramLink link, int pointIndex, Point point, InteractionState state)
	{
	}

	public virtual void OnLinkModified(DiagramLink link)
	{
	}

	public virtual bool TryRemovePoint(DiagramLink link, int hitPointIndex)
	{
		return false;
	}

	public virtual int InsertHitPointAt(DiagramLink link, int itemAtSegment, Point point)
	{
		return 0;
	}

	public virtual bool ShouldResetForSelfLoop(DiagramLink link)
	{
		return false;
	}

	public virtual void DrawLink(DiagramLink link, PointCollection renderablePoints, DrawingContext drawDc, Pen penMain)
	{
		try
		{
			// One third of a millimetre in the link's unit. Pens thicker than this are drawn
			// through a path figure rather than as separate lines.
			var size = Constants.GetMillimeter(link.MeasureUnit) / 3;

			int lc = (link.Parent != null) ? (int)link.Parent.LinkCrossings : 0;
			var lcs = (LinkCrossings) lc;

			// Crossing bridges take precedence over rounded corners. A link without a parent
			// always gets a plain polyline.
			if (link.DrawCrossings && lcs != LinkCrossings.Nop)
			{
				// redraw crossings.
				DrawBridgesOverIntersection(link, drawDc, renderablePoints, penMain, size);
			}
			else if (link.Parent != null && link.Parent.RoundedLinks)
			{
				CreateRoundedPoints(drawDc, penMain, renderablePoints.GetArray(), link.Parent.RoundedLinksRadius, true, size, null);
			}
			else
				DrawingHelpers.DrawPolyline(drawDc, penMain, renderablePoints.GetArray());
		}
		catch (Exception ex)
		{
			// Any failure is reported to the parent when there is one, and the link is drawn again
			// as a plain polyline so it still appears.
			link.Parent?.ReportError(ex, ResourceStrings.GetString(48211));
			DrawingHelpers.DrawPolyline(drawDc, penMain, renderablePoints.GetArray());
		}
	}

	public virtual void DrawSegmentArrowhead(DrawingContext dc, Shape head, double arrowSize, DiagramLink link,
		PointCollection renderablePoints, int pointAfterString,
		Pen penMain, Brush brushAux)
	{
		Point segmentStart = renderablePoints[pointAfterString];
		// The arrowhead sits at the segment's midpoint, and its direction comes from that point
		// and the segment start.
		Point curHead = Utilities.MidPoint(segmentStart, renderablePoints[pointAfterString + 1]);

		DiagramLink.DrawArrowhead(dc, penMain, brushAux, head, new Point(50, 0),
			curHead, segmentStart, arrowSize);
	}

	public virtual void DrawHighlight(DrawingContext dc, Brush brush, Pen pen, Rect rect, int index)
	{
		DrawingHelpers.DrawRectangleRect(dc, brush, pen, rect);
	}

	public virtual double DistanceToLink(DiagramLink link, Point point)
	{
		// Hit distance is measured against the control points, the same polyline that is drawn
		// here.
		var points = link.ControlPoints;
		return Utilities.DistToPolyline(point, points, points.Count);
	}

	public virtual double DistanceToLink(DiagramLink link, Point point, ref int segUnderCursor)
	{
		var points = link.ControlPoints;
		return Utilities.DistToPolyline(point, points, points.Count, ref segUnderCursor);
	}

	public virtual PointCollection GetFlattenedPoints(DiagramLink link)
	{
		return link.Points;
	}

	/// <summary>
	/// Segment i runs from Points[i] to Points[i+1], so i ranges over 0 to Count - 2.
	/// </summary>
	public virtual PointCollection SegmentAt(DiagramLink link, int segmentIndex)
	{
		return new PointCollection(0) { link.Points[segmentIndex], link.Points[segmentIndex + 1] };
	}

	public virtual double GetSegmentLength(DiagramLink link, int segmentIndex)
	{
		return Utilities.Distance(link.Points[segmentIndex], link.Points[segmentIndex+1]);
	}

	public virtual Point GetSegmentMidpoint(DiagramLink link, int segmentIndex)
	{
		var points = link.Points;
		var pt1 = points[segmentIndex];
		var pt2 = points[segmentIndex + 1];
		return new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
	}

	/// <summary>
	/// Puts both ends on the origin node's centre and sets the inner points in mirrored pairs. The
	/// first Count / 2 - 1 points go up-left and the matching ones from the end go up-right, all
	/// pairs at the same offset. With 5 points, point 1 is left, point 3 is right and point 2 is
	/// the top centre. With 4 points, points 1 and 2 form the single pair.
	/// </summary>
	public virtual void ResetSelfLoopPoints(DiagramLink link, bool linksOnly)
	{
		var points = link.Points;

		// Get the centre around which the angles of the control points are calculated. 
		Point centre = link.OriginConnection.Node.GetCenter();

		// Ensure the origin and destination points are at the centre. 
		points[0] = points[points.Count - 1] = centre;

		// Get the measure unit of the link. 
		GraphicsUnit measureUnit = link.MeasureUnit;

		for (int i = 0; i < ((points.Count / 2) - 1); i++)
		{
			// Set the two points at angle i. 
			points[1 + i] = new Point(
				centre.X - Constants.GetReflWth2(measureUnit), centre.Y - Constants.GetReflHth(measureUnit));
			points[points.Count - 2 - i] = new Point(
				centre.X + Constants.GetReflWth2(measureUnit), centre.Y - Constants.GetReflHth(measureUnit));
		}

		// Set the final point for an odd number of control points. 
		if (points.Count % 2 == 1)
			points[points.Count / 2] = new Point(centre.X, centre.Y - 1.5 * Constants.GetReflHth(measureUnit));
	}

	public virtual void DistributePoints(DiagramLink link, Anchoring approachStyle)
	{
		var points = link.Points;
		int last = points.Count - 1;
		// Spreads the inner points evenly on the straight line from the first point to the last.
		// With 3 points (0,0)…(10,20), point 1 becomes (5,10).
		for (int i = 1; i < points.Count - 1; ++i)
			points[i] = new Point(points[0].X + i * (points[points.Count - 1].X - points[0].X) / last,
				points[0].Y + i * (points[points.Count - 1].Y - points[0].Y) / last);
	}

	public virtual void DistributePoints(DiagramLink link, Point center, Orientation approachStyle)
	{
		var points = link.Points;
		int last = points.Count - 1;
		// The last point is moved to center first, then the rest are interpolated from points[0].
		// For p0 (0,0), center (9,3) and 4 points: v = (3,1), so points 1 and 2 become (3,1) and
		// (6,2).
		points[last] = center;
		var p0 = points[0];
		var v = (center - p0) / last;
		for (int i = 1; i < last; ++i)
			points.SetAt(i, p0 + i * v);
	}

	/// <summary>
	/// Draws a polyline with rounded corners, either directly or into a path figure.
	/// </summary>
	/// <returns>The point where drawing stopped.</returns>
	private static Point CreateRoundedPoints(DrawingContext dc, Pen pen, Point[] points, double r, bool drawLastPoint, double maxCurveApprox, PathFigure inFigure)
	{
		// A near-zero radius, or two or fewer points (no corner), falls back to a plain polyline.
		if (r < 0.00001)
		{
			DrawingHelpers.DrawPolyline(dc, pen, points);
			return points[points.Length - 1];
		}

		if (points.Length <= 2)
		{
			DrawingHelpers.DrawPolyline(dc, pen, points);
			return points[points.Length - 1];
		}

		// Uses the caller's figure if given. Otherwise it builds its own figure when the pen is
		// thicker than maxCurveApprox, and draws directly when it is not.
		PathFigure fig = inFigure != null ? inFigure : (pen.Thickness > maxCurveApprox) ? new PathFigure() : null;
		if (fig != null)
		{
			// The start point is set only on an empty figure, so a caller's figure keeps its
			// earlier segments.
			if (fig.Segments.Count == 0)
				fig.StartPoint = points[0];
		}
		Point ptStart;
		Point ip0, ip1, ip1Convert, ip2;
		ptStart = points[0];
		// Each pass rounds the corner at points[i+1], between the incoming leg from points[i] and
		// the outgoing leg.
		for (int i = 0; i < (points.Length - 2); i++)
		{
			ip0 = points[i + 1];
			ip1 = points[i];
			ip1Convert = points[i + 1];
			ip2 = points[i + 2];

			bool endOfLine = false;
			// Skips points that repeat the corner, advancing i. If no distinct point is left,
			// corner processing stops and only the closing line remains.
			while (System.Math.Abs(ip1Convert.X - ip2.X) + System.Math.Abs(ip1Convert.Y - ip2.Y) < 0.00001)
			{
				i++;
				if (i >= points.Length - 2)
				{
					endOfLine = true;
					break;
				}
				ip2 = points[i + 2];
			}

			if (endOfLine)
				break;

			double f1 = 0, r1 = 0;
			double f2 = 0, r2 = 0;

			// Direction and length of each leg as seen from the corner. The angles are then
			// wrapped into 0–360 so that f2 ≥ f1.
			Convert.CartesianToPolar(ip0, ip1, ref f1, ref r1);
			Convert.CartesianToPolar(ip0, ip2, ref f2, ref r2);

			// bring both angles into range 0-360
			while (f1 < 0) f1 += 360;
			while (f2 < 0) f2 += 360;

			if (f2 < f1)
				f2 += 360;

			double deltaPhi = (f2 - f1);
			// A straight-through or full-reversal angle has no arc, so the line simply continues
			// to the corner.
			if ((deltaPhi == 0) || (deltaPhi == 180))
			{
				if (fig != null)
					DrawingHelpers.AddLineSegmentToPoint(fig, ptStart, ip0);
				else
					DrawingHelpers.DrawLineBetween(dc, pen, ptStart, ip0);
				ptStart = ip0;
				continue;
			}

			bool reversed = false;
			// For turns past 180 the legs are swapped so the arc spans the smaller angle. The
			// reversed flag swaps the tangent points back later, so drawing still follows the path
			// order.
			if (deltaPhi > 180)
			{
				double temp = f1; f1 = f2; f2 = temp;
				temp = r1; r1 = r2; r2 = temp;
				deltaPhi = f2 - f1;
				while (deltaPhi < 0) deltaPhi += 360;
				reversed = true;
			}
			double minimumPartOfLine = DevFlags.RoundedLinksAvoidUturns ? 3 : 2;

			double retVal1 = r;
			double sinHalfAngle = System.Math.Sin(Degrees(deltaPhi / 2));
			double sin90MinusHalfAngle = System.Math.Sin(Degrees(90 - deltaPhi / 2));
			// retVal2 is the distance from the corner to each tangent point:
			// r·sin(90−θ/2)/sin(θ/2). It is capped at the shorter leg divided by 2 or 3, and the
			// radius shrinks to match. For a 90° corner with r = 10, retVal2 = 10. If the shorter
			// leg is 12 and the divisor 2, the cap is 6, so both values become 6.
			double retVal2 = sin90MinusHalfAngle * retVal1 / sinHalfAngle;
			double atleastMinimumLine = System.Math.Min(r1, r2);
			if (retVal2 > atleastMinimumLine / minimumPartOfLine)
			{
				retVal2 = atleastMinimumLine / minimumPartOfLine;
				retVal1 = sinHalfAngle * retVal2 / sin90MinusHalfAngle;
			}

			// the points where the arc meets the two lines
			Point pt1 = Convert.PolarToCartesian(ip0, f1, retVal2);
			Point pt2 = Convert.PolarToCartesian(ip0, f2, retVal2);

			// center of the corner arc
			var rr = Utilities.Distance(retVal2, retVal1);
			// The arc centre lies on the bisector of the two leg directions.
			var radiiPoint = Convert.PolarToCartesian(ip0, f1 + deltaPhi / 2, rr);

			double a1 = 0d;
			double a2 = 0d;

			double a3 = 0d;
			double a4 = 0d;

			// Angles of the two tangent points from the arc centre. They are unwrapped to lie
			// within 180 of each other and ordered so that a1 ≤ a3.
			Convert.CartesianToPolar(radiiPoint, pt1, ref a1, ref a2);
			Convert.CartesianToPolar(radiiPoint, pt2, ref a3, ref a4);

			while (System.Math.Abs(a3 - a1) > 180)
			{
				if (a3 < a1)
					a3 += 360;
				else a1 += 360;
			}
			if (a3 < a1)
			{
				double temp = a3;
				a3 = a1;
				a1 = temp;
			}

			if (reversed)
			{
				Point temp = pt1;
				pt1 = pt2;
				pt2 = temp;
			}

			if (fig != null)
			{
				// In figure mode, lines shorter than 0.1 (summed axis distance) are skipped to
				// avoid tiny segments. Direct mode always draws the line.
				if (System.Math.Abs(ptStart.X - pt1.X) + System.Math.Abs(ptStart.Y - pt1.Y) > 0.1)
					DrawingHelpers.AddLineSegmentToPoint(fig, ptStart, pt1);
			}
			else
				DrawingHelpers.DrawLineBetween(dc, pen, ptStart, pt1);

			if (retVal1 > 0)
			{
				// The start angle and a negative sweep describe the arc between the tangent
				// points. When not reversed, the start moves to the other end and the sweep flips
				// sign.
				double ma = 360 - a1;
				double sw = -(a3 - a1);

				if (!reversed)
				{
					ma += sw;
					sw = -sw;
				}
				if (fig != null)
				{
					// Arcs with a diameter of 0.001 or less are left out of the figure.
					if (System.Math.Abs(retVal1 * 2) > 1e-3)
						DrawingHelpers.AddArcSegments(fig, new Rect(radiiPoint.X - retVal1, radiiPoint.Y - retVal1, retVal1 * 2, retVal1 * 2), ma, sw, false);
				}
				else
					DrawingHelpers.DrawArc(dc, pen, new Rect(radiiPoint.X - retVal1, radiiPoint.Y - retVal1, retVal1 * 2, retVal1 * 2), ma, sw);
			}

			// The next straight piece starts where this arc ends.
			ptStart = pt2;

		}

		// Callers that keep drawing from the returned point pass false, so the last leg is not
		// drawn twice.
		if (drawLastPoint)
		{
			if (fig != null)
			{
				if (System.Math.Abs(ptStart.X - points[points.Length - 1].X) + System.Math.Abs(ptStart.Y - points[points.Length - 1].Y) > 0.1)
					DrawingHelpers.AddLineSegmentToPoint(fig, ptStart, points[points.Length - 1]);
			}
			else DrawingHelpers.DrawLineBetween(dc, pen, ptStart, points[points.Length - 1]);
		}

		if (fig != null)
		{
			// Only a figure created here is stroked here. A caller's figure is left for the caller
			// to stroke.
			if (inFigure == null) // a free fig
			{
				PathGeometry geo = DrawingHelpers.CreateDefaultPathGeometry();
				geo.Figures.Add(fig);
				DrawingHelpers.DrawGeometryOutline(dc, pen, geo);
			}
		}
		return ptStart;
	}

	/// <summary>
	/// Converts an angle in degrees to radians for Math.Sin.
	/// </summary>
	private static double Degrees(double value)
	{
		return (value * System.Math.PI) / 180;
	}

	/// <summary>
	/// Draws the link from its route result. Each entry of crossablelines holds one segment's
	/// pieces: even pieces (points 0–1, 2–3, …) are drawn, odd pieces span a crossing. An empty
	/// entry means a plain line between consecutive crossablepoints.
	/// </summary>
	private void DrawBridgesOverIntersection(DiagramLink link, DrawingContext drawDc, PointCollection points, Pen penMain, double approximation)
	{
		DiagramLink.LinkRouteResult lp = link.GetLinkRouteResult();

		double crossRad = link.Parent.CrossingRadius;
		double crossRadX2 = 2 * link.Parent.CrossingRadius;

		Point pt = new Point();
		bool useSavedPt = false;
		PathFigure pf = null;
		PathGeometry pth = null;

		// A thick pen collects everything into one geometry that is stroked at the end.
		if (link.StrokeThickness > approximation)
		{
			pf = new PathFigure();
			pth = DrawingHelpers.CreateDefaultPathGeometry();
			pth.Figures.Add(pf);
		}

		int cnt = lp.crossablelines.Count;
		// From here on, points refers to the route result's crossable points, not the points
		// passed in.
		points = lp.crossablepoints;
		for (int i = 0; i < cnt; i++)
		{
			PointCollection pts = lp.crossablelines[i] as PointCollection;
			if (pts.Count > 0)
			{
				for (int j = 0; j < (pts.Count - 1); j++)
				{
					Point pt1;
					// After a rounded corner, the next piece starts at the corner's end tangent
					// point rather than at the raw point.
					if (useSavedPt)
					{
						pt1 = pt;
						useSavedPt = false;
					}
					else
					{
						pt1 = pts[j];
					}

					Point pt2 = pts[j + 1];

					if (j % 2 == 0)
					{
						if (link.Parent.RoundedLinks)
						{
							// Corners are rounded only after the last drawn piece of a segment
							// that is not the final one.
							if ((j == pts.Count - 2) && (i < (cnt - 1)))
							{
								// find next non-empty lines
								int next = i;
								// Advances next while the following segment's list has at most two
								// points, stopping at cnt - 2. Points i+1 through next+1 become
								// the corners to round.
								for (; next < cnt - 2; next++)
								{
									if ((lp.crossablelines[next + 1] as PointCollection).Count > 2)
										break;
								}

								Point nextPt1 = points[next + 1];

								int nextPt2Index = next + 2;
								if (nextPt2Index >= points.Count)
									nextPt2Index = points.Count - 1;
								Point nextPt2 = points[nextPt2Index];

								// Steps past points equal to nextPt1 to find a distinct direction
								// for the last corner.
								while (System.Math.Abs(nextPt2.X - nextPt1.X) + System.Math.Abs(nextPt2.Y - nextPt1.Y) < 0.00001)
								{
									++nextPt2Index;
									if (nextPt2Index == points.Count)
										break;

									nextPt2 = points[nextPt2Index];
								}

								// No distinct point remains, so a straight line is drawn to the
								// corner and the outer loop resumes after next.
								if (nextPt2Index == points.Count) // EOL
								{
									DrawLinePortion(drawDc, pf, penMain, pt1, nextPt1);
									i = next;
								}
								else
								{
									PointCollection nextPts = lp.crossablelines[nextPt2Index - 1] as PointCollection;
									// When the next segment has crossings and the flag is set,
									// rounding ends at that segment's second list point instead of
									// its end point.
									if ((nextPts.Count > 2) && DevFlags.RoundedLinksAvoidUturns)
										nextPt2 = nextPts[1];

									// Array layout: pt1, corners points[i+1..next+1], then
									// nextPt2. With i = 0 and next = 1 it holds 4 points: pt1,
									// points[1], points[2], nextPt2.
									int ptCount = 2 + (next - i);
									Point[] pArr = new Point[ptCount + 1];
									pArr[0] = pt1;

									for (int k = 0; k <= (next - i); k++)
									{
										pArr[k + 1] = points[i + 1 + k];
									}

									pArr[ptCount] = nextPt2;
									pt = CreateRoundedPoints(drawDc, penMain, pArr, link.Parent.RoundedLinksRadius,
										false, approximation, pf);
									useSavedPt = true;
									i = next;
								}
							}
							else
							{
								DrawLinePortion(drawDc, pf, penMain, pt1, pt2);
							}
						}
						else
						{
							DrawLinePortion(drawDc, pf, penMain, pt1, pt2);
						}
					}
					else
					{ // crossing lines

						// Arc bridge: a quarter arc at each end, centred crossRad along the
						// segment from pt1 and from pt2, joined by a line shifted crossRad
						// sideways.
						if (LinkCrossings.Arcs == link.Parent.LinkCrossings)
						{ // draw radius

							double dist = Utilities.Distance(pt1, pt2) / 2d;
							double theta = 0;
							double phi = 0;

							Convert.CartesianToPolar(pt1, pt2, ref theta, ref phi);

							Point pt1_shifted = Convert.PolarToCartesian(pt1, theta, crossRad);
							Point point = Convert.PolarToCartesian(pt1, theta, 2d*dist - crossRad);

							double dd = theta;
							if (dd < 90)
								dd += 180;

							Rect rect = Utilities.RectFromCenterSquare(pt1_shifted, crossRadX2);
							double startAngle = 0;

							if (theta < 90)
								startAngle = 90 - startAngle;

							double sweepAngle = 180 - dd - startAngle;
							double delta = -90;
							if (theta < 90)
							{
								sweepAngle += delta;
								delta = -delta;
							}

							DrawArc(drawDc, pf, penMain, rect, sweepAngle, delta);

							var shiftedLeft = Convert.PolarToCartesian(pt1_shifted, dd - 90, crossRad);
							var shiftedRight = Convert.PolarToCartesian(point, dd - 90, crossRad);

							DrawLinePortion(drawDc, pf, penMain, shiftedLeft, shiftedRight);

							rect = Utilities.RectFromCenterSquare(point, crossRadX2);
							startAngle = 90;

							if (theta < 90)
								startAngle = 90 - startAngle;

							sweepAngle = 180 - dd - startAngle;
							delta = -90;
							if (theta < 90)
							{
								sweepAngle += delta;
								delta = -delta;
							}

							DrawArc(drawDc, pf, penMain, rect, sweepAngle, delta);
						}
						else if (pf != null)
						{
							// Without arcs, a fresh figure leaves the crossing as a gap. In direct
							// mode nothing is drawn for this piece.
							pf = DrawingHelpers.AddFigure(pth);
						}
					}
				}
			}
			else
			{
				DrawLinePortion(drawDc, pf, penMain, points[i], points[i + 1]);
			}
		}

		if (pth != null)
		{
			// The collected figures are stroked in one call.
			DrawingHelpers.DrawGeometryOutline(drawDc, penMain, pth);
		}
	}

	private static void DrawArc(DrawingContext drawDc, PathFigure pf, Pen pen, Rect rect, double sweepAngle, double delta)
	{
		// Both helpers draw directly when there is no figure and append to the figure otherwise.
		if (pf == null)
			DrawingHelpers.DrawArc(drawDc, pen, rect, sweepAngle, delta);
		else
			DrawingHelpers.AddArcSegments(pf, rect, sweepAngle, delta, false);
	}

	private static void DrawLinePortion(DrawingContext drawDc, PathFigure pf, Pen pen, Point pt1, Point pt2)
	{
		if (pf == null)
			DrawingHelpers.DrawLineBetween(drawDc, pen, pt1, pt2);
		else
		{
			// The first line in an empty figure also sets where the figure starts.
			if (pf.Segments.Count == 0)
				pf.StartPoint = pt1;

			DrawingHelpers.AddLineSegmentToPoint(pf, pt1, pt2);
		}
	}

	internal virtual void SetPoints(DiagramLink link, PointCollection points, double operationThreshold)
	{
		// The base router stores the points unchanged and then refreshes the link from them.
		link.Points = points;
		link.UpdateFromPoints(false);
	}
}
