/*
 * Arranges a node hierarchy as a treemap inside a bounding rectangle, giving each node an area
 * proportional to its weight. Layout first caches a cost for every parentless node and all its
 * descendants: a leaf's Weight, or the sum of its children's costs. It then runs either the
 * squarified pass or the slice pass. Both passes set each node's Bounds, shrink them for a header
 * and a minimum size, derive an inner rectangle for the children, and recurse into it with the
 * node's cost as the remaining total. The cost cache and the options live in fields that every
 * helper reads.
 */
using System;
using Windows.Foundation;
using IxvoTran.Foundation;
using Orientation = Windows.UI.Xaml.Controls.Orientation;
#pragma warning disable 618

namespace IxvoTran.Layout
{

/// <summary>
/// Performs treemap layout and manages internal structures used in the layout process.
/// </summary>
[Licensing.Access(Licensing.AccessType.Unlimited)]
internal class TreeMapLayout
{
    #region Variables

    /// <summary>
    /// Holds the cost of each node, filled by WeighNode and read by every sizing step; a node
    /// missing from it would make those lookups throw.
    /// </summary>
    private System.Collections.Generic.Dictionary<INode, double> costs;
    TreeMapLayoutInfo layoutInfo;
    #endregion

    #region Constructor

    public TreeMapLayout() { }

	#endregion

	#region Layout
	
	public bool Layout(IGraph graph, TreeMapLayoutInfo layoutInfo)
	{
        return Layout(graph, layoutInfo, null);
	}

    public bool Layout(IGraph graph, TreeMapLayoutInfo layoutInfo, LayoutProgress func )
    {
        this.layoutInfo = layoutInfo;

        // calc weights
	    System.Collections.Generic.List<INode> list = new System.Collections.Generic.List<INode>();
	    costs = new System.Collections.Generic.Dictionary<INode, double>();

	    double totalCost = 0;
	    foreach (INode n in graph.Nodes)
	    {
	        // Only parentless nodes are laid out at the top level; their descendants are weighed
	        // through recursion and placed inside them.
	        if (n.Parent == null)
	        {
	            totalCost += WeighNode(n);
	            list.Add(n);
	        }
	    }
		
	    if( layoutInfo.Squarified )
		    Squarify( new System.Collections.Generic.List<INode>(list), layoutInfo.Bounds, new System.Collections.Generic.List<INode>(), totalCost);
	    else
		    Slice( list, layoutInfo.Bounds, layoutInfo.Orientation == Orientation.Horizontal, totalCost);

	    return true;
    }

    private void Squarify( System.Collections.Generic.List<INode> list, Rect rc, System.Collections.Generic.List<INode> partition, double remaining)
    {
	    System.Collections.Generic.List<INode> sorted = new System.Collections.Generic.List<INode>(list); // make sure the list is sorted
	    sorted.Sort(new System.Comparison<INode>(CompareNodes));

        SquarifyHelp( sorted, rc, partition, remaining);
    }

