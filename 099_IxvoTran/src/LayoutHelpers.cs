using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Contains layout routing points. Extends List&lt;PointF&gt;.
/// </summary>
internal class PointList : List<PointF>
{
	/// <summary>
	/// Initializes a new instance of the PointList class.
	/// </summary>
	public PointList() : base()
	{
	}

	/// <summary>
	/// Initializes a new instance of the PointList class that contains the specified number of empty points.
	/// </summary>
	/// <param name="arrayOfPoints">Number of points to create.</param>
	public PointList(int arrayOfPoints) : base(arrayOfPoints)
	{
	    // The base call only reserves capacity; this loop makes the list really hold that many
	    // zero points, so indexing up to the count works at once.
	    for (int i = 0; i < arrayOfPoints; i++)
	    {
	        Add(new PointF());
	    }
	}

	public PointList(ICollection collectionOfPoints) : base()
	{
        // Every element must be a PointF, or the cast in the loop throws.
        foreach (PointF point in collectionOfPoints)
            Add(point);
	}

	/// <summary>
	/// Returns a deep copy of these layout points.
	/// </summary>
	public PointList Copy()
	{
		// PointF is a struct, so the new list holds its own copies of the points.
		return new PointList((ICollection)this);
	}

	public void AppendItems(ICollection value)
    {
        foreach (PointF point in value)
            Add(point);
    }

    /// <summary>
    /// Gets or sets first element.
    /// </summary>
    public PointF First
    {
        // Throws on an empty list, as does Last.
        get { return this[0]; }
        set { this[0] = value; }
    }

    /// <summary>
    /// Gets or sets last element.
    /// </summary>
    public PointF Last
    {
        get { return this[Count - 1]; }
        set { this[Count - 1] = value; }
    }
}

internal class LayoutItemCollection : System.Collections.CollectionBase, ICloneable 
{
	public LayoutItemCollection() : base()
	{
	}

	public virtual object Clone()
	{
		LayoutItemCollection result = new LayoutItemCollection();

		// Only the list is new; the items are the same references.
		foreach (ILayoutItem item in this.List)
			result.AddItem(item);

		return result;
	}

	/// <summary>Adds an item to the collection.</summary>
	/// <param name="value">Item to be added.</param>
	public void AddItem(ILayoutItem value)
	{
		List.Add(value);
	}

	/// <summary>
	/// Adds the contents of another collection to the end of the collection.
	/// </summary>
	public void AddItems(ICollection value)
	{
	    // Writes to InnerList directly, so the CollectionBase insert hooks are not called, unlike
	    // AddItem.
	    InnerList.AddRange(value);
	}

	/// <summary>
	/// Inserts an item to the collection at the specified index.
	/// </summary>
	/// <param name="index">Index to insert at.</param>
	/// <param name="value">Item to be inserted.</param>
	public void InsertItem(int index, ILayoutItem value)
	{
		List.Insert(index, value);
	}

	/// <summary>
	/// Returns an item from the collection that corresponds to the specified key.
	/// </summary>
	/// <param name="key">Key to search for.</param>
	public ILayoutItem GetItem(int key)
	{
	    // Only keys past the end return null; a negative key still throws.
	    if (key >= Count)
	        return null;

	    return List[key] as ILayoutItem;
	}

	/// <summary>
	/// Removes the item from the collection.
	/// </summary>
	/// <param name="value">Item to be removed.</param>
	public void RemoveItem(ILayoutItem value)
	{
		List.Remove(value);
	}

	/// <summary>
	/// Removes all items from the collection.
	/// </summary>
	public void ClearItems()
	{
		List.Clear();
	}

	/// <summary>
	/// Determines if an item is in the collection.
	/// </summary>
	/// <param name="value">Item to search for.</param>
	public bool ContainsItem(ILayoutItem value)
	{
		return List.Contains(value);
	}

	/// <summary>
	/// Searches for an item in the collection.
	/// </summary>
	/// <param name="value">Item to search for.</param>
	public int IndexOfItem(ILayoutItem value)
	{
		return List.IndexOf(value);
	}

	/// <summary>
	/// Indicates the index of the item that has the key specified in the list.
	/// </summary>
	public ILayoutItem this[int index]
	{
		get { return List[index] as ILayoutItem;	}
		set { List[index] = value; }
	}

	/// <summary>
	/// Sorts the collection using the specified comparer information. 
	/// </summary>
	/// <param name="comparer">IComparer implementation.</param>
	public void SortItems(System.Collections.IComparer comparer)
	{
		// Sorts InnerList without the CollectionBase hooks; the order of equal items is not kept.
		InnerList.Sort(comparer);    
	}	
}

internal class LayoutNodeCollection : System.Collections.CollectionBase, ICloneable 
{
	public LayoutNodeCollection() : base()
	{
	}

