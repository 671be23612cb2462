/*
 * Holds the swimlane arrangement's options as plain properties. It also defines a comparer that
 * treats two layout vertices as equal when they wrap the same diagram node.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using IxvoTran.Layout;

internal class SwimlaneLayoutOptions
{
	private RouteMode orientation;
	private LinkStyle direction;
	private IGridSizing swimlaneGrid;
	private SizeF margins;
	private float laneDistance;
	private float nodeDistance;
	private bool collapseEmptyLanes;
	private bool compactNodes;
	private bool keepLaneSizes;
	private bool customSortOrder;

	/// <summary>
	/// Only orientation and direction get explicit defaults. The remaining fields keep zero, false
	/// or null.
	/// </summary>
	public SwimlaneLayoutOptions()
	{
		orientation = RouteMode.Vertical;
		direction = LinkStyle.LeftToRight;
	}

	public RouteMode Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public LinkStyle Direction
	{
		get { return direction; }
		set { direction = value; }
	}

	public IGridSizing SwimlaneGrid
	{
		get { return swimlaneGrid; }
		set { swimlaneGrid = value; }
	}

	public SizeF Margins
	{
		get { return margins; }
		set { margins = value; }
	}

	public float LaneDistance
	{
		get { return laneDistance; }
		set { laneDistance = value; }
	}

	public float NodeDistance
	{
		get { return nodeDistance; }
		set { nodeDistance = value; }
	}

	public bool CollapseEmptyLanes
	{
		get { return collapseEmptyLanes; }
		set { collapseEmptyLanes = value; }
	}

	public bool CompactNodes
	{
		get { return compactNodes; }
		set { compactNodes = value; }
	}

	public bool KeepLaneSizes
	{
		get { return keepLaneSizes; }
		set { keepLaneSizes = value; }
	}

	public bool CustomSortOrder
	{
		get { return customSortOrder; }
		set { customSortOrder = value; }
	}
}

class NodeEqualityComparer : IEqualityComparer<LayoutVertex>
{
	public bool Equals(LayoutVertex x, LayoutVertex y)
	{
		// Equality goes through the wrapped node. This lets dictionaries filled from one layout
		// model be looked up with vertices from another model built over the same nodes.
		return object.Equals(x.Node, y.Node);
	}

	public int GetHashCode(LayoutVertex node)
	{
		// The hash comes from the wrapped node, which keeps it consistent with Equals.
		return node.Node.GetHashCode();
	}
}