    /// <summary>
    /// Builds one strip along the shorter side at a time. The next largest item joins the current
    /// partition while doing so does not raise the worst aspect ratio. Otherwise the partition is
    /// laid out, the rectangle shrinks by the strip's thickness, and a new partition starts. Area
    /// is shared in proportion to weight over remaining, which is the weight still to be placed in
    /// rect.
    /// </summary>
    private void SquarifyHelp(System.Collections.Generic.List<INode> items, Rect rect, System.Collections.Generic.List<INode> partition, double remaining)
    {
	    // is the width > height?
	    bool isHorPadding = rect.Width > rect.Height;
	    double w = Math.Min(rect.Width, rect.Height);
		
	    // if the set is empty consider the current worst ratio as 0
	    double current = 0;
	    if (items.Count > 0)
	    {
		    // get the worst ratio if the node gets added to the current partition
		    System.Collections.Generic.List<INode> newPartition = new System.Collections.Generic.List<INode>(partition);
		    INode n = items[0];
		    newPartition.Add(n);
			
		    double area = rect.Width * rect.Height;
		    current = Worst(partition, w, area * Weight(partition) / remaining);
		    double next = Worst(newPartition, w, area * Weight(newPartition) / remaining);

            // An empty partition has a worst ratio of 0, so the first item always joins.
            if (current == 0 || current >= next) // the ratio does not get worse, so add the node and continue
		    {
			    items.RemoveAt(0);
			    SquarifyHelp(items, rect, newPartition, remaining);
			    return;
		    }
	    }
		
	    // A wide rectangle gets a vertical strip at its left and a tall one a horizontal strip at
	    // its top. For example, 100x50 with remaining 10 and partition weights 3 and 1 gives a
	    // strip 40 wide with heights 37.5 and 12.5, leaving a 60x50 rectangle with remaining 6.
	    double thickness = Local(partition, rect, !isHorPadding, remaining);

	    remaining -= Weight(partition);

        if (isHorPadding)
	    {
	        rect.X += thickness;
	        rect.Width = Math.Max(0, rect.Width - thickness);
	    }
	    else
	    {
	        rect.Y += thickness;
	        rect.Height = Math.Max(0, rect.Height - thickness);
	    }

	    if (items.Count > 0) // continue
		    SquarifyHelp(items, rect, new System.Collections.Generic.List<INode>(), remaining);
    }

    private double Weight(System.Collections.Generic.List<INode> p)
    {
	    double ret = 0;
	    foreach (INode n in p)
		    ret += costs[n];

	    return ret;
    }

    /// <summary>
    /// Passes minus half the header size to AdjustRect on both axes, then raises width and height
    /// to NodeMinimalSize, which can make a node larger than its allotted area.
    /// </summary>
    private void AddHeader(ref Rect rect)
    {
        // decrease node area if it requires header
        double header = -layoutInfo.NodeHeaderSize / 2;
        Rect r2 = Utilities.AdjustRect( rect, header, header );
        rect = r2;

        double size = layoutInfo.NodeMinimalSize;
        if (rect.Width < size)
            rect.Width = size;

        if (rect.Height < size)
            rect.Height = size;
    }

    /// <summary>
    /// Places the partition as one strip whose area is the rect's area times the partition's weight
    /// over remaining, stacked along the side chosen by isHorPadding, and returns the strip's
    /// thickness. Each node's extent is its share of that area divided by the thickness, so the
    /// extents fill the side exactly. A zero remaining or zero side length gives zero sizes instead
    /// of a division by zero.
    /// </summary>
    private double Local(System.Collections.Generic.List<INode> p, Rect rect, bool isHorPadding, double remaining)
    {
        double area = rect.Width * rect.Height;

        bool hor = isHorPadding;
        double width = 0;
        if (hor)
            width = rect.Width;
        else
            width = rect.Height;

	    double totWeight = 0;
	    foreach (INode n in p)
		    totWeight += costs[n];
		
	    double thickness = remaining != 0 ? area * totWeight / remaining : 0;
	    double length = width != 0 ? thickness / width : 0;

        double acc = 0;
        if (hor)
            acc = rect.X;
        else
            acc = rect.Y;

        foreach (INode n in p)
		{
            double weight = costs[n];
            double extent = length != 0 ? thickness * weight / totWeight / length : 0;

            Rect node = isHorPadding ? new Rect( acc, rect.Y, extent, length)
                                     : new Rect( rect.X, acc, length, extent);

            // add header adjustment
            AddHeader(ref node );

		    n.Bounds = node;
		    acc += extent;
				
            if (n.Children != null)
            {
                // place children
                var nodes = new System.Collections.Generic.List<INode>();
                foreach( INode child in n.Children )
                    nodes.Add(child);

                Rect add = ChildrenBounds(n);
                AddHeader(ref add);

                // Children are squarified inside the node's inner rectangle, with the node's own
                // cost as their remaining total, since that cost equals their summed weight.
                Squarify(nodes, add, new System.Collections.Generic.List<INode>(), weight);
            }
        }

	    return length;
    }

