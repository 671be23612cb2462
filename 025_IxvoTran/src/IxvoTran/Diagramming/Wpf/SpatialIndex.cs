/*
 * Indexes items by their rectangles in a fixed-depth quadtree, so point, rectangle and polyline
 * hit tests only visit quarters the query can reach. The constructor picks a depth from the item
 * count and leaf capacity and then splits the whole set down to that depth. After that,
 * SetItemRect and RemoveItem patch the leaves in place and never rebuild. An item that overlaps
 * several quarters is stored in each leaf it touches, and an item not wholly inside the bounds is
 * also kept in a separate out-of-bounds set, so each query removes duplicates through its own
 * visited set.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using System.Linq;

// a QuadTree actually

namespace IxvoTran.Diagramming.Wpf
{
    internal class SpatialIndex<Item>
    {
        public SpatialIndex(
            Dictionary<Item, Rect> itemRects,
            Rect bounds,
            int leafCapacity)
        {
            // The caller's dictionary is kept by reference, not copied, so RemoveItem and
            // SetItemRect also change the dictionary that was passed in.
            ItemRects = itemRects;
            this.bounds = bounds;
            this.leafCapacity = leafCapacity;
            this.outOfBounds = new Dictionary<Item, Rect>();
            foreach (var kvp in itemRects)
            {
                // Rect.Contains(Rect) needs the whole rectangle inside, so items that only partly
                // stick out are listed here as well as in the leaves they overlap.
                if (!bounds.Contains(kvp.Value))
                {
                    outOfBounds[kvp.Key] = kvp.Value;
                }
            }
            int maxDepth = 1;
            // Depth is floor(log4(count / leafCapacity)), but at least 1. For example, 100 items
            // with capacity 4 give 25, and log4 25 is about 2.3, so depth is 2. With 10 items the
            // quotient is 2, log4 2 is about 0.5, which truncates to 0 and is raised to 1.
            // leafCapacity must not be zero, since it divides the count.
            int maxDivNumber = itemRects.Count / leafCapacity;
            if (maxDivNumber > 0)
            {
                maxDepth = (int)Math.Log(maxDivNumber, 4);
                if (maxDepth == 0) maxDepth = 1;
            }
            this.MaxDepth = maxDepth;
            Rebuild();
        }

        public bool ShouldReindex(int itemCount, Rect newBounds)
        {
            // Stale bounds count only once more than leafCapacity items lie outside and the bounds
            // have actually changed.
            if (outOfBounds.Count > leafCapacity
                && bounds != newBounds)
            {
                return true;
            }

            // This uses the same depth formula as the constructor, and a larger result means the
            // tree is now too shallow. Rebuild runs only from the constructor, so this method just
            // reports and never reindexes.
            int maxDepth = 1;
            int maxDivNumber = itemCount / leafCapacity;
            if (maxDivNumber > 0)
            {
                maxDepth = (int)Math.Log(maxDivNumber, 4);
                if (maxDepth == 0) maxDepth = 1;
            }
            return maxDepth > MaxDepth;
        }

        public void RemoveItem(Item item)
        {
            // ItemRects changes only when the item was known, so removing an unknown item does
            // nothing.
            if (RemoveInternal(item))
            {
                ItemRects.Remove(item);
            }
        }

        bool RemoveInternal(Item item)
        {
            if (ItemRects.TryGetValue(item, out var rect))
            {
                // The stored old rectangle locates the leaves that hold the item, so ItemRects
                // must still have it here. Walking those leaves can create empty quarters along
                // the way.
                foreach (var division in EnumLeafNodes(rect))
                {
                    if (division.itemRects != null)
                    {
                        division.itemRects.Remove(item);
                    }
                }
                outOfBounds.Remove(item);
                return true;
            }

            return false;
        }

        public void SetItemRect(Item item, Rect rect)
        {
            // Clearing the old placement first keeps the Add below from failing on a duplicate key
            // in leaves shared by the old and new rectangles.
            RemoveInternal(item);
            ItemRects[item] = rect;
            foreach (var division in EnumLeafNodes(rect))
            {
                if (division.itemRects == null)
                {
                    division.itemRects = new Dictionary<Item, Rect>();
                }
                division.itemRects.Add(item, rect);
            }
            // An item wholly outside the bounds reaches no leaf and lives only in outOfBounds.
            if (!bounds.Contains(rect))
            {
                outOfBounds[item] = rect;
            }
        }

        public IEnumerable<Item> HitTest(Point point)
        {
            // A point inside the bounds can only hit the in-bounds part of an item, which the
            // leaves already cover, so outOfBounds is scanned only for points outside.
            var anyOutOfBounds = !bounds.Contains(point);
            return Filter(itemRect => itemRect.Contains(point), anyOutOfBounds);
        }

        public IEnumerable<Item> HitTest(Rect rect)
        {
            var anyOutOfBounds = !bounds.Contains(rect);
            return Filter(itemRect => itemRect.IntersectsWith(rect), anyOutOfBounds);
        }

        public IEnumerable<Item> HitTest(IList<Point> points)
        {
            // No containment test is made for a polyline, so outOfBounds is always scanned.
            return Filter(itemRect => Utilities.PolylineIntersectsRect(itemRect, points), true);
        }

        private IEnumerable<Item> Filter(
          Func<Rect, bool> predicate,
          bool checkOutOfBounds)
        {
            // Each enumeration gets its own set, so an item stored in several leaves, or also in
            // outOfBounds, comes out once even when queries are repeated or interleaved.
            var visited = new Dictionary<Item, bool>();
            // Tree results come first, then out-of-bounds items not yet yielded, and both stay
            // lazy.
            var filtered = division.Filter(predicate, visited);
            if (checkOutOfBounds)
                filtered = filtered.Concat(FilterOutOfBounds(predicate, visited));
            foreach (var item in filtered)
                yield return item;
        }

        private IEnumerable<Item> FilterOutOfBounds(Func<Rect, bool> predicate, Dictionary<Item, bool> visited)
        {
            foreach (var kvp in outOfBounds)
            {
                Rect rect = kvp.Value;
                Item item = kvp.Key;
                if (!visited.ContainsKey(item) && predicate(rect))
                {
                    visited[item] = true;
                    yield return item;
                }
            }
        }

        private void Rebuild()
        {
            this.division = new Division();
            division.bounds = bounds;
            // The root is depth 0 and MaxDepth is at least 1, so each leaf gets its own Subset
            // dictionary rather than ItemRects itself.
            division.Rebuild(0, MaxDepth, ItemRects);
        }

        private IEnumerable<Division> EnumLeafNodes(Rect testRect)
        {
            foreach (var leaf in division.EnumLeafNodes(0, MaxDepth, testRect))
            {
                yield return leaf;
            }
        }

        private class Division
        {
            internal Dictionary<Item, Rect> itemRects;
            internal List<Division> divisions;
            internal Rect bounds;

            internal void Rebuild(int currentDepth, int maxDepth, Dictionary<Item, Rect> itemRects)
            {
                // A leaf takes whatever subset its parent hands down; leafCapacity chose the depth
                // but does not limit a leaf.
                if (currentDepth == maxDepth)
                {
                    this.itemRects = itemRects;
                    return;
                }
                // Empty subtrees get no quarters here; EnsureDivisions creates them later if
                // SetItemRect places an item there.
                if (itemRects.Count > 0)
                {
                    divisions = new List<Division>();
                    foreach (var quarter in EnumQuarters(bounds))
                    {
                        Division div = new Division();
                        div.bounds = quarter;
                        div.Rebuild(currentDepth + 1, maxDepth, Subset(itemRects, quarter));
                        divisions.Add(div);
                    }
                }
            }

            internal IEnumerable<Item> Filter(Func<Rect, bool> predicate, Dictionary<Item, bool> visited)
            {
                // The same predicate prunes by node bounds and then tests item rectangles, so a
                // quarter the query cannot reach is skipped whole.
                if (predicate(bounds))
                {
                    if (divisions != null)
                    {
                        foreach (var div in divisions)
                        {
                            foreach (var item in div.Filter(predicate, visited))
                            {
                                yield return item;
                            }
                        }
                    }
                    if (itemRects != null)
                    {
                        foreach (var kvp in itemRects)
                        {
                            Rect rect = kvp.Value;
                            Item item = kvp.Key;
                            // visited is shared across the whole query, so an item stored in
                            // several leaves is returned from the first leaf reached.
                            if (!visited.ContainsKey(item) && predicate(rect))
                            {
                                visited[item] = true;
                                yield return item;
                            }
                        }
                    }
                }
            }

            internal IEnumerable<Division> EnumLeafNodes(int currentDepth, int maxDepth, Rect testRect)
            {
                if (bounds.IntersectsWith(testRect))
                {
                    if (currentDepth == maxDepth)
                    {
                        yield return this;
                    }
                    else
                    {
                        // Descent always runs to maxDepth and creates missing quarters on the way,
                        // so a leaf exists even where Rebuild stopped early.
                        EnsureDivisions();
                        foreach (var div in divisions)
                        {
                            foreach (var leaf in div.EnumLeafNodes(currentDepth + 1, maxDepth, testRect))
                            {
                                yield return leaf;
                            }
                        }
                    }
                }
            }

            private void EnsureDivisions()
            {
                if (divisions == null)
                {
                    divisions = new List<Division>();
                    foreach (var quarter in EnumQuarters(bounds))
                    {
                        Division div = new Division();
                        div.bounds = quarter;
                        divisions.Add(div);
                    }
                }
            }
        }

        internal Dictionary<Item, Rect> ItemRects { get; set; }
        private int MaxDepth { get; set; }

        static IEnumerable<Rect> EnumQuarters(Rect rect)
        {
            double left = rect.Left, top = rect.Top;
            double right = rect.Right, bottom = rect.Bottom;
            // The split is at the midpoints: bounds 0,0 to 100,80 give a centre of 50,40 and
            // quarters top-left, top-right, bottom-left, bottom-right, in that order.
            double cx = (left + right) / 2, cy = (top + bottom) / 2;
            yield return Utilities.FromLTRB(left, top, cx, cy);
            yield return Utilities.FromLTRB(cx, top, right, cy);
            yield return Utilities.FromLTRB(left, cy, cx, bottom);
            yield return Utilities.FromLTRB(cx, cy, right, bottom);
        }

        static Dictionary<Item, Rect> Subset(Dictionary<Item, Rect> set, Rect bounds)
        {
            Dictionary<Item, Rect> result = new Dictionary<Item, Rect>();
            foreach (var kvp in set)
            {
                Rect rect = kvp.Value;
                Item item = kvp.Key;
                // This tests intersection, not containment, so an item spanning a quarter border
                // is copied into each quarter it overlaps.
                if (bounds.IntersectsWith(rect))
                {
                    result[item] = rect;
                }
            }
            return result;
        }
        /// <summary>
        /// This sets only the tree depth and the reindex threshold; it does not cap how many items
        /// a leaf holds.
        /// </summary>
        private int leafCapacity;
        private Rect bounds;
        private Division division;
        /// <summary>
        /// These are items whose rectangle is not wholly inside bounds, scanned separately by
        /// queries that can reach outside.
        /// </summary>
        private Dictionary<Item, Rect> outOfBounds;
    }
}
