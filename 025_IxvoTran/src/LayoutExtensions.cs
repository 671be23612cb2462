/*
 * Extension methods that read and write per-node layout state kept in two places: Traits, which
 * supply sizes, margins and alignment points, and RuntimeData, which holds flags, cached links,
 * group references and cached rectangles under resource-string keys. GetLayoutBounds yields a
 * rectangle that may be larger than a node's own Bounds; GetAlignmentPoint and GetAlignedPosition
 * build on it, and PlaceOnLane uses all three before handing the moved rectangle to
 * SetLayoutBounds. Group traits take precedence over node traits only while HasGroupLayout is
 * true, and absent flags read as false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Layout;

internal static class LayoutExtensions
{
	/// <summary>
	/// A missing entry counts as no group layout, which makes every Group* trait lookup below skip
	/// to the node-level trait.
	/// </summary>
	internal static bool HasGroupLayout(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(10781)))
		{
			return (bool)layoutUnit.RuntimeData[ResourceStrings.GetString(10781)];
		}
		return false;
	}

	/// <summary>
	/// A rectangle cached in RuntimeData wins outright. Otherwise Bounds keep their top-left but
	/// grow to at least the trait size: Bounds (10,20,30,40) with LayoutSize 50x30 give
	/// (10,20,50,40). The group size is used only under group layout; without that trait the node
	/// size applies.
	/// </summary>
	internal static Rect GetLayoutBounds(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(10906)))
		{
			return (Rect)layoutUnit.RuntimeData[ResourceStrings.GetString(10906)];
		}
		Size size2 = Size.Empty;
		if (layoutUnit.HasGroupLayout() && layoutUnit.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
		{
			size2 = (Size)layoutUnit.Traits[FlowLayoutTraits.GroupLayoutSize];
		}
		else if (layoutUnit.Traits.Contains(FlowLayoutTraits.LayoutSize))
		{
			size2 = (Size)layoutUnit.Traits[FlowLayoutTraits.LayoutSize];
		}
		if (size2 != Size.Empty)
		{
			return new Rect(layoutUnit.Bounds.X, layoutUnit.Bounds.Y, Math.Max(size2.Width, layoutUnit.Bounds.Width), Math.Max(size2.Height, layoutUnit.Bounds.Height));
		}
		return layoutUnit.Bounds;
	}

	/// <summary>
	/// Node-level LayoutSize is still used under group layout when GroupLayoutSize is missing,
	/// matching GetLayoutBounds.
	/// </summary>
	internal static void SetLayoutBounds(this LayoutNode layoutUnit, Rect nodeBounds)
	{
		Size size2 = Size.Empty;
		if (layoutUnit.HasGroupLayout())
		{
			if (layoutUnit.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
			{
				size2 = (Size)layoutUnit.Traits[FlowLayoutTraits.GroupLayoutSize];
			}
			else if (layoutUnit.Traits.Contains(FlowLayoutTraits.LayoutSize))
			{
				size2 = (Size)layoutUnit.Traits[FlowLayoutTraits.LayoutSize];
			}
		}
		else if (layoutUnit.Traits.Contains(FlowLayoutTraits.LayoutSize))
		{
			size2 = (Size)layoutUnit.Traits[FlowLayoutTraits.LayoutSize];
		}
		// With no trait size, or one equal to the current size, the layout rectangle and the node
		// rectangle coincide, so nodeBounds is assigned as is.
		if (!(size2 != Size.Empty))
		{
			layoutUnit.Bounds = nodeBounds;
			return;
		}
		if (size2.Width == layoutUnit.Bounds.Width && size2.Height == layoutUnit.Bounds.Height)
		{
			layoutUnit.Bounds = nodeBounds;
			return;
		}
		Size size3 = new Size(layoutUnit.Bounds.Width, layoutUnit.Bounds.Height);
		size2 = new Size(Math.Max(size2.Width, size3.Width), Math.Max(size2.Height, size3.Height));
		// Here the layout rectangle differs from the node's own, so it is kept in RuntimeData and
		// Bounds is only moved, keeping its width and height.
		layoutUnit.RuntimeData[ResourceStrings.GetString(10952)] = nodeBounds;
		Size size4 = Size.Empty;
		if (layoutUnit.HasGroupLayout() && layoutUnit.Traits.Contains(FlowLayoutTraits.GroupMargins))
		{
			size4 = (Size)layoutUnit.Traits[FlowLayoutTraits.GroupMargins];
		}
		else if (layoutUnit.Traits.Contains(FlowLayoutTraits.NodeMargins))
		{
			size4 = (Size)layoutUnit.Traits[FlowLayoutTraits.NodeMargins];
		}
		// Without margins Bounds shift by the difference between nodeBounds' centre and the node's
		// Center; with margins the top-left lands at nodeBounds' top-left plus the margins, e.g.
		// nodeBounds at (100,50), margins 5x8 and Bounds at (0,0) give an offset of (105,58).
		double x;
		double y;
		if (size4 == Size.Empty)
		{
			Point point2 = RectGeometry.GetCenter(nodeBounds);
			x = point2.X - layoutUnit.Center.X;
			y = point2.Y - layoutUnit.Center.Y;
		}
		else
		{
			x = nodeBounds.X + size4.Width - layoutUnit.Bounds.X;
			y = nodeBounds.Y + size4.Height - layoutUnit.Bounds.Y;
		}
		// Rect is a value type, so the offset copy must be assigned back to Bounds.
		Rect bounds = layoutUnit.Bounds;
		bounds.Offset(x, y);
		layoutUnit.Bounds = bounds;
	}

	/// <summary>
	/// Turns the relative alignment point into an absolute position: layout bounds at (100,50) and
	/// point (25,20) give (125,70).
	/// </summary>
	internal static Point GetAlignedPosition(this LayoutNode layoutUnit)
	{
		Point point2 = layoutUnit.GetAlignmentPoint();
		Rect rect = layoutUnit.GetLayoutBounds();
		return new Point(rect.Left + point2.X, rect.Top + point2.Y);
	}

	/// <summary>
	/// The result is relative to the layout bounds' top-left; without either alignment trait it is
	/// their centre, e.g. (25,20) for a 50x40 rectangle.
	/// </summary>
	internal static Point GetAlignmentPoint(this LayoutNode layoutUnit)
	{
		Rect rect = layoutUnit.GetLayoutBounds();
		Point? point = null;
		if (layoutUnit.HasGroupLayout() && layoutUnit.Traits.Contains(FlowLayoutTraits.GroupAlignmentPoint))
		{
			point = (Point)layoutUnit.Traits[FlowLayoutTraits.GroupAlignmentPoint];
		}
		else if (layoutUnit.Traits.Contains(FlowLayoutTraits.AlignmentPoint))
		{
			point = (Point)layoutUnit.Traits[FlowLayoutTraits.AlignmentPoint];
		}
		if (point.HasValue)
		{
			return point.Value;
		}
		return new Point(rect.Width / 2.0, rect.Height / 2.0);
	}

	/// <summary>
	/// Moves the node so its left edge sits at x and its aligned Y lies lvlSgn*y from the parent's
	/// aligned Y, then clamps it to clear the parent's layout bounds by at least sgn_y. Negative
	/// lvlSgn places it above, anything else below; lvlSgn 0 targets the parent's own aligned Y and
	/// is then pushed below.
	/// </summary>
	internal static void PlaceOnLane(this LayoutNode layoutUnit, LayoutNode parent, double x, double y, double sgn_y, int lvlSgn)
	{
		Point point = layoutUnit.GetAlignmentPoint();
		Rect rect = layoutUnit.GetLayoutBounds();
		Point point2 = layoutUnit.GetAlignedPosition();
		Point point3 = parent.GetAlignedPosition();
		Rect rect2 = parent.GetLayoutBounds();
		double num = point3.Y + (double)lvlSgn * y;
		double num2 = double.MinValue;
		// Below example: parent aligned Y 100, bottom 120, y 30, sgn_y 10, point.Y 15 give
		// max(145,130) = 145, so the node top is 130. Above, the subtracted term is the distance
		// from the alignment point to the node's bottom edge.
		num2 = ((lvlSgn < 0) ? System.Math.Min(rect2.Top - sgn_y - (rect.Bottom - point.Y - rect.Top), num) : System.Math.Max(rect2.Bottom + sgn_y + point.Y, num));
		double dy = num2 - point2.Y;
		double dx = x - rect.X;
		rect.Offset(dx, dy);
		// SetLayoutBounds decides whether the rectangle becomes Bounds or is cached with the node
		// only shifted.
		layoutUnit.SetLayoutBounds(rect);
	}

	/// <summary>
	/// Same placement as PlaceOnLane, but clearance is measured against parentBounds while the
	/// target Y still comes from the parent's aligned position.
	/// </summary>
	internal static void PlaceOnLaneRect(this LayoutNode layoutUnit, Rect parentBounds, LayoutNode parent, double x, double y, double sgn_y, int lvlSgn)
	{
		Point point = layoutUnit.GetAlignmentPoint();
		Rect rect = layoutUnit.GetLayoutBounds();
		Point point2 = layoutUnit.GetAlignedPosition();
		Point point3 = parent.GetAlignedPosition();
		Rect rect2 = parentBounds;
		double num = point3.Y + (double)lvlSgn * y;
		double num2 = double.MinValue;
		num2 = ((lvlSgn < 0) ? System.Math.Min(rect2.Top - sgn_y - (rect.Bottom - point.Y - rect.Top), num) : System.Math.Max(rect2.Bottom + sgn_y + point.Y, num));
		double dy = num2 - point2.Y;
		double dx = x - rect.X;
		rect.Offset(dx, dy);
		layoutUnit.SetLayoutBounds(rect);
	}

	/// <summary>
	/// Stores both distances as layout rules that the getters below read back.
	/// </summary>
	internal static void SetSubLevelNegativeDistances(this FlowLayoutSettings layout, double minSublevelOffset, double defSublevelOffset)
	{
		layout.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelNegativeMinDistance, minSublevelOffset);
		layout.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelNegativeDefaultDistance, defSublevelOffset);
	}

	internal static void SetSubLevelPositiveDistances(this FlowLayoutSettings layout, double minSublevelOffset, double defSublevelOffset)
	{
		layout.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelPositiveMinDistance, minSublevelOffset);
		layout.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelPositiveDefaultDistance, defSublevelOffset);
	}

	internal static double GetSubLevelPositiveMinDistance(this FlowLayoutSettings layout)
	{
		if (layout.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelPositiveMinDistance, out var value))
		{
			return (double)value;
		}
		return 0.0;
	}

	/// <summary>
	/// Falls back to VerticalGroupOffset, 50 with constructor defaults; the min-distance getters
	/// fall back to 0.0 instead.
	/// </summary>
	internal static double GetSubLevelPositiveDefaultDistance(this FlowLayoutSettings layout)
	{
		if (layout.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelPositiveDefaultDistance, out var value))
		{
			return (double)value;
		}
		return layout.VerticalGroupOffset;
	}

	internal static double GetSubLevelNegativeMinDistance(this FlowLayoutSettings layout)
	{
		if (layout.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelNegativeMinDistance, out var value))
		{
			return (double)value;
		}
		return 0.0;
	}

	internal static double GetSubLevelNegativeDefaultDistance(this FlowLayoutSettings layout)
	{
		if (layout.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelNegativeDefaultDistance, out var value))
		{
			return (double)value;
		}
		return layout.VerticalGroupOffset;
	}

	internal static bool HasPendingLayout(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(10644)))
		{
			return (bool)layoutUnit.RuntimeData[ResourceStrings.GetString(10644)];
		}
		return false;
	}

	internal static void SetPendingLayout(this LayoutNode layoutUnit, bool value)
	{
		layoutUnit.RuntimeData[ResourceStrings.GetString(10674)] = value;
	}

	/// <summary>
	/// Returns null when nothing is cached, so callers must check before iterating.
	/// </summary>
	internal static ArrayList GetCachedLinks(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(10661)))
		{
			return (ArrayList)layoutUnit.RuntimeData[ResourceStrings.GetString(10661)];
		}
		return null;
	}

	internal static void SetCachedLinks(this LayoutNode layoutUnit, ArrayList closedNodes)
	{
		layoutUnit.RuntimeData[ResourceStrings.GetString(10714)] = closedNodes;
	}

	internal static Rect GetItemBounds(this Lane2 laneHeading)
	{
		return laneHeading.Bounds;
	}

	internal static void SetItemBounds(this Lane2 laneHeading, Rect rect)
	{
		laneHeading.Bounds = rect;
	}

	internal static bool IsTraversed(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(10703)))
		{
			return (bool)layoutUnit.RuntimeData[ResourceStrings.GetString(10703)];
		}
		return false;
	}

	internal static void SetTraversed(this LayoutNode layoutUnit, bool value)
	{
		layoutUnit.RuntimeData[ResourceStrings.GetString(10744)] = value;
	}

	/// <summary>
	/// The flag lives in the wrapped Node's RuntimeData, not on the NodeLayout itself.
	/// </summary>
	internal static bool IsNodeTraversed(this NodeLayout laneNode)
	{
		if (laneNode.Node.RuntimeData.Contains(ResourceStrings.GetString(10729)))
		{
			return (bool)laneNode.Node.RuntimeData[ResourceStrings.GetString(10729)];
		}
		return false;
	}

	internal static void SetNodeTraversed(this NodeLayout laneNode, bool value)
	{
		laneNode.Node.RuntimeData[ResourceStrings.GetString(11804)] = value;
	}

	internal static List<AnnealingLink> GetAllLinks(this NodeLayout node)
	{
		List<AnnealingLink> list2 = node.InLinks;
		list2.AddRange(node.OutLinks);
		return list2;
	}

	internal static GroupList GetAllEdges(this LayoutNode layoutUnit)
	{
		GroupList edges = layoutUnit.InLinks;
		edges.AddRange(layoutUnit.OutLinks);
		return edges;
	}

	internal static bool IsVerticalLink(this IDiagramLink link)
	{
		if (link.Traits.Contains(FlowLayoutTraits.VerticalLink))
		{
			return (bool)link.Traits[FlowLayoutTraits.VerticalLink];
		}
		return false;
	}

	internal static NodeCluster GetOwnerGroup(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(11824)))
		{
			return (NodeCluster)layoutUnit.RuntimeData[ResourceStrings.GetString(11824)];
		}
		return null;
	}

	internal static void SetOwnerGroup(this LayoutNode layoutUnit, NodeCluster value)
	{
		layoutUnit.RuntimeData[ResourceStrings.GetString(11809)] = value;
	}

	/// <summary>
	/// Unlike IsVerticalLink, a missing trait yields true, so bending is allowed unless explicitly
	/// disabled.
	/// </summary>
	internal static bool AllowsVerticalBend(this IDiagramLink link)
	{
		if (!link.Traits.Contains(FlowLayoutTraits.BendVerticalLink))
		{
			return true;
		}
		return (bool)link.Traits[FlowLayoutTraits.BendVerticalLink];
	}

	/// <summary>
	/// Spans only the first and last points, ignoring intermediate bends; a single-point link gives
	/// a zero-size rectangle.
	/// </summary>
	internal static Rect GetLinkBounds(this IDiagramLink link)
	{
		return RectGeometry.RectFromPoints(link.Points[0], link.Points[link.Points.Count - 1]);
	}

	/// <summary>
	/// Sorts out-links into vertical links keyed by destination and links that may not bend. A link
	/// can land in both or neither; a later vertical link to the same destination replaces an
	/// earlier one.
	/// </summary>
	internal static Dictionary<LayoutNode, IDiagramLink> SplitOutLinks(this LayoutNode node, out List<IDiagramLink> simpleLinks)
	{
		simpleLinks = new List<IDiagramLink>();
		Dictionary<LayoutNode, IDiagramLink> dictionary = new Dictionary<LayoutNode, IDiagramLink>();
		foreach (IDiagramLink outLink in node.OutLinks)
		{
			if (outLink.IsVerticalLink())
			{
				dictionary[outLink.Destination] = outLink;
			}
			if (!outLink.AllowsVerticalBend())
			{
				simpleLinks.Add(outLink);
			}
		}
		return dictionary;
	}

	internal static NodeGroup GetParentGroup(this LayoutNode layoutUnit)
	{
		if (layoutUnit.RuntimeData.Contains(ResourceStrings.GetString(11858)))
		{
			return (NodeGroup)layoutUnit.RuntimeData[ResourceStrings.GetString(11858)];
		}
		return null;
	}

	/// <summary>
	/// A DestinationAlignmentPoint trait on the link overrides the destination's own alignment
	/// point; either way the point is relative and is offset by the destination's layout bounds.
	/// </summary>
	internal static Point GetDestinationPoint(this IDiagramLink link)
	{
		Point point = ((!link.Traits.Contains(FlowLayoutTraits.DestinationAlignmentPoint)) ? link.Destination.GetAlignmentPoint() : ((Point)link.Traits[FlowLayoutTraits.DestinationAlignmentPoint]));
		Rect rect = link.Destination.GetLayoutBounds();
		return new Point(rect.Left + point.X, rect.Top + point.Y);
	}

	internal static Point GetOriginPoint(this IDiagramLink link)
	{
		Point point = ((!link.Traits.Contains(FlowLayoutTraits.OriginAlignmentPoint)) ? link.Origin.GetAlignmentPoint() : ((Point)link.Traits[FlowLayoutTraits.OriginAlignmentPoint]));
		Rect rect = link.Origin.GetLayoutBounds();
		return new Point(rect.Left + point.X, rect.Top + point.Y);
	}
}
