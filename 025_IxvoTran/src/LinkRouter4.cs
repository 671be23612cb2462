/*
 * Computes the end and bend points of a link between two nodes, each paired with a rainbow
 * rectangle that bounds where the link may run. The side-point helpers turn an anchor string and a
 * node's bounds into a point on one edge of the node. That point is centred on the rainbow, on the
 * overlap of rainbow and bounds, or spread along the edge. RouteLink uses the clipped variant for
 * each unanchored end, lines up facing ends, pulls a self-link's coinciding ends apart, then
 * builds a five-point path and hands it to the link. FindOwnerKey and AddToMultiMap are
 * bookkeeping helpers over maps whose values are ArrayLists.
 */
using System;
using System.Collections;
using System.Windows;

using IxvoTran.Layout;

internal class LinkRouter4
{
	/// <summary>
	/// The first two matched keys give a point on the right or left edge at the rainbow's vertical
	/// middle, and the third a point on the bottom edge. Any other value, matched or not, gives the
	/// top edge, both at the rainbow's horizontal middle. Example: bounds (0,0,100,50), rainbow
	/// (0,10,200,20) and the first key give (100,20).
	/// </summary>
	public static Point GetSidePoint(string anchor, Rect bounds, Rect rainbow)
	{
		if (anchor == ResourceStrings.GetString(11802))
			return new Point(bounds.Right, rainbow.Y + (rainbow.Height / 2));
		else if (anchor == ResourceStrings.GetString(11789))
			return new Point(bounds.Left, rainbow.Y + (rainbow.Height / 2));
		else if (anchor == ResourceStrings.GetString(13102))
			return new Point(rainbow.X + (rainbow.Width / 2), bounds.Bottom);
		else
			return new Point(rainbow.X + (rainbow.Width / 2), bounds.Top);
	}

	public static Point GetClippedSidePoint(string anchor, Rect bounds, Rect rainbow)
	{
		// Rect is a struct, so Intersect changes only this copy and leaves rainbow as passed in.
		Rect rainbowIntersection = rainbow;
		rainbowIntersection.Intersect(bounds);

		// When rainbow and bounds don't overlap, or meet only at a point, the centre falls back to
		// the node's own bounds.
		if (rainbowIntersection.IsEmpty || (rainbowIntersection.Height == 0 && rainbowIntersection.Width == 0))
			rainbowIntersection = bounds;

		if (anchor == ResourceStrings.GetString(13150))
			return new Point(bounds.Right, rainbowIntersection.Y + (rainbowIntersection.Height / 2));
		else if (anchor == ResourceStrings.GetString(13171))
			return new Point(bounds.Left, rainbowIntersection.Y + (rainbowIntersection.Height / 2));
		else if (anchor == ResourceStrings.GetString(13174))
			return new Point(rainbowIntersection.X + (rainbowIntersection.Width / 2), bounds.Bottom);
		else
			return new Point(rainbowIntersection.X + (rainbowIntersection.Width / 2), bounds.Top);
	}

	/// <summary>
	/// Point i, counted from zero, sits at (i+1)/(total+1) of the reference length, so the points
	/// never touch the ends. Example: reference Y 0, height 90, total 2 gives 30 for i=0 and 60 for
	/// i=1.
	/// </summary>
	public static Point GetDistributedSidePoint(string anchor, Rect bounds, Rect rainbow, int i, int total)
	{
		Rect reference;

		// These two keys put the point on a right or left edge, so heights are compared; the
		// reference is whichever of rainbow and bounds is shorter.
		if (anchor == ResourceStrings.GetString(13209) || anchor == ResourceStrings.GetString(13600))
			reference = rainbow.Height < bounds.Height ? rainbow : bounds;
		else
			reference = rainbow.Width < bounds.Width ? rainbow : bounds;

		if (anchor == ResourceStrings.GetString(13209))
			return new Point(bounds.Right, reference.Y + ((i + 1) * reference.Height / (total + 1)));
		else if (anchor == ResourceStrings.GetString(13600))
			return new Point(bounds.Left, reference.Y + ((i + 1) * reference.Height / (total + 1)));
		else if (anchor == ResourceStrings.GetString(13669))
			return new Point(reference.X + ((i + 1) * reference.Width / (total + 1)), bounds.Bottom);
		else
			return new Point(reference.X + ((i + 1) * reference.Width / (total + 1)), bounds.Top);
	}

