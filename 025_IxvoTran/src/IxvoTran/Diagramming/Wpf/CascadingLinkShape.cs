using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides behavior support for cascading links.
	/// </summary>
	internal class CascadingLinkShape: LinkShapeBase
	{
		/// <summary>
		/// This shared instance holds no per-link state.
		/// </summary>
		public static CascadingLinkShape Instance = new CascadingLinkShape();

		#region LinkShapeBase Members

		public override bool AllowInnerPointModification(DiagramLink link, int handleIndex)
		{
			PointCollection points = link.ControlPoints;

			if (handleIndex == 1 || handleIndex == points.Count - 2)
			{
				// where start segment becomes end segment
				int i = handleIndex;

				Point first = points[i - 1];
				Point second = points[i + 1];

				// simulate orientation change
				bool newOrient = link.CascadeStartHorizontal;
				
				// Whether the segment after point i is horizontal depends on the start orientation
				// and on the parity of i. Segments alternate, so a horizontal start makes
				// odd-index points begin vertical segments.
				if ((newOrient && i % 2 > 0) || 
					(!newOrient && i % 2 == 0))
				{
					first.Y = points[i].Y;
					second.X = points[i].X;
				}
				else
				{
					first.X = points[i].X;
					second.Y = points[i].Y;
				}

				// When a handle next to an end point is dragged, the end point would have to move
				// too; the move is refused if the node connection cannot accept the new end
				// position.
				if (handleIndex == 1 &&
					!first.Equals(points[0]) &&
					!link.OriginConnection.CanMoveLink(first))
					return false;
				
				if (handleIndex == points.Count - 2 &&
					!second.Equals(points[points.Count - 1]) &&
					!link.DestinationConnection.CanMoveLink(second))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the points affected by changes in control & anchor points.
		/// </summary>
		public override void UpdateRelatedPoints(
			DiagramLink link, int handleIndex, Point current, InteractionState ist)
		{
			PointCollection points = link.ControlPoints;

			// variables denoting shape of link
			int h = handleIndex;
			// w and hh are the signed horizontal and vertical spans from the first point to the
			// last.
			double w = points[points.Count - 1].X - points[0].X;
			double hh = points[points.Count - 1].Y - points[0].Y;

			if (link.CascadeOrientation == Orientation.Auto)
			{
				// link's shape tends to be wide => horizontal start
				if (h == 0 || h == points.Count - 1)
				{
					// In automatic mode, dragging an end point flips the start orientation once
					// the link's extent no longer matches it, and then the whole path is rebuilt.
					if (link.CascadeStartHorizontal && Math.Abs(w) < Math.Abs(hh) ||
						!link.CascadeStartHorizontal && Math.Abs(w) > Math.Abs(hh))
					{
						link.CascadeStartHorizontal = Math.Abs(w) > Math.Abs(hh);
						ArrangePrpSegments(link, w, hh);
						return;
					}
				}
			}

			// drag offset from the start point
			double dCurX = current.X - ist.StartPoint.X;
			double dCurY = current.Y - ist.StartPoint.Y;

			if (link.CascadeOrientation == Orientation.Auto)
			{
				bool orthSwap = false;	// whether orientation has to be switched

				if (h == 1)
				{
					// prev point in cur segment
					double prevSegmX = points[2].X - points[1].X;
					double prevSegmY = points[2].Y - points[1].Y;

					// prev point in adj segment
					double prevAdjX = current.X - points[0].X;
					double prevAdjY = current.Y - points[0].Y;

					// Orientation swaps only when the drag pulls the handle across the adjacent
					// end segment's dominant axis in the same direction as the current segment.
					orthSwap = link.CascadeStartHorizontal ?
						Math.Abs(prevAdjY) > Math.Abs(prevAdjX) && dCurY * prevSegmY > 0 :
						Math.Abs(prevAdjX) > Math.Abs(prevAdjY) && dCurX * prevSegmX > 0;
				}
				else if (h == points.Count - 2)
				{
					// prev point in cur segment
					double prevSegmX = points[points.Count - 2].X - points[points.Count - 1].X;
					double prevSegmY = points[points.Count - 2].Y - points[points.Count - 1].Y;

					// prev point in adj segment
					double prevAdjX = current.X - points[points.Count - 1].X;
					double prevAdjY = current.Y - points[points.Count - 1].Y;

					orthSwap = link.CascadeEndHorizontal ?
						Math.Abs(prevAdjY) > Math.Abs(prevAdjX) && dCurY * prevSegmY > 0:
						Math.Abs(prevAdjX) > Math.Abs(prevAdjY) && dCurX * prevSegmX > 0;
				}
				
				// A zero span on either axis makes the direction ambiguous; it would also divide
				// by zero in the scaling branch below.
				if (w == 0 || hh == 0)
					orthSwap = false;	 // no change unless direction is given
				if (orthSwap)
				{
					if (link.Parent.AllowSplitLinks)
					{
						// drag k-th segment of three segments towards the adjacent segment
						if (ist.splitToChangeOrient)
						{
							if (h == 1)
							{
								link.CascadeStartHorizontal = !link.CascadeStartHorizontal;

								points[1] = points[2];
								points.Insert(1, current);
							}
							else if (h == points.Count - 2)
							{
								points[points.Count - 2] = points[points.Count - 3];
								points.Insert(points.Count - 1, current);
								// Inserting before the last point shifts the dragged vertex one
								// index up, so both the local index and the interaction handle
								// must follow it.
								h++;
								handleIndex++;

								// move adjustment handle to follow moved vertex
								ist.SetHandleIndex(link.modifyHandle = ist.AdjustmentHandle.Next());
							}
						}
						else 
						{
							if (h == 1)
							{
								link.CascadeStartHorizontal = link.CascadeStartHorizontal ? false : true;
								points.RemoveAt(1);
							}
							else if (h == points.Count - 2)
							{
								points.RemoveAt(points.Count - 2);
								h--;
								handleIndex--;

								// move adjustment handle to follow removed vertex
								ist.SetHandleIndex(link.modifyHandle = ist.AdjustmentHandle.Previous());
							}
						}

						ist.splitToChangeOrient = !ist.splitToChangeOrient;
					}
					else
					{
						// use trivial toggling
						link.CascadeStartHorizontal = link.CascadeStartHorizontal ? false : true;

						// scale all segments between h'th and (n-h)'th with proper coefficient
						Point start = points[0];
						for (int i = 1; i < points.Count-1; i++)
						{
							Point p = points[i];
							// Positions are normalised to percentages of the spans and then
							// transposed, which mirrors inner points across the diagonal to match
							// the flipped orientation.
							p.X = (p.X - start.X) / w * 100;
							p.Y = (p.Y - start.Y) / hh * 100;
							points[i] = new Point(
								start.X + p.Y * w / 100,
								start.Y + p.X * hh / 100);
						}
						points[h] = current;
					}
				}
			}

			AlignCascadingSegments(link, h);
		}

		/// <summary>
		/// Positions supporting Points towards the last and first sections
		/// according to the current orientation.
		/// </summary>
		public override void UpdateRelatedToEndPoints(DiagramLink link)
		{
			UpdateRelatedToEndPoints(link, link.CascadeStartHorizontal);
		}

		/// <summary>
		/// Positions supporting Points towards the last and first sections
		/// according to the current orientation.
		/// </summary>
		internal static void UpdateRelatedToEndPoints(DiagramLink link, bool cascadeStartHorizontal)
		{
			PointCollection points = link.Points;
			int count = points.Count;

			// With fewer than 3 points there are no inner points to align.
			if (count < 3)
				return;

			// orthogonal points
			double fX = points[1].X;
			double fY = points[1].Y;
			double lX = points[count - 2].X;
			double lY = points[count - 2].Y;

			if (cascadeStartHorizontal)
				fY = points[0].Y;
			else
				fX = points[0].X;

			// An odd point count means an even number of segments, so the last segment shares the
			// first one's orientation; with an even count they differ.
			if (count % 2 != 0)
			{
				if (cascadeStartHorizontal)
					lX = points[count - 1].X;
				else
					lY = points[count - 1].Y;
			}
			else
			{
				if (cascadeStartHorizontal)
					lY = points[count - 1].Y;
				else
					lX = points[count - 1].X;
			}

			if (link.SegmentCount == 2)
			{
				double x = cascadeStartHorizontal ? lX : fX;
				double y = cascadeStartHorizontal ? fY : lY;
				points[1] = new Point(x, y);
			}
			else if (link.SegmentCount == 3)
			{
				points[1] = new Point(fX, fY);
				if (cascadeStartHorizontal)
					points[count - 2] = new Point(fX, lY);
				else
					points[count - 2] = new Point(lX, fY);
			}
			else
			{
				points[1] = new Point(fX, fY);
				points[count - 2] = new Point(lX, lY);
			}
		}

		/// <summary>
		/// Merges a link segment with another link.
		/// </summary>
		public override bool MergeLinkSegments(DiagramLink link, int handleIndex)
		{
			if (link.SegmentCount > 3)
			{
				const int handleOffset = 1;
				PointCollection points = link.Points;
				Point last = points[handleIndex - handleOffset];
				Point current = points[handleIndex];
				Point first = points[handleIndex + handleOffset];

				int segOffset = -1;
				// If both neighbours coincide with the handle, the later check wins and the merge
				// uses the following pair.
				if (handleIndex > 1 && link.Parent.MergePoints(last, current))
					segOffset = handleIndex - handleOffset;
				if (handleIndex < points.Count - 2 && link.Parent.MergePoints(first, current))
					segOffset = handleIndex;

				if (segOffset != -1)
				{
					// we have two points in one here
					points.RemoveAt(segOffset);
					points.RemoveAt(segOffset);

					AlignCascadingSegments(link, segOffset);
        			this.UpdateRelatedToEndPoints(link);

					// notify subordinate group to resize
					if (link.SubordinateGroup != null)
						link.SubordinateGroup.OnSplitLink(false, segOffset, 2);
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Splits a link segment with another link.
		/// </summary>
		public override int SplitLinkSegment(DiagramLink link, int segment, Point point)
		{
			PointCollection points = link.Points;
			Point p1 = points[segment];
			Point p2 = points[segment + 1];
			// The passed point is ignored in favour of the segment midpoint. It is inserted twice,
			// which adds a zero-length pair and keeps the orientation alternating.
			point.X = (p1.X + p2.X) / 2;
			point.Y = (p1.Y + p2.Y) / 2;

			int pos = segment + 1;
       		points.Insert(pos, point);
      		pos++;
       		points.Insert(pos, point);

			// notify subordinate group
			if (link.SubordinateGroup != null)
				link.SubordinateGroup.OnSplitLink(true, segment+1, 2);

			return pos;
		}

		public override bool ShouldResetForSelfLoop(DiagramLink link)
		{
			return link.SegmentCount < 3;
		}

		/// <summary>
		/// Replaces all points of a link with new self-loop points.
		/// </summary>
		public override void ResetSelfLoopPoints(DiagramLink link, bool allowChangeSegments)
		{
			PointCollection points = link.Points;

			// A self-loop needs an odd number of segments, at least three
			if (allowChangeSegments && (points.Count % 2 == 0 || points.Count == 3))
			{
				link.SetSegments(3);
				points = link.Points;
			}
           
            Rect bounds = link.OriginConnection.GetNodeRect(true);
            double len = bounds.Width;
          
			// initialize first & last points with simple values
			points[0] = link.OriginConnection.Node.GetTopIntr(1.0 / 3.0);
			points[points.Count - 1] = link.OriginConnection.Node.GetTopIntr(2.0 / 3.0);
			// The inner points rise len/3 above the top edge over the first and last anchors,
			// which forms a loop above the node.
			for (int i=0; i<(points.Count/2) - 1; i++)
			{
				points[1 + i] = new Point(points[0].X, points[0].Y - len / 3);
				points[points.Count - 2 - i] = new Point(points[points.Count - 1].X, points[0].Y - len / 3);
			}

			if (points.Count % 2 == 1)
				points[(points.Count / 2)] = new Point(
					points[points.Count - 1].X, points[0].Y - len/3);

			link.CascadeStartHorizontal = false;
		}

		/// <summary>
		/// Arranges the points of the link regardless of current state.
		/// </summary>
		public override void ArrangePointsEvenly(
			DiagramLink link, Anchoring keepAnchorsPos)
		{
			PointCollection points = link.Points;

			bool initFirst = keepAnchorsPos == Anchoring.Reassign || link.OriginAnchor == -1;
            if (initFirst)
                points[0] = link.OriginConnection.GetInitialPoint();

			bool initLast = keepAnchorsPos == Anchoring.Reassign || link.DestinationAnchor == -1;
            if (initLast)
                points[points.Count - 1] = link.DestinationConnection.GetInitialPoint();

			if (link.CascadeOrientation == Orientation.Auto)
				link.CascadeStartHorizontal = Math.Abs(points[0].X - points[points.Count - 1].X) > 
					Math.Abs(points[0].Y - points[points.Count - 1].Y);
			else if (link.CascadeOrientation == Orientation.Horizontal)
				link.CascadeStartHorizontal = true;
			else
				link.CascadeStartHorizontal = false;

			double fX;
			double fY;
			if (!link.OriginConnection.NodesIntersect(link.DestinationConnection))
			{
				// calculate startpoint
				Rect rcOrigin = link.OriginConnection.Node.GetBounds();
				Rect rcDestin = link.DestinationConnection.Node.GetBounds();

				// The probe distance is twice the combined size of both nodes, so every probe ray
				// leaves its node before the edge intersection is taken.
				double offset = (
					rcOrigin.Width + rcOrigin.Height +
					rcDestin.Width + rcDestin.Height) * 2;
				Point lt_p = points[0]; lt_p.X -= offset;
				Point lb_p = points[0]; lb_p.Y -= offset;
				Point rt_p = points[0]; rt_p.X += offset;
				Point rb_p = points[0]; rb_p.Y += offset;

				Point l = points[points.Count - 1]; l.X -= offset;
				Point r = points[points.Count - 1]; r.X += offset;
				Point t = points[points.Count - 1]; t.Y -= offset;
				Point b = points[points.Count - 1]; b.Y += offset;

				ConnectionPoint src = link.OriginConnection;
				ConnectionPoint dsn = link.DestinationConnection;

				// gets intersections of each of the 4 cascading lines
				// with the origin / destination connection points.
				lt_p = src.GetIntersection(points[0], lt_p);
				lb_p = src.GetIntersection(points[0], lb_p);
				rt_p = src.GetIntersection(points[0], rt_p);
				rb_p = src.GetIntersection(points[0], rb_p);

				l = dsn.GetIntersection(points[points.Count - 1], l);
				r = dsn.GetIntersection(points[points.Count - 1], r);
				t = dsn.GetIntersection(points[points.Count - 1], t);
				b = dsn.GetIntersection(points[points.Count - 1], b);

				bool oddSegm = points.Count % 2 == 1;
				// The origin exit side faces the destination along the start orientation; its
				// parity decides whether the final segment runs parallel to the first one.
				if (initFirst)
				{
					if (link.CascadeStartHorizontal && !oddSegm)
						points[0] = (rt_p.X < l.X) ? rt_p : lt_p;

					else if (link.CascadeStartHorizontal && oddSegm)
						points[0] = (lt_p.X > r.X) ? lt_p : rt_p;

					else if (!link.CascadeStartHorizontal && !oddSegm)
						points[0] = (rb_p.Y < t.Y) ? rb_p : lb_p;

					else
						points[0] = (lb_p.Y > b.Y) ? lb_p : rb_p;
				}

				if (initLast)
				{
					if (link.CascadeStartHorizontal && !oddSegm)
						points[points.Count - 1] = (rt_p.X < l.X) ? l : r;

					else if (link.CascadeStartHorizontal && oddSegm)
						points[points.Count - 1] = (lt_p.Y < t.Y) ? t : b;

					else if (!link.CascadeStartHorizontal && !oddSegm)
						points[points.Count - 1] = (rb_p.Y < t.Y) ? t : b;

					else
						points[points.Count - 1] = (lb_p.X < l.X) ? l : r;
				}
			}
			
			fX = points[points.Count - 1].X - points[0].X;
			fY = points[points.Count - 1].Y - points[0].Y;

			ArrangePrpSegments(link, fX, fY);
		}


		/// <summary>
		/// Rearranges the points to span the new point and update the orientations.
		/// </summary>
		public override void ArrangePointsEvenly(
			DiagramLink link, Point newEndPoint, Orientation startOrientation)
		{
			PointCollection points = link.Points;
			int last = points.Count - 1;
			points[last] = newEndPoint;

			// link orientation is used only for automatic orientation links
			Point first = points[0];
			Vector toMove = newEndPoint - first;
			link.CascadeStartHorizontal =
				startOrientation == Orientation.Horizontal || 
				(startOrientation == Orientation.Auto &&
				Math.Abs(toMove.X) > Math.Abs(toMove.Y));
			ArrangePrpSegments(link, toMove.X, toMove.Y);
		}

		private void AlignCascadingSegments(DiagramLink link, int h)
		{
			int last = h - 1;
			int next = h + 1;
			PointCollection points = link.Points;

			if ((link.CascadeStartHorizontal && h % 2 != 0) || 
				(!link.CascadeStartHorizontal && h % 2 == 0))
			{
				// make first segment orthogonal
				if (last == 0)
					points[h] = new Point(points[h].X, points[last].Y);

				// make last segment orthogonal
				if (next == points.Count - 1)
					points[h] = new Point(points[next].X, points[h].Y);

				// recalibrate segments before and after
				if (last >= 0 && last < points.Count)
					points[last] = new Point(points[last].X, points[h].Y);

				if (next >= 0 && next < points.Count)
					points[next] = new Point(points[h].X, points[next].Y);
			}
			else
			{
				// make first segment orthogonal
				if (last == 0)
					points[h] = new Point(points[last].X, points[h].Y);

				// make last segment orthogonal
				if (next == points.Count - 1)
					points[h] = new Point(points[h].X, points[next].Y);

				// recalibrate segments before and after
				if (last >= 0 && last < points.Count)
					points[last] = new Point(points[h].X, points[last].Y);

				if (next >= 0 && next < points.Count)
					points[next] = new Point(points[next].X, points[h].Y);
			}
		}

		/// <summary>
		/// Arranges the points of link according to provided orientation.
		/// </summary>
		/// <param name="link"></param>
		private void ArrangePrpSegments(DiagramLink link, double dx, double dy)
		{
			Vector vSeg;
			vSeg = new Vector();	// handling for WPF
			PointCollection points = link.Points;
			int count = points.Count;

			bool isHor = link.CascadeStartHorizontal;

			int sections = count - 1;
			// prps counts the segments of the start direction, and the remaining segments take the
			// other direction. For example, 4 points give 3 sections; a horizontal start then has
			// 2 horizontal segments of dx/2 each and 1 vertical segment of dy.
			int prps = sections / 2 + (link.CascadeStartHorizontal ? sections % 2 : 0);

			double fHorSize = dx / prps;
			double fVerSize = dy / (sections - prps);

			for (int i = 1; i < count - 1; i++)
			{
				vSeg.X = vSeg.Y = 0;

				if (isHor)
					vSeg.X = fHorSize;
				else
					vSeg.Y = fVerSize;

				points[i] = points[i - 1] + vSeg;
				isHor = !isHor;
			}

			// Accumulated division steps can leave drift, so the last inner point is snapped to
			// align with the end point.
			points[count - 2] = isHor ?
				new Point(points[count - 2].X, points[count - 1].Y) :
				new Point(points[count - 1].X, points[count - 2].Y);
		}

		#endregion
	}
}
