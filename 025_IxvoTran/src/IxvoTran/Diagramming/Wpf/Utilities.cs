/*
 * Holds the WPF geometry and interaction helpers for diagram links and nodes. LinkShapeBase
 * measures, hit-tests, edits and draws a link as a straight polyline, with optional rounded
 * corners or crossing marks, and PolylineLinkShape and SplineLinkShape change that behaviour for
 * editable polylines and cardinal splines through one shared Instance each. MagnifyInteraction and
 * ManipulatorInteraction turn mouse events into calls on a magnifier or a Manipulator. Pager is a
 * Manipulator that draws and hit-tests the two page arrows of a PagedContainerNode and moves its
 * current page when one is clicked.
 */
using System;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxvoTran.Diagramming;
using IxvoTran.Geometry2D;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Default link geometry, which treats link.Points as the vertices of a straight polyline; the
	/// virtual members are overridden per link style, and the editing hooks do nothing by default.
	/// </summary>
	internal class LinkShapeBase
	{
		public virtual Rect GetBounds(DiagramLink link, bool withStrokeThickness)
		{
			// Takes the axis-aligned box around every point; an empty collection leaves the
			// infinities in place.
			PointCollection controlPoints = link.Points;
			double left = double.PositiveInfinity;
			double right = double.NegativeInfinity;
			double top = double.PositiveInfinity;
			double bottom = double.NegativeInfinity;
			for (int i = controlPoints.Count - 1; 0 <= i; i--)
			{
				Point p = controlPoints[i];
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}

			if (withStrokeThickness)
			{
				// The full stroke thickness is added on each side, so a thickness of 2 grows the
				// box by 4 in width and in height; zero or negative thickness leaves it unchanged.
				double halfStrokeThickness = link.StrokeThickness;
				if (halfStrokeThickness > 0)
				{
					left -= halfStrokeThickness;
					top -= halfStrokeThickness;
					right += halfStrokeThickness;
					bottom += halfStrokeThickness;
				}
			}

			return new Rect(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// By default any handle, including inner points, may be dragged.
		/// </summary>
		public virtual bool AllowInnerPointModification(DiagramLink link, int handleIndex)
		{
			return true;
		}

		public virtual void UpdateRelatedPoints(DiagramLink link, int handleIndex, Point current, InteractionState ist)
		{
		}

		public virtual void UpdateRelatedToEndPoints(DiagramLink link)
		{
		}

		/// <summary>
		/// Returning false means the polyline keeps all its points after a handle drag.
		/// </summary>
		public virtual bool MergeLinkSegments(DiagramLink link, int handleIndex)
		{
			return false;
		}

		/// <summary>
		/// The base shape inserts no point and reports segment 0.
		/// </summary>
		public virtual int SplitLinkSegment(DiagramLink link, int segment, Point point)
		{
			return 0;
		}

		public virtual bool ShouldResetForSelfLoop(DiagramLink link)
		{
			return false;
		}

		/// <summary>
		/// Strokes pts with pen p: plain lines, rounded corners when the diagram asks for rounded
		/// links, or the crossing-aware path when crossings are to be drawn and the diagram's style
		/// is not Straight.
		/// </summary>
		public virtual void Draw(DiagramLink link, PointCollection pts, DrawingContext graphics, Pen p)
		{
			// A third of a millimetre in the link's unit; pens thicker than this are drawn as one
			// path geometry instead of separate line calls.
			double round = Constants.GetMillimeter(link.MeasureUnit) / 3;
			// A link with no parent diagram is treated as having straight crossings, which also
			// keeps DrawPolylineWithCrossings from reading link.Parent when it is null.
			LinkCrossings cr = link.Parent != null ? link.Parent.LinkCrossings : LinkCrossings.Straight;
			if (!link.DrawCrossings || cr == LinkCrossings.Straight)
			{
				if (link.Parent != null && link.Parent.RoundedLinks)
					DrawRoundedPolyline(graphics, p, pts.GetArray(), link.Parent.RoundedLinksRadius, true, round, null);
				else
					Porting.DrawLines(graphics, p, pts.GetArray());
			}
			else
				DrawPolylineWithCrossings(link, graphics, pts, p, round);
		}

		/// <summary>
		/// Draws the shape at the middle of segment `segment`, oriented along the segment from its
		/// first point toward that midpoint; points must hold at least segment + 2 entries.
		/// </summary>
		public virtual void DrawIntermediateShape(
			DrawingContext graphics,
			Shape intermediateShape,
			double shapeSize,
            DiagramLink link, 
            PointCollection points, 
            int segment,
            Pen pHeads,
			Brush intermediateBrush)
		{
            Point p0 = points[segment];
            Point middle = Utilities.Mid(p0, points[segment + 1]);

			DiagramLink.DrawArrowhead(graphics, pHeads, intermediateBrush, intermediateShape, new Point(50, 0), middle, p0, shapeSize);
		}

		public virtual void DrawHandle(DrawingContext graphics, Brush handlesBrush, Pen handlesPen, Rect rc, int index)
		{
			Porting.DrawRectangle(graphics, handlesBrush, handlesPen, rc);
		}

		/// <summary>
		/// Measures against ControlPoints, not Points, through Utilities.DistToPolyline.
		/// </summary>
		public virtual double DistanceToLink(DiagramLink link, Point point)
		{
			PointCollection controlPoints = link.ControlPoints;
            return Utilities.DistToPolyline(point, controlPoints, controlPoints.Count);
		}

		/// <summary>
		/// Same measure as the overload above, and also passes segmNum by reference to
		/// Utilities.DistToPolyline.
		/// </summary>
		public virtual double DistanceToLink(DiagramLink link, Point point, ref int segmNum)
		{
			PointCollection controlPoints = link.ControlPoints;
			return Utilities.DistToPolyline(point, controlPoints, controlPoints.Count, ref segmNum);
		}

		public virtual PointCollection ConvertToPolyline(DiagramLink link)
		{
			return link.Points;
		}
		
		/// <summary>
		/// Returns a new two-point collection for segment segmNum, from Points[segmNum] to
		/// Points[segmNum + 1].
		/// </summary>
		public virtual PointCollection ConvertSegmentToPolyline(DiagramLink link, int segmNum)
		{
			return new PointCollection(0) { link.Points[segmNum], link.Points[segmNum + 1] };
		}

		public virtual double SegmentLength(DiagramLink link, int index)
		{
			return Utilities.Distance(link.Points[index], link.Points[index + 1]);
		}

		public virtual Point SegmentCenter(DiagramLink link, int index)
		{
			PointCollection points = link.Points;
			Point p0 = points[index];
			Point p1 = points[index + 1];
			return new Point((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);
		}

		/// <summary>
		/// Turns a link whose origin and destination are the same node into a loop above that node:
		/// both ends sit on the node's top-middle point and the inner points fan out left and
		/// right, above it.
		/// </summary>
		public virtual void ResetSelfLoopPoints(DiagramLink link, bool allowChangeSegments)
		{
			PointCollection pts = link.Points;

			Point lt = link.OriginConnection.Node.GetTopMiddleIntr();
			pts[0] = pts[pts.Count - 1] = lt;
			GraphicsUnit unit = link.MeasureUnit;

			// Mirrors points pairwise from both ends; with 4 points, pts[1] goes up-left and
			// pts[2] up-right, and with 5 points pts[1] and pts[3] are set that way.
			for (int i = 0; i < pts.Count / 2 - 1; i++)
			{
				pts[1 + i] = new Point(lt.X - Constants.GetReflWth2(unit), lt.Y - Constants.GetReflHth(unit));
				pts[pts.Count - 2 - i] = new Point(lt.X + Constants.GetReflWth2(unit), lt.Y - Constants.GetReflHth(unit));
			}

			// With an odd count the single middle point is raised to 1.5 times the loop height, so
			// with 5 points pts[2] becomes the apex.
			if (pts.Count % 2 == 1)
				pts[pts.Count / 2] = new Point(lt.X, lt.Y - 1.5 * Constants.GetReflHth(unit));
		}

		/// <summary>
		/// Spaces the inner points at equal steps on the straight line from the first point to the
		/// last, which both stay put; for 4 points from (0,0) to (30,0) the inner ones become
		/// (10,0) and (20,0).
		/// </summary>
		public virtual void ArrangePointsEvenly(DiagramLink link, Anchoring keepAnchorsPos)
		{
			PointCollection points = link.Points;
			int last = points.Count - 1;
			for (int i = 1; i < points.Count - 1; i++)
				points[i] = new Point(
					points[0].X + i * (points[points.Count - 1].X - points[0].X) / last,
					points[0].Y + i * (points[points.Count - 1].Y - points[0].Y) / last);
		}

		/// <summary>
		/// Moves the last point to newEndPoint and then spaces the inner points evenly from the
		/// unchanged first point, at a step of (end - start) / (Count - 1).
		/// </summary>
		public virtual void ArrangePointsEvenly(DiagramLink link, Point newEndPoint, Orientation startOrientation)
		{
			PointCollection points = link.Points;
			int pointCount = points.Count - 1;
			points[pointCount] = newEndPoint;
			Point startPoint = points[0];
			Vector delta = (newEndPoint - startPoint) / pointCount;

			for (int i = 1; i < pointCount; i++)
				points.SetAt(i, startPoint + i * delta);
		}

		/// <summary>
		/// Draws the polyline with each inner corner replaced by a circular arc of the given radius
		/// and returns the point where drawing stopped: the end of the last arc, or the last point
		/// when closeUp is true. When aPath is given, segments are appended to it and the caller
		/// draws it; otherwise a local figure is built and drawn only if the pen is thicker than
		/// pathThreshold, and individual lines and arcs are drawn when it is not.
		/// </summary>
		private static Point DrawRoundedPolyline(
			DrawingContext graphics,
			Pen p,
			Point[] points,
			double radius,
			bool closeUp,
			double pathThreshold,
			PathFigure aPath)
		{
			// A radius this small, or fewer than three points, leaves no corner to round, so plain
			// lines are drawn.
			if (radius < 1E-5)
			{
				Porting.DrawLines(graphics, p, points);
				return points[points.Length - 1];
			}

			if (points.Length <= 2)
			{
				Porting.DrawLines(graphics, p, points);
				return points[points.Length - 1];
			}

			// The start point is set only on an empty figure, so a figure passed in by
			// DrawPolylineWithCrossings keeps the start it already has.
			PathFigure path = aPath ?? (p.Thickness > pathThreshold ? new PathFigure() : null);
			if (path != null && path.Segments.Count == 0)
				path.StartPoint = points[0];

			// i scans the linkpoints for the 
			// central point of each arc
			var start = points[0];
			// Each pass rounds the corner at c = points[i + 1], between its incoming neighbour a
			// and outgoing neighbour d.
			for (int i = 0; i < points.Length - 2; i++)
			{
				Point c = points[i + 1];

				// a is the point preceeding c
				Point a = points[i];

				// b is the point following c
				Point b = points[i + 1];
				Point d = points[i + 2];

				bool skip = false;
				// Points that coincide with c are skipped by advancing i until d differs, so a
				// zero-length segment does not yield an undefined angle; running out of points
				// ends the loop.
				while (Math.Abs(b.X - d.X) + Math.Abs(b.Y - d.Y) < 1E-5)
				{
					i++;

					if (i >= points.Length - 2)
					{
						skip = true;
						break;
					}

					d = points[i + 2];
				}

				// skip=true if no more points follow b
				if (skip)
					break;

				double incoming_node_aagle = 0, incoming_angle = 0;
				double outgoing_node_angle = 0, outgoing_angle = 0;

				// Direction and length from the corner to each neighbour; the second value from
				// each call serves below as a segment length.
				Convert.CartesianToPolar(c, a, ref incoming_node_aagle, ref incoming_angle);
				Convert.CartesianToPolar(c, d, ref outgoing_node_angle, ref outgoing_angle);

				// Both directions are brought to 0–360 and the outgoing one is lifted above the
				// incoming one, so the directed angle between them lies in 0–360.
				while (incoming_node_aagle < 0)
					incoming_node_aagle += 360;

				while (outgoing_node_angle < 0)
					outgoing_node_angle += 360;

				if (outgoing_node_angle < incoming_node_aagle)
					outgoing_node_angle += 360;

				double arc_directed_angle = outgoing_node_angle - incoming_node_aagle;

				// A directed angle of exactly 0 or 180 means a reversal or a straight run through
				// c, where there is nothing to round, so a line is drawn up to c.
				if ((arc_directed_angle == 0) || (arc_directed_angle == 180))
				{
					if (path != null)
						Porting.AppendLine(path, start, c);
					else
						Porting.DrawLine(graphics, p, start, c);

					start = c;
				}
				else
				{
					// outgoingNodeAngle => angle formed from the horizontal
					// (appears (to the user) as a vertical) to the point b

					// IncomingNodeAngle => angle formed from the vertical
					// (appears to the user (-ve y axis) as a horizontal) to the point a

					bool reversed = false;

					// Above 180 degrees the two directions are swapped so the arc is built on the
					// inner side of the corner; reversed records this so the tangent points can be
					// swapped back in travel order.
					if (arc_directed_angle > 180)
					{
						// interchange
						double _angle = incoming_node_aagle;
						incoming_node_aagle = outgoing_node_angle;
						outgoing_node_angle = _angle;

						double _angle1 = incoming_angle;
						incoming_angle = outgoing_angle;
						outgoing_angle = _angle1;

						arc_directed_angle = outgoing_node_angle - incoming_node_aagle;

						while (arc_directed_angle < 0)
							arc_directed_angle += 360;

						reversed = true;
					}

					// halfAngle between the incoming and outgoing lines
					double arc_cnt_angle = arc_directed_angle / 2;

					// radius of the round corners
					double r = radius;

					// sin(90 - x) equals cos(x), so smaller_len below is r / tan(half-angle), the
					// distance from the corner to where the arc touches each segment; for a 90
					// degree corner both are 45 degrees and smaller_len equals r.
					double sin_ = System.Math.Sin(Radians(arc_cnt_angle));
					double cos_ = System.Math.Sin(Radians(90 - arc_cnt_angle));

					double smaller_len = cos_ * r / sin_;

					// Caps the tangent distance at a third of the shorter adjoining segment, and
					// at 10, then shrinks r to match; a 90 degree corner with radius 20 gets
					// smaller_len 10 and r 10, so arcs never run past a segment's ends.
					double node_min_len = System.Math.Min(incoming_angle, outgoing_angle);
					if (smaller_len > System.Math.Min(node_min_len / 3, 10))
					{
						smaller_len = System.Math.Min(node_min_len / 3, 10);
						r = sin_ * smaller_len / cos_;
					}

					// find the four points from between which to draw the
					// curved corner
					Point curveStart = Convert.PolarToCartesian(c, incoming_node_aagle, smaller_len);
					// curveStart and curveEnd are the tangent points on the incoming and outgoing
					// segments.
					Point curveEnd = Convert.PolarToCartesian(c, outgoing_node_angle, smaller_len);

					// find the center of the circle whose arc we need to draw
					double ctrcnr_len = Utilities.Distance(smaller_len, r);
					// The arc's centre lies on the bisector of the corner, half the directed angle
					// past the incoming direction.
					Point centerPoint = Convert.PolarToCartesian(c, incoming_node_aagle + arc_directed_angle / 2, ctrcnr_len);

					// arc in between which drawing is to be done
					double start_Angle = 0, end_Angle = 0, startRadius = 0, endRadius = 0;

					// The angles of the tangent points seen from the centre are unwrapped to
					// differ by at most 180 degrees and then ordered, so they bound the short arc
					// between them.
					Convert.CartesianToPolar(centerPoint, curveStart, ref start_Angle, ref startRadius);
					Convert.CartesianToPolar(centerPoint, curveEnd, ref end_Angle, ref endRadius);

					while (Math.Abs(end_Angle - start_Angle) > 180)
					{
						if (end_Angle < start_Angle)
							end_Angle += 360;
						else
							start_Angle += 360;
					}

					if (end_Angle < start_Angle)
					{
						var t = end_Angle;
						end_Angle = start_Angle;
						start_Angle = t;
					}

					// Swapping the tangent points back keeps the drawn line ending at the point
					// nearest the previous segment.
					if (reversed)
					{
						Point _temp = curveStart;
						curveStart = curveEnd;
						curveEnd = _temp;
					}

					// straight line from the last point to
					// the start point of the arc
					if (path != null)
					{
						// Lines shorter than 0.1 in Manhattan distance are not appended, avoiding
						// degenerate path segments.
						if (Math.Abs(start.X - curveStart.X) + Math.Abs(start.Y - curveStart.Y) > 0.1)
							Porting.AppendLine(path, start, curveStart);
					}
					else
						Porting.DrawLine(graphics, p, start, curveStart);

					// round corner, only if r>0 (i.e. linkPoints angle != 180)
					if (r > 0)
					{
						// where the arc start point starts from the horizontal
						double start_Angle_corrected = 360 - start_Angle;

						// final point at which the arc ends, actual angle from the previous position
						double end_Angle_corrected = -(end_Angle - start_Angle);

						// The start and sweep handed to Porting.AddArc or DrawArc are worked out
						// from the ordered angles; when not reversed the arc starts from the other
						// end and sweeps the other way, matching the tangent points that the
						// reversed case swapped.
						if (!reversed)
						{
							start_Angle_corrected += end_Angle_corrected;
							end_Angle_corrected = -end_Angle_corrected;
						}

						if (path != null)
						{
							// Arcs with a diameter under 0.001 are left out of the path figure.
							if (Math.Abs(r * 2) > 1e-3)
								Porting.AddArc(
									path,
									new Rect(
										centerPoint.X - r,
										centerPoint.Y - r,
										r * 2,
										r * 2),
									start_Angle_corrected,
									end_Angle_corrected,
									false);
						}
						else
							Porting.DrawArc(
								graphics,
								p,
								new Rect(
									centerPoint.X - r,
									centerPoint.Y - r,
									r * 2,
									r * 2),
								start_Angle_corrected,
								end_Angle_corrected);
					}

					// move link start point to the end of circle arc
					start = curveEnd;
				}
			}
			// Callers that continue drawing after the returned point pass closeUp false and draw
			// the last stretch themselves.
			if (closeUp)
			{
				if (path != null)
				{
					if (Math.Abs(start.X - points[points.Length - 1].X) + Math.Abs(start.Y - points[points.Length - 1].Y) > 0.1)
						Porting.AppendLine(path, start, points[points.Length - 1]);
				}
				else
					Porting.DrawLine(graphics, p, start, points[points.Length - 1]);
			}

			// Only a figure created here is drawn here; a figure passed in belongs to the caller's
			// geometry.
			if (path != null && aPath == null)
			{
				var pg = Porting.newPathGeometry();
				pg.Figures.Add(path);
				Porting.DrawPath(graphics, p, pg);
			}

			return start;
		}

		private static double Radians(double degrees)
		{
			return (degrees * Math.PI) / 180.0;
		}

		/// <summary>
		/// Draws a link whose segments are cut where other links cross it, using the crossing data
		/// from link.GetCrossings; needs link.Parent to be set. Within each segment's point list,
		/// pieces at even index j are drawn as link, and pieces at odd index j are the gaps at a
		/// crossing, bridged by a hop in the Arcs style or left open otherwise.
		/// </summary>
		private void DrawPolylineWithCrossings(
			DiagramLink link,
			DrawingContext graphics,
			PointCollection pts, Pen p, double pathThresh)
		{
			// cr is the hop radius, and crW is the hop's diameter, used as the size of the box
			// each hop arc is drawn in.
			double cr = link.Parent.CrossingRadius;
			double crW = 2 * link.Parent.CrossingRadius;

			// compute link crossings
			var sc = link.GetCrossings();

			// curveStart and skipSegment carry the end of a rounded corner into the next piece, so
			// that piece starts where the arc stopped instead of at its own first point.
			Point curveStart = new Point();
			bool skipSegment = false;

			// the crossings are to be drawn directly on the path, skip path
			// geometry only when the link is drawn with a simple pen
			// anything more complex (brushes, ...) will require a path
			PathFigure path = null;
			// The single figure and geometry are used only for pens thicker than pathThresh;
			// thinner pens draw each line and arc directly.
			PathGeometry geom = null;
			if (link.StrokeThickness > pathThresh)
			{
				path = new PathFigure();
				geom = Porting.newPathGeometry();
				geom.Figures.Add(path);
			}

			int pointCount = sc.SegmentCrossings.Count;
			// The points are taken from the crossing data, so pts[i] and pts[i + 1] bound segment
			// i; the caller's pts argument is not used past here.
			pts = sc.FilteredPoints;

			for (int i = 0; i < pointCount; i++)
			{
				var segmentPoints = (PointCollection)sc.SegmentCrossings[i];

				if (segmentPoints.Count > 0)
				{
					// Consecutive crossing points form pieces; a segment with n points gives n - 1
					// pieces.
					for (int j = 0; j < segmentPoints.Count - 1; j++)
					{
						// Having drawn a rounded corner in the previous piece, this piece begins
						// at the arc's end.
						var p1 = skipSegment ? curveStart : segmentPoints[j];
						skipSegment = false;

						var p2 = segmentPoints[j + 1];

						// Even pieces are drawn as link; only the last drawn piece of a segment
						// that is followed by another one gets a rounded corner.
						if (j % 2 == 0)
						{
							if (link.Parent.RoundedLinks)
							{
								// hard to tell whether the last point is in an arc
								if (j == segmentPoints.Count - 2 && i != pointCount - 1)
								{
									// check if anchor point continues
									// search for next link point different from anchor point
									// if found, curveend will equal to that nonanchorping
									int index = i + 2;
									// Looks for the first link point after the corner that is not
									// at the corner itself; reaching the end of pts means there is
									// no later point, and a straight line is drawn.
									Point curveEnd = pts[index];

									while (Math.Abs(curveEnd.X - p2.X) + Math.Abs(curveEnd.Y - p2.Y) < 1E-5)
									{
										index++;
										if (index == pts.Count)
											break;

										curveEnd = pts[index];
									}

									if (index == pts.Count)
										DrawLine(graphics, path, p, p1, p2);
									else
									{
										// check if it is in an arc, we do not want to cut the arcs
										PointCollection tmpPts = (PointCollection)sc.SegmentCrossings[index - 1];
										// If the following segment has crossings, its first
										// crossing point is used as the far end of the corner, so
										// the arc is never cut by a crossing hop.
										if (tmpPts.Count > 2)
											curveEnd = tmpPts[1];

										// if a point to be cut exists (not endpoints nor anchor endpoints)
										Point[] cornerPoints = new Point[] { p1, p2, curveEnd };
										// Rounds the single corner p1–p2–curveEnd into the shared
										// figure and remembers where the arc ended for the next
										// piece.
										curveStart = DrawRoundedPolyline(graphics, p, cornerPoints, link.Parent.RoundedLinksRadius, false, pathThresh, path);
										skipSegment = true;
									}

								}
								else
									DrawLine(graphics, path, p, p1, p2);
							}
							else
								DrawLine(graphics, path, p, p1, p2);
						}
						else if (LinkCrossings.Arcs == link.Parent.LinkCrossings)
						{
							// find middle of segment, where we shall draw the circle
							double distance = Utilities.Distance(p1, p2) / 2;
							// angle is the direction from p1 to p2; the hop's two quarter arcs are
							// centred cr from each end of the gap, at mid[0] and mid[1].
							double angle = 0;
							double width = 0;

							// find angle from p1 to p2
							Convert.CartesianToPolar(p1, p2, ref angle, ref width);

							// draw a circle in middle of segment, with radius = crossingRadius
							Point[] mid = new Point[2] { Convert.PolarToCartesian(p1, angle, cr), Convert.PolarToCartesian(p1, angle, (2 * distance) - cr) };

							double incangle = angle;
							// Directions under 90 degrees are turned by 180, so incangle is the
							// direction in which the hop's offset (incangle - 90) is taken, giving
							// the side it rises on.
							if (incangle < 90) incangle += 180;

							Rect center = Utilities.NewRect(mid[0], crW);

							// find drawn angle
							double drawn = 0;
							// drawn is 0 here unless the direction is under 90 degrees, when it
							// becomes 90; with the sweep's sign flip below it picks the quarter of
							// the circle that rises off the line.
							if (angle < 90) drawn = 90 - drawn;
							double startAngle = 180 - incangle - drawn;
							double sweepAngle = -90;

							if (angle < 90)
							{
								startAngle += sweepAngle;
								sweepAngle = -sweepAngle;
							}

							DrawArc(graphics, path, p, center, startAngle, sweepAngle);

							// find overarch points
							Point p1cserr = Convert.PolarToCartesian(mid[0], incangle - 90, cr);
							// The line between the two quarter arcs runs parallel to the gap,
							// offset by cr.
							Point p2cserr = Convert.PolarToCartesian(mid[1], incangle - 90, cr);

							// draw "overarch"
							DrawLine(graphics, path, p, p1cserr, p2cserr);

							// on point 2
							center = Utilities.NewRect(mid[1], crW);

							// find out how much we need to turn for this arc
							drawn = 90;
							// The second quarter arc uses drawn 90, or 0 under 90 degrees, so it
							// mirrors the first and descends back to the line.
							if (angle < 90) drawn = 90 - drawn;

							startAngle = 180 - incangle - drawn;
							sweepAngle = -90;

							if (angle < 90)
							{
								startAngle += sweepAngle;
								sweepAngle = -sweepAngle;
							}
							
							DrawArc(graphics, path, p, center, startAngle, sweepAngle);
						}
						else
						{
							// LinkCrossings.Bugs
							if (path != null)
								// make sure the link is connected
								// when we have skipped drawing previous link points
								path = Porting.StartFigure(geom);
						}
					}
				}
				else
					DrawLine(graphics, path, p, pts[i], pts[i + 1]);
			}

			// finish with the path, only if it was used
			if (geom != null)
				Porting.DrawPath(graphics, p, geom);
		}

		/// <summary>
		/// Routes an arc either straight to the drawing context or into the shared figure.
		/// </summary>
		private static void DrawArc(DrawingContext graphics, PathFigure path, Pen p, Rect rc, double start, double sweep)
		{
			if (path == null)
				Porting.DrawArc(graphics, p, rc, start, sweep);
			else
				Porting.AddArc(path, rc, start, sweep, false);
		}

		/// <summary>
		/// Routes a line the same way; an empty figure first takes p1 as its start point.
		/// </summary>
		private static void DrawLine(DrawingContext graphics, PathFigure path, Pen p, Point p1, Point p2)
		{
			if (path == null)
				Porting.DrawLine(graphics, p, p1, p2);
			else
			{
				if (path.Segments.Count == 0)
					path.StartPoint = p1;

				Porting.AppendLine(path, p1, p2);
			}
		}

		/// <summary>
		/// Replaces the link's points with the orthogonal route as given, with no corner rounding,
		/// and refreshes the link from the new points.
		/// </summary>
		internal virtual void AssignOrthogonalPath(DiagramLink link, PointCollection points, double cornerRadius)
		{
			link.Points = points;
			link.UpdateFromPoints(false);
		}
	}

	/// <summary>
	/// Polyline links that can gain a point by splitting a segment and lose one by straightening
	/// it; each subordinate group is told of both so it can keep its own points in step.
	/// </summary>
	internal class PolylineLinkShape : LinkShapeBase
	{
		/// <summary>
		/// Removes the point at handleIndex when it lies almost on the line between its neighbours,
		/// namely when its distance to that line times 35 is under the neighbours' distance. With
		/// neighbours (0,0) and (70,0), a point at (35,1) gives 35 &lt; 70 and is removed, while
		/// (35,3) gives 105 and stays. handleIndex must be an inner point.
		/// </summary>
		public override bool MergeLinkSegments(DiagramLink link, int handleIndex)
		{
			PointCollection points = link.Points;
			Point p = points[handleIndex - 1];
			Point c = points[handleIndex];
			Point n = points[handleIndex + 1];

			double length = Utilities.Distance(p, n);
			if (Utilities.DistToLineSegment(c, p, n) * 35 < length)
			{
				points.RemoveAt(handleIndex);

				// if link is subordinate, it should not know when to remove itself
				if (link.SubordinateGroup != null)
					link.SubordinateGroup.OnSplitLink(false, handleIndex, 1);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Inserts point after segment's first point, so splitting segment 2 puts it at index 3 and
		/// returns 3, the handle of the new point.
		/// </summary>
		public override int SplitLinkSegment(DiagramLink link, int segment, Point point)
		{
			int newSegment = segment + 1;
			link.Points.Insert(newSegment, point);

			// if link is subordinate, it should not add points itself automatically
			if (link.SubordinateGroup != null)
				link.SubordinateGroup.OnSplitLink(true, newSegment, 1);

			return newSegment;
		}

		/// <summary>
		/// A one-segment polyline is reset into a self-loop shape; longer ones keep the route the
		/// user made.
		/// </summary>
		public override bool ShouldResetForSelfLoop(DiagramLink link)
		{
			return link.SegmentCount == 1;
		}

		/// <summary>
		/// One shared instance; the shape keeps no state of its own.
		/// </summary>
		public static PolylineLinkShape Instance = new PolylineLinkShape();
	}

	/// <summary>
	/// Links drawn as a cardinal spline through link.Points; hit testing and the midpoint shape
	/// work on a flattened copy of the curve, while point editing is delegated to the polyline
	/// shape.
	/// </summary>
	internal class SplineLinkShape : LinkShapeBase
	{
		/// <summary>
		/// Bounds come from the spline's path geometry, so they cover the curve's bulges beyond the
		/// points, inflated by the stroke thickness on each side.
		/// </summary>
		public override Rect GetBounds(DiagramLink link, bool withStrokeThickness)
		{
			PathGeometry geom = new PathGeometry();
			CardinalSpline spline = new CardinalSpline(link.Points.GetArray());
			geom.Figures.Add(spline.CreateFigure());

			Rect rect = geom.Bounds; // This may be expensive
			if (withStrokeThickness)
				rect.Inflate(link.StrokeThickness, link.StrokeThickness);

			return rect;
		}

		public override void Draw(DiagramLink link, PointCollection pts, DrawingContext graphics, Pen p)
		{
			CardinalSpline spline = new CardinalSpline(pts.GetArray());
			spline.Draw(graphics, p);
		}

		public override void DrawIntermediateShape(
			DrawingContext graphics,
			Shape intermediateShape,
			double shapeSize,
			DiagramLink link,
			PointCollection points,
			int segment,
			Pen pHeads,
			Brush intermediateBrush)
		{
			// Flattens the curve to within 0.75 mm, then finds, in order, the flattened points
			// nearest each control point up to the segment's end, so the piece of curve between
			// points[segment] and points[segment + 1] can be cut out.
			double maxDist = 0.75 * Constants.GetMillimeter(link.MeasureUnit);
			Point[] approx = ConvertToPolyline(points, maxDist);

			int segmentSt = -1;
			int segmentEnd = -1;

			int approxSt = 0;
			for (int i = 0; i <= segment + 1; i++)
			{
				approxSt = FindMatch(approx, points[i], approxSt, maxDist);
				// If any control point has no flattened point within maxDist from the previous
				// match onward, no shape is drawn.
				if (approxSt == approx.Length)
					return;

				if (i == segment)
					segmentSt = approxSt;

				if (i == segment + 1)
					segmentEnd = approxSt;
			}

			// precise will contain all points approximating the segment
			Point[] precise = approx.Skip(segmentSt).Take(segmentEnd - segmentSt + 1).ToArray();

			double len = Utilities.Length(precise);
			// The shape sits at half the piece's length, aligned along the curve toward a tail
			// point shapeSize back from it.
			Point p = Utilities.PointAlongLength(len / 2, precise);
			Point tail = Utilities.PointAlongLength((len / 2) - shapeSize, precise);

			DiagramLink.DrawArrowhead(graphics, pHeads, intermediateBrush, intermediateShape, new Point(50, 0), p, tail, shapeSize);
		}

		/// <summary>
		/// Returns the first index from startIndex whose point lies within maxDist of point, or
		/// approximation.Length when none does.
		/// </summary>
		private int FindMatch(Point[] approximation, Point point, int startIndex, double maxDist)
		{
			for (int i = startIndex; i < approximation.Length; i++)
				if (Utilities.Distance(approximation[i], point) <= maxDist)
					return i;

			return approximation.Length;
		}

		public override double DistanceToLink(DiagramLink link, Point point)
		{
			var points = ConvertToPolyline(link);
			return Utilities.DistToPolyline(point, points, points.Count);
		}

		/// <summary>
		/// The segment number comes from the straight control polygon, while the returned distance
		/// is measured to the flattened curve.
		/// </summary>
		public override double DistanceToLink(DiagramLink link, Point point, ref int segmNum)
		{
			PointCollection controlPoints = link.ControlPoints;
			Utilities.DistToPolyline(point, controlPoints, controlPoints.Count, ref segmNum);
			return DistanceToLink(link, point);
		}

		/// <summary>
		/// Flattens the spline into line segments that deviate from the curve by at most 0.75 mm in
		/// the link's unit, and returns the points of the first figure.
		/// </summary>
		public override PointCollection ConvertToPolyline(DiagramLink link)
		{
			double maxDist = 0.75 * Constants.GetMillimeter(link.MeasureUnit);

			PathGeometry geom = new PathGeometry();
			CardinalSpline spline = new CardinalSpline(link.Points.GetArray());
			geom.Figures.Add(spline.CreateFigure());

			return new PointCollection(Porting.GetPathPoints(geom.GetFlattenedPathGeometry(maxDist, ToleranceType.Absolute).Figures[0]));
		}

		private Point[] ConvertToPolyline(PointCollection points, double maxDist)
		{
			PathGeometry geom = new PathGeometry();
			CardinalSpline spline = new CardinalSpline(points.GetArray());
			geom.Figures.Add(spline.CreateFigure());

			return Porting.GetPathPoints(geom.GetFlattenedPathGeometry(maxDist, ToleranceType.Absolute).Figures[0]).ToArray();
		}

		/// <summary>
		/// Spline points are edited exactly like polyline points.
		/// </summary>
		public override bool MergeLinkSegments(DiagramLink link, int handleIndex)
		{
			return PolylineLinkShape.Instance.MergeLinkSegments(link, handleIndex);
		}

		public override int SplitLinkSegment(DiagramLink link, int segment, Point point)
		{
			return PolylineLinkShape.Instance.SplitLinkSegment(link, segment, point);
		}

		/// <summary>
		/// A spline with fewer than three points is reset into a self-loop shape.
		/// </summary>
		public override bool ShouldResetForSelfLoop(DiagramLink link)
		{
			return link.Points.Count < 3;
		}

		/// <summary>
		/// Pushes each inner corner of the orthogonal route outward by cornerRadius along both
		/// adjoining segments, so the spline through the points follows the route. For (0,0),
		/// (10,0), (10,10) and radius r, the corner becomes (10 + r, -r); the ends are kept and the
		/// point count does not change.
		/// </summary>
		internal override void AssignOrthogonalPath(DiagramLink link, PointCollection points, double cornerRadius)
		{
			var path = new PointCollection(0);
			path.Add(points[0]);

			for (int i = 0; i < points.Count - 2; i++)
			{
				Point p0 = points[i];
				Point p1 = points[i + 1];
				Point p2 = points[i + 2];

				// delta1 points away from the previous point and delta2 away from the next, so
				// their sum moves the corner outward from both neighbours.
				Vector delta1 = p1 - p0;
				Vector delta2 = p1 - p2;

				Vector norm1 = new Vector(delta1.X, delta1.Y);
				// A zero-length segment is left as a zero vector rather than normalized, so it
				// adds no offset.
				if (norm1.Length > 0)
				{
					norm1.Normalize();
					norm1 *= cornerRadius;
				}

				Vector norm2 = new Vector(delta2.X, delta2.Y);
				if (norm2.Length > 0)
				{
					norm2.Normalize();
					norm2 *= cornerRadius;
				}

				Point p = p1 + (norm1 + norm2);
				path.Add(p);
			}

			int last = points.Count - 1;
			path.Add(points[last]);

			link.Points = path;
			link.UpdateFromPoints(false);
		}

		public static SplineLinkShape Instance = new SplineLinkShape();
	}

    /// <summary>
    /// Shows the magnifier at the pointer on mouse down and move, and hides it on mouse up.
    /// </summary>
    internal class MagnifyInteraction : Interaction
    {
        protected internal MagnifyInteraction(InteractionTarget interactionTarget)
            : base(interactionTarget.Diagram)
        {
            this.interactionTarget = interactionTarget;
        }


        protected internal override void OnMouseDown(Point mousePosition, MouseButton mouseButton)
        {
            interactionTarget.ShowMagnifier(mousePosition, true);
        }
      
        protected internal override void OnMouseMove(Point mousePosition)
        {
            interactionTarget.ShowMagnifier(mousePosition, true);
        }
      
        protected internal override void OnMouseUp(Point mousePosition, MouseButton mouseButton)
        {
            interactionTarget.ShowMagnifier(mousePosition, false);
        }
    }

    /// <summary>
    /// Passes mouse events to one Manipulator and cancels it when the interaction is cancelled.
    /// </summary>
    internal class ManipulatorInteraction : Interaction
    {
        private Manipulator manipulator;

        protected internal ManipulatorInteraction(Diagram diagram, Manipulator manipulator)
            : base(diagram)
        {
            this.manipulator = manipulator;
        }

      
        protected internal override void OnMouseDown(Point mousePosition, MouseButton mouseButton)
        {
            manipulator.OnMouseDown(mousePosition);
        }
      
        /// <summary>
        /// Each move repaints the whole diagram after the manipulator has handled it, then applies
        /// the cursor the manipulator asks for.
        /// </summary>
        protected internal override void OnMouseMove(Point mousePosition)
        {
            manipulator.OnMouseMove(mousePosition);
            Diagram.InvalidateVisual();

            // Set mouse cursor
            CursorHint hint = manipulator.SetMouseCursor(mousePosition);
            // DontChange leaves the current cursor as it is.
            if (hint != CursorHint.DontChange)
            {
                interactionTarget.Cursor = Diagram.GetCursor(hint);
            }
        }
      
        protected internal override void OnMouseUp(Point mousePosition, MouseButton mouseButton)
        {
            manipulator.OnMouseUp(mousePosition);
        }

		protected internal override void Cancel()
		{
			manipulator.Cancel();
		}
	}

    /// <summary>
    /// Represents a manipulator which moves current page of a
    /// PagedContainerNode item.
    /// </summary>
    internal sealed class Pager : Manipulator
    {
        public Pager(PagedContainerNode item)
            : base(item)
        {
        }

        /// <summary>
        /// Retrieves the bounds of both navigation arrows.
        /// </summary>
        private Rect[] GetArrowRects()
        {
            // The arrows are squares with the node's arrow size, set around the caption's title
            // text with the text padding between title and arrow.
            PagedContainerNode node = (PagedContainerNode)Item;

            double arrowSize = node.GetArrowSize();
            Rect rcTitle = node.GetCaptionRect();
            double titleWidth = node.MaxTitleWidth();

            double paddingLeft = node.NormalizePaddingValue(node.TextPadding.Left);
            double paddingRight = node.NormalizePaddingValue(node.TextPadding.Right);
            double y = rcTitle.Y;

            // Vertical place comes from TextAlignment: the caption's top by default, its bottom
            // for Right, centred for Center.
            switch (node.TextAlignment)
            {
                case TextAlignment.Right:
                    y = rcTitle.Bottom - arrowSize;
                    break;
                case TextAlignment.Center:
                    y = rcTitle.Y + (rcTitle.Height - arrowSize) / 2;
                    break;
            }

            Rect arrowLeft = new Rect(0, y, arrowSize, arrowSize);
            Rect arrowRight = new Rect(0, y, arrowSize, arrowSize);

            // Horizontal place comes from TextVerticalAlignment: Top anchors the left arrow at the
            // caption's left edge, Bottom anchors the right arrow at its right edge, and anything
            // else centres the title between the two arrows.
            switch (node.TextVerticalAlignment)
            {
                case System.Windows.Media.AlignmentY.Top:
                    arrowLeft.X = rcTitle.Left;
                    arrowRight.X = rcTitle.Left + arrowSize + paddingLeft + titleWidth + paddingRight;
                    break;
                case System.Windows.Media.AlignmentY.Bottom:
                    arrowRight.X = rcTitle.Right - arrowSize;
                    arrowLeft.X = rcTitle.Right - arrowSize - paddingRight - titleWidth - paddingLeft - arrowSize;
                    break;
                default:
                    double titleCenter = rcTitle.X + rcTitle.Width / 2;
                    arrowLeft.X = titleCenter - titleWidth / 2 - paddingLeft - arrowSize;
                    arrowRight.X = titleCenter + titleWidth / 2 + paddingRight;
                    break;
            }

            return new[] { arrowLeft, arrowRight };
        }

        #region Manipulator

        /// <summary>
        /// A PageIconRenderer that reports having drawn the arrows replaces the default filled
        /// triangles.
        /// </summary>
        public override void Draw(DrawingContext graphics)
        {
            PagedContainerNode node = (PagedContainerNode)Item;
            Rect[] arrows = GetArrowRects();
            Rect arrowLeft = arrows[0];
            Rect arrowRight = arrows[1];

            PageIconRenderer rndr = Renderers.PageIconRenderer;
            if (rndr != null && rndr.Render(node, graphics, arrowLeft, arrowRight))
                return;

            // An arrow is dim grey when there is a page in its direction and light grey when not;
            // if CurrentPage is not in Pages, IndexOf gives -1, the left arrow shows disabled and
            // the right one enabled.
            int currentPage = node.Pages.IndexOf(node.CurrentPage);
            bool leftEnabled = currentPage > 0;
            bool rightEnabled = currentPage < node.Pages.Count - 1;

            Brush enabledBrush = new SolidColorBrush(System.Windows.Media.Colors.DimGray);
            Brush disabledBrush = new SolidColorBrush(System.Windows.Media.Colors.LightGray);

            // Each arrow is a closed triangle pointing outward from the title: the left one's tip
            // is at its left middle and the right one's at its right middle.
            PathGeometry leftArrow = Porting.newPathGeometry();
            PathFigure arrowLeftPath = new PathFigure();
            Porting.AddLines(arrowLeftPath, new[] { 
                    new Point(arrowLeft.Right, arrowLeft.Top), 
                    new Point(arrowLeft.Left, arrowLeft.Top + arrowLeft.Height / 2), 
                    new Point(arrowLeft.Right, arrowLeft.Bottom) });
            arrowLeftPath.IsClosed = true;
            leftArrow.Figures.Add(arrowLeftPath);
            Porting.FillPath(graphics, leftEnabled ? enabledBrush : disabledBrush, leftArrow);

            PathGeometry rightArrow = Porting.newPathGeometry();
            PathFigure arrowRightPath = new PathFigure();
            Porting.AddLines(arrowRightPath, new[]{
                    new Point(arrowRight.Left, arrowRight.Top),
                    new Point(arrowRight.Right, arrowRight.Top + arrowRight.Height / 2),
                    new Point(arrowRight.Left, arrowRight.Bottom)});
            arrowRightPath.IsClosed = true;
            rightArrow.Figures.Add(arrowRightPath);
            Porting.FillPath(graphics, rightEnabled ? enabledBrush : disabledBrush, rightArrow);
        }

        /// <summary>
        /// Each arrow is checked on its own; a click moves the page one step only when a page
        /// exists that way, and then raises the diagram's page-changed event for the node.
        /// </summary>
        public override void OnClick(Point point)
        {
            PagedContainerNode node = (PagedContainerNode)Item;
            Diagram diagram = node.Parent;
            Rect[] arrows = GetArrowRects();

            if (arrows[0].Contains(point))
            {
                int currentPage = node.Pages.IndexOf(node.CurrentPage);
                if (currentPage > 0)
                {
                    node.CurrentPage = node.Pages[currentPage - 1];
                    diagram.RaiseContainerPageChanged(((PagedContainerNode)node));
                }
            }

            if (arrows[1].Contains(point))
            {
                int currentPage = node.Pages.IndexOf(node.CurrentPage);
                if (currentPage < node.Pages.Count - 1)
                {
                    node.CurrentPage = node.Pages[currentPage + 1];
                    diagram.RaiseContainerPageChanged(((PagedContainerNode)node));
                }
            }
        }

        /// <summary>
        /// The manipulator's hit area is only the two arrow squares.
        /// </summary>
        public override bool HitTest(Point pt)
        {
            Rect[] arrows = GetArrowRects();
            return arrows[0].Contains(pt) || arrows[1].Contains(pt);
        }

        public override void AddToRepaintRect(ref Rect rect)
        {
            // Do nothing because the arrows belong to the node
        }

        /// <summary>
        /// Returns false for clipping support.
        /// </summary>
        public override bool SupportClipping()
        {
            return false;
        }

        #endregion
    }
}