	/// <summary>
	/// blockId is returned unchanged unless it is null or its text equals the first excluded key.
	/// Otherwise the result is the key of the first ArrayList entry, outside six excluded keys,
	/// that contains r, or null if none does. If several lists hold r, the first met in enumeration
	/// wins.
	/// </summary>
	public static object FindOwnerKey(LayoutNode block, Rect r, object blockId)
	{
		if (blockId != null)
			if (blockId.ToString() != ResourceStrings.GetString(13774))
				return blockId;
		
		object key = null;		
		foreach (DictionaryEntry entry in block.RuntimeData)
		{
			if (entry.Value is ArrayList)
			{
				ArrayList arr = (ArrayList)entry.Value;

				// ArrayList.Contains uses Equals, so a Rect matches by value, not by reference.
				if (entry.Key.ToString() != ResourceStrings.GetString(13774) && 
					entry.Key.ToString() != ResourceStrings.GetString(13812) && 
					entry.Key.ToString() != ResourceStrings.GetString(14856) && 
					entry.Key.ToString() != ResourceStrings.GetString(15225) && 
					entry.Key.ToString() != ResourceStrings.GetString(15213) &&
					entry.Key.ToString() != ResourceStrings.GetString(15234) &&
					arr.Contains(r))
				{
					key = entry.Key;
					break;
				}
			}
		}

		return key;
	}

	/// <summary>
	/// Appends value to the list stored under key, creating it on first use; duplicates are kept.
	/// The table is changed in place and returned. A value under key that isn't an ArrayList makes
	/// the cast throw.
	/// </summary>
	public static Hashtable AddToMultiMap(Hashtable ht, object key, object value)
	{
		ArrayList oldValue = new ArrayList();
		
		if (ht.Contains(key))
		{
			oldValue = (ArrayList)ht[key];
			oldValue.Add(value);
			// This stores the same list reference again; the list was already changed in place.
			ht[key] = oldValue;
		}	
		else
		{
			oldValue.Add(value);
			ht.Add(key, oldValue);
		}

		return ht;
	}		

