using System;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using System.Drawing;
using System.Drawing.Drawing2D;
#elif WPF
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
#elif UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
#endif

namespace IxvoTran.Diagramming
{
    internal class LinkShapeBase
    {
		/// <summary>
		/// Returns a rectangle that bounds a link from a specified link.
		/// </summary>
		public virtual Rect LinkBounds(DiagramLink l, bool thick)
		{
			// find polyline bbox
			List<Point> points = l.ControlPoints;
			Point p1 = l.StartPoint, p2 = l.EndPoint;

			double minX = Math.Min(p1.X, p2.X);
			double maxX = Math.Max(p1.X, p2.X);
			double minY = Math.Min(p1.Y, p2.Y);
			double maxY = Math.Max(p1.Y, p2.Y);

			for (int i = 1; i < points.Count - 1; i++)
			{
				minX = Math.Min(minX, points[i].X);
				minY = Math.Min(minY, points[i].Y);
				maxX = Math.Max(maxX, points[i].X);
				maxY = Math.Max(maxY, points[i].Y);
			}

			if (thick)
			{
				double pad = l.StrokeThickness;
				if (pad > 0)
				{
					minX -= pad; 
					minY -= pad;
					maxX = maxX + pad;
					maxY = maxY + pad;
				}
			}

			return new Rect(minX,
				minY,
				maxX - minX,
				maxY - minY);
		}

		/// <summary>
		/// Modifies a link according to a mouse drag.
		/// </summary>
		public virtual void InteractivelyModify(DiagramLink l, Point mouse, InteractionState state)
		{
		}

		/// <summary>
		/// Updates a link after a node it is attached to has been resized.
		/// </summary>
		public virtual void UpdateRoutePoints(DiagramLink l)
		{
		}

		/// <summary>
		/// Checks if a link can be modified in the specified slot.
		/// </summary>
		public virtual bool CanModifyLink(DiagramLink l)
		{
			return false;
		}

		/// <summary>
		/// Draws the trace of a link with a specified stroke thickness.
		/// This method depends on Diagram's LinkCrossings property.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="points">Link points.</param>
		/// <param name="offset">Crossing mark offset.</param>
		/// <param name="spath">Geometry to update.</param>
		/// <param name="fig">Figure to update.</param>
		public virtual void GeometryFromLink(DiagramLink link, Point[] points, Vector offset, PathGeometry spath, PathFigure fig)
		{
			Diagram diag = link.Diagram;
			
			double r = Constants.GetMillimeter(link.MeasureUnit) / 3;

			if (diag == null || diag.LinkCrossings == LinkCrossings.Straight)
			{
				if (diag == null || !diag.RoundedLinks)
				{
					Utilities.AddPolyLine(fig, points);
				}
				else
				{
					Utilities.AddRoundedPolyline(fig, link.StrokeThickness, points,
						diag.RoundedLinksRadius, true, r, null);
				}

				return;
			}

			double crossingRadius = diag.CrossingRadius;

			// breaks array for current link
			DiagramLink.CrossingsData data = link.GetCrossingsData();

			for (int j = 0; j < link.SegmentCount; j++)
			{
				// the data structure is built recursively
				// that's why the data pointer is sent outside the loop
				PointCollection pc = data.SegmentCrossings[j];

				if (pc.Count > 0)
				{
					Point p = new Point();
					bool pin = false;
					for (int i = 0; i < pc.Count - 1; i++)
					{
						Point p1;
						
						if (pin)
						{
							p1 = p;
							pin = false;
						}
						else
						{
							p1 = pc[i ] + offset;
						}

						Point p2 = pc[i + 1] + offset;

						// real segment
						if (i % 2 == 0)
						{
							if (diag.RoundedLinks)
							{
								if (i == pc.Count - 2 && j != link.SegmentCount - 1)
								{
									int adjIdx = j + 2;
									while (Math.Abs(points[adjIdx].X - p2.X) + Math.Abs(points[adjIdx].Y - p2.Y) < 1e-05)
									{
										adjIdx++;
										if (adjIdx == points.Length)
										{
											break;
										}
									}

									if (adjIdx == points.Length)
									{
										PathFigure figure = fig;
										Utilities.AddSegment(figure,
											new LineSegment { 
												Point = p2 });
									}
									else
									{
										var areas = data.SegmentCrossings[adjIdx - 1];
										Point p3 = areas.Count <= 2 ? points[adjIdx] : areas[1] + offset;

										Point[] lnk = new Point[]
									{
											p1, p2, p3
									};

										p = Utilities.AddRoundedPolyline(fig, link.StrokeThickness,
											lnk, diag.RoundedLinksRadius, false, r, null);
										pin = true;
									}
								}
								else
								{
									fig.Segments.Add(
										new LineSegment {
											Point = p2 });
								}
							}
							else
							{
								fig.Segments.Add(new LineSegment { Point = p2 });
							}
							continue;
						}

						// crossing arc
						if (LinkCrossings.Arcs == diag.LinkCrossings)
						{
							Vector v = Utilities.Subtract(p2, p1);
							v = v / Utilities.Distance(p1, p2) * crossingRadius;
							Vector v3 = Utilities.GetOrtVectorRight(v);
							Vector v4 = v3.X > 0 ? -v3 : v3;

							SweepDirection sweep = v3.X > 0 ?
								SweepDirection.Counterclockwise : SweepDirection.Clockwise;

							Size sz = new Size(crossingRadius, crossingRadius);

							fig.Segments.Add(
								new ArcSegment
								{
									Point = p1 + v + v4,
									Size = sz,
									SweepDirection = sweep
								});

							fig.Segments.Add(
								new LineSegment {
									Point = p2 - v + v4 });

							fig.Segments.Add(
								new ArcSegment
								{
									Point = p2,
									Size = sz,
									SweepDirection = sweep
								});
						}
						else
						{
							// crossing line
							// start a new figure
							fig = new PathFigure();
							fig.IsClosed = false;
							fig.IsFilled = false;
							fig.StartPoint = p2;
							spath.Figures.Add(fig);
						}
					}
				}
				else
				{
					fig.Segments.Add(new LineSegment { Point = points[j + 1] });
				}
			}
		}

