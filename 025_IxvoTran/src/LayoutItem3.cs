using System.Collections.Generic;

/// <summary>
/// Hosts items that result from decomposition of digraph that contains cycles.
/// </summary>
abstract class LayoutItem3
{
	/// <summary>
	/// Returns the full extent along the cross axis; children are measured before the owner adds
	/// its own spacing to their results.
	/// </summary>
	internal abstract double MeasureExtent(double start, double breadth, Orientation2 axis);
	/// <summary>
	/// Returns the position along the flow axis where the next item may start, so callers chain
	/// items by passing it back as space.
	/// </summary>
	internal abstract double Arrange(double start, double space, double breadth, Orientation2 axis);
	/// <summary>
	/// May return null; callers check for null before ordering the links.
	/// </summary>
	internal abstract List<AnnealingLink> GetTrailingLinks();
	internal abstract List<AnnealingLink> GetLeadingLinks();

	/// <summary>
	/// Represents contents breadth of the loop node.
	/// </summary>
	protected double ContentExtent;
	/// <summary>
	/// Represents full breadth of the loop node.
	/// </summary>
	protected double FullExtent;
	/// <summary>
	/// Represents loop depth of the loop node.
	/// </summary>
	protected int NestingLevel;
	/// <summary>
	/// Represents number of levels occupied by the loop node.
	/// </summary>
	internal int SubtreeDepth;
	/// <summary>
	/// Indicates if the loop node is arranged.
	/// </summary>
	protected bool IsArranged;

	/// <summary>
	/// Creates instance of the LayoutItem3 class.
	/// </summary>
	protected LayoutItem3(LayoutGraph layout)
	{
		this.Layout = layout;
	}

	/// <summary>
	/// Represents the external owner arranger.
	/// </summary>
	protected LayoutGraph Layout;

	private AnnealingLink incomingLink;

	/// <summary>
	/// The link that is being attached when a merge node is added.
	/// </summary>
	internal AnnealingLink PendingLink;

	/// <summary>
	/// The parent loop node.
	/// </summary>
	internal LayoutItem3 Parent;

	/// <summary>
	/// Adds child node to the loop node.
	/// </summary>
	/// <param name="node"> Child node. </param>
	internal virtual void Add(LayoutItem3 node)
	{
		// Only the parent pointer is set here; subclasses keep their own child lists and call this
		// after adding.
		node.Parent = this;
	}

	/// <summary>
	/// Filters out the links that cannot be arranged.
	/// </summary>
	/// <param name="links"> List of links. </param>
	/// <returns> Arrangeable links. </returns>
	protected List<AnnealingLink> FilterLinks(List<AnnealingLink> links)
	{
		List<AnnealingLink> regularLinks = new List<AnnealingLink>();

		foreach (AnnealingLink link in links)
		{
			// Links the owner graph rejects are dropped so that no route is written for them.
			if (this.Layout.IsArrangeable(link))
				regularLinks.Add(link);
		}

		return regularLinks;
	}

	/// <summary>
	/// Gets the virtualized nodes.
	/// </summary>
	internal virtual List<NodeLayout> GetVirtualNodes()
	{
		// Null means the item holds no merge nodes of its own; only MergeGroup overrides this.
		return null;
	}

	/// <summary>
	/// Checks if the specified node can become parent loop node for the current node.
	/// </summary>
	/// <param name="parentLoopNode"> Check node. </param>
	/// <returns> True if the specified node can become parent loop node or false otherwise. </returns>
	internal virtual bool IsCompatibleWith(LayoutItem3 parentLoopNode)
	{
		// The base item accepts any parent; MergeGroup refuses a group whose node is one of its
		// merge nodes.
		return true;
	}

	/// <summary>
	/// Gets the width occupied by the spectific node.
	/// </summary>
	internal double ContentBreadth
	{
		get { return this.ContentExtent; }
	}

	/// <summary>
	/// Gets the full width occupied by the node and the links that emerge from it.
	/// </summary>
	internal double FullBreadth
	{
		get { return this.FullExtent; }
	}

	/// <summary>
	/// Gets or sets loop depth for the node.
	/// </summary>
	internal int LoopDepth
	{
		get { return this.NestingLevel; }
		set { this.NestingLevel = value;  }
	}

	/// <summary>
	/// Gets if the loop node is arranged.
	/// </summary>
	internal bool Arranged
	{
		get { return this.IsArranged; }
	}

	/// <summary>
	/// Gets or sets source link for the node.
	/// </summary>
	internal AnnealingLink IncomingLink
	{
		get { return this.incomingLink; }
		set { this.incomingLink = value; }
	}
}
