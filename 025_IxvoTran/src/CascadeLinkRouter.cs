/*
 * Routes cascade links, whose control points form a chain of segments alternating between
 * horizontal and vertical, with CascadeStartHorizontal saying which way the first runs so a
 * point's index parity fixes the direction of the segments on either side. A drag goes through
 * CanMovePoint, which consults the end connections before a bend next to an end moves, then
 * PointMove, which may flip the start direction and add or drop a bend before AdjustLayout(link,
 * index) re-squares the dragged point's neighbours. The DistributePoints overloads and
 * ResetSelfLoopPoints rebuild whole point lists, the two-argument AdjustLayout spreading bends
 * evenly over the end-to-end span. CascadePoints and TryRemovePoint add or remove two points at a
 * time so the alternation of the rest of the chain is kept.
 */
using System;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

internal class CascadeLinkRouter : LinkRouter2
{
	/// <summary>
	/// Only the bends beside an end drag that end along with them, so this projects where point 0
	/// and the last point would land once their segment is squared to the bend, and refuses the
	/// move if the origin or destination connection rejects that spot.
	/// </summary>
	public override bool CanMovePoint(DiagramLink link, int index)
	{
		var points = link.ControlPoints;
		if (index == 1 || index == points.Count - 2)
		{
			//Check connections only for the start and end segments.
			int current = index;
			Point start = points[current - 1];
			Point end = points[current + 1];

			// With a horizontal start an odd index follows a horizontal segment and precedes a
			// vertical one, so the previous point shares the bend's Y and the next its X;
			// AdjustLayout(link, index) uses the same parity test.
			bool isHor = (link.CascadeStartHorizontal && (current % 2) > 0) ||
				(!link.CascadeStartHorizontal && (current % 2) == 0);
			if (isHor)
			{
				start.Y = points[current].Y;
				end.X = points[current].X;
			}
			else
			{
				start.X = points[current].X;
				end.Y = points[current].Y;
			}

			// The origin is only consulted when the projection actually moves it.
			if (index == 1 && !start.Equals(points[0]))
			{
				if (!link.OriginConnection.CanMoveLink(start))
					return false;
			}
			if (index == (points.Count - 2) && !end.Equals(points[points.Count - 1]))
			{
				if (!link.DestinationConnection.CanMoveLink(end))
					return false;
			}
		}

		return true;
	}

