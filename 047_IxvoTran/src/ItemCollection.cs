/*
 * Typed list of annotated elements built on CollectionBase, with copy, insert, lookup, index,
 * removal and in-place sort helpers. Clone copies the list but shares the elements.
 */
using System;
using System.Collections;

internal class ItemCollection : CollectionBase, ICloneable
{
    public ItemCollection()
    {
    }

    public virtual object Clone()
    {
        ItemCollection copy = new ItemCollection();
        foreach (IAnnotatedElement item in base.List)
        {
            copy.Append(item);
        }
        return copy;
    }

    public void Append(IAnnotatedElement item)
    {
        base.List.Add(item);
    }

    public void AddRange(ICollection items)
    {
        // Goes straight to InnerList and skips CollectionBase's validation hooks, so it accepts
        // nulls that Append rejects.
        base.InnerList.AddRange(items);
    }

    public void InsertAt(int index, IAnnotatedElement item)
    {
        base.List.Insert(index, item);
    }

    public IAnnotatedElement GetAt(int index)
    {
        // Returns null at or past the end, while the indexer below throws for the same index.
        if (index >= this.Count)
        {
            return null;
        }
        return base.List[index] as IAnnotatedElement;
    }

    public void RemoveItem(IAnnotatedElement item)
    {
        // CollectionBase throws ArgumentException when the item is absent.
        base.List.Remove(item);
    }

    public void RemoveAll()
    {
        base.List.Clear();
    }

    public bool HasItem(IAnnotatedElement item)
    {
        return base.List.Contains(item);
    }

    public int IndexOfItem(IAnnotatedElement item)
    {
        return base.List.IndexOf(item);
    }

    public IAnnotatedElement this[int index]
    {
        get
        {
            return base.List[index] as IAnnotatedElement;
        }
        set
        {
            base.List[index] = value;
        }
    }

    public void SortBy(IComparer comparer)
    {
        // Sorts InnerList in place. ArrayList.Sort is unstable, so items the comparer ties may
        // change order.
        base.InnerList.Sort(comparer);
    }
}
