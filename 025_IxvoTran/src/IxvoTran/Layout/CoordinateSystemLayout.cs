using System;
using System.Collections;
using IxvoTran.Layout;

namespace IxvoTran.Layout
{    
    class Path
    {
        public Path()
        {
            nodes = new NodeCollection();
            links = new LinkCollection();
            items = new ArrayList();
        }

        public Path(Path other)
        {
            nodes = other.nodes.Clone();
            links = other.links.Clone();
            // Only the lists are copied; the nodes and links they hold are shared with the other
            // path.
            items = other.items.Clone() as ArrayList;
        }

        public bool ContainsNode(INode node)
        {
            foreach (INode n in nodes)
                if (n.Equals(node))
                    return true;
            return false;
        }

        public bool ContainsLink(ILink link)
        {
            foreach (ILink l in links)
                if (l.Equals(link))
                    return true;
            return false;
        }

        /// <summary>
        /// Two paths of equal length are rotations when some cyclic shift of the other path's items
        /// matches this path item by item. An empty pair matches, since zero items compare equal
        /// before any shift.
        /// </summary>
        public bool IsRotationOf(Path other)
        {
            // Clone so the shifting below never reorders the other path's own item list.
            ArrayList pathItems = other.items.Clone() as ArrayList;
            if (pathItems.Count != items.Count)
                return false;
            int n = pathItems.Count;
            int trys = 0;
            while (trys < n)
            {
                if (CompareItems(pathItems))
                    return true;

                // Move the first item to the end, so after k shifts the list starts at the other
                // path's k-th item; n shifts cover every start position.
                object first = pathItems[0];
                pathItems.RemoveAt(0);
                pathItems.Add(first);
                trys++;
            }
            return false;
        }

        private bool CompareItems(ArrayList pathItems)
        {
            int i = 0;
            while (i < pathItems.Count)
            {
                // Items of different runtime types never match, so a node is never paired with a
                // link even if its Equals would accept one.
                if (pathItems[i].GetType() != items[i].GetType())
                    return false;
                if (!pathItems[i].Equals(items[i]))
                    return false;
                i++;
            }
            return true;
        }

        public NodeCollection Nodes
        {
            get {  return nodes;  }
        }

        public LinkCollection Links
        {
            get {  return links;  }
        }

        public ArrayList Items
        {
            get { return items; }
        }

        /// <summary>
        /// Counts links, not nodes: a path holding nodes A, B and C over two links has length 2.
        /// </summary>
        public int Length
        {
            get {  return links.Count;  }
        }

        /// <summary>
        /// Sums node weights, link weights, or both; with both flags false the result is 0.
        /// </summary>
        public double GetWeight(bool withNodes, bool withLinks)
        {
            double w = 0;
            if (withNodes)
                foreach (INode node in nodes)
                    w += node.Weight;
            if (withLinks)
                foreach (ILink link in links)
                    w += link.Weight;
            return w;
        }

        /// <summary>
        /// Link and node are appended as a pair, link first, so items keeps the order in which the
        /// path visits them.
        /// </summary>
        internal void Add(ILink link, INode node)
        {
            links.Add(link);
            items.Add(link);

            nodes.Add(node);
            items.Add(node);
        }

        /// <summary>
        /// Adds a node with no link before it, as at the start of a path.
        /// </summary>
        internal void Add(INode node)
        {
            nodes.Add(node);
            items.Add(node);
        }

        private NodeCollection nodes;
        private LinkCollection links;
        private ArrayList items;
    }
}

/// <summary>
/// A collection of paths
/// </summary>
class PathCollection : CollectionBase
{
    public PathCollection()
    {

    }
    /// <summary>
    /// Adds a new path to this collection.
    /// </summary>
    /// <param name="path">A Path object to add.</param>
    public void Add(Path path)
    {
        this.List.Add(path);
    }
    /// <summary>
    /// Adds paths specified by another collection to this collection.
    /// </summary>
    /// <param name="col">An collection of paths to add.</param>
    public void AddRange(ICollection col)
    {
        // Goes to InnerList directly, so items are added without the insert hooks that List would
        // run.
        this.InnerList.AddRange(col);
    }
    /// <summary>
    /// Inserts new path at specified position
    /// </summary>
    /// <param name="index">A zero-based index.</param>
    /// <param name="path">The path to insert.</param>
    public void Insert(int index, Path path)
    {
        this.List.Insert(index, path);
    }
    /// <summary>
    /// Gets a Path object from this collection.
    /// </summary>
    /// <param name="index">An index of the path to get.</param>
    public Path Item(int index)
    {
        // An index past the end yields null instead of throwing, unlike the indexer; a negative
        // index still throws.
        if (index >= this.Count)
            return null;
        return (Path)this.List[index];
    }
    /// <summary>
    /// Removes the given path from this collection.
    /// </summary>
    /// <param name="path">A path to remove.</param>
    public void Remove(Path path)
    {
        this.List.Remove(path);
    }
    /// <summary>
    /// Clears this collection, removing all paths it contains.
    /// </summary>
    public new void Clear()
    {
        this.List.Clear();
    }
    /// <summary>
    /// Retrieves a Path object from this collection.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("PathItem")]
    public Path this[int index]
    {
        get { return (Path)this.List[index]; }
        set { this.List[index] = value; }
    }

    /// <summary>
    /// Determines whether a given path is in this collection.
    /// </summary>
    public bool Contains(Path path)
    {
        return this.List.Contains(path);
    }
}

class EditRecord
{
    internal Hashtable nodes;
    
    internal Hashtable links;

    internal EditRecord()
    {
        nodes = new Hashtable();
        links = new Hashtable();
    }
}