		/// <summary>
		/// Creates the shape used for grabbing a link for editing.
		/// </summary>
		public virtual void CreateGrabHandles(Shape shape, double pointRadius, DiagramLink l, List<Point> points, int index, Path handlesPath, bool occupied, List<Path> usedPaths)
		{
			Point p1 = points[index];
			Point p2 = Utilities.GetMiddle(p1, points[index + 1]);

			l.AddLinkSegmentMarker(shape, pointRadius, handlesPath, occupied, usedPaths, p2, p1);
		}

		/// <summary>
		/// Calculates the distance from a line link to a point.
		/// For multi-segment links - the distance to nearest point.
		/// </summary>
		/// <param name="l">The link.</param>
		/// <param name="p">The point.</param>
		/// <returns></returns>
		public virtual double HitTestDistance(DiagramLink l, Point p)
		{
			var controlPoints = l.ControlPoints;
			return Utilities.DistToPolyline(p, controlPoints, controlPoints.Count);
		}

		/// <summary>
		/// Calculates the distance from a line link to a point.
		/// For multi-segment links - the distance to nearest point.
		/// </summary>
		/// <param name="l">The link.</param>
		/// <param name="p">The point.</param>
		/// <param name="NearestPointIndex">Index of the link point nearest to p.</param>
		/// <returns></returns>
		public virtual double HitTestDistance(DiagramLink l, Point p, ref int NearestPointIndex)
		{
			var controlPoints = l.ControlPoints;
			return Utilities.DistToPolyline(p, controlPoints, controlPoints.Count, ref NearestPointIndex);
		}

		/// <summary>
		/// Returns a point array with link control points.
		/// </summary>
		public virtual List<Point> GetPointsForMouseDragging(DiagramLink l, int mouseDragNearest)
		{
			return l.ControlPoints;
		}

		/// <summary>
		/// Returns a point array with two control points for the specified segment index.
		/// </summary>
		public virtual List<Point> GetPointsForInsertingPoint(DiagramLink l, int segment)
		{
			return new List<Point>() {
				l.ControlPoints[segment],
				l.ControlPoints[segment + 1]
			};
		}

		/// <summary>
		/// Called when a link's position on it's origin or destination node changes.
		/// Updates the link's control points.
		/// </summary>
		public virtual void AdjustForAnchorMove(DiagramLink l)
		{
			var pts = l.ControlPoints;
			Point ep0 = pts[0] = pts[pts.Count - 1] = l.OriginConnection.Node.GetTopCenter();

			var reflWth = Utilities.GetReflWth2();
			var reflHth = Utilities.GetReflHth();

			for (int j = 0; j < pts.Count / 2 - 1; j++)
			{
				pts[1 + j] = new Point(ep0.X - reflWth, ep0.Y - reflHth);
				pts[pts.Count - 2 - j] = new Point(ep0.X + reflWth, ep0.Y - reflHth);
			}

			// if odd number of points, raise the middle point higher
			if (pts.Count % 2 == 1)
			{
				pts[pts.Count / 2] = new Point(ep0.X, ep0.Y - reflHth * 1.5f);
			}
		}

		/// <summary>
		/// Called when a link's position on it's origin or destination node changes.
		/// Updates the link's control points.
		/// </summary>
		public virtual void AdjustForAnchorMove(DiagramLink l, Anchoring oldAnchor, bool moveEnds)
		{
			var pts = l.ControlPoints;
			int last = pts.Count - 1;
			for (int i = 1; i < pts.Count - 1; i++)
			{
				pts[i] = new Point(
					pts[0].X + (double)i * (pts[pts.Count - 1].X - pts[0].X) / last,
					pts[0].Y + (double)i * (pts[pts.Count - 1].Y - pts[0].Y) / last);
			}
		}

		/// <summary>
		/// Repositions all route points of this link relative to some new location.
		/// </summary>
		/// <param name="l">The link.</param>
		/// <param name="newEpPos">The new location.</param>
		public virtual void AdjustForAnchorMove(DiagramLink l, Point newEpPos)
		{
			var pts = l.ControlPoints;

			int segm = pts.Count - 1;

			// the end point has been moved
			pts[segm] = newEpPos;

			var startPoint = pts[0];
			Point m = new Point(newEpPos.X - startPoint.X, newEpPos.Y - startPoint.Y);
			Point delta = new Point(m.X / (double)(segm), m.Y / (double)(segm));

			for (int i = 1; i < segm; i++)
			{
				pts.RemoveAt(i);
				Point mid = new Point(startPoint.X + (double)i * delta.X, startPoint.Y + (double)i * delta.Y);
				pts.Insert(i, mid);
			}
		}

	}
}