	public virtual object Clone()
	{
		LayoutNodeCollection result = new LayoutNodeCollection();

		foreach (ILayoutNode item in this.List)
			result.AddNode(item);

		return result;
	}

	/// <summary>Adds an item to the collection.</summary>
	/// <param name="value">Item to be added.</param>
	public void AddNode(ILayoutNode value)
	{
		List.Add(value);
	}

	/// <summary>
	/// Adds the contents of another collection to the end of the collection.
	/// </summary>
	public void AddNodes(ICollection value)
	{
	    // Bypasses the CollectionBase hooks, as AddItems does.
	    InnerList.AddRange(value);
	}

	/// <summary>
	/// Inserts an item to the collection at the specified index.
	/// </summary>
	/// <param name="index">Index to insert at.</param>
	/// <param name="value">Item to be inserted.</param>
	public void InsertNode(int index, ILayoutNode value)
	{
		List.Insert(index, value);
	}

	/// <summary>
	/// Returns an item from the collection that corresponds to the specified key.
	/// </summary>
	/// <param name="key">Key to search for.</param>
	public ILayoutNode GetNode(int key)
	{
	    // Keys past the end return null; negative keys throw.
	    if (key >= Count)
	        return null;

	    return List[key] as ILayoutNode;
	}

	/// <summary>
	/// Removes the item from the collection.
	/// </summary>
	/// <param name="value">Item to be removed.</param>
	public void RemoveNode(ILayoutNode value)
	{
		List.Remove(value);
	}

	/// <summary>
	/// Removes all items from the collection.
	/// </summary>
	public void ClearNodes()
	{
		List.Clear();
	}

	/// <summary>
	/// Determines if an item is in the collection.
	/// </summary>
	/// <param name="value">Item to search for.</param>
	public bool ContainsNode(ILayoutNode value)
	{
		return List.Contains(value);
	}

	/// <summary>
	/// Indicates the index of the item that has the key specified in the list.
	/// </summary>
	public ILayoutNode this[int index]
	{
		get { return List[index] as ILayoutNode;	}
		set { List[index] = value; }
	}

	/// <summary>
	/// Sorts the collection using the specified comparer information. 
	/// </summary>
	/// <param name="comparer">IComparer implementation.</param>
	public void SortNodes(System.Collections.IComparer comparer)
	{
		// Sorts InnerList directly; equal nodes may swap places.
		InnerList.Sort(comparer);    
	}	
}

internal class LayoutLinkCollection : System.Collections.CollectionBase, ICloneable 
{
	public LayoutLinkCollection() : base()
	{
	}

	public virtual object Clone()
	{
		LayoutLinkCollection result = new LayoutLinkCollection();

		foreach (ILayoutLink item in this.List)
			result.AddLink(item);

		return result;
	}

	/// <summary>Adds an item to the collection.</summary>
	/// <param name="value">Item to be added.</param>
	public void AddLink(ILayoutLink value)
	{
		List.Add(value);
	}

	/// <summary>
	/// Adds the contents of another collection to the end of the collection.
	/// </summary>
	public void AddLinks(ICollection value)
	{
	    // Bypasses the CollectionBase hooks, as AddItems does.
	    InnerList.AddRange(value);
	}

	/// <summary>
	/// Inserts an item to the collection at the specified index.
	/// </summary>
	/// <param name="index">Index to insert at.</param>
	/// <param name="value">Item to be inserted.</param>
	public void InsertLink(int index, ILayoutLink value)
	{
		List.Insert(index, value);
	}

	/// <summary>
	/// Returns an item from the collection that corresponds to the specified key.
	/// </summary>
	/// <param name="key">Key to search for.</param>
	public ILayoutLink GetLink(int key)
	{
		if (key >= Count)
			return null;

		return List[key] as ILayoutLink;
	}

	/// <summary>
	/// Removes the item from the collection.
	/// </summary>
	/// <param name="value">Item to be removed.</param>
	public void RemoveLink(ILayoutLink value)
	{
		List.Remove(value);
	}

	/// <summary>
	/// Removes all items from the collection.
	/// </summary>
	public void ClearLinks()
	{
		List.Clear();
	}

	/// <summary>
	/// Determines if an item is in the collection.
	/// </summary>
	/// <param name="value">Item to search for.</param>
	public bool ContainsLink(ILayoutLink value)
	{
		return List.Contains(value);
	}

	/// <summary>
	/// Indicates the index of the item that has the key specified in the list.
	/// </summary>
	public ILayoutLink this[int index]
	{
		// Unlike the other collections, reading past the end returns null instead of throwing.
		get { return GetLink(index); }
		set { List[index] = value; }
	}
}
