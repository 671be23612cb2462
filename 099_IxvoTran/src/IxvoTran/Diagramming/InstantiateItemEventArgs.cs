using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the Diagram.InstantiateItem event.
/// </summary>
public class InstantiateItemEventArgs : EventArgs
{
	DiagramItem item;
	string		itemClass;

	/// <summary>
	/// Initializes a new instance of the InstantiateItemEventArgs class.
	/// </summary>
	/// <param name="itemClass">The name of the class of the item.</param>
	public InstantiateItemEventArgs(string itemClass)
	{
		this.itemClass = itemClass;
		// Starts as null; a handler is expected to create the item and assign it, and if none does
		// the caller gets null back.
		item = null;
	}

    /// <summary>
    /// Gets the item that was instantiated.
    /// </summary>
    public DiagramItem Item
    {
        get { return item; }
        // No check that the assigned item matches ItemClass, so a handler may return an item of
        // any type.
        set { item = value;	}
    }

	/// <summary>
	/// Gets the name of the class of the item.
	/// </summary>
	public string ItemClass
	{
		get { return itemClass; }
	}

}
