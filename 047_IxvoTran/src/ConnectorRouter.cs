/*
 * Routes a connector between two tree-map boxes. It picks a side of each box, takes a free space
 * stored under that side's name in the box's data, and passes the pair to
 * ConnectionRouting.TryBuildRoute, or turns a chain of spaces into link points. RouteWithFallback
 * drives FindRoute, which orders side pairs by orientation and tries each through TryConnectSides;
 * chains go through TryBuildAllSpacesRoute, ApplySmoothedPath and BuildElbowPath to link.SetRoute.
 * Unless preserveSpaces is set, a used space is removed from its side list and from "AllSpaces",
 * so earlier links limit later ones; the "Initial" copies let RouteWithFallback undo that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using IxvoTran.Layout;

using Microsoft.Maui.Graphics;
using Orientation = IxvoTran.Diagramming.Orientation;

internal class ConnectorRouter
{
	/// <summary>
	/// Tries FindRoute once. On failure it resets both boxes' space lists from their "Initial"
	/// copies and tries once more, so the second attempt can use spaces that earlier routing
	/// removed, and returns that attempt's result.
	/// </summary>
	public static bool RouteWithFallback(bool preserveSpaces, Orientation originOrientation, Orientation destinationOrientation, IConnectorLink link)
	{
		if (ConnectorRouter.FindRoute(preserveSpaces, originOrientation, destinationOrientation, link))
		{
			return true;
		}
		ITreeMapNode fromBox = link.Origin;
		ITreeMapNode toBox = link.Destination;
		// Enumerates a copy so the dictionary can be written inside the loop. Each key K with an
		// "InitialK" entry gets a shallow clone of that backup, so later removals from K leave the
		// backup intact.
		foreach (DictionaryEntry directionEntry in new Hashtable(fromBox.data))
		{
			if (fromBox.data.Contains("Initial" + directionEntry.Key.ToString()))
			{
				ArrayList initialLines = (ArrayList)fromBox.data["Initial" + directionEntry.Key.ToString()];
				fromBox.data[directionEntry.Key] = initialLines.Clone();
			}
		}
		// Same reset for the destination; for a self-link this repeats it on the same data.
		foreach (DictionaryEntry directionEntry in new Hashtable(toBox.data))
		{
			if (toBox.data.Contains("Initial" + directionEntry.Key.ToString()))
			{
				ArrayList initialLines = (ArrayList)toBox.data["Initial" + directionEntry.Key.ToString()];
				toBox.data[directionEntry.Key] = initialLines.Clone();
			}
		}
		return ConnectorRouter.FindRoute(preserveSpaces, originOrientation, destinationOrientation, link);
	}

	/// <summary>
	/// Keeps the sides that the link's current first and last points already touch and calls
	/// TryConnectSides with preserveSpaces true, so no space is consumed. Fails if either point is
	/// strictly inside its box.
	/// </summary>
	public static bool RouteByEndSides(IConnectorLink link)
	{
		object originSide;
		object destinationSide;
		return ConnectorRouter.GetAttachSide(link, true, out originSide) && ConnectorRouter.GetAttachSide(link, false, out destinationSide) && ConnectorRouter.TryConnectSides(true, false, originSide.ToString(), destinationSide.ToString(), link);
	}

	/// <summary>
	/// Tests the first point, or the last one when atOrigin is false, against the matching box in
	/// the order bottom, top, left, right. A point within Epsilon of an edge, or past it, counts.
	/// Example: bounds X 0..100, Y 0..50 and point (0, 50) sit on both the left and bottom edges;
	/// bottom is tested first, so the result is "Down". A point strictly inside returns false with
	/// side null. Points must hold at least one point.
	/// </summary>
	public static bool GetAttachSide(IConnectorLink link, bool atOrigin, out object side)
	{
		side = null;
		Point point;
		Rect rect;
		if (atOrigin)
		{
			point = ((List<Point>)link.Points)[0];
			rect = link.Origin.Bounds;
		}
		else
		{
			point = ((List<Point>)link.Points)[((List<Point>)link.Points).Count - 1];
			rect = link.Destination.Bounds;
		}
		if (System.Math.Abs(point.Y - rect.Bottom) <= GeometryConstants.Epsilon || point.Y >= rect.Bottom)
		{
			side = "Down";
			return true;
		}
		if (System.Math.Abs(point.Y - rect.Top) <= GeometryConstants.Epsilon || point.Y <= rect.Top)
		{
			side = "Top";
			return true;
		}
		if (System.Math.Abs(point.X - rect.Left) <= GeometryConstants.Epsilon || point.X <= rect.Left)
		{
			side = "Left";
			return true;
		}
		if (System.Math.Abs(point.X - rect.Right) <= GeometryConstants.Epsilon || point.X >= rect.Right)
		{
			side = "Right";
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true at the first side pair that TryConnectSides accepts. Self-links and
	/// preserveSpaces go to RouteByEndSides. With both orientations Auto, overlap is not allowed.
	/// Otherwise the sides that the current end points touch drive the choice, and overlap is
	/// allowed.
	/// </summary>
	public static bool FindRoute(bool preserveSpaces, Orientation originOrientation, Orientation destinationOrientation, IConnectorLink link)
	{
		if (preserveSpaces || link.Origin == link.Destination)
		{
			return ConnectorRouter.RouteByEndSides(link);
		}
		if (link.Origin != link.Destination)
		{
			object side;
			object otherSide;
			if (originOrientation == Orientation.Auto && destinationOrientation == Orientation.Auto)
			{
				if (ConnectorRouter.GetFacingSides(link.Origin, link.Destination, out side, out otherSide) && ConnectorRouter.TryConnectSides(false, false, side.ToString(), otherSide.ToString(), link))
				{
					return true;
				}
				// When no facing pair works, the fixed order is vertical pairs, then horizontal
				// pairs, then any space of either box.
				if (ConnectorRouter.TryConnectSides(false, false, "Down", "Top", link))
				{
					return true;
				}
				if (ConnectorRouter.TryConnectSides(false, false, "Top", "Down", link))
				{
					return true;
				}
				if (ConnectorRouter.TryConnectSides(false, false, "Left", "Right", link))
				{
					return true;
				}
				if (ConnectorRouter.TryConnectSides(false, false, "Right", "Left", link))
				{
					return true;
				}
				if (ConnectorRouter.TryConnectSides(false, false, "AllSpaces", "AllSpaces", link))
				{
					return true;
				}
			}
			else
			{
				// A side stays null when its end point lies strictly inside its box.
				string originSide = null;
				string destinationSide = null;
				if (ConnectorRouter.GetAttachSide(link, true, out side))
				{
					originSide = (string)side;
				}
				if (ConnectorRouter.GetAttachSide(link, false, out side))
				{
					destinationSide = (string)side;
				}
				// An opposite is set only when the attach side lies on that end's orientation
				// axis. Example: a Horizontal origin on "Right" gives "Left", while a Vertical
				// origin on "Right" keeps "Auto".
				string oppositeOrigin = "Auto";
				string oppositeDestination = "Auto";
				if (originSide != null)
				{
					if (originOrientation == Orientation.Horizontal)
					{
						if (originSide == "Right")
						{
							oppositeOrigin = "Left";
						}
						else if (originSide == "Left")
						{
							oppositeOrigin = "Right";
						}
					}
					else if (originOrientation == Orientation.Vertical)
					{
						if (originSide == "Down")
						{
							oppositeOrigin = "Top";
						}
						else if (originSide == "Top")
						{
							oppositeOrigin = "Down";
						}
					}
				}
				if (destinationSide != null)
				{
					if (destinationOrientation == Orientation.Horizontal)
					{
						if (destinationSide == "Right")
						{
							oppositeDestination = "Left";
						}
						else if (destinationSide == "Left")
						{
							oppositeDestination = "Right";
						}
					}
					else if (destinationOrientation == Orientation.Vertical)
					{
						if (destinationSide == "Down")
						{
							oppositeDestination = "Top";
						}
						else if (destinationSide == "Top")
						{
							oppositeDestination = "Down";
						}
					}
				}
				// Reached only when both ends have an opposite. It tries the current sides, then
				// with the destination flipped, then the origin flipped, then both flipped.
				if (oppositeOrigin != "Auto" && oppositeDestination != "Auto")
				{
					if (ConnectorRouter.TryConnectSides(false, true, originSide, destinationSide, link))
					{
						return true;
					}
					if (ConnectorRouter.TryConnectSides(false, true, originSide, oppositeDestination, link))
					{
						return true;
					}
					if (ConnectorRouter.TryConnectSides(false, true, oppositeOrigin, destinationSide, link))
					{
						return true;
					}
					if (ConnectorRouter.TryConnectSides(false, true, oppositeOrigin, oppositeDestination, link))
					{
						return true;
					}
					return false;
				}
				else
				{
					// Otherwise it uses a fixed sequence of side pairs chosen by the orientation
					// pair, and an Auto end uses "AllSpaces".
					if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Horizontal)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Right", "Left", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Left", "Right", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Right", "Right", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Left", "Left", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Vertical)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Right", "Top", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Left", "Top", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Right", "Down", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Left", "Down", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Horizontal)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Top", "Right", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Top", "Left", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Down", "Right", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Down", "Left", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Vertical)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Top", "Down", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Down", "Top", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Top", "Top", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Down", "Down", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Auto)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Left", "AllSpaces", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Right", "AllSpaces", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Auto)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "Top", "AllSpaces", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "Down", "AllSpaces", link))
						{
							return true;
						}
						return false;
					}
					else if (originOrientation == Orientation.Auto && destinationOrientation == Orientation.Horizontal)
					{
						if (ConnectorRouter.TryConnectSides(false, true, "AllSpaces", "Left", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "AllSpaces", "Right", link))
						{
							return true;
						}
						return false;
					}
					else
					{
						// Only an Auto origin with a Vertical destination is left to try here; any
						// other pairing fails.
						if (originOrientation != Orientation.Auto || destinationOrientation != Orientation.Vertical)
						{
							return false;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "AllSpaces", "Top", link))
						{
							return true;
						}
						if (ConnectorRouter.TryConnectSides(false, true, "AllSpaces", "Down", link))
						{
							return true;
						}
						return false;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the space lists stored under the two side keys. A space present in both lists wins,
	/// largest area first, and is used for both ends; if its width or height is 2 or less, the
	/// method returns false at once. Failing a shared space, it takes an overlapping pair. False
	/// also comes back when a list is missing or empty.
	/// </summary>
	private static bool TryConnectSides(bool preserveSpaces, bool allowOverlap, object originSide, object destinationSide, IConnectorLink link)
	{
		ITreeMapNode fromBox = link.Origin;
		ITreeMapNode toBox = link.Destination;
		object originValue;
		object destinationValue;
		ArrayList candidates = new ArrayList();
		Rect originSpace = IxvoTran.Empty.Rect;
		Rect destinationSpace = IxvoTran.Empty.Rect;
		if (DictionaryHelper.TryGet(fromBox, originSide, out originValue) && DictionaryHelper.TryGet(toBox, destinationSide, out destinationValue))
		{
			ArrayList originSpaces = (ArrayList)originValue;
			ArrayList destinationSpaces = (ArrayList)destinationValue;
			if (originSpaces.Count > 0 && destinationSpaces.Count > 0)
			{
				if (ListHelper.IntersectLists(destinationSpaces, originSpaces, out candidates))
				{
					// The descending sort puts the largest area first, e.g. 40x10 (400) before
					// 15x20 (300).
					candidates.Sort(new AreaComparer(AreaComparer.AreaSortMode.AreaDescending));
					originSpace = (Rect)candidates[0];
					destinationSpace = (Rect)candidates[0];
					if (ConnectorRouter.IsTooSmall(originSpace, 2.0) || ConnectorRouter.IsTooSmall(destinationSpace, 2.0))
					{
						return false;
					}
				}
				else if ((originSide.ToString() == "AllSpaces" || destinationSide.ToString() == "AllSpaces" || fromBox == toBox) | allowOverlap && ListHelper.FirstOverlappingPair(originSpaces, destinationSpaces, out candidates))
				{
					// In the test above, `|` binds tighter than `&&`. So this branch needs an
					// "AllSpaces" side, a self-link or allowOverlap, and also an overlapping pair;
					// the first item goes to the origin and the second to the destination.
					originSpace = (Rect)candidates[0];
					destinationSpace = (Rect)candidates[1];
				}
			}
			if (candidates.Count > 0)
			{
				// Maps each chosen space back to a key of its box, starting from the requested
				// side. A null aborts before the route is built or any space is removed.
				originSide = ConnectionRouting.FindOwnerKey(link.Origin, originSpace, originSide);
				destinationSide = ConnectionRouting.FindOwnerKey(link.Destination, destinationSpace, destinationSide);
				if (destinationSide == null || originSide == null)
				{
					return false;
				}
				if (!ConnectorRouter.ApplyRoute(preserveSpaces, link, destinationSide, originSide, originSpace, destinationSpace))
				{
					return false;
				}
				// Consumes the chosen spaces from the side lists and from each box's "AllSpaces"
				// so later links cannot reuse them. ArrayList.Remove drops the first equal Rect; a
				// shared space is removed from both boxes' lists.
				if (!preserveSpaces)
				{
					destinationSpaces.Remove(destinationSpace);
					originSpaces.Remove(originSpace);
					object allOriginSpaces;
					if (DictionaryHelper.TryGet(link.Origin, "AllSpaces", out allOriginSpaces))
					{
						((ArrayList)allOriginSpaces).Remove(originSpace);
					}
					object allDestinationSpaces;
					if (DictionaryHelper.TryGet(link.Destination, "AllSpaces", out allDestinationSpaces))
					{
						((ArrayList)allDestinationSpaces).Remove(destinationSpace);
					}
				}
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Builds a side-pair key on a fresh rules object only to get its Pair form; returns what
	/// TryBuildRoute returns.
	/// </summary>
	private static bool ApplyRoute(bool preserveSpaces, IConnectorLink link, object destinationSide, object originSide, Rect originSpace, Rect destinationSpace)
	{
		LayoutRules layoutRules = new LayoutRules();
		object key = layoutRules.BuildKey(originSide, destinationSide);
		return ConnectionRouting.TryBuildRoute(preserveSpaces, (IxvoTran.Layout.Pair)key, link, originSpace, destinationSpace);
	}

	/// <summary>
	/// Looks for sides facing each other across a gap, taking a larger Y as lower. It tests whether
	/// the origin is below, above, left of or right of the destination, in that order. Each test
	/// needs an edge of one box strictly inside the other's span on the cross axis, and non-empty
	/// side lists on both boxes; otherwise the next test runs. On false, the outputs keep the last
	/// pair tried, or null.
	/// </summary>
	public static bool GetFacingSides(ITreeMapNode origin, ITreeMapNode destination, out object originSide, out object destinationSide)
	{
		Rect bounds = origin.Bounds;
		Rect otherBounds = destination.Bounds;
		destinationSide = null;
		originSide = null;
		// Example: origin X 0..50, Y 100..120 and destination X 20..70, Y 0..20. Origin Y 100 is
		// greater than 20 and its right edge 50 is inside (20, 70), giving origin "Top" and
		// destination "Down". Aligned edges, or a box spanning past both ends of the other, do not
		// count.
		if (bounds.Y > otherBounds.Bottom && ((bounds.Right < otherBounds.Right && bounds.Right > otherBounds.Left) || (bounds.Left > otherBounds.Left && bounds.Left < otherBounds.Right)))
		{
			destinationSide = "Down";
			originSide = "Top";
			object originValue;
			object destinationValue;
			if (DictionaryHelper.TryGet(origin, originSide, out originValue) && DictionaryHelper.TryGet(destination, destinationSide, out destinationValue))
			{
				ArrayList originSpaces = (ArrayList)originValue;
				ArrayList destinationSpaces = (ArrayList)destinationValue;
				if (originSpaces.Count > 0 && destinationSpaces.Count > 0)
				{
					return true;
				}
			}
		}
		if (otherBounds.Y > bounds.Bottom && ((otherBounds.Right < bounds.Right && otherBounds.Right > bounds.Left) || (otherBounds.Left > bounds.Left && otherBounds.Left < bounds.Right)))
		{
			destinationSide = "Top";
			originSide = "Down";
			object originValue;
			object destinationValue;
			if (DictionaryHelper.TryGet(origin, originSide, out originValue) && DictionaryHelper.TryGet(destination, destinationSide, out destinationValue))
			{
				ArrayList originSpaces = (ArrayList)originValue;
				ArrayList destinationSpaces = (ArrayList)destinationValue;
				if (originSpaces.Count > 0 && destinationSpaces.Count > 0)
				{
					return true;
				}
			}
		}
		// The horizontal cases apply the same strict test to Y, using the destination's edges here
		// and the origin's in the next test.
		if (otherBounds.X > bounds.Right && ((otherBounds.Y < bounds.Bottom && otherBounds.Y > bounds.Top) || (otherBounds.Bottom > bounds.Top && otherBounds.Bottom < bounds.Bottom)))
		{
			destinationSide = "Left";
			originSide = "Right";
			object originValue;
			object destinationValue;
			if (DictionaryHelper.TryGet(origin, originSide, out originValue) && DictionaryHelper.TryGet(destination, destinationSide, out destinationValue))
			{
				ArrayList originSpaces = (ArrayList)originValue;
				ArrayList destinationSpaces = (ArrayList)destinationValue;
				if (originSpaces.Count > 0 && destinationSpaces.Count > 0)
				{
					return true;
				}
			}
		}
		if (bounds.X > otherBounds.Right && ((bounds.Y < otherBounds.Bottom && bounds.Y > otherBounds.Top) || (bounds.Bottom > otherBounds.Top && bounds.Bottom < otherBounds.Bottom)))
		{
			destinationSide = "Right";
			originSide = "Left";
			object originValue;
			object destinationValue;
			if (DictionaryHelper.TryGet(origin, originSide, out originValue) && DictionaryHelper.TryGet(destination, destinationSide, out destinationValue))
			{
				ArrayList originSpaces = (ArrayList)originValue;
				ArrayList destinationSpaces = (ArrayList)destinationValue;
				if (originSpaces.Count > 0 && destinationSpaces.Count > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a four-space chain through freeSpaces: an origin space, a free space it overlaps, a
	/// free space overlapping a destination space, and that destination space. sharedPair[0] serves
	/// the origin side and sharedPair[1] the destination side. path is empty on failure; on success
	/// it is applied to the link through ApplySmoothedPath.
	/// </summary>
	public static bool TryBuildAllSpacesRoute(bool preserveSpaces, IConnectorLink link, ArrayList freeSpaces, out ArrayList path)
	{
		path = new ArrayList();
		object originValue;
		object destinationValue;
		if (DictionaryHelper.TryGet(link.Origin, "AllSpaces", out originValue) && DictionaryHelper.TryGet(link.Destination, "AllSpaces", out destinationValue))
		{
			ArrayList originSpaces = (ArrayList)originValue;
			ArrayList destinationSpaces = (ArrayList)destinationValue;
			ArrayList originOverlaps;
			ListHelper.AllOverlappingPairs(originSpaces, freeSpaces, out originOverlaps);
			ArrayList destinationOverlaps;
			ListHelper.AllOverlappingPairs(destinationSpaces, freeSpaces, out destinationOverlaps);
			ArrayList sharedPair;
			if (ListHelper.AllOverlappingPairs(originOverlaps, destinationOverlaps, out sharedPair))
			{
				ArrayList originMiddle = new ArrayList();
				originMiddle.Add(sharedPair[0]);
				ArrayList originStart;
				ListHelper.FirstOverlappingPair(originSpaces, originMiddle, out originStart);
				ArrayList destinationMiddle = new ArrayList();
				destinationMiddle.Add(sharedPair[1]);
				ArrayList destinationEnd;
				ListHelper.FirstOverlappingPair(destinationSpaces, destinationMiddle, out destinationEnd);
				path.Add(originStart[0]);
				path.Add(originMiddle[0]);
				path.Add(destinationMiddle[0]);
				path.Add(destinationEnd[0]);
				ConnectorRouter.ApplySmoothedPath(preserveSpaces, link, path);
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Removing repeats first lets a chain whose middle spaces coincide shrink to three spaces and
	/// take BuildElbowPath's shorter form.
	/// </summary>
	public static void ApplySmoothedPath(bool preserveSpaces, IConnectorLink link, ArrayList spaces)
	{
		ArrayList distinctSpaces = ListHelper.Distinct(spaces);
		ConnectorRouter.BuildElbowPath(preserveSpaces, link, distinctSpaces);
	}

	/// <summary>
	/// With one or two spaces it routes between the first and last space through ApplyRoute.
	/// Otherwise it sets five points: the centre of the origin box's overlap with space 0, the
	/// centres of the overlaps 0-1, 1-2 and 2-last, and the centre of the destination box's overlap
	/// with the last space. With exactly three spaces, 2-last is space 2 with itself, which gives
	/// its centre.
	/// </summary>
	public static void BuildSegmentPath(bool preserveSpaces, IConnectorLink link, ArrayList spaces)
	{
		if (spaces.Count == 0)
		{
			return;
		}
		if (spaces.Count <= 2)
		{
			object originSide = null;
			originSide = ConnectionRouting.FindOwnerKey(link.Origin, (Rect)spaces[0], originSide);
			object destinationSide = null;
			destinationSide = ConnectionRouting.FindOwnerKey(link.Destination, (Rect)spaces[spaces.Count - 1], destinationSide);
			if (originSide == null || destinationSide == null)
			{
				return;
			}
			ConnectorRouter.ApplyRoute(preserveSpaces, link, destinationSide, originSide, (Rect)spaces[0], (Rect)spaces[spaces.Count - 1]);
			return;
		}
		// Example: origin bounds X 0..100, Y 0..40 and space X 20..60, Y 30..80 overlap in X
		// 20..60, Y 30..40, so the start point is (40, 35).
		Rect area = link.Origin.Bounds;
		area = area.Intersect((Rect)spaces[0]);
		Point startPoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		area = (Rect)spaces[0];
		area = area.Intersect((Rect)spaces[1]);
		Point firstJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		area = (Rect)spaces[1];
		area = area.Intersect((Rect)spaces[2]);
		Point secondJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		area = (Rect)spaces[2];
		area = area.Intersect((Rect)spaces[spaces.Count - 1]);
		Point thirdJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		area = link.Destination.Bounds;
		area = area.Intersect((Rect)spaces[spaces.Count - 1]);
		Point endPoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		ArrayList points = new ArrayList();
		points.Add(startPoint);
		points.Add(firstJoint);
		points.Add(secondJoint);
		points.Add(thirdJoint);
		points.Add(endPoint);
		link.SetRoute(points);
	}

	/// <summary>
	/// Like BuildSegmentPath, but adds a corner at each end so the first and last segments are
	/// axis-aligned, giving six points, or seven when there are four or more spaces.
	/// </summary>
	public static void BuildElbowPath(bool preserveSpaces, IConnectorLink link, ArrayList spaces)
	{
		if (spaces.Count == 0)
		{
			return;
		}
		if (spaces.Count <= 2)
		{
			object originSide = null;
			originSide = ConnectionRouting.FindOwnerKey(link.Origin, (Rect)spaces[0], originSide);
			object destinationSide = null;
			destinationSide = ConnectionRouting.FindOwnerKey(link.Destination, (Rect)spaces[spaces.Count - 1], destinationSide);
			if (originSide == null || destinationSide == null)
			{
				return;
			}
			ConnectorRouter.ApplyRoute(preserveSpaces, link, destinationSide, originSide, (Rect)spaces[0], (Rect)spaces[spaces.Count - 1]);
			return;
		}
		Rect area = IxvoTran.Empty.Rect;
		area = (Rect)spaces[0];
		area = area.Intersect((Rect)spaces[1]);
		Point firstJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		area = link.Origin.Bounds;
		area = area.Intersect((Rect)spaces[0]);
		Point startPoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		Point startCorner;
		// A flat overlap (height within Epsilon) keeps the start X and takes the first joint's Y,
		// so the first leg is vertical; otherwise the first leg is horizontal. Example: start (10,
		// 50) and joint (30, 80) give the corner (10, 80) when flat and (30, 50) otherwise.
		if (area.Height <= GeometryConstants.Epsilon)
		{
			startCorner = new Point(startPoint.X, firstJoint.Y);
		}
		else
		{
			startCorner = new Point(firstJoint.X, startPoint.Y);
		}
		area = (Rect)spaces[1];
		area = area.Intersect((Rect)spaces[2]);
		Point secondJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		// With exactly three spaces there is no further overlap, so the end corner aligns with
		// secondJoint, which is not added twice.
		Point thirdJoint = secondJoint;
		if (spaces.Count > 3)
		{
			area = (Rect)spaces[2];
			area = area.Intersect((Rect)spaces[spaces.Count - 1]);
			thirdJoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		}
		area = link.Destination.Bounds;
		area = area.Intersect((Rect)spaces[spaces.Count - 1]);
		Point endPoint = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		Point endCorner;
		// Same rule at the destination end, aligned with the last joint.
		if (area.Height <= GeometryConstants.Epsilon)
		{
			endCorner = new Point(endPoint.X, thirdJoint.Y);
		}
		else
		{
			endCorner = new Point(thirdJoint.X, endPoint.Y);
		}
		ArrayList points = new ArrayList();
		points.Add(startPoint);
		points.Add(startCorner);
		points.Add(firstJoint);
		points.Add(secondJoint);
		if (spaces.Count > 3)
		{
			points.Add(thirdJoint);
		}
		points.Add(endCorner);
		points.Add(endPoint);
		link.SetRoute(points);
	}

	/// <summary>
	/// The test uses &lt;=, so a space exactly minSize wide or high counts as too small.
	/// </summary>
	public static bool IsTooSmall(Rect space, double minSize)
	{
		return space.Width <= minSize || space.Height <= minSize;
	}
}
