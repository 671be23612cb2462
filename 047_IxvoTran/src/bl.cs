/*
 * Geometry and list helpers for arranging rectangles and points: key/value access on tree-map
 * nodes, set-like operations on ArrayLists, point and segment arithmetic, and grouping of
 * rectangles. An ItemGroup derives its bounds from members that may be Rects, nested ItemGroups or
 * ITreeMapNodes, recomputing them on each access. GroupSet walks a list of such items and packs
 * consecutive runs that share a Y, share an X or intersect the run's first item into ItemGroups,
 * which it appends to its Rows or Columns lists. The grouping calls must run before FindRowGroup
 * or FindColumnGroup can find anything, and the input order decides which items form a run.
 * Several helpers reorder or edit the ArrayList they are given instead of copying it.
 */
using System;
using System.Collections;
using Microsoft.Maui.Graphics;
internal class DictionaryHelper
{
    /// <summary>
    /// Returns false only for a null node; otherwise it assigns through the data indexer and
    /// reports success.
    /// </summary>
    public static bool TrySet(ITreeMapNode node, object key, object value) {
        if (node == null)
            return false;

        node.data[key] = value;
        return true;
    }

    public static bool TryGet(ITreeMapNode node, object key, out object value) {
        // value is null on every failure path, so callers can rely on it even when the result is
        // false.
        value = null;
        if (node == null) {
            return false;
        }
        if (!ContainsKey(node, key)) {
            return false;
        }
        value = node.data[key];
        return true;
    }

