using System.Collections.Generic;
using IxvoTran.Animations;

/// <summary>
/// A layout graph node that stands for a diagram item: the item is its Owner, and Invalidate
/// writes the position the layout gave the node back to that item, moved by the offset of the
/// graph it belongs to (DiagramGraph.ApplyOffset and AnimateOffset call it).
/// </summary>
/// <remarks>Written from its callers (DiagramGraph, LayeredLayoutStatistics and the layout classes);
/// the same contract as 047's LayoutElement.RelocateTo / RelocateAnimated.</remarks>
internal interface INodeOwner
{
	object Owner { get; }

	void Invalidate(bool resize, float dx, float dy);

	void Invalidate(bool resize, float dx, float dy, AnimationOptions options, List<Animation> animations);
}
