/// <summary>
/// Search node for the link router; ordered by Cost, with ties broken by tile position so that
/// distinct nodes with equal cost still compare deterministically.
/// </summary>
internal class RouteNode : System.IComparable
{
	/// <summary>
	/// The element represented by this node. 
	/// </summary>
	internal Tile Node;
	/// <summary>
	/// The cost by which nodes are ordered.
	/// </summary>
	internal double Cost;
	/// <summary>
	/// Node's g coordinate. 
	/// </summary>
	internal double Length;
	/// <summary>
	/// Node's h coordinate. 
	/// </summary>
	internal double Estimate;
	/// <summary>
	/// Indicates whether a node is to be visited.
	/// </summary>
	internal bool IsOpen;
	/// <summary>
	/// The node this one was reached from.
	/// </summary>
	internal RouteNode Parent;
	/// <summary>
	/// The adjacent nodes.
	/// </summary>
	internal System.Collections.Generic.List<RouteNode> Neighbors = new System.Collections.Generic.List<RouteNode>();

	/// <summary>
	/// Creates a new instance of <see cref="RouteNode"/> class.
	/// </summary>
	/// <param name="element"></param>
	public RouteNode(Tile element)
	{
		Node = element;
		// New nodes start open; the search is expected to clear this once a node has been
		// expanded.
		IsOpen = true;
		Parent = null;
	}

	/// <summary>
	/// Compares two nodes.
	/// </summary>
	/// <param name="right"></param>
	/// <returns></returns>
	public int CompareTo(object right)
	{
		if (right == null)
		{
			return 1;
		}
		// Only other RouteNode instances can be compared; any other type throws.
		if (!(right is RouteNode))
		{
			throw new System.ArgumentException(StringDecoder.Lookup(52889), StringDecoder.Lookup(52846));
		}
		RouteNode r = (right as RouteNode);
		// They are equal.
		if (this == r)
		{
			return 0;
		}
		if (this.Cost > r.Cost)
		{
			return 1;
		}
		if (this.Cost < r.Cost)
		{
			return -1;
		}
		// Check other stuff.
		if (this.Node.DRect.Left > r.Node.DRect.Left)
		{
			return 1;
		}
		if (this.Node.DRect.Left < r.Node.DRect.Left)
		{
			return -1;
		}
		if (this.Node.DRect.Top > r.Node.DRect.Top)
		{
			return 1;
		}
		if (this.Node.DRect.Top < r.Node.DRect.Top)
		{
			return -1;
		}
		return 0;
	}
}
