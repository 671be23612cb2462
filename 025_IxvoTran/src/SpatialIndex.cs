/*
 * A quadtree index of items keyed by their bounding rectangles, answering point, rectangle and
 * polyline hit queries without scanning every item. The constructor picks a fixed depth from the
 * item count and builds the tree once over the given bounds. Only nodes at that depth hold items,
 * and an item is stored in every leaf its rect intersects. Items not wholly inside the bounds are
 * also kept in a separate map, which queries scan when their region may reach past the bounds.
 * RemoveItem and SetItemRect update both the leaves and that map in place, so the depth never
 * changes after construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using IxvoTran;

internal class SpatialIndex<T>
{
    /// <summary>
    /// Holds the caller's dictionary by reference, so RemoveItem and SetItemRect also change the
    /// caller's map; it is the record of each item's current rect that removal looks up.
    /// </summary>
    internal Dictionary<T, Rect> ItemRects
    {
        get;
        set;
    }
    Rect m_rect;
    int m_maxCapacity;
    IndexNode m_rootNode;
    /// <summary>
    /// Items whose rect is not fully contained in m_rect; they may also sit in the leaves their
    /// rect intersects.
    /// </summary>
    Dictionary<T, Rect> m_outsideItems;
    int MaxDepth { get; set; }
    public SpatialIndex(Dictionary<T, Rect> itemRects, Rect rect, int maxCapacity)
    {
        ItemRects = itemRects;
        m_rect = rect;
        m_maxCapacity = maxCapacity;
        m_outsideItems = new Dictionary<T, Rect>();
        foreach (var item in itemRects)
        {
            if (!rect.Contains(item.Value))
                m_outsideItems[item.Key] = item.Value;
        }
        // Depth is floor(log4(count / maxCapacity)), at least 1: 1000 items with capacity 10 gives
        // offset 100, log4 100 ≈ 3.32, so depth 3; fewer items than the capacity leave depth 1.
        int maxDepth = 1;
        int offset = itemRects.Count / maxCapacity;
        if (offset > 0)
        {
            maxDepth = (int)Math.Log(offset, 4);
            if (maxDepth == 0) maxDepth = 1;
        }
        MaxDepth = maxDepth;
        BuildTree();
    }
    /// <summary>
    /// Returns true when more than m_maxCapacity items lie outside and the given rect differs from
    /// the bounds, or when numNodes would give a deeper tree by the constructor's formula than
    /// MaxDepth.
    /// </summary>
    public bool ShouldDescend(int numNodes, Rect itemsRect)
    {
        if (m_outsideItems.Count > m_maxCapacity)
        {
            if (m_rect != itemsRect)
                return true;
        }
        int maxDepth = 1;
        int offset = numNodes / m_maxCapacity;
        if (offset > 0)
        {
            maxDepth = (int)Math.Log(offset, 4);
            if (maxDepth == 0) maxDepth = 1;
        }
        return maxDepth > MaxDepth;
    }
    public void RemoveItem(T item)
    {
        if (RemoveEntryCore(item))
            ItemRects.Remove(item);
    }

    /// <summary>
    /// Uses the stored rect to find the leaves holding the item, so it must run before ItemRects is
    /// changed; returns false and does nothing for unknown items.
    /// </summary>
    bool RemoveEntryCore(T item)
    {
        Rect rect;
        if (ItemRects.TryGetValue(item, out rect))
        {
            var nodes = GetLeafNodes(rect);
            foreach (var node in nodes)
            {
                if (node.Items != null)
                {
                    node.Items.Remove(item);
                }
            }
            m_outsideItems.Remove(item);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Removing first matters because Dictionary.Add throws if the item is still in a leaf from its
    /// old rect.
    /// </summary>
    public void SetItemRect(T item, Rect itemRect)
    {
        RemoveEntryCore(item);
        ItemRects[item] = itemRect;
        var nodes = GetLeafNodes(itemRect);
        foreach (var node in nodes)
        {
            if (node.Items == null)
                node.Items = new Dictionary<T, Rect>();
            node.Items.Add(item, itemRect);
        }
        if (!m_rect.Contains(itemRect))
        {
            m_outsideItems[item] = itemRect;
        }
    }
    public IEnumerable<T> FindItemsAt(Point pt)
    {
        return PerEnumeration(found =>
        {
            // The query is lazy, so each enumeration gets its own set, filled while the caller
            // enumerates. An item stored in several leaves, or both in a leaf and among the
            // outside items, is yielded only once per query.
            var enumerable = m_rootNode.Query(page => page.Contains(pt), found);
            // Items partly inside the bounds are already in leaves, so the outside map only
            // matters for points beyond the bounds.
            if (!m_rect.Contains(pt))
            {
                enumerable = enumerable.Concat(GetOutsideEntries(page => page.Contains(pt), found));
            }
            return enumerable;
        });
    }
    public IEnumerable<T> FindItemsIntersecting(Rect rect)
    {
        return PerEnumeration(found =>
        {
            var enumerable = m_rootNode.Query(page => page.IntersectsWith(rect), found);
            if (!m_rect.Contains(rect))
            {
                enumerable = enumerable.Concat(GetOutsideEntries(page => page.IntersectsWith(rect), found));
            }
            return enumerable;
        });
    }
    public IEnumerable<T> FindItemsOnPolyline(IList<Point> pts)
    {
        return PerEnumeration(found =>
        {
            var enumerable = m_rootNode.Query(page => Utilities.PolylineIntersectsRect(page, pts), found);
            // The polyline is never tested against the bounds, so outside items are always
            // scanned.
            enumerable = enumerable.Concat(GetOutsideEntries(page => Utilities.PolylineIntersectsRect(page, pts), found));
            return enumerable;
        });
    }
    /// <summary>
    /// The query delegate, and so the fresh dictionary, runs only when enumeration starts, not when
    /// the Find method is called.
    /// </summary>
    static IEnumerable<T> PerEnumeration(Func<Dictionary<T, bool>, IEnumerable<T>> query)
    {
        foreach (var e in query(new Dictionary<T, bool>()))
            yield return e;
    }
    IEnumerable<T> GetOutsideEntries(Func<Rect, bool> pred, Dictionary<T, bool> found)
    {
        foreach (var item in m_outsideItems)
        {
            var value = item.Value;
            var key = item.Key;
            if (!found.ContainsKey(key) && pred(value))
            {
                found[key] = true;
                yield return key;
            }
        }
    }
    /// <summary>
    /// MaxDepth is at least 1, so a non-empty root always splits and each leaf gets its own subset
    /// dictionary.
    /// </summary>
    void BuildTree()
    {
        m_rootNode = new IndexNode();
        m_rootNode.NodeRect = m_rect;
        m_rootNode.Build(0, MaxDepth, ItemRects);
    }
    /// <summary>
    /// Splits at the midpoints into top-left, top-right, bottom-left, bottom-right: a rect 0..100
    /// by 0..50 gives quadrants split at x 50 and y 25.
    /// </summary>
    static IEnumerable<Rect> GetQuadRects(Rect rect)
    {
        double left = rect.Left;
        double top = rect.Top;
        double right = rect.Right;
        double bottom = rect.Bottom;

        double midHorz = (left + right) / 2;
        double midVert = (top + bottom) / 2;


        yield return Utilities.FromLTRB(left, top, midHorz, midVert);
        yield return Utilities.FromLTRB(midHorz, top, right, midVert);
        yield return Utilities.FromLTRB(left, midVert, midHorz, bottom);
        yield return Utilities.FromLTRB(midHorz, midVert, right, bottom);
    }
    /// <summary>
    /// An item spanning a midline passes this test for several quadrants and is copied into each.
    /// </summary>
    static Dictionary<T, Rect> SubsetItemRects(Dictionary<T, Rect> items, Rect rect)
    {
        Dictionary<T, Rect> result = new Dictionary<T, Rect>();
        foreach (var item in items)
        {
            var itemRect = item.Value;
            var key = item.Key;
            if (rect.IntersectsWith(itemRect))
                result[key] = itemRect;
        }
        return result;
    }

    /// <summary>
    /// Reaching the leaves creates any missing child nodes along the way, so removal and update can
    /// grow the tree with empty nodes.
    /// </summary>
    IEnumerable<IndexNode> GetLeafNodes(Rect rect)
    {
        foreach (var node in m_rootNode.EnumerateNodes(0, MaxDepth, rect))
        {
            yield return node;
        }
    }
    class IndexNode
    {
        public Dictionary<T, Rect> Items;
        public List<IndexNode> Children;
        public Rect NodeRect;
        /// <summary>
        /// Subtrees with no items stop early with Children null; EnsureChildren fills them in
        /// later.
        /// </summary>
        public void Build(int level, int maxLevel, Dictionary<T, Rect> items)
        {
            if (level == maxLevel)
            {
                Items = items;
                return;
            }
            if (items.Count > 0)
            {
                Children = new List<IndexNode>();
                var rects = GetQuadRects(NodeRect);
                foreach (var rect in rects)
                {
                    var child = new IndexNode();
                    child.NodeRect = rect;
                    child.Build(level + 1, maxLevel, SubsetItemRects(items, rect));
                    Children.Add(child);
                }
            }

        }

        /// <summary>
        /// Prunes any subtree whose node rect fails the predicate, then tests each leaf item's own
        /// rect; found marks items already yielded so shared items appear once.
        /// </summary>
        public IEnumerable<T> Query(Func<Rect, bool> predicate, Dictionary<T, bool> found)
        {
            if(predicate(NodeRect))
            {
                if (Children != null)
                {
                    foreach (var child in Children)
                    {
                        foreach (var e in child.Query(predicate, found))
                        {
                            yield return e;
                        }
                    }
                }
                if (Items != null)
                {
                    foreach (var kvp in Items)
                    {
                        var rect = kvp.Value;
                        var key = kvp.Key;
                        if (!found.ContainsKey(key) && predicate(rect))
                        {
                            found[key] = true;
                            yield return key;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields only nodes at maxLevel, so Items is set on leaves alone.
        /// </summary>
        public IEnumerable<IndexNode> EnumerateNodes(int level, int maxLevel, Rect rect)
        {
            if (NodeRect.IntersectsWith(rect))
            {
                if (level == maxLevel)
                {
                    yield return this;
                }
                else
                {
                    EnsureChildren();
                    foreach (var child in Children)
                    {
                        foreach (var e in child.EnumerateNodes(level + 1, maxLevel, rect))
                        {
                            yield return e;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Children are created empty, with Items null, matching the quadrants Build would have
        /// made.
        /// </summary>
        void EnsureChildren()
        {
            if (Children == null)
            {
                Children = new List<IndexNode>();
                foreach (var rect in GetQuadRects(NodeRect))
                {
                    var child = new IndexNode();
                    child.NodeRect = rect;
                    Children.Add(child);
                }
            }
        }
    }
}