	public override void PointMove(DiagramLink link, int index, Point p, InteractionState state)
	{
		Point start, end, split;
		var points = link.ControlPoints;
		int current = index;

		// w and h are the span from first to last point as currently stored; they pick the
		// preferred start direction, scale the mirroring below and veto splits when either is
		// zero.
		double w = points[points.Count - 1].X - points[0].X;
		double h = points[points.Count - 1].Y - points[0].Y;

		if (link.CascadeOrientation == Orientation.Auto)
		{
			//Update cascade start
			if (current == 0 || current == (points.Count - 1))
			{
				// Toggles when the stored start direction disagrees with the longer axis, e.g. a
				// horizontal start with w=10, h=40; the chain is then redistributed and the drag
				// handling stops.
				bool toggle = (link.CascadeStartHorizontal &&
					Math.Abs(w) < Math.Abs(h)) ||
					(!link.CascadeStartHorizontal &&
					Math.Abs(w) > Math.Abs(h));
				if (toggle)
				{
					link.CascadeStartHorizontal = Math.Abs(w) > Math.Abs(h);
					AdjustLayout(link, w, h);
					return;
				}
			}
		}

		//Determine split direction
		double dx = p.X - state.StartPoint.X;
		double dy = p.Y - state.StartPoint.Y;
		if (link.CascadeOrientation == Orientation.Auto)
		{
			bool toggle = false;
			// hx/hy is the vector from the first bend to the next point and s/t the pointer's
			// offset from the origin; with a horizontal start, a mostly vertical offset dragged in
			// the same vertical sense as that next segment asks for a flip.
			if (current == 1)
			{
				//Check first segment and adjustment handle
				start = points[2];
				split = points[1];
				double hx = start.X - split.X;
				double hy = start.Y - split.Y;

				start = points[0];
				double s = p.X - start.X;
				double t = p.Y - start.Y;
				toggle = link.CascadeStartHorizontal ?
					Math.Abs(t) > Math.Abs(s) && dy * hy > 0 :
					Math.Abs(s) > Math.Abs(t) && dx * hx > 0;
			}
			else if (current == (points.Count - 2))
			{
				//Check last segment and adjustment handle
				start = points[points.Count - 2];
				// Mirrors the first-bend test from the destination's side, using
				// CascadeEndHorizontal and offsets measured from the last point.
				end = points[points.Count - 1];

				double hx = start.X - end.X;
				double hy = start.Y - end.Y;

				double s = p.X - end.X;
				double t = p.Y - end.Y;

				toggle = link.CascadeEndHorizontal ?
					Math.Abs(t) > Math.Abs(s) && dy * hy > 0 :
					Math.Abs(s) > Math.Abs(t) && dx * hx > 0;
			}

			//Don't split link when start and end points are on one line.
			if (w == 0 || h == 0)
				toggle = false;

			if (toggle)
			{
				if (link.Parent.AllowSplitLinks)
				{
					if (state.isDecascade)
					{
						if (current == 1)
						{
							//Remove handled segment(from 0 to 1) and reverse direction.
							link.CascadeStartHorizontal = !link.CascadeStartHorizontal;
							// The bend collapses onto its neighbour and p goes in before it, so
							// the count grows by one while the flipped start direction keeps every
							// later segment running the same way as before.
							points[1] = points[2];

							//Shift points.
							points.Insert(1, p);
						}
						else if (current == (points.Count - 2))
						{
							//Remove last segment
							points[points.Count - 2] = points[points.Count - 3];

							//Shift points.
							points.Insert(points.Count - 1, p);
							// Inserting before the last point moves the dragged bend one place
							// right, so index, current and the active handle follow it.
							index++;
							current++;
							state.SetHandleIndex(link.ActiveHandleIndex = state.AdjustmentHandle.Increment());
						}
					}
					else
					{
						// Here the bend is dropped outright; at the start the direction flips to
						// compensate, at the end the index and handle step back by one.
						if (current == 1)
						{
							//Reverse direction.
							link.CascadeStartHorizontal = !link.CascadeStartHorizontal;

							//Drop point
							points.RemoveAt(1);
						}
						else if (current == (points.Count - 2))
						{
							//Drop index point
							points.RemoveAt(points.Count - 2);
							index--;
							current--;
							state.SetHandleIndex(link.ActiveHandleIndex = state.AdjustmentHandle.Decrement());
						}
					}
					// Successive toggles in one interaction alternate between inserting a point
					// and dropping a bend.
					state.isDecascade = !state.isDecascade;
				}
				else
				{
					//Link splitting is not allowed, so just switch the first segment horizontal/vertical.
					link.CascadeStartHorizontal = !link.CascadeStartHorizontal;

					// Mirrors interior points across the diagonal of the end-to-end box: with
					// origin (0,0), w=100, h=50, a bend at (100,0) becomes percentages (100,0) and
					// lands at (0,50), turning a horizontal-then-vertical elbow into
					// vertical-then-horizontal; w and h are non-zero here because a zero span
					// vetoes the toggle.
					Point po = points[0];
					for (int i = 1; i < points.Count - 1; i++)
					{
						Point pe = points[i];
						pe.X = (pe.X - po.X) / w * 100;
						pe.Y = (pe.Y - po.Y) / h * 100;
						points[i] = new Point(
							po.X + (pe.Y * w / 100),
							po.Y + (pe.X * h / 100)
						);
					}

					points[index] = p;
				}
			}
		}

		// Uses index as possibly shifted by a split above.
		AdjustLayout(link, index);
	}

	public override void OnLinkModified(DiagramLink link)
	{
		AdjustCascadeSegments(link, link.CascadeStartHorizontal);
	}

