using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the AnchorChanging and AnchorChanged events.
/// </summary>
public class AnchorPointEventArgs : EventArgs
{
	private DiagramLink link;
	/// <summary>
	/// Both indexes are stored as passed, with no range check against the link's anchor points.
	/// </summary>
	private int oldAnchorIndex, newAnchorIndex;

	/// <summary>
	/// Initializes a new instance of the AnchorPointEventArgs class.
	/// </summary>
	/// <param name="link">The link which anchor point is changed.</param>
	/// <param name="oldAnchorIndex">The index of the old anchor point.</param>
	/// <param name="newAnchorIndex">The index of the new anchor point.</param>
	public AnchorPointEventArgs(DiagramLink link, int oldAnchorIndex, int newAnchorIndex)
	{
		// The same data type serves the AnchorChanging and AnchorChanged events; the shown code
		// does not distinguish between the two.
		this.link = link;
		this.oldAnchorIndex = oldAnchorIndex;
		this.newAnchorIndex = newAnchorIndex;
	}

	/// <summary>
	/// Gets the link which's anchor point is changed.
	/// </summary>
	public DiagramLink Link
	{
		get { return link; }
	}

	/// <summary>
	/// Gets the index of the old anchor point.
	/// </summary>
	public int OldAnchorIndex
	{
		get { return oldAnchorIndex; }
	}

	/// <summary>
	/// Gets the index of the new anchor point.
	/// </summary>
	public int NewAnchorIndex
	{
		get { return newAnchorIndex; }
	}
}