    /// <summary>
    /// Returns the largest aspect ratio, counted as at least 1 in either direction, of the nodes in
    /// p when laid out as a strip of area s along a side of length w. A node's area thick over the
    /// strip thickness s/w gives the ratio w²·thick/s². An empty partition returns 0.
    /// </summary>
    private double Worst(System.Collections.Generic.List<INode> p, double w, double s)
    {
	    double sum = 0;
	    foreach (INode n in p)
	    {
		    double cost = costs[n];
		    sum += cost;
	    }
	
	    double ret = 0;
	    foreach (INode n in p)
	    {
		    double cost = costs[n];

		    double thick = s * cost / sum;
		    ret = Math.Max(ret, Math.Max((w * w) * thick / (s * s), (s * s) / (w * w * thick)));
	    }

	    return ret;
    }

    /// <summary>
    /// Caches each result so a node is weighed once. A null child collection uses the node's own
    /// Weight, while an empty one gives 0.
    /// </summary>
    private double WeighNode(INode node)
    {
	    if (costs.ContainsKey(node))
		    return costs[node];

        NodeCollection children = node.Children;
	    if (children == null)
	    {
		    costs[node] = node.Weight;
		    return node.Weight;
	    }

	    double ret = 0;
	    foreach (INode n in node.Children)
		    ret += WeighNode(n);

	    costs[node] = ret;
	    return ret;
    }

    /// <summary>
    /// Cuts rect into bands across one axis, each as thick as its share of cost over remaining,
    /// then slices the children along the other axis. For example, width 100 with costs 3 and 1 out
    /// of 4 gives bands 75 and 25 wide.
    /// </summary>
    private void Slice(System.Collections.Generic.List<INode> list, Rect rect, bool isHorPadding, double remaining)
    {
        double acc = 0;
        if (!isHorPadding)
            acc = rect.Y;
        else
            acc = rect.X;

        foreach (INode n in list)
		{
		    double cost = costs[n];
            double thick = 0;
            if (!isHorPadding)
                thick = rect.Height * cost / remaining;
            else
                thick = rect.Width * cost / remaining;

            Rect node = !isHorPadding ? new Rect( rect.X, acc, rect.Width, thick)
                                      : new Rect( acc, rect.Y, thick, rect.Height);

            // add header adjustment
            AddHeader(ref node );
		    n.Bounds = node;

                
            if (n.Children != null)
            {
                var nodes = new System.Collections.Generic.List<INode>();
                foreach( INode child in n.Children )
                    nodes.Add(child);

                Rect add = ChildrenBounds(n);
                AddHeader(ref add);
                    
                Slice(nodes, add, !isHorPadding, cost );
            }

            // Advances by the unadjusted thickness, so header and minimum-size changes do not
            // shift the next band.
            acc += thick;
        }
    }

    /// <summary>
    /// Removes a header size taken from the node's custom attributes off the top, or keeps only the
    /// lower half when the header would not fit. It then insets by the contents margin when the
    /// node has children.
    /// </summary>
    private Rect ChildrenBounds(INode node)
    {
        Rect ret = node.Bounds;
        if( node.CustomAttributes.ContainsKey(TreeMapLayoutTraits.HeaderSize ) )
        {
            double val = (double)node.CustomAttributes[TreeMapLayoutTraits.HeaderSize];
            if (val < ret.Height)
            {
                ret.Y += val;
                ret.Height -= val;
            }
            else
            {
                ret.Y += ret.Height / 2;
                ret.Height /= 2;
            }
        }

	    if (node.Children != null)
		    ret = Utilities.AdjustRect(ret, -layoutInfo.NodeContentsMargin, -layoutInfo.NodeContentsMargin);

	    return ret;
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Orders by descending cost, so Squarify considers the largest items first.
    /// </summary>
    private int CompareNodes(INode a, INode b)
    {
	    return costs[b].CompareTo(costs[a]);
    }

    #endregion
}

} // IxvoTran.Layout