	/// <summary>
	/// Re-squares the two bends nearest the ends against the end points; an even count means an odd
	/// number of segments, so the last segment runs the same way as the first, e.g. four points
	/// with a horizontal start give point 1 the origin's Y and point 2 the end's Y, both at point
	/// 1's X.
	/// </summary>
	internal static void AdjustCascadeSegments(DiagramLink link, bool horizontal)
	{
		var points = link.Points;
		int count = points.Count;
		if (count < 3)
			return;

		double x = points[1].X;
		double y = points[1].Y;
		double x2 = points[count - 2].X;
		double y2 = points[count - 2].Y;

		if (horizontal)
			y = points[0].Y;
		else
			x = points[0].X;

		if ((count % 2) == 0)
		{
			if (horizontal)
				y2 = points[count - 1].Y;
			else
				x2 = points[count - 1].X;
		}
		else
		{
			if (horizontal)
				x2 = points[count - 1].X;
			else
				y2 = points[count - 1].Y;
		}

		// A single bend takes the end's X and the origin's Y for a horizontal start, making both
		// segments axis-aligned.
		if (link.SegmentCount == 2)
		{
			double nx = horizontal ? x2 : x;
			double ny = horizontal ? y : y2;
			points[1] = new Point(nx, ny);
			return;
		}
		else if (link.SegmentCount == 3)
		{
			// Both bends share one coordinate, forming the perpendicular middle segment.
			points[1] = new Point(x, y);
			if (horizontal)
				points[count - 2] = new Point(x, y2);
			else
				points[count - 2] = new Point(x2, y);
		}
		else
		{
			points[1] = new Point(x, y);
			points[count - 2] = new Point(x2, y2);
		}
	}

