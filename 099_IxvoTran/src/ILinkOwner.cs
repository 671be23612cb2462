/// <summary>
/// A layout graph link that stands for a diagram link: the link is its Owner, and Invalidate
/// writes the route the layout gave the link back to it, moved by the offset of its graph.
/// </summary>
/// <remarks>Written from its callers (DiagramGraph, LayeredLayoutStatistics and the layout classes);
/// the same contract as 047's LinkLayoutItem2.MoveBy.</remarks>
internal interface ILinkOwner
{
	object Owner { get; }

	void Invalidate(float dx, float dy);
}
