/*
 * Static helpers over untyped ArrayLists for layout work: de-duplication, in-place replacement,
 * common members of two lists, and searches for overlapping rectangles between two lists. Both
 * overlap searches sort their input lists in place before scanning, so callers get those lists
 * back reordered.
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    internal class CollectionUtilities
    {
        /// <summary>
        /// Keeps the first occurrence of each item in the original order, testing equality through
        /// IndexOf, so two Rect values with equal coordinates count as duplicates. Example:
        /// [a,b,a,c] gives [a,b,c]; the input is left as it was.
        /// </summary>
        public static ArrayList RemoveDuplicates(ArrayList items)
        {
            ArrayList result = new ArrayList();
            for (int index = 0; index < items.Count; index++)
            {
                if (result.IndexOf(items[index]) < 0)
                {
                    result.Add(items[index]);
                }
            }
            return result;
        }

        /// <summary>
        /// Changes and returns the same list, not a copy. Remove drops the first equal item, which
        /// is the one at position, so newItem takes its slot: [a,b,c] with b replaced by x gives
        /// [a,x,c]. If oldItem is absent, the list is unchanged.
        /// </summary>
        public static ArrayList ReplaceItem(ArrayList items, object oldItem, object newItem)
        {
            int position = items.IndexOf(oldItem);
            ArrayList result = items;
            if (position >= 0)
            {
                result.Remove(oldItem);
                result.Insert(position, newItem);
            }
            return result;
        }

        /// <summary>
        /// matches follows the order of first, and an item repeated in first is repeated in
        /// matches.
        /// </summary>
        public static bool ContainsAnyMatch(ArrayList first, ArrayList second, out ArrayList matches)
        {
            matches = new ArrayList();
            foreach (object item in first)
            {
                if (second.Contains(item))
                {
                    matches.Add(item);
                }
            }
            if (matches.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first pair, in sorted order, whose overlap exceeds Tolerance.Epsilon in both
        /// width and height; pair then holds the rect from first followed by the rect from second.
        /// Every element must be a Rect, or the foreach cast throws InvalidCastException.
        /// </summary>
        public static bool FindFirstIntersectingPair(ArrayList first, ArrayList second, out ArrayList pair)
        {
            pair = new ArrayList();
            first.Sort(new NodePositionComparer(NodePositionComparer.ObjectSortMode.ByX));
            second.Sort(new NodePositionComparer(NodePositionComparer.ObjectSortMode.ByX));
            foreach (Rect rect in first)
            {
                foreach (Rect other in second)
                {
                    // Degenerate rects are screened out before IntersectsWith, which also reports
                    // bare edge contact; the later test on the overlap drops contacts and thin
                    // slivers.
                    if (rect.Height > Tolerance.Epsilon && other.Height > Tolerance.Epsilon && rect.Width > Tolerance.Epsilon && other.Width > Tolerance.Epsilon && !rect.IsEmpty && !other.IsEmpty && rect.IntersectsWith(other))
                    {
                        Rect overlap = rect;
                        overlap.Intersect(other);
                        if (!overlap.IsEmpty && overlap.Width > Tolerance.Epsilon && overlap.Height > Tolerance.Epsilon)
                        {
                            pair.Add(rect);
                            pair.Add(other);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects every qualifying pair as a flat list: pairs[2k] comes from first and
        /// pairs[2k+1] from second, and one rect may appear in several pairs. It sorts with
        /// RectComparer rather than the comparer FindFirstIntersectingPair uses.
        /// </summary>
        public static bool FindAllIntersectingPairs(ArrayList first, ArrayList second, out ArrayList pairs)
        {
            pairs = new ArrayList();
            first.Sort(new RectComparer(RectComparer.ComparerMode.ByX));
            second.Sort(new RectComparer(RectComparer.ComparerMode.ByX));
            foreach (Rect rect in first)
            {
                foreach (Rect other in second)
                {
                    if (rect.Height > Tolerance.Epsilon && other.Height > Tolerance.Epsilon && rect.Width > Tolerance.Epsilon && other.Width > Tolerance.Epsilon && !rect.IsEmpty && !other.IsEmpty && rect.IntersectsWith(other))
                    {
                        Rect overlap = rect;
                        overlap.Intersect(other);
                        if (!overlap.IsEmpty && overlap.Width > Tolerance.Epsilon && overlap.Height > Tolerance.Epsilon)
                        {
                            pairs.Add(rect);
                            pairs.Add(other);
                        }
                    }
                }
            }
            if (pairs.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
