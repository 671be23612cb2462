/*
 * Typed list of tree-map nodes built on CollectionBase, with copy, insert, lookup, removal and
 * in-place sort helpers. Clone shares the nodes.
 */
using System;
using System.Collections;

internal class NodeCollection : CollectionBase, ICloneable
{
    public NodeCollection()
    {
    }

    public virtual object Clone()
    {
        NodeCollection copy = new NodeCollection();
        foreach (ITreeMapNode node in base.List)
        {
            copy.Append(node);
        }
        return copy;
    }

    public void Append(ITreeMapNode node)
    {
        base.List.Add(node);
    }

    public void AddRange(ICollection nodes)
    {
        // Goes through InnerList and bypasses CollectionBase's hooks, so it accepts nulls that
        // Append would reject.
        base.InnerList.AddRange(nodes);
    }

    public void InsertAt(int index, ITreeMapNode node)
    {
        base.List.Insert(index, node);
    }

    public ITreeMapNode GetAt(int index)
    {
        // Returns null at or past Count, while the indexer throws for the same index.
        if (index >= this.Count)
        {
            return null;
        }
        return base.List[index] as ITreeMapNode;
    }

    public void RemoveItem(ITreeMapNode node)
    {
        // CollectionBase throws ArgumentException if the node is absent.
        base.List.Remove(node);
    }

    public void RemoveAll()
    {
        base.List.Clear();
    }

    public bool HasItem(ITreeMapNode node)
    {
        return base.List.Contains(node);
    }

    public ITreeMapNode this[int index]
    {
        get
        {
            return base.List[index] as ITreeMapNode;
        }
        set
        {
            base.List[index] = value;
        }
    }

    public void SortBy(IComparer comparer)
    {
        base.InnerList.Sort(comparer);
    }
}
