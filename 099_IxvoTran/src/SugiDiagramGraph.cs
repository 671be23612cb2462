/// <summary>
/// Represents a diagram node whose link directions are reversed in the layouting algorithms.
/// </summary>
internal class ReversedNode : GraphNode
{
	public ReversedNode()
		: base()
	{
	}

	/// <summary>
	/// Gets the output links this node.
	/// </summary>
	public override LayoutLinkCollection OutLinks
	{
		get { return base.InLinks; }
	}

	/// <summary>
	/// Gets the input links this node.
	/// </summary>
	public override LayoutLinkCollection InLinks
	{
		get { return base.OutLinks; }
	}
}

/// <summary>
/// Represents a diagram link whose direction is reversed in the layouting algorithms.
/// </summary>
internal class ReversedLink : GraphLink
{
	public ReversedLink()
		: base()
	{
	}

	/// <summary>
	/// Gets the origin of the link.
	/// </summary>
	public override ILayoutNode Origin
	{
		get { return base.Destination; }
	}

	/// <summary>
	/// Gets the destination of the link.
	/// </summary>
	public override ILayoutNode Destination
	{
		get { return base.Origin; }
	}
}
