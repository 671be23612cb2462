/*
 * Packs a set of object/rect couples into a compact area by placing them into free rectangles.
 * Arrange pads every rect by half of lastArrangedSize, gets a starting free region from
 * AdditionalGraphProperty and places the padded rects tallest first. Each goes into a fitting free
 * rectangle chosen by FindMysteriousBounds, after which the free list is rebuilt with Obstacle
 * strips and SortObstacles. Couples that fit nowhere are stacked in a column to the right of the
 * placed ones, and the results are copies of the couples with moved bounds, collected in
 * preResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Diagramming.Layout
{
    internal static class MinimalArea
    {
        /// <summary>
        /// Slack allowed when checking whether a free rectangle is large enough, so sizes that
        /// differ only by rounding still fit.
        /// </summary>
        private const double Tolerant = 0.02;
        /// <summary>
        /// Width-to-height ratio above which an item counts as wide and may go to a free rectangle
        /// at the left or right end.
        /// </summary>
        private const double MaxRectRatio = 1.5;

        /// <summary>
        /// Always returns true. The loop body ends in a return, so it runs once, and an empty
        /// coupleReferences yields an empty preResult; every item must be a boxed
        /// CoupleObjectBounds.
        /// </summary>
        public static bool Arrange(Windows.Foundation.Size lastArrangedSize, List<object> coupleReferences,
            out List<object> preResult)
        {
            preResult = new();

            for (; coupleReferences.Count != 0;)
            {
                var rollList = new List<object>();
                var couples = new List<object>();

                // create information for each site
                foreach (var couple in coupleReferences)
                {
                    CoupleObjectBounds coup = (CoupleObjectBounds)couple;
                    // Padding each rect by half the gap in both directions gives placed items a
                    // margin that is removed again when results are built. Example: a 40x30 couple
                    // with lastArrangedSize 10x8 becomes 45x34.
                    rollList.Add(new Windows.Foundation.Rect(
                        new Windows.Foundation.Point(coup.bounds.X, coup.bounds.Y),
                        new Windows.Foundation.Size(
                            coup.bounds.Width + (lastArrangedSize.Width / 2),
                            coup.bounds.Height + (lastArrangedSize.Height / 2))));
                    couples.Add(coup);
                }

                // summarize the information
                AdditionalGraphProperty info = new AdditionalGraphProperty();
                info.CalculateAgma(rollList, lastArrangedSize.Width, lastArrangedSize.Height);

                //sort the couples and information
                couples.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.WidthDescending));
                // Later steps pair rollList[k] with couples[k], so both lists need the same order;
                // every height is padded by the same amount, so the descending-height sort that
                // runs last orders both alike.
                couples.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.HeightDescending));
                rollList.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.WidthDescending));
                rollList.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.HeightDescending));

                Windows.Foundation.Rect agma = info.Agma;
                // 0. Put it on the list of obstacles.
                var obstacles = new List<object>();
                // The whole starting region is the first free rectangle.
                obstacles.Add(agma);

                // 0.1. Make "expensive" test sites.
                double halfWidtMax = info.Agma.Width / 2;
                double maxHeight = info.Agma.Height;
                Windows.Foundation.Size mySize = new(halfWidtMax, maxHeight);

                // r covers the right half of the starting region at full height; wide items whose
                // site lies mostly inside it are pushed to that site's right edge.
                var p = new Windows.Foundation.Point(info.Agma.X + info.Agma.Width / 2, info.Agma.Y);
                var r = new Windows.Foundation.Rect(p, mySize);

                List<object> infos = new();
                List<object> positions = new();
                List<object> itemsToRemove = new();

                // personal site for everyone / 
                // calculate all the coordinates from all couples with a min. width and height difference
                for (int k = 0; k < rollList.Count; k++)
                {
                    Windows.Foundation.Rect q = (Windows.Foundation.Rect)rollList[k];
                    Windows.Foundation.Size actSize = new Windows.Foundation.Size(q.Width, q.Height);

                    infos = new List<object> { };
                    // A free rectangle is a candidate only if it is at least the item's size, less
                    // the tolerance, in both dimensions.
                    foreach (Windows.Foundation.Rect s in obstacles)
                        if ((s.Width + MinimalArea.Tolerant >= actSize.Width) &&
                            (s.Height + MinimalArea.Tolerant >= actSize.Height))
                            infos.Add((Windows.Foundation.Rect)s);

                    Windows.Foundation.Rect mysterious = Windows.Foundation.Rect.Empty;
                    InfoArray arr = new InfoArray();
                    // Shares the positions list itself, so its union always covers everything
                    // placed so far.
                    arr.bounds = (List<object>)positions;

                    if (infos.Count > 0)
                        mysterious = MinimalArea.FindMysteriousBounds(actSize, infos, arr.UnionRect, info);

                    // An empty result means no candidate fitted; the unplaced rect is still added
                    // to positions so indexes stay aligned, and k is remembered in itemsToRemove.
                    if (!mysterious.IsEmpty)
                    {
                        double right, y;
                        y = mysterious.Y;

                        if ((actSize.Width > actSize.Height) && (mysterious.Width < r.Width))
                        {
                            if (Utilities.RectsIntersect(mysterious, r))
                            {
                                var rect = mysterious;
                                rect.Intersect(r);

                                // When more than half of the site lies in the right half, the item
                                // is aligned to the site's right edge; otherwise it keeps to the
                                // site's left edge.
                                if (rect.Width > mysterious.Width / 2)
                                    right = mysterious.Right - actSize.Width;
                                else
                                    right = mysterious.X;
                            }
                            else
                                right = mysterious.X;
                        }
                        else
                            right = mysterious.X;

                        Windows.Foundation.Point pos = new(right, y);
                        Windows.Foundation.Rect pZw = new(pos, actSize);
                        positions.Add(pZw);

                        Obstacle ostacl = new();
                        ostacl.avorban1 = pZw;
                        ostacl.avorban2 = mysterious;

                        // The chosen site is replaced by the strips of it left around the placed
                        // rect, without duplicates, before SortObstacles cuts the placed rect out
                        // of every other free rectangle it overlaps.
                        obstacles.Remove(ostacl.avorban2);
                        foreach (Windows.Foundation.Rect carta in ostacl.GetRectsFromObstacle())
                        {
                            if (!obstacles.Contains(carta))
                                obstacles.Add(carta);
                        }
                        obstacles = MinimalArea.SortObstacles(obstacles, ostacl.avorban1);
                    }
                    else
                    {
                        positions.Add(q);
                        itemsToRemove.Add(k);
                    }
                }

                // pPlan collects the union of the placed results; the column of unplaced items is
                // positioned against its right edge.
                Windows.Foundation.Rect pPlan = Windows.Foundation.Rect.Empty;
                for (int i = 0; i < positions.Count; i++)
                {
                    if (!itemsToRemove.Contains(i))
                    {
                        Windows.Foundation.Rect node = (Windows.Foundation.Rect)positions[i];
                        CoupleObjectBounds lt = (CoupleObjectBounds)couples[i];
                        Windows.Foundation.Size range = new(lt.bounds.Width, lt.bounds.Height);
                        Windows.Foundation.Point pStart = new(node.X + lastArrangedSize.Width / 2,
                            node.Y + lastArrangedSize.Height / 2);
                        // lt is a copy of the struct in couples, so only the copy added to
                        // preResult gets the new bounds. Shifting by half the gap removes the
                        // padding: the 45x34 example placed at (4,6) ends as (9,10,40,30).
                        lt.bounds = new Windows.Foundation.Rect(pStart, range);
                        preResult.Add(lt);

                        //create the union rect
                        if (pPlan.IsEmpty)
                            pPlan = lt.bounds;
                        else
                            pPlan.Union(lt.bounds);
                    }
                }

                //remove invisable couples and place them somewhere else
                double ok = lastArrangedSize.Height / 2d;
                int temp;
                // Unplaced couples form a column one gap right of pPlan, starting at y =
                // lastArrangedSize.Height, each directly below the previous one; they keep their
                // size and follow the placed ones in preResult.
                for (temp = 0; temp < itemsToRemove.Count; temp++)
                {
                    int val = (int)itemsToRemove[temp];
                    Windows.Foundation.Rect stor = (Windows.Foundation.Rect)positions[val];
                    CoupleObjectBounds lt = (CoupleObjectBounds)couples[val];
                    var range = new Windows.Foundation.Size(lt.bounds.Width, lt.bounds.Height);
                    var pStart = new Windows.Foundation.Point(pPlan.Right + lastArrangedSize.Width / 2d,
                        ok + lastArrangedSize.Height / 2d);
                    lt.bounds = new Windows.Foundation.Rect(pStart, range);
                    preResult.Add(lt);
                    ok += lt.bounds.Height;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Picks a site from candidates that all fit the item; the first candidate, in the order
        /// SortObstacles left, is the default. If the item's width/height exceeds MaxRectRatio, the
        /// leftmost candidate is returned at once when its height is within MinHeight/2 of the
        /// default's, otherwise the rightmost is used under the same test. Example: a 60x20 item
        /// has ratio 3, so it may go to an edge site. Sorting reorders the caller's candidate list,
        /// which is rebuilt for every item.
        /// </summary>
        private static Windows.Foundation.Rect FindMysteriousBounds(Windows.Foundation.Size actSize,
            List<object> availableSite, Windows.Foundation.Rect myAgglomerations, AdditionalGraphProperty info)
        {
            var result = (Windows.Foundation.Rect)availableSite[0];

            availableSite.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.XAscending));
            var rect = (Windows.Foundation.Rect)availableSite[0];

            double sitio = actSize.Width / actSize.Height;
            if (sitio > MinimalArea.MaxRectRatio)
            {
                if (Math.Abs(rect.Height - result.Height) <= info.MinHeight / 2)
                    return rect;
            }

            availableSite.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.XDescending));
            var seite = (Windows.Foundation.Rect)availableSite[0];

            if (actSize.Width / actSize.Height > MaxRectRatio)
                if (Math.Abs(seite.Height - result.Height) <= info.MinHeight / 2)
                    result = seite;

            return result;
        }

        /// <summary>
        ///   replaces all items that intersect the new rect by their remaining parts
        /// </summary>
        private static List<object> SortObstacles(List<object> obstacles, Windows.Foundation.Rect newInsertRect)
        {
            List<object> newObs = Utilities.CopyList(obstacles);

            foreach (Windows.Foundation.Rect rectInList in obstacles)
            {
                if (Utilities.RectsIntersect(newInsertRect, rectInList))
                {
                    Windows.Foundation.Rect unionRect = newInsertRect;
                    unionRect.Intersect(rectInList);

                    Obstacle newObst = new Obstacle();
                    newObst.avorban1 = unionRect;
                    newObst.avorban2 = rectInList;

                    newObs.Remove(rectInList);
                    foreach (Windows.Foundation.Rect m in newObst.GetRectsFromObstacle())
                    {
                        if (!newObs.Contains(m))
                            newObs.Add(m);
                    }
                }
            }

            newObs.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.YAscending));
            return newObs;
        }
    }
}
