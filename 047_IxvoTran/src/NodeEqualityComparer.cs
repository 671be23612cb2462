using System.Collections.Generic;

/// <summary>
/// Compares node boxes by the nodes they represent.
/// </summary>
internal class NodeEqualityComparer : IEqualityComparer<NodeBox>
{
	/// <summary>
	/// Defines whether the compared boxes represent the same node.
	/// </summary>
	public bool Equals(NodeBox x, NodeBox y)
	{
		// Both boxes must have a node; a null node throws.
		return object.Equals(x.Node, y.Node);
	}

	/// <summary>
	/// Gets a hash based on the node of the box.
	/// </summary>
	public int GetHashCode(NodeBox item)
	{
		// Must agree with Equals, so the hash comes from the node, not the box.
		return item.Node.GetHashCode();
	}
}
