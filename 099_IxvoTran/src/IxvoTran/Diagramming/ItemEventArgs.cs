using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the Diagram.ItemCreated event.
/// </summary>
public class ItemEventArgs : EventArgs
{
	DiagramItem item;
	int			index;

	/// <summary>
	/// Initializes a new instance of the ItemEventArgs class.
	/// </summary>
	/// <param name="item">An item.</param>
	public ItemEventArgs(DiagramItem item)
	{
		this.item = item;
		// -1 means no index is known; the diagram fills in a real index later through SetIndex.
		this.index = -1;
	}

	/// <summary>
	/// Internal setters let the diagram reuse one instance for several items instead of allocating
	/// a new one each time.
	/// </summary>
	internal void SetItem(DiagramItem value)
	{
		item = value;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	/// <summary>
	/// Gets the item.
	/// </summary>
	public DiagramItem Item
	{
		get { return item; }
		internal set { item = value; }
	}

	/// <summary>
	/// Gets the index of the item.
	/// </summary>
	public int Index
	{
		get { return index; }
		internal set { index = value; }
	}

}