    /// <summary>
    /// Expects a non-null node; TryGet checks for null before it calls this.
    /// </summary>
    public static bool ContainsKey(ITreeMapNode node, object key) {
        return node.data.Contains(key);
    }
}
internal class ListHelper
{
// Returns the arraylist without its repeating elements
    public static System.Collections.ArrayList Distinct(System.Collections.ArrayList list) {
        // Keeps the first occurrence of each element in its original order, using Equals through
        // IndexOf, so the cost grows with the square of the count; for example [3,1,3,2,1] gives
        // [3,1,2].
        System.Collections.ArrayList result = new System.Collections.ArrayList();
        // For each element - ei, add it if the (e0,...,ei-1) doesn't contain it yet.
        for (int i = 0; i < list.Count; i++) {
            if (result.IndexOf(list[i]) < 0) {
                result.Add(list[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Replaces only the first occurrence of oldItem and keeps its position; for example [a,b,c,b]
    /// with b replaced by x becomes [a,x,c,b], and a list without oldItem comes back unchanged.
    /// </summary>
    public static System.Collections.ArrayList ReplaceItem(System.Collections.ArrayList list, object oldItem, object newItem) {
        // find the index of element oldItem
        int index = list.IndexOf(oldItem);
        // result refers to the same list, so the caller's list is edited in place and returned.
        System.Collections.ArrayList result = list;
        // if the key is found we replace it by the value
        if (index >= 0) {
            // Remove deletes the first match, which sits at index, so inserting at index puts
            // newItem back in the same slot.
            result.Remove(oldItem);
            result.Insert(index, newItem);
        }
        return result;
    }

    /// <summary>
    /// Order follows first, and duplicates in first are kept; for example first [1,2,2,3] and
    /// second [2,3] give [2,2,3] and true.
    /// </summary>
    public static bool IntersectLists(System.Collections.ArrayList first, System.Collections.ArrayList second, out System.Collections.ArrayList common) {
        common = new System.Collections.ArrayList();
        foreach (object item in first) {
            if (second.Contains(item)) {
                common.Add(item);
            }
        }
        if (common.Count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Both input lists are reordered in place by RectOrderComparer before scanning, so the sorted
    /// order decides which pair is found first.
    /// </summary>
    public static bool FirstOverlappingPair(System.Collections.ArrayList left, System.Collections.ArrayList right, out System.Collections.ArrayList pairs) {
        // list of pairs (Rect in left and Rect from the right)
        pairs = new System.Collections.ArrayList();
        // sort rects in array, left, by y axis ascending
        left.Sort(new RectOrderComparer(RectOrderComparer.RowSortDirection.Descending));
        // sort rects in array right, also by y axis ascending
        right.Sort(new RectOrderComparer(RectOrderComparer.RowSortDirection.Descending));
        // going through the rects
        foreach (Rect ri in left) {
            foreach (Rect rj in right) {
                // Rects whose width or height is not above Epsilon are skipped, so degenerate
                // rects never form a pair.
                if (ri.Height > GeometryConstants.Epsilon && rj.Height > GeometryConstants.Epsilon && ri.Width > GeometryConstants.Epsilon && rj.Width > GeometryConstants.Epsilon && ri.IntersectsWith(rj)) {
                    Rect riXrj = ri;
                    riXrj = riXrj.Intersect(rj);
                    if (riXrj.Width > GeometryConstants.Epsilon && riXrj.Height > GeometryConstants.Epsilon) {
                        // On success pairs holds exactly two entries, the left rect followed by
                        // the right rect, and the scan stops there.
                        pairs.Add(ri);
                        pairs.Add(rj);
                        return true;
                    }
                }
            }
        }
        // return empty
        return false;
    }

// Returns all pairs of rects which directly intersect
    public static bool AllOverlappingPairs(System.Collections.ArrayList left, System.Collections.ArrayList right, out System.Collections.ArrayList pairs) {
        // list of pairs (Rect in left and Rect from the right)
        pairs = new System.Collections.ArrayList();
        // Both lists are reordered in place with AreaComparer, which sets the order in which pairs
        // are recorded.
        left.Sort(new AreaComparer(AreaComparer.AreaSortMode.AreaDescending));
        right.Sort(new AreaComparer(AreaComparer.AreaSortMode.AreaDescending));
        // going through the rects
        foreach (Rect ri in left) {
            foreach (Rect rj in right) {
                if (ri.Height > GeometryConstants.Epsilon && rj.Height > GeometryConstants.Epsilon && ri.Width > GeometryConstants.Epsilon && rj.Width > GeometryConstants.Epsilon && ri.IntersectsWith(rj)) {
                    Rect riXrj = ri;
                    riXrj = riXrj.Intersect(rj);
                    if (riXrj.Width > GeometryConstants.Epsilon && riXrj.Height > GeometryConstants.Epsilon) {
                        // Pairs are stored flat: entries at even positions come from left and the
                        // entry after each comes from right, and a rect appears once for every
                        // partner it overlaps.
                        pairs.Add(ri);
                        pairs.Add(rj);
                    }
                }
            }
        }
        // True when at least one pair was found; pairs is never null.
        if (pairs.Count > 0)
            return true;
        return false;
    }
}
internal class PointMath
{
    /// <summary>
    /// Min plus half the absolute difference equals the average of each coordinate; for example
    /// (2,8) and (6,4) give (4,6).
    /// </summary>
    public static Point Midpoint(Point first, Point second) {
        return new Point(Math.Min(first.X, second.X) + Math.Abs(first.X - second.X) / 2, Math.Min(first.Y, second.Y) + Math.Abs(first.Y - second.Y) / 2);
    }
// Returns a partition of the (A, B) distance, s.t. its length is D
    public static Point OffsetAlongSegment(Point source, Point target, double distance, bool fromSource) {
        // The tolerance is e raised to -12, about 6e-6, used to treat a near-zero X difference as
        // a vertical segment.
        double eps = Math.Pow(Math.E, -12);
        double x = 0, y = 0, slope = 0;
        // For a vertical segment x stays at target.X and y moves by distance in the direction of
        // the Y difference; if both points coincide, Math.Sign is zero and the point itself is
        // returned.
        if (Math.Abs(target.X - source.X) < eps) {
            x = target.X;
            slope = target.Y - source.Y;
            if (fromSource)
                y = source.Y + Math.Sign(slope) * distance;
            else
                y = target.Y - Math.Sign(slope) * distance;
            return new Point(x, y);
        }
        // The step along the line is split into deltaX = distance / sqrt(slope² + 1) and deltaY =
        // slope * deltaX, so the step length is distance.
        slope = (target.Y - source.Y) / (target.X - source.X);
        double deltaX, deltaY;
        // With slope -1 this gives the same step as the general formula, deltaX =
        // sqrt(distance²/2) and deltaY = -deltaX.
        if (Math.Abs(slope + 1) < eps) {
            deltaX = (double)Math.Sqrt(distance * distance / 2);
            deltaY = -deltaX;
        } else {
            // Example: source (0,0), target (3,4), distance 2.5 gives slope 4/3, deltaX = 1.5,
            // deltaY = 2, so the point from source is (1.5,2).
            deltaX = (double)Math.Sqrt(distance * distance / (slope * slope + 1));
            deltaY = slope * deltaX;
        }
        // Multiplying by the sign of the X difference turns the step toward the other endpoint;
        // distance is not clamped, so a value longer than the segment passes beyond it.
        if (fromSource) {
            x = source.X + Math.Sign(target.X - source.X) * deltaX;
            y = source.Y + Math.Sign(target.X - source.X) * deltaY;
        } else {
            x = target.X - Math.Sign(target.X - source.X) * deltaX;
            y = target.Y - Math.Sign(target.X - source.X) * deltaY;
        }
        return new Point(x, y);
    }

    public static double Distance(Point first, Point second) {
        return (double)Math.Sqrt((second.X - first.X) * (second.X - first.X) + (second.Y - first.Y) * (second.Y - first.Y));
    }

    public static double Distance3D(IxvoTran.Layout.Point3D first, IxvoTran.Layout.Point3D second) {
        return (double)Math.Sqrt((second.X - first.X) * (second.X - first.X) + (second.Y - first.Y) * (second.Y - first.Y) + (second.Z - first.Z) * (second.Z - first.Z));
    }

    /// <summary>
    /// extra is added under the root in squared units; for example (0,0), (3,4) and extra 11 give
    /// sqrt(36) = 6.
    /// </summary>
    public static double DistanceWithExtra(Point first, Point second, double extra) {
        return (double)Math.Sqrt((second.X - first.X) * (second.X - first.X) + (second.Y - first.Y) * (second.Y - first.Y) + extra);
    }

    /// <summary>
    /// Only a list of exactly two Point entries changes: [a,b] becomes [a,midpoint,b] in the same
    /// list instance; any other list is returned untouched.
    /// </summary>
    internal static System.Collections.ArrayList InsertMidpoint(System.Collections.ArrayList points) {
        if (points.Count != 2)
            return points;
        if (!(points[0] is Point) || !(points[1] is Point))
            return points;
        Point first = (Point)points[0];
        Point second = (Point)points[1];
        Point middle = PointMath.Midpoint(first, second);
        points.Insert(1, middle);
        return points;
    }

    /// <summary>
    /// Same as InsertMidpoint for a PointList, without the type checks since the entries are
    /// Points.
    /// </summary>
    internal static IxvoTran.Layout.PointList InsertMidpointList(IxvoTran.Layout.PointList points) {
        if (points.Count != 2)
            return points;
        Point first = points[0];
        Point second = points[1];
        Point middle = PointMath.Midpoint(first, second);
        points.Insert(1, middle);
        return points;
    }
}
internal class SegmentMath
{
    /// <summary>
    /// With solveForX, finds the X where the line through start and end reaches probe.Y; otherwise
    /// finds the Y at probe.X. The span check applies only to the vertical or horizontal case;
    /// other results lie on the infinite line.
    /// </summary>
    public static bool TryIntersectSegment(bool solveForX, Point start, Point end, Point probe, out double result) {
        double eps = Math.Pow(Math.E, -12);
        result = 0;
        double deltaX = end.X - start.X;
        double deltaY = end.Y - start.Y;
        if (solveForX) {
            // Vertical lines
            if (Math.Abs(deltaX) < eps) {
                // A vertical segment yields start.X only when probe.Y lies within its Y range.
                if (SegmentMath.IsWithinSpan(start, end, probe.Y, false)) {
                    result = start.X;
                    return true;
                }
                return false;
            }
            // lines are parallel
            if (Math.Abs(deltaY) < eps) {
                return false;
            }
            // Example: start (0,0), end (4,2), probe.Y 1 gives 4/2 * 1 + 0 = 2.
            result = deltaX / deltaY * (probe.Y - start.Y) + start.X;
        } else {
            // horizontal lines
            if (Math.Abs(deltaY) < eps) {
                if (SegmentMath.IsWithinSpan(start, end, probe.X, true)) {
                    result = start.Y;
                    return true;
                }
                return false;
            }
            // lines are parallel
            if (Math.Abs(deltaX) < eps) {
                return false;
            }
            // Example: start (0,0), end (4,2), probe.X 2 gives 2/4 * 2 + 0 = 1.
            result = deltaY / deltaX * (probe.X - start.X) + start.Y;
        }
        return true;
    }

    /// <summary>
    /// Inclusive range test on X or Y, independent of endpoint order; for example first.X 5,
    /// second.X 1 and value 1 return true.
    /// </summary>
    public static bool IsWithinSpan(Point first, Point second, double value, bool alongX) {
        if (alongX) {
            return value - Math.Min(first.X, second.X) >= 0 && value - Math.Max(first.X, second.X) <= 0;
        }
        return value - Math.Min(first.Y, second.Y) >= 0 && value - Math.Max(first.Y, second.Y) <= 0;
    }
}
internal class ItemGroup
{
    private System.Collections.ArrayList members;

    public ItemGroup() {
        members = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Returns IxvoTran.Empty.Rect as soon as any member has an unsupported type; an empty group
    /// yields a rect at (0,0) with zero size.
    /// </summary>
    public Rect ComputeBounds() {
        double right = 0, bottom = 0, left = 0, top = 0;
        Rect bounds;
        // if contains at least 1 rect
        if (Members.Count > 0) {
            object first = Members[0];
            // The extremes are seeded from the first member so that min and max start from a real
            // rect rather than from zero.
            if (!(first is Rect) && !(first is ItemGroup) && !(first is Rect) && !(first is ITreeMapNode))
                return IxvoTran.Empty.Rect;
            if (first is ITreeMapNode) {
                bounds = (first as ITreeMapNode).Bounds;
            } else if (first is ItemGroup) {
                bounds = (first as ItemGroup).Bounds;
            } else if (first is Rect) {
                bounds = (Rect)first;
            } else if (first is Rect) {
                bounds = (Rect)first;
            } else
                return IxvoTran.Empty.Rect;

            right = bounds.Right;
            bottom = bounds.Bottom;
            left = bounds.Left;
            top = bounds.Top;
        }
        // Starts again at index 0, so the first member is compared with itself, which leaves the
        // extremes unchanged.
        for (int i = 0; i < Members.Count; i++) {
            object item = Members[i];
            if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                return IxvoTran.Empty.Rect;
            if (item is ITreeMapNode) {
                bounds = (item as ITreeMapNode).Bounds;
            } else if (item is ItemGroup) {
                // Nested groups contribute through their own Bounds, which recurse into their
                // members.
                bounds = (item as ItemGroup).Bounds;
            } else if (item is Rect) {
                bounds = (Rect)item;
            } else if (item is Rect) {
                bounds = (Rect)item;
            } else
                return IxvoTran.Empty.Rect;

            if (right < bounds.Right)
                right = bounds.Right;
            if (bottom < bounds.Bottom)
                bottom = bounds.Bottom;
            if (left > bounds.Left)
                left = bounds.Left;
            if (top > bounds.Top)
                top = bounds.Top;
        }
        // Example: members (0,0,10,10) and (5,-2,10,4) give left 0, top -2, right 15, bottom 10,
        // so Rect(0,-2,15,12).
        return new Rect(left, top, Math.Abs(right - left), Math.Abs(bottom - top));
    }

    public System.Collections.ArrayList Members {
        get {
            return members;
        }
        set {
            members = value;
        }
    }

    /// <summary>
    /// Recomputed from Members on every read, so changes to the list show up immediately, at the
    /// cost of a full pass each time.
    /// </summary>
    public Rect Bounds {
        get {
            return ComputeBounds();
        }
    }

    public Point Center {
        get {
            // Reads Bounds once so the center uses a single computed rect.
            Rect bounds = this.Bounds;
            return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
        }
    }
}
/// <summary>
/// Rows and Columns hold ItemGroup objects; the Find methods cast every entry to ItemGroup.
/// </summary>
internal class GroupSet
{
    private System.Collections.ArrayList rows;
    private System.Collections.ArrayList columns;

    public GroupSet() {
        rows = new System.Collections.ArrayList();
        columns = new System.Collections.ArrayList();
    }

    public System.Collections.ArrayList Rows {
        get {
            return rows;
        }
        set {
            rows = value;
        }
    }

    public System.Collections.ArrayList Columns {
        get {
            return columns;
        }
        set {
            columns = value;
        }
    }

    /// <summary>
    /// Groups only consecutive items whose Y is within 2 * Epsilon of the run's first item, so
    /// equal-Y items separated by others form separate groups. Each run is appended to Columns.
    /// </summary>
    public void GroupRowsByY(System.Collections.ArrayList items) {
        int index = 0;
        while (index < items.Count) {
            ItemGroup group = new ItemGroup();
            Rect first, current;
            object item = items[index];
            if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                return;
            if (item is ITreeMapNode) {
                first = (item as ITreeMapNode).Bounds;
            } else if (item is ItemGroup) {
                first = (item as ItemGroup).Bounds;
            } else if (item is Rect) {
                first = (Rect)item;
            } else if (item is Rect) {
                first = (Rect)item;
            } else
                return;
            // j starts at index, so the run's first item is compared with itself and joins
            // whenever the tolerance is non-negative, which advances index and ends the outer
            // loop.
            for (int j = index; j < items.Count; j++) {
                item = items[j];
                if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                    return;
                if (item is ITreeMapNode) {
                    current = (item as ITreeMapNode).Bounds;
                } else if (item is ItemGroup) {
                    current = (item as ItemGroup).Bounds;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else
                    return;
                if (Math.Abs(first.Y - current.Y) <= 2 * GeometryConstants.Epsilon) {
                    // The group stores each item's bounds Rect, not the original object, so later
                    // look-ups match against Rect values.
                    group.Members.Add(current);
                    index++;
                } else
                    break;
            }
            if (group.Members.Count != 0) {
                Columns.Add(group);
            }
        }
    }

    /// <summary>
    /// Mirror of GroupRowsByY comparing X instead of Y; each run is appended to Rows.
    /// </summary>
    public void GroupColumnsByX(System.Collections.ArrayList items) {
        int index = 0;
        while (index < items.Count) {
            ItemGroup group = new ItemGroup();
            Rect first, current;
            object item = items[index];
            if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                return;
            if (item is ITreeMapNode) {
                first = (item as ITreeMapNode).Bounds;
            } else if (item is ItemGroup) {
                first = (item as ItemGroup).Bounds;
            } else if (item is Rect) {
                first = (Rect)item;
            } else if (item is Rect) {
                first = (Rect)item;
            } else
                return;
            for (int j = index; j < items.Count; j++) {
                item = items[j];
                if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                    return;
                if (item is ITreeMapNode) {
                    current = (item as ITreeMapNode).Bounds;
                } else if (item is ItemGroup) {
                    current = (item as ItemGroup).Bounds;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else
                    return;
                if (Math.Abs(first.X - current.X) <= 2 * GeometryConstants.Epsilon) {
                    group.Members.Add(current);
                    index++;
                } else
                    break;
            }
            if (group.Members.Count != 0) {
                this.Rows.Add(group);
            }
        }
    }

    /// <summary>
    /// A run continues while each next item intersects the run's first item, not the previous one,
    /// and each run is appended to Columns.
    /// </summary>
    public void GroupIntersectingRows(System.Collections.ArrayList items) {
        int index = 0;
        while (index < items.Count) {
            ItemGroup group = new ItemGroup();
            Rect first, current;
            object item = items[index];
            if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                return;
            if (item is ITreeMapNode) {
                first = (item as ITreeMapNode).Bounds;
            } else if (item is ItemGroup) {
                first = (item as ItemGroup).Bounds;
            } else if (item is Rect) {
                first = (Rect)item;
            } else if (item is Rect) {
                first = (Rect)item;
            } else
                return;
            for (int j = index; j < items.Count; j++) {
                item = items[j];
                if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                    return;
                if (item is ITreeMapNode) {
                    current = (item as ITreeMapNode).Bounds;
                } else if (item is ItemGroup) {
                    current = (item as ItemGroup).Bounds;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else
                    return;
                if (first.IntersectsWith(current)) {
                    group.Members.Add(current);
                    index++;
                } else
                    break;
            }
            if (group.Members.Count != 0) {
                Columns.Add(group);
            } else {
                // If the first item does not intersect itself, for example when it has zero width,
                // the group stays empty and index is advanced here so the loop still ends.
                index++;
            }
        }
    }

    /// <summary>
    /// Same as GroupIntersectingRows, but each run is appended to Rows.
    /// </summary>
    public void GroupIntersectingColumns(System.Collections.ArrayList items) {
        int index = 0;
        while (index < items.Count) {
            ItemGroup group = new ItemGroup();
            Rect first, current;
            object item = items[index];
            if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                return;
            if (item is ITreeMapNode) {
                first = (item as ITreeMapNode).Bounds;
            } else if (item is ItemGroup) {
                first = (item as ItemGroup).Bounds;
            } else if (item is Rect) {
                first = (Rect)item;
            } else if (item is Rect) {
                first = (Rect)item;
            } else
                return;
            for (int j = index; j < items.Count; j++) {
                item = items[j];
                if (!(item is Rect) && !(item is ItemGroup) && !(item is Rect) && !(item is ITreeMapNode))
                    return;
                if (item is ITreeMapNode) {
                    current = (item as ITreeMapNode).Bounds;
                } else if (item is ItemGroup) {
                    current = (item as ItemGroup).Bounds;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else if (item is Rect) {
                    current = (Rect)item;
                } else
                    return;
                if (first.IntersectsWith(current)) {
                    group.Members.Add(current);
                    index++;
                } else
                    break;
            }
            if (group.Members.Count != 0) {
                this.Rows.Add(group);
            } else {
                index++;
            }
        }
    }

    /// <summary>
    /// Returns the first row group whose members contain item by Equals; when none matches, group
    /// is a new empty ItemGroup that is not in Rows.
    /// </summary>
    public bool FindRowGroup(object item, out ItemGroup group) {
        group = new ItemGroup();
        ItemGroup candidate = new ItemGroup();
        for (int i = 0; i < rows.Count; i++) {
            candidate = (ItemGroup)rows[i];
            if (candidate.Members.Contains(item)) {
                group = candidate;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same search over Columns; on a miss, group is a new empty ItemGroup that is not in Columns.
    /// </summary>
    public bool FindColumnGroup(object item, out ItemGroup group) {
        group = new ItemGroup();
        ItemGroup candidate = new ItemGroup();
        for (int i = 0; i < columns.Count; i++) {
            candidate = (ItemGroup)columns[i];
            if (candidate.Members.Contains(item)) {
                group = candidate;
                return true;
            }
        }
        return false;
    }
}
