/*
 * Builds orthogonal link routes from side names and empty-space rectangles. Side names arrive as
 * strings and are matched against the names of the Side enum. TakeSidePoint and TakeStriktPoint
 * place a link end on a node edge. FivePointsBend combines those end points with the space chosen
 * next to each node to store a five-point route on the link. TakeCurrentKeySpaces finds which
 * named space list in a node's RuntimeData holds a rectangle, and FillHash groups values into
 * ArrayLists under a Hashtable key.
 */
using System;
using System.Linq;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
	internal class BendOperations
	{
		/// <summary>
		/// Places the point on the named edge of nodeBounds, at the middle of emptySpaceBounds
		/// along that edge, and does not limit it to the node's extent. Any name other than Right,
		/// Left or Down is treated as Top. Example: Right with node right edge 100 and space Y 20,
		/// height 10 gives (100, 25).
		/// </summary>
		public static Point TakeStriktPoint(string position, Rect nodeBounds, Rect emptySpaceBounds)
		{
			if (position == Side.Right.ToString())
				return new Point(nodeBounds.Right, emptySpaceBounds.Y + emptySpaceBounds.Height / 2);
			else if (position == Side.Left.ToString())
				return new Point(nodeBounds.Left, emptySpaceBounds.Y + emptySpaceBounds.Height / 2);
			else if (position == Side.Down.ToString())
				return new Point(emptySpaceBounds.X + emptySpaceBounds.Width / 2, nodeBounds.Bottom);
			else
				return new Point(emptySpaceBounds.X + emptySpaceBounds.Width / 2, nodeBounds.Top);
		}
		/// <summary>
		/// Like TakeStriktPoint, but the middle is taken over the overlap of the space and the
		/// node, so a real overlap keeps the point within the node's edge.
		/// </summary>
		public static Point TakeSidePoint(
		   string position, Rect nodeBounds, Rect emptySpaceBounds)
		{
			Rect emptySpace = emptySpaceBounds;
			// Rect.Intersect leaves Rect.Empty when the rectangles do not meet.
			emptySpace.Intersect(nodeBounds);

			// With no overlap, or one shrunk to a single point, the node's own middle is used; an
			// overlap that is only a line (one dimension zero) is kept. Example: node (0,0,100,50)
			// and space (80,20,200,10) overlap in (80,20,20,10), so Right gives (100,25).
			if (emptySpace.IsEmpty ||
				emptySpace.Height == 0 && emptySpace.Width == 0)
				emptySpace = nodeBounds;

			if (position == Side.Right.ToString())
				return new Point(nodeBounds.Right, emptySpace.Y + emptySpace.Height / 2);
			else if (position == Side.Left.ToString())
				return new Point(nodeBounds.Left, emptySpace.Y + emptySpace.Height / 2);
			else if (position == Side.Down.ToString())
				return new Point(emptySpace.X + emptySpace.Width / 2, nodeBounds.Bottom);
			else
				return new Point(emptySpace.X + emptySpace.Width / 2, nodeBounds.Top);

		}
		/// <summary>
		/// Spreads count link ends evenly along one edge: the point for index sits at (index +
		/// 1)/(count + 1) of the span, so no end lands on a corner of the span. Example: span Y 0,
		/// height 90 and count 2 give Y 30 for index 0 and Y 60 for index 1.
		/// </summary>
		public static Point TakeSidePoint(string position, Rect nodeBounds,
			Rect emptySpaceBounds, int index, int count)
		{
			Rect emptySpace;
			// The span is whichever of the space and the node is shorter along the edge (height
			// for Left/Right, width otherwise); unlike the three-argument overload, the two
			// rectangles are not intersected.
			if (position == Side.Right.ToString() || position == Side.Left.ToString())
			{
				if (emptySpaceBounds.Height < nodeBounds.Height)
					emptySpace = emptySpaceBounds;
				else
					emptySpace = nodeBounds;
			}
			else
			{
				if (emptySpaceBounds.Width < nodeBounds.Width)
					emptySpace = emptySpaceBounds;
				else
					emptySpace = nodeBounds;
			}

			if (position == Side.Right.ToString())
				return new Point(nodeBounds.Right,
					emptySpace.Y + (index + 1) * emptySpace.Height / (count + 1));
			else if (position == Side.Left.ToString())
				return new Point(nodeBounds.Left,
					emptySpace.Y + (index + 1) * emptySpace.Height / (count + 1));
			else if (position == Side.Down.ToString())
				return new Point(
					emptySpace.X + (index + 1) * emptySpace.Width / (count + 1), nodeBounds.Bottom);
			else
				return new Point(
					emptySpace.X + (index + 1) * emptySpace.Width / (count + 1), nodeBounds.Top);

		}
		/// <summary>
		/// Returns KeyIn unchanged when it is set to anything but AllSpaces. Otherwise it returns
		/// the key of a space list in node.RuntimeData that contains emptySpace, skipping the
		/// AllSpaces and Initial* keys, or null when no list holds it.
		/// </summary>
		public static object TakeCurrentKeySpaces(INode node,
			Rect emptySpace, object KeyIn)
		{
			if (KeyIn != null)
				if (KeyIn.ToString() != Position.AllSpaces.ToString())
					return KeyIn;
			object KeyOut = null;
			// Entries whose value is not an ArrayList are ignored, and the first match in the
			// dictionary's enumeration order wins.
			foreach (DictionaryEntry item in node.RuntimeData)
			{
				if (item.Value is ArrayList)
				{
					ArrayList spacesList = (ArrayList)item.Value;
					// Keys are compared through ToString(), so string and enum keys with the same
					// name match alike; Contains relies on Rect value equality.
					if (
						item.Key.ToString() != Position.AllSpaces.ToString() &&
						item.Key.ToString() != Position.InitialAllSpaces.ToString() &&
						item.Key.ToString() != Position.InitialDown.ToString() &&
						item.Key.ToString() != Position.InitialLeft.ToString() &&
						item.Key.ToString() != Position.InitialRight.ToString() &&
						item.Key.ToString() != Position.InitialTop.ToString() &&
						spacesList.Contains(emptySpace)
						)
					{
						KeyOut = item.Key;
						break;
					}
				}
			}

			return KeyOut;
		}
		/// <summary>
		/// Appends Value to the ArrayList under key, creating a one-element list when the key is
		/// new, and keeps duplicates. The table is changed in place and also returned; a value
		/// already under key must be an ArrayList or the cast throws.
		/// </summary>
		public static Hashtable FillHash(Hashtable linksContainer, object key, object Value)
		{

			ArrayList foundLinks = new ArrayList();
			if (linksContainer.Contains(key))
			{
				foundLinks = (ArrayList)linksContainer[key];
				foundLinks.Add(Value);
				linksContainer[key] = foundLinks;
			}
			else
			{
				foundLinks.Add(Value);
				linksContainer.Add(key, foundLinks);
			}
			return linksContainer;
		}
		/// <summary>
		/// Builds the route start, point1, point2, point4, end for link l. The key holds the origin
		/// and destination side names, and the two rectangles are the spaces the route may use next
		/// to each node. With fixStartpts, anchored ends keep the link's current first or last
		/// point. Returns false without touching the link when either side name is not Top, Down,
		/// Left or Right.
		/// </summary>
		public static bool FivePointsBend(
			bool fixStartpts, Pair key, ILink l, Rect emptySpaceOrg, Rect emptySpaceDstntn)
		{
			string OrgPos = key.FirstObject.ToString();
			string DstntnPos = key.SecondObject.ToString();

			bool fixedStartPoint = fixStartpts && l.OriginAnchored;
			bool fixedEndPoint = fixStartpts && l.DestinationAnchored;

			Point startPoint = fixedStartPoint
				? (Point)l.Points[0] : BendOperations.TakeSidePoint(OrgPos, l.Origin.Bounds, emptySpaceOrg);
			Point endPoint = fixedEndPoint
				? (Point)l.Points[l.Points.Count - 1] : BendOperations.TakeSidePoint(DstntnPos, l.Destination.Bounds, emptySpaceDstntn);

			// When at least one end is free, opposite sides are aligned so the route can run
			// straight. The free end copies the other end's coordinate only if that value lies
			// strictly inside the overlap of the free end's node and space; moving the end is
			// tried before moving the start.
			if (!(fixedStartPoint && fixedEndPoint))
			{
				Rect nodeBoundsOrg = l.Origin.Bounds;
				Rect nodeBoundsDstntn = l.Destination.Bounds;

				if (
					(OrgPos == Side.Left.ToString() && DstntnPos == Side.Right.ToString())
					|| (DstntnPos == Side.Left.ToString() && OrgPos == Side.Right.ToString())
					)
				{
					double maxTop = Math.Max(nodeBoundsDstntn.Top, emptySpaceDstntn.Top);
					double minBottom = Math.Min(nodeBoundsDstntn.Bottom, emptySpaceDstntn.Bottom);

					double maxTop1 = Math.Max(nodeBoundsOrg.Top, emptySpaceOrg.Top);
					double minBottom1 = Math.Min(nodeBoundsOrg.Bottom, emptySpaceOrg.Bottom);

					if (!fixedEndPoint && startPoint.Y > maxTop && startPoint.Y < minBottom)
						endPoint.Y = startPoint.Y;
					else if (!fixedStartPoint && endPoint.Y > maxTop1 && endPoint.Y < minBottom1)
						startPoint.Y = endPoint.Y;
				}
				else if (
					OrgPos == Side.Top.ToString() && DstntnPos == Side.Bottom.ToString()
					|| DstntnPos == Side.Top.ToString() && OrgPos == Side.Bottom.ToString())
				{
					double maxLeft = Math.Max(nodeBoundsDstntn.Left, emptySpaceDstntn.Left);
					double minRight = Math.Min(nodeBoundsDstntn.Right, emptySpaceDstntn.Right);

					double maxLeft1 = Math.Max(nodeBoundsOrg.Left, emptySpaceOrg.Left);
					double minRight1 = Math.Min(nodeBoundsOrg.Right, emptySpaceOrg.Right);

					if (!fixedEndPoint && startPoint.X > maxLeft && startPoint.X < minRight)
						endPoint.X = startPoint.X;
					else if (!fixedStartPoint && endPoint.X > maxLeft1 && endPoint.X < minRight1)
						startPoint.X = endPoint.X;
				}
			}
			// A self-loop with both ends on one spot would collapse, so the ends are pushed apart
			// by a quarter of the node's size along the edge: the start toward lower and the end
			// toward higher coordinates. Example: width 80 gives dX 20, so a shared X of 140
			// becomes 120 and 160.
			if (
					l.Origin == l.Destination && startPoint == endPoint
				)
			{
				if (OrgPos == Side.Top.ToString() || OrgPos == Side.Bottom.ToString())
				{
					double dX = l.Origin.Bounds.Width / 4;

					double maxLeft = Math.Max(
						l.Origin.Bounds.Left, emptySpaceOrg.Left);

					double maxRight = Math.Max(
						l.Origin.Bounds.Right, emptySpaceOrg.Right);

					startPoint.X -= dX;

					if (startPoint.X < maxLeft)
						startPoint.X = maxLeft;

					endPoint.X += dX;

					if (endPoint.X > maxRight)
						endPoint.X = maxRight;

				}
				else
				{
					double dY = l.Origin.Bounds.Height / 4;

					double maxTop = Math.Max(
						l.Origin.Bounds.Top, emptySpaceOrg.Top);

					double maxBottombounds = Math.Max(
						l.Origin.Bounds.Bottom, emptySpaceOrg.Bottom);

					startPoint.Y -= dY;

					if (startPoint.Y < maxTop)
						startPoint.Y = maxTop;

					endPoint.Y += dY;

					if (endPoint.Y > maxBottombounds)
						endPoint.Y = maxBottombounds;

				}
			}

			Point point12;
			Point point43;

			// commonSpace is the overlap of the two spaces; the middle bend candidates and the
			// corner check below use it.
			Rect commonSpace = emptySpaceOrg;
			commonSpace.Intersect(emptySpaceDstntn);
			Rect commonSegment = System.Windows.Rect.Empty;

			// When both ends share one space, the bends use the segment RoundedSegment builds
			// between the ends instead, unless its width or height equals Constants.E, in which
			// case commonSpace is used.
			if (emptySpaceOrg == emptySpaceDstntn)
			{
				commonSegment = RectangleOperations.RoundedSegment(startPoint, endPoint, Constants.E);

				if (commonSegment.Width == Constants.E || commonSegment.Height == Constants.E)
					commonSegment = System.Windows.Rect.Empty;
			}
			// For a Top or Down origin, the first bend lies on the start's vertical line, either
			// at the middle of the origin's space (point12) or at the middle of the shared segment
			// or space (point43); Left and Right do the same horizontally.
			if (OrgPos == Side.Top.ToString() || OrgPos == Side.Down.ToString())
			{
				point12 = new Point(
					startPoint.X,
					emptySpaceOrg.Y + emptySpaceOrg.Height / 2
					);
				if (commonSegment.IsEmpty)
					point43 = new Point(
					startPoint.X,
					commonSpace.Y + commonSpace.Height / 2
					);
				else
					point43 = new Point(
					startPoint.X,
					commonSegment.Y + commonSegment.Height / 2
					);

			}
			else if (OrgPos == Side.Left.ToString() || OrgPos == Side.Right.ToString())
			{
				point12 = new Point(
				emptySpaceOrg.X + emptySpaceOrg.Width / 2,
					startPoint.Y
					);
				if (commonSegment.IsEmpty)
					point43 = new Point(
					  commonSpace.X + commonSpace.Width / 2,
						startPoint.Y
						);
				else
					point43 = new Point(
					   commonSegment.X + commonSegment.Width / 2,
						startPoint.Y
						);

			}
			else
				return false;

			Point point34;
			Point point21;

			// Destination candidates mirror these on the end's line: point34 in the destination's
			// space and point21 in the shared area.
			if (DstntnPos == Side.Top.ToString() || DstntnPos == Side.Down.ToString())
			{
				point34 = new Point(
				endPoint.X,
				emptySpaceDstntn.Y + emptySpaceDstntn.Height / 2
					);

				if (commonSegment.IsEmpty)
					point21 = new Point(
						endPoint.X,
						commonSpace.Y + commonSpace.Height / 2
						);
				else
					point21 = new Point(
					endPoint.X,
					commonSegment.Y + commonSegment.Height / 2
					);
			}
			else if (DstntnPos == Side.Left.ToString() || DstntnPos == Side.Right.ToString())
			{
				point34 = new Point(
				emptySpaceDstntn.X + emptySpaceDstntn.Width / 2,
					endPoint.Y
					);

				if (commonSegment.IsEmpty)
					point21 = new Point(
						commonSpace.X + commonSpace.Width / 2,
						endPoint.Y
						);
				else
					point21 = new Point(
						commonSegment.X + commonSegment.Width / 2,
						endPoint.Y
						);
			}
			else
				return false;

			Point point1;
			// For a self-loop, a candidate equal to the start would give a zero-length first leg,
			// so the other one is taken. Otherwise the candidate whose segment from the start has
			// the smaller RectangleOperations.Surface wins, and ties go to point43.
			if (l.Origin == l.Destination)
			{
				if (point12 == startPoint)
					point1 = point43;
				else
					point1 = point12;
			}
			else
			{
				Rect segment1 = RectangleOperations.Segment(startPoint, point12);
				Rect segment2 = RectangleOperations.Segment(startPoint, point43);

				if (RectangleOperations.Surface(segment1) <
					RectangleOperations.Surface(segment2))
					point1 = point12;
				else
					point1 = point43;
			}
			Point point4;
			// The last bend is chosen the same way against endPoint, and ties go to point21.
			if (l.Origin == l.Destination)
			{
				if (point34 == endPoint)
					point4 = point21;
				else
					point4 = point34;
			}
			else
			{
				Rect segment1 = RectangleOperations.Segment(point34, endPoint);
				Rect segment2 = RectangleOperations.Segment(point21, endPoint);

				if (RectangleOperations.Surface(segment1) <
					RectangleOperations.Surface(segment2))
					point4 = point34;
				else
					point4 = point21;
			}

			// point2 joins point1 and point4 with one vertical and one horizontal leg. The corner
			// (point1.X, point4.Y) is kept when it lies in commonSpace; otherwise the other corner
			// (point4.X, point1.Y) is used.
			Point point2 = new Point(
				point1.X, point4.Y);

			if (!commonSpace.Contains(point2))
				point2 = new Point(
					point4.X, point1.Y);

			// The points are boxed into an ArrayList in route order and passed to l.SetPoints.
			ArrayList pointsToSet = new ArrayList();

			pointsToSet.Add(startPoint);
			pointsToSet.Add(point1);
			pointsToSet.Add(point2);
			pointsToSet.Add(point4);
			pointsToSet.Add(endPoint);

			l.SetPoints(pointsToSet);
			return true;
		}
	}
}
