/*
 * Abstract node of the branch tree that TreeLayoutArranger builds. AddChild links each child to
 * its parent through parentBranch. The arranger sets LoopDepth, IncomingLink and currentLink while
 * building, and the stored arranger answers link-direction questions such as KeepForwardLinks.
 */
using System.Collections.Generic;

/// <summary>
/// Base of the branch tree. MeasureBreadth must run before PlaceChildren, which uses the measured spans.
/// </summary>
internal abstract class TreeBranch
{
	protected TreeBranch(TreeLayoutArranger arranger)
	{
		this.arranger = arranger;
	}

	/// <summary>
	/// FindOrthSegm in the arranger climbs parentBranch, so an override has to keep setting it.
	/// </summary>
	internal virtual void AddChild(TreeBranch to)
	{
		to.parentBranch = this;
	}

	internal abstract float MeasureBreadth(float padding, float space, RouteMode lo);
	internal abstract float PlaceChildren(float v, float width, float space, RouteMode lo);

	protected float contentSpan;
	protected float fullSpan;
	protected int loopDepth;
	internal int depthIndex;
	protected bool arranged;
	protected TreeLayoutArranger arranger;
	private LayoutEdge incomingLink;
	internal LayoutEdge currentLink;
	internal TreeBranch parentBranch;

	protected List<LayoutEdge> KeepForwardLinks(List<LayoutEdge> loops)
	{
		List<LayoutEdge> result = new List<LayoutEdge>();
		
		foreach (LayoutEdge link in loops)
		{
			if (arranger.IsForward(link))
				result.Add(link);
		}

		return result;
	}

	/// <summary>
	/// BuildBranch and EndsInLeaf read null as having no end nodes.
	/// </summary>
	internal virtual List<LayoutVertex> GetNodes()
	{
		return null;
	}

	internal abstract List<LayoutEdge> GetIncomingLinks();
	
	internal abstract List<LayoutEdge> GetOutgoingLinks();

	internal virtual bool CanMergeWith(TreeBranch seg)
	{
		return true;
	}

	internal float ContentBreadth
	{
		get { return contentSpan; }
	}

	internal float FullBreadth
	{
		get { return fullSpan; }
	}

	internal int LoopDepth
	{
		get { return loopDepth; }
		set { loopDepth = value; }
	}

	internal bool Arranged
	{
		get { return arranged; }
	}

	internal LayoutEdge IncomingLink
	{
		get { return incomingLink; }
		set { incomingLink = value; }
	}
}