	/// <summary>
	/// A point coinciding with its previous or next neighbour is removed together with that
	/// neighbour, two at a time so the alternation holds; if both coincide the pair with the next
	/// point wins, e.g. index 3 equal to point 4 removes points 3 and 4.
	/// </summary>
	public override bool TryRemovePoint(DiagramLink link, int index)
	{
		if (link.SegmentCount > 3)
		{
			var points = link.Points;
			Point pp = points[index - 1];
			Point p = points[index];
			Point np = points[index + 1];

			int op = -1;
			// The index bounds keep either end point out of the removed pair.
			if (index > 1 && link.Parent.Coincident(pp, p))
				op = index - 1;

			if (index < points.Count - 2 && link.Parent.Coincident(np, p))
				op = index;

			if (op != -1)
			{
				points.RemoveAt(op);
				points.RemoveAt(op);

				// Re-squares around the gap, fixes the end bends, then reports the two removed
				// points at op to the subordinate group.
				AdjustLayout(link, op);
				OnLinkModified(link);

				if (link.SubordinateGroup != null)
					link.SubordinateGroup.UpdateModifier(false, op, 2);

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Splits the segment after index by inserting two copies of its midpoint, leaving a
	/// zero-length segment between them, e.g. (0,0)-(10,0) gains two points at (5,0); the incoming
	/// p is overwritten, and the returned index is that of the second copy.
	/// </summary>
	public override int CascadePoints(DiagramLink link, int index, Point p)
	{
		var points = link.Points;

		Point pStart = points[index];
		Point pEnd = points[index + 1];

		p.X = (pStart.X + pEnd.X) / 2;
		p.Y = (pStart.Y + pEnd.Y) / 2;

		int current = index + 1;
		points.Insert(current, p);
		current++;
		points.Insert(current, p);

		if (link.SubordinateGroup != null)
			link.SubordinateGroup.UpdateModifier(true, index + 1, 2);

		return current;
	}

	public override bool ShouldResetForSelfLoop(DiagramLink link)
	{
		return (link.SegmentCount < 3);
	}

	public override void ResetSelfLoopPoints(DiagramLink link, bool modifyPoints)
	{
		var points = link.Points;

		// An even count, or one too short to form a loop, is regenerated to an odd one so the
		// loop has a middle point above the node.
		if (modifyPoints)
			if ((points.Count % 2) == 0 || link.SegmentCount < 3)
			{
				link.GenerateCascadePoints(3);
				points = link.Points;
			}

		// The node width sets the loop height: every interior point sits ow/3 above the origin's
		// Y.
		var oRect = link.OriginConnection.GetNodeRect(true);
		double ow = oRect.Width;

		points[0] = link.OriginConnection.Node.RelativePoint(1.0 / 3);
		points[points.Count - 1] = link.OriginConnection.Node.RelativePoint(2.0 / 3);

		// Fills from both ends inward, putting the first half of the interior points above the
		// origin and the second half above the end point; with an odd count the middle point also
		// goes above the end point.
		for (int i = 0; i < (points.Count / 2) - 1; i++)
		{
			points[1 + i] = new Point(
				points[0].X,
				points[0].Y - (ow / 3));

			points[points.Count - 2 - i] = new Point(
				points[points.Count - 1].X,
				points[0].Y - (ow / 3));
		}

		if (points.Count % 2 == 1)
			points[points.Count / 2] = new Point(
				points[points.Count - 1].X,
				points[0].Y - (ow / 3));

		// The loop leaves the node with a vertical segment.
		link.CascadeStartHorizontal = false;
	}

	public override void DistributePoints(DiagramLink link, Anchoring mode)
	{
		var points = link.Points;

		if (mode == Anchoring.Free || link.OriginAnchor == -1)
			points[0] = link.OriginConnection.GetInitialPoint();

		if (mode == Anchoring.Free || link.DestinationAnchor == -1)
			points[points.Count - 1] = link.DestinationConnection.GetInitialPoint();

		if (link.CascadeOrientation == Orientation.Auto)
			link.CascadeStartHorizontal = Math.Abs(points[0].X - points[points.Count - 1].X) >
				Math.Abs(points[0].Y - points[points.Count - 1].Y);
		else if (link.CascadeOrientation == Orientation.Horizontal)
			link.CascadeStartHorizontal = true;
		else
			link.CascadeStartHorizontal = false;

		// When the nodes don't overlap, each free end is moved to a side of its node: probes reach
		// rr left, up, right and down from each end, rr exceeding the width and height of either
		// node, and each is replaced by the connection's GetIntersection for that line.
		if (!link.OriginConnection.NodesIntersect(link.DestinationConnection))
		{
			Rect nb1 = link.OriginConnection.Node.GetBounds();
			Rect nb2 = link.DestinationConnection.Node.GetBounds();
			double rr = 2 * (nb1.Width + nb1.Height + nb2.Width + nb2.Height);

			Point ss = points[0];
			ss.X -= rr;
			Point ll = points[0];
			ll.Y -= rr;
			Point rg = points[0];
			rg.X += rr;
			Point bb = points[0];
			bb.Y += rr;
			Point tt = points[points.Count - 1];
			tt.X -= rr;
			Point ee = points[points.Count - 1];
			ee.Y -= rr;
			Point pp = points[points.Count - 1];
			pp.X += rr;
			Point hh = points[points.Count - 1];
			hh.Y += rr;

			ConnectionPoint oc = link.OriginConnection;
			ConnectionPoint dc = link.DestinationConnection;
			ss = oc.GetIntersection(points[0], ss);
			ll = oc.GetIntersection(points[0], ll);
			rg = oc.GetIntersection(points[0], rg);
			bb = oc.GetIntersection(points[0], bb);
			tt = dc.GetIntersection(points[points.Count - 1], tt);
			ee = dc.GetIntersection(points[points.Count - 1], ee);
			pp = dc.GetIntersection(points[points.Count - 1], pp);
			hh = dc.GetIntersection(points[points.Count - 1], hh);

			// An odd point count means an even segment count, so the last segment runs across the
			// first; horizontal segments choose between left and right probes, vertical ones
			// between top and bottom.
			bool odd = (points.Count % 2) == 1;
			if (mode == Anchoring.Free || link.OriginAnchor == -1)
			{
				// E.g. horizontal start, even count, origin right probe at X=50 and destination
				// left probe at X=200: the origin uses its right point and the destination its
				// left one.
				if (link.CascadeStartHorizontal && !odd)
					points[0] = rg.X < tt.X ? rg : ss;
				else if (link.CascadeStartHorizontal && odd)
					points[0] = ss.X > pp.X ? ss : rg;
				else if (!link.CascadeStartHorizontal && !odd)
					points[0] = bb.Y < ee.Y ? bb : ll;
				else
					points[0] = ll.Y > hh.Y ? ll : bb;
			}

			if (mode == Anchoring.Free || link.DestinationAnchor == -1)
			{
				if (link.CascadeStartHorizontal && !odd)
					points[points.Count - 1] = rg.X < tt.X ? tt : pp;
				else if (link.CascadeStartHorizontal && odd)
					points[points.Count - 1] = ss.Y < ee.Y ? ee : hh;
				else if (!link.CascadeStartHorizontal && !odd)
					points[points.Count - 1] = bb.Y < ee.Y ? ee : hh;
				else
					points[points.Count - 1] = ll.X < tt.X ? tt : pp;
			}
		}

		double w = points[points.Count - 1].X - points[0].X;
		double h = points[points.Count - 1].Y - points[0].Y;
		AdjustLayout(link, w, h);
	}

	/// <summary>
	/// Moves the last point to p, takes the start direction from orientation or, for Auto, the
	/// longer axis of the span, then lays the bends out evenly.
	/// </summary>
	public override void DistributePoints(DiagramLink link, Point p, Orientation orientation)
	{
		var points = link.Points;
		int last = points.Count - 1;
		points[last] = p;

		Point first = points[0];
		Vector d = p - first;

		link.CascadeStartHorizontal =
			(orientation == Orientation.Horizontal) ||
			(orientation == Orientation.Auto && Math.Abs(d.X) > Math.Abs(d.Y));

		AdjustLayout(link, d.X, d.Y);
	}

	/// <summary>
	/// Squares the segments on both sides of point index by moving its neighbours into line with
	/// it; when a neighbour is an end point, the point itself first takes that end's coordinate, so
	/// the neighbour update then leaves the end unchanged.
	/// </summary>
	private void AdjustLayout(DiagramLink link, int index)
	{
		int segBefore = index - 1;
		int segAfter = index + 1;

		var points = link.Points;
		if ((link.CascadeStartHorizontal && ((index % 2) > 0))
			|| (!link.CascadeStartHorizontal && ((index % 2) == 0)))
		{
			if (segBefore == 0)
				points[index] = new Point(
					points[index].X, points[segBefore].Y);

			if (segAfter == points.Count - 1)
				points[index] = new Point(
					points[segAfter].X, points[index].Y);

			if (segBefore >= 0 && segBefore < points.Count)
				points[segBefore] = new Point(
					points[segBefore].X, points[index].Y);

			if (segAfter >= 0 && segAfter < points.Count)
				points[segAfter] = new Point(
					points[index].X, points[segAfter].Y);
		}
		else
		{
			if (segBefore == 0)
				points[index] = new Point(
					points[segBefore].X, points[index].Y);

			if (segAfter == points.Count - 1)
				points[index] = new Point(
					points[index].X, points[segAfter].Y);

			if (segBefore >= 0 && segBefore < points.Count)
				points[segBefore] = new Point(
					points[index].X, points[segBefore].Y);

			if (segAfter >= 0 && segAfter < points.Count)
				points[segAfter] = new Point(
					points[segAfter].X, points[index].Y);
		}
	}

	private void AdjustLayout(DiagramLink link, double w, double h)
	{
		Vector p = new Vector();

		var points = link.Points;
		int pcount = points.Count;

		bool currentHorizontal = link.CascadeStartHorizontal;
		int lastIndex = pcount - 1;
		// halfSegCount counts horizontal segments, e.g. three segments with a horizontal start
		// give 2 horizontal, xStep w/2, and 1 vertical, yStep h; from (0,0) to (100,60) the bends
		// land at (50,0) and (50,60).
		int halfSegCount = (lastIndex / 2) +
			(link.CascadeStartHorizontal ? (lastIndex % 2) : 0);
		double xStep = w / halfSegCount;
		double yStep = h / (lastIndex - halfSegCount);

		for (int i = 1; i < (pcount - 1); i++)
		{
			p.X = p.Y = 0;
			if (currentHorizontal)
				p.X = xStep;
			else
				p.Y = yStep;
			points[i] = points[i - 1] + p;
			currentHorizontal = !currentHorizontal;
		}

		// Ties the last bend to the end point along the final segment's direction so that segment
		// comes out exactly axis-aligned.
		points[pcount - 2] = currentHorizontal ?
			new Point(points[pcount - 2].X, points[pcount - 1].Y) :
			new Point(points[pcount - 1].X, points[pcount - 2].Y);
	}

	/// <summary>
	/// The class keeps no fields of its own, so this one instance can be shared between links.
	/// </summary>
	public static CascadeLinkRouter Instance = new CascadeLinkRouter();
}