	public static bool RouteLink(bool linear, Pair pair, IDiagramLink link, Rect originRainbow, Rect destinationRainbow)
	{
		string hop = pair.FirstObject.ToString();
		string hd = pair.SecondObject.ToString();

		// Anchored ends keep the link's existing first or last point, but only in linear mode;
		// otherwise both ends are recomputed from the anchors.
		bool originAnchored = linear && link.OriginAnchored;
		bool destinationAnchored = linear && link.DestinationAnchored;

		Point startpoint = originAnchored ? link.Points[0] : GetClippedSidePoint(hop, link.Origin.Bounds, originRainbow);
		Point endpoint = destinationAnchored ? link.Points[link.Points.Count - 1] : GetClippedSidePoint(hd, link.Destination.Bounds, destinationRainbow);

		if (!(originAnchored && destinationAnchored))
		{
			Rect originBounds = link.Origin.Bounds;
			Rect destinationBounds = link.Destination.Bounds;

			// For this anchor pair, in either order, the start's Y is copied to the end when it
			// lies strictly inside the destination's bounds-and-rainbow overlap. Failing that, the
			// end's Y is copied to the start when it lies inside the origin's overlap. Only an
			// unanchored end moves, and despite their names these variables hold Top and Bottom
			// limits.
			if ((hop == ResourceStrings.GetString(15289) && hd == ResourceStrings.GetString(15292)) || (hd == ResourceStrings.GetString(15289) && hop == ResourceStrings.GetString(15292)))
			{
				double xintersection = Math.Max(destinationBounds.Top, destinationRainbow.Top);
				double yintersection = Math.Min(destinationBounds.Bottom, destinationRainbow.Bottom);

				double xintersection2 = Math.Max(originBounds.Top, originRainbow.Top);
				double yintersection2 = Math.Min(originBounds.Bottom, originRainbow.Bottom);

				if (!destinationAnchored && (startpoint.Y > xintersection && startpoint.Y < yintersection))
					endpoint.Y = startpoint.Y;

				else if (!originAnchored && (endpoint.Y > xintersection2 && endpoint.Y < yintersection2))
					startpoint.Y = endpoint.Y;
			}
			else if ((hop == ResourceStrings.GetString(15270) && hd == ResourceStrings.GetString(15316)) || (hd == ResourceStrings.GetString(15270) && hop == ResourceStrings.GetString(15316)))
			{
				// Same alignment along X for the other anchor pair, with limits from Left and
				// Right.
				double xintersection = Math.Max(destinationBounds.Left, destinationRainbow.Left);
				double yintersection = Math.Min(destinationBounds.Right, destinationRainbow.Right);

				double xintersection2 = Math.Max(originBounds.Left, originRainbow.Left);
				double yintersection2 = Math.Min(originBounds.Right, originRainbow.Right);

				if (!destinationAnchored && (startpoint.X > xintersection && startpoint.X < yintersection))
					endpoint.X = startpoint.X;

				else if (!originAnchored && (endpoint.X > xintersection2 && endpoint.X < yintersection2))
					startpoint.X = endpoint.X;
			}
		}

		// A self-link whose ends coincide would collapse. The ends move a quarter of the node's
		// size apart in opposite directions, clamped to the overlap of bounds and rainbow.
		// Example: width 80 and X 40 give start 20 and end 60.
		if (link.Origin == link.Destination && startpoint == endpoint)
		{
			if (hop == ResourceStrings.GetString(15270) || hop == ResourceStrings.GetString(15316))
			{
				double delta = link.Origin.Bounds.Width / 4;

				double topLimit = Math.Max(link.Origin.Bounds.Left, originRainbow.Left);
				double bottomLimit = Math.Min(link.Origin.Bounds.Right, originRainbow.Right);

				startpoint.X -= delta;

				if (startpoint.X < topLimit)
					startpoint.X = topLimit;

				endpoint.X += delta;

				if (endpoint.X > bottomLimit)
					endpoint.X = bottomLimit;
			}
			else
			{
				double delta = link.Origin.Bounds.Height / 4;

				double topLimit = Math.Max(link.Origin.Bounds.Top, originRainbow.Top);
				double bottomLimit = Math.Min(link.Origin.Bounds.Bottom, originRainbow.Bottom);

				startpoint.Y -= delta;

				if (startpoint.Y < topLimit)
					startpoint.Y = topLimit;

				endpoint.Y += delta;

				if (endpoint.Y > bottomLimit)
					endpoint.Y = bottomLimit;
			}
		}

		// The overlap of both rainbows supplies the centre line that the straight bend points aim
		// for.
		Rect commonRainbow = originRainbow;
		commonRainbow.Intersect(destinationRainbow);
		Rect commonOriginAndDestination = Rect.Empty;
		//if both rainbows are equal
		if (originRainbow == destinationRainbow)
		{
			// When both rainbows are equal, the box spanned by the two ends is used instead. A box
			// whose width or height equals Tolerance.Epsilon is dropped, which falls back to the
			// rainbow overlap.
			commonOriginAndDestination = RectGeometry.RectFromPointsWithMargin(startpoint, endpoint, Tolerance.Epsilon);
			if (commonOriginAndDestination.Width == Tolerance.Epsilon || commonOriginAndDestination.Height == Tolerance.Epsilon)
				commonOriginAndDestination = Rect.Empty;
		}

		Point originMiddle, originStraight, targetMiddle, targetStraight;

		// For these origin anchors, originMiddle keeps startpoint.X and takes the origin rainbow's
		// vertical middle. originStraight takes the shared centre line. Any anchor outside both
		// groups returns false before route points are set.
		if (hop == ResourceStrings.GetString(15270) || hop == ResourceStrings.GetString(15325))
		{
			originMiddle = new Point(startpoint.X, originRainbow.Y + (originRainbow.Height / 2));
			if (commonOriginAndDestination.IsEmpty)
				originStraight = new Point(startpoint.X, commonRainbow.Y + (commonRainbow.Height / 2));
			else
				originStraight = new Point(startpoint.X, commonOriginAndDestination.Y + (commonOriginAndDestination.Height / 2));
		}
		else if (hop == ResourceStrings.GetString(15289) || hop == ResourceStrings.GetString(15292))
		{
			originMiddle = new Point(originRainbow.X + (originRainbow.Width / 2), startpoint.Y);
			if (commonOriginAndDestination.IsEmpty)
				originStraight = new Point(commonRainbow.X + (commonRainbow.Width / 2), startpoint.Y);
			else
				originStraight = new Point(commonOriginAndDestination.X + (commonOriginAndDestination.Width / 2), startpoint.Y);
		}
		else
			return false;


		// Same two candidates for the destination end, built from endpoint.
		if (hd == ResourceStrings.GetString(15270) || hd == ResourceStrings.GetString(15325))
		{
			targetMiddle = new Point(endpoint.X, destinationRainbow.Y + (destinationRainbow.Height / 2));
			if (commonOriginAndDestination.IsEmpty)
				targetStraight = new Point(endpoint.X, commonRainbow.Y + (commonRainbow.Height / 2));
			else
				targetStraight = new Point(endpoint.X, commonOriginAndDestination.Y + (commonOriginAndDestination.Height / 2));
		}
		else if (hd == ResourceStrings.GetString(15289) || hd == ResourceStrings.GetString(15292))
		{
			targetMiddle = new Point(destinationRainbow.X + (destinationRainbow.Width / 2), endpoint.Y);
			if (commonOriginAndDestination.IsEmpty)
				targetStraight = new Point(commonRainbow.X + (commonRainbow.Width / 2), endpoint.Y);
			else
				targetStraight = new Point(commonOriginAndDestination.X + (commonOriginAndDestination.Width / 2), endpoint.Y);
		}
		else
			return false;

		Point originPoint;

		// For a self-link the middle candidate is used unless it equals startpoint, which would
		// give a zero-length segment.
		if (link.Origin == link.Destination)
		{
			if (originMiddle == startpoint)
				originPoint = originStraight;
			else
				originPoint = originMiddle;
		}
		else
		{
			// The candidate spanning the smaller box with startpoint wins; on a tie originStraight
			// is used.
			Rect diagonalMiddle = RectGeometry.RectFromPoints(startpoint, originMiddle);
			Rect diagonalStraight = RectGeometry.RectFromPoints(startpoint, originStraight);

			if (RectGeometry.Area(diagonalMiddle) < RectGeometry.Area(diagonalStraight))
				originPoint = originMiddle;
			else
				originPoint = originStraight;
		}

		Point targetPoint;

		if (link.Origin == link.Destination)
		{
			if (targetMiddle == endpoint)
				targetPoint = targetStraight;
			else
				targetPoint = targetMiddle;
		}
		else
		{
			Rect diagonalMiddle = RectGeometry.RectFromPoints(targetMiddle, endpoint);
			Rect diagonalStraight = RectGeometry.RectFromPoints(targetStraight, endpoint);

			if (RectGeometry.Area(diagonalMiddle) < RectGeometry.Area(diagonalStraight))
				targetPoint = targetMiddle;
			else
				targetPoint = targetStraight;
		}

		// The corner joins originPoint and targetPoint with one vertical and one horizontal
		// segment. If it lies outside the rainbow overlap, the opposite corner is used without
		// being checked.
		Point third = new Point(originPoint.X, targetPoint.Y);

		if (!commonRainbow.Contains(third))
			third = new Point(targetPoint.X, originPoint.Y);

		// The route is always five points, even when some of them coincide.
		ArrayList pt = new ArrayList();

		pt.Add(startpoint);
		pt.Add(originPoint);
		pt.Add(third);
		pt.Add(targetPoint);
		pt.Add(endpoint);

		link.SetRoutePoints(pt);
		
		return true;
	}
}
