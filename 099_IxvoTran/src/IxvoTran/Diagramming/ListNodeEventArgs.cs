using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the ListNodeAdded and ListNodeRemoved events.
/// </summary>
/// <remarks>
/// When the ListNodeAdded and ListNodeRemoved events are raised, the Index
/// field will always
/// hold the correct index of the new node, or of the node that is about
/// to be removed, respectively.
/// </remarks>
public class ListNodeEventArgs : EventArgs
{
	DiagramNode node;
	/// <summary>
	/// -1 from the one-argument constructor means the index is not yet known; the public setter
	/// lets the raiser fill it in later.
	/// </summary>
	int index;

    /// <summary>
    /// Initializes a new instance of the ListNodeEventArgs class.
    /// </summary>
    /// <param name="node">The node that was added or will be removed.</param>
    /// <param name="index">The index of the node that was added or will be removed.</param>
    public ListNodeEventArgs(DiagramNode node, int index) : base()
	{
		this.node = node;
		this.index = index;
	}

    /// <summary>
    /// Initializes a new instance of the ListNodeEventArgs class.
    /// </summary>
    /// <param name="node">The node that was added or will be removed.</param>
    public ListNodeEventArgs(DiagramNode node) : this(node, -1)
	{
	}

	/// <summary>
	/// Gets the node that was added or will be removed.
	/// </summary>
	public DiagramNode Node
	{
		get { return node; }
	}

	/// <summary>
	/// Gets or sets the index of the node that was added or will be removed.
	/// </summary>
	public int Index
	{
		get { return index; }
		// Handlers can write to this as well, so the raiser should not assume the index stays what
		// it passed in.
		set { index = value; }
	}
}
