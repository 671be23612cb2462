/*
 * Answers hit-test queries on the diagram by returning the items, nodes or links found at a point,
 * within a radius of a point, or inside a rectangle. Each query takes one of two paths. With
 * EnableSpatialIndex set, it first calls EnsureInSyncWithItems and then asks spatialIndex for
 * intersecting candidates. Otherwise it walks the items, Nodes, Links or Items collections
 * directly. Every method is an iterator, so no work happens until the caller enumerates the
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using Panel = System.Windows.Controls.Panel;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Embeds the whole diagramming toolkit into your applications.
    /// </summary>
    public partial class Diagram : DiagramBase, VisualContainer, IItemFactory
    {
        /// <summary>
        /// Returns all items intersecting with point sorted by z-order.
        /// </summary>
        /// <param name="point">Point to check for intersection.</param>
        /// <returns>All items intersecting with the point.</returns>
        public IEnumerable<DiagramItem> GetItemsAtDescZOrder(Point point)
        {
            if (EnableSpatialIndex)
            {
                // Because this is an iterator, the call runs on the first MoveNext rather than
                // when the method is called.
                EnsureInSyncWithItems();
                // Candidates are sorted in reverse of the order DiagramItemComparer defines,
                // mirroring the backward walk over items in the other branch.
                var sorted = spatialIndex.GetItemsIntersectingPoint(point)
                    .OrderByDescending(candidate => candidate, new DiagramItemComparer(this));
                foreach (var item in sorted)
                    yield return item;
            }
            else
            {
                // Without the index the point is not consulted: every item is yielded, starting
                // from the last index.
                for (int index = items.Count - 1; index >= 0; index--)
                    yield return items[index];
            }
        }

        public IEnumerable<DiagramItem> GetItemsAtDescZOrder(Point point, double radius)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                // The search area is a square around the point. For (10, 20) with radius 5 it
                // spans left 5, top 15, right 15 and bottom 25, so items near its corners, farther
                // than radius away, can still be returned.
                Rect bounds = Utilities.FromLTRB(point.X - radius, point.Y - radius,
                    point.X + radius, point.Y + radius);
                var sorted = spatialIndex.GetItemsIntersectingRect(bounds)
                    .OrderByDescending(candidate => candidate, new DiagramItemComparer(this));
                foreach (var item in sorted)
                    yield return item;
            }
            else
            {
                // As in the point overload, this fallback ignores both point and radius and yields
                // all items from the last index down.
                for (int index = items.Count - 1; index >= 0; index--)
                    yield return items[index];
            }
        }

        public IEnumerable<DiagramItem> GetItemsAtAscZOrder(Rect rect)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                // This uses ascending order, the opposite of the two point queries above.
                var sorted = spatialIndex.GetItemsIntersectingRect(rect)
                    .OrderBy(candidate => candidate, new DiagramItemComparer(this));
                foreach (var item in sorted)
                    yield return item;
            }
            else
            {
                // This fallback yields items in collection order and does not check them against
                // rect.
                foreach (DiagramItem item in items)
                    yield return item;
            }
        }

        public IEnumerable<DiagramNode> GetNodesAt(Rect rect)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                foreach (DiagramItem item in spatialIndex.GetItemsIntersectingRect(rect))
                {
                    // The index holds all item kinds, so the as-cast drops anything that is not a
                    // node.
                    DiagramNode node = item as DiagramNode;
                    if (node != null)
                        yield return node;
                }
            }
            else
            {
                // This fallback yields every node regardless of the rectangle.
                foreach (DiagramNode node in Nodes)
                    yield return node;
            }
        }

        public IEnumerable<DiagramNode> GetNodesAt(Point point, double radius)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                Rect bounds = Utilities.FromLTRB(point.X - radius, point.Y - radius,
                    point.X + radius, point.Y + radius);
                foreach (DiagramItem item in spatialIndex.GetItemsIntersectingRect(bounds))
                {
                    DiagramNode node = item as DiagramNode;
                    if (node != null)
                        yield return node;
                }
            }
            else
            {
                foreach (DiagramNode node in Nodes)
                    yield return node;
            }
        }

        public IEnumerable<DiagramLink> GetLinksAt(Rect rect)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                foreach (DiagramItem item in spatialIndex.GetItemsIntersectingRect(rect))
                {
                    // Any non-link hits from the index are dropped here.
                    DiagramLink link = item as DiagramLink;
                    if (link != null)
                        yield return link;
                }
            }
            else
            {
                foreach (DiagramLink link in Links)
                    yield return link;
            }
        }

        public IEnumerable<DiagramItem> GetItemsAt(Rect rect)
        {
            if (EnableSpatialIndex)
            {
                EnsureInSyncWithItems();
                foreach (var item in spatialIndex.GetItemsIntersectingRect(rect))
                    yield return item;
            }
            else
            {
                // This is the only fallback that filters, keeping an item when rect intersects its
                // repaint rect obtained with false.
                foreach (DiagramItem item in Items)
                    if (rect.IntersectsWith(item.GetRepaintRect(false)))
                        yield return item;
            }
        }
    }
}
