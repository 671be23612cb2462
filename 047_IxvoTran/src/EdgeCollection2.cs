/*
 * Typed list of connector links built on CollectionBase, with copy, insert, lookup and removal
 * helpers. Clone returns a new list that holds the same link references.
 */
using System;
using System.Collections;

internal class EdgeCollection2 : CollectionBase, ICloneable
{
    public EdgeCollection2()
    {
    }

    public virtual object Clone()
    {
        EdgeCollection2 copy = new EdgeCollection2();
        foreach (IConnectorLink link in base.List)
        {
            copy.Append(link);
        }
        return copy;
    }

    public void Append(IConnectorLink link)
    {
        base.List.Add(link);
    }

    public void AddRange(ICollection links)
    {
        // Adds through InnerList, so unlike Append it skips CollectionBase's validation hooks and
        // accepts null items.
        base.InnerList.AddRange(links);
    }

    public void InsertAt(int index, IConnectorLink link)
    {
        base.List.Insert(index, link);
    }

    public IConnectorLink GetAt(int index)
    {
        // An index at or past Count gives null instead of an exception; a negative index still
        // throws.
        if (index >= this.Count)
        {
            return null;
        }
        return base.List[index] as IConnectorLink;
    }

    public void RemoveItem(IConnectorLink link)
    {
        // CollectionBase throws ArgumentException when the link is not in the list.
        base.List.Remove(link);
    }

    public void RemoveAll()
    {
        base.List.Clear();
    }

    public bool HasItem(IConnectorLink link)
    {
        return base.List.Contains(link);
    }

    public IConnectorLink this[int index]
    {
        get
        {
            return this.GetAt(index);
        }
        set
        {
            base.List[index] = value;
        }
    }
}
