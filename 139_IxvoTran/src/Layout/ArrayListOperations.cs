/*
 * Helpers for untyped object lists: dropping duplicates, replacing one element, intersecting two
 * lists, and finding overlapping rectangles between two lists. The rectangle methods sort both
 * input lists in place with comparers from elsewhere before testing every pair. They skip any
 * rectangle whose width or height is at most Constants.E, and count an overlap only when the
 * intersection is wider and taller than Constants.E. No method keeps state between calls.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout {
    internal class ArrayListOperations {
        /// <summary>
        /// Builds a new list holding the first occurrence of each element in input order, for
        /// example [a,b,a,c,b] gives [a,b,c]. Matching uses IndexOf, so it follows Equals and costs
        /// quadratic time. The input list is not changed.
        /// </summary>
        public static List<object> Unique(List<object> arry) {
            int indCrrnt;
            List<object> arrlTmp = new List<object>();

            for (int i = 0; i < arry.Count; ++i) {
                indCrrnt = arrlTmp.IndexOf(arry[i]);
                if (indCrrnt >= 0) {
                    continue;
                }

                arrlTmp.Add(arry[i]);
            }

            return arrlTmp;
        }

        public static List<object> Replace(List<object> arry, object old, object newObj) {
            int ind = arry.IndexOf(old);

            // This is the same list object, not a copy, so the caller's list is modified and then
            // returned.
            List<object> arrlTmp = arry;

            // Only the first match is replaced. Remove deletes that same first match, so inserting
            // at ind puts newObj in its slot: [a,b,c] with b to x gives [a,x,c]. If old is absent,
            // the list is returned unchanged.
            if (ind >= 0) {
                arrlTmp.Remove(old);
                arrlTmp.Insert(ind, newObj);
            }

            return arrlTmp;
        }

        /// <summary>
        /// Keeps the elements of arry1 that arry2 also contains, in arry1 order and with arry1
        /// duplicates kept. Returns true only if at least one was found.
        /// </summary>
        public static bool Intersection(List<object> arry1, List<object> arry2, out List<object> arryTmp) {
            arryTmp = new List<object>();
            foreach (object o in arry1)
                if (arry2.Contains(o))
                    arryTmp.Add(o);

            if (arryTmp.Count > 0)
                return true;

            return false;
        }

        public static bool RectangleElementIntersection(List<object> arry1, List<object> arry2, out List<object> arryTmp) {
            arryTmp = new List<object>();

            // Sorting changes the callers' lists, and because the method stops at the first hit,
            // the sort order decides which overlapping pair is reported.
            arry1.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Descending));
            arry2.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Descending));

            Rect rectTemp;

            // The typed foreach unboxes each element, so any element that is not a Rect throws
            // InvalidCastException.
            foreach (Rect rect1 in arry1) {
                foreach (Rect rect2 in arry2) {
                    if (rect1.Height <= Constants.E ||
                        rect2.Height <= Constants.E ||
                        rect1.Width <= Constants.E ||
                        rect2.Width <= Constants.E ||
                        rect1.IsEmpty ||
                        rect2.IsEmpty)
                        continue;

                    if (IxvoTran.Diagramming.Utilities.IntersectsWith(rect1, rect2)) {
                        // Rect is a struct, so Intersect changes only this copy and rect1 keeps
                        // its original bounds.
                        rectTemp = rect1;
                        rectTemp.Intersect(rect2);

                        if (!rectTemp.IsEmpty && rectTemp.Width > Constants.E && rectTemp.Height > Constants.E) {
                            // The output always holds exactly rect1 then rect2 when the method
                            // returns true.
                            arryTmp.Add(rect1);
                            arryTmp.Add(rect2);

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike RectangleElementIntersection, this collects every overlapping pair, so one
        /// rectangle can appear many times in arryTmp.
        /// </summary>
        public static bool RectangleElementIntersectionAll(List<object> arry1, List<object> arry2, out List<object> arryTmp) {
            arryTmp = new List<object>();

            arry1.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));
            arry2.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));

            Rect rectTemp;

            foreach (Rect rect1 in arry1) {
                foreach (Rect rect2 in arry2) {
                    if (rect1.Height <= Constants.E ||
                        rect2.Height <= Constants.E ||
                        rect1.Width <= Constants.E ||
                        rect2.Width <= Constants.E ||
                        rect1.IsEmpty ||
                        rect2.IsEmpty)
                        continue;

                    if (IxvoTran.Diagramming.Utilities.IntersectsWith(rect1, rect2)) {
                        rectTemp = rect1;
                        rectTemp.Intersect(rect2);

                        if (!rectTemp.IsEmpty && rectTemp.Width > Constants.E && rectTemp.Height > Constants.E) {
                            arryTmp.Add(rect1);
                            arryTmp.Add(rect2);
                        }
                    }
                }
            }

            if (arryTmp.Count > 0)
                return true;

            return false;
        }
    }
}
