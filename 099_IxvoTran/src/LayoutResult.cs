using System.Collections.Generic;

/// <summary>
/// Holds layout information.
/// </summary>
internal class LayoutResult
{
	private Dictionary<ILayoutNode, int> nodeLayerIndices;
	private Dictionary<ILayoutNode, double> nodeGridPositions;
	private Dictionary<ILayoutLink, int> linkLayerCount;
	private int layerCount;

	/// <summary>
	/// Initializes a new instance of the LayoutResult class.
	/// </summary>
	internal LayoutResult()
	{
		nodeLayerIndices = new Dictionary<ILayoutNode, int>();
		nodeGridPositions = new Dictionary<ILayoutNode, double>();
		linkLayerCount = new Dictionary<ILayoutLink, int>();
	}

	/// <summary>
	/// Stores node layer index.
	/// </summary>
	internal void RecordNode(LayoutVertex layoutNode)
	{
		// Vertices whose Tag is not LayoutData, that are locked, or that have no source node are
		// left out of the result.
		LayoutData layoutData = layoutNode.Tag as LayoutData;

		if (layoutData == null)
		{
			return;
		}

		if (layoutData.IsLocked)
		{
			return;
		}

		if (layoutNode.Node == null)
		{
			return;
		}

		nodeLayerIndices[layoutNode.Node] = layoutData.Layer;
		nodeGridPositions[layoutNode.Node] = layoutData.GridPosition;
	}

	/// <summary>
	/// Stores link layers count.
	/// </summary>
	internal void RecordLink(LayoutEdge layoutLink)
	{
		// Tag key 1 holds the link's zero-based layer index when one was assigned; the stored
		// count is that index plus one, e.g. index 2 gives 3.
		object layer = layoutLink.GetTag(1);

		if (!(layer is int))
		{
			return;
		}

		if (layoutLink.Link == null)
		{
			return;
		}

		// A link recorded twice keeps only the last value.
		linkLayerCount[layoutLink.Link] = (int)layer + 1;
	}

	/// <summary>
	/// Returns node layer indices.
	/// </summary>
	public Dictionary<ILayoutNode, int> NodeLayerIndices
	{
		get { return nodeLayerIndices; }
	}

	/// <summary>
	/// Returns node grid positions.
	/// </summary>
	public Dictionary<ILayoutNode, double> NodeGridPositions
	{
		get { return nodeGridPositions; }
	}

	/// <summary>
	/// Returns link layer counts.
	/// </summary>
	public Dictionary<ILayoutLink, int> LinkLayerCount
	{
		get { return linkLayerCount; }
	}

	/// <summary>
	/// Gets or sets the number of layers in the generated graph.
	/// </summary>
	public int LayerCount
	{
		get { return layerCount; }
		internal set { layerCount = value; }
	}
}
