/*
 * Packs layout items into free rectangles of a preferred area and writes each item's new position
 * back into its jxh rectangle. TryArrange pads every item by half of the given size and sorts
 * items and padded rects alike. It then places them one by one into spaces picked by ChooseSpace,
 * splitting the used space with SpaceSplitter and re-cutting overlapped spaces through
 * SplitIntersectingSpaces. Items that fit nowhere are stacked in a column to the right of the
 * placed ones.
 */
using IxvoTran.Diagramming.Wpf.Layout;
using System;
using System.Collections;
using System.Windows;

internal static class NodeArranger
{
    public static bool TryArrange(Size size, ArrayList nodesInfo, out ArrayList result)
    {
        result = new ArrayList();

        // Empty input returns true with an empty result.
        if (nodesInfo.Count == 0)
            return true;

        ArrayList nodesRects = new();
        ArrayList nodesRectsInfos = new();

        foreach (LayoutItem2 info in nodesInfo)
        {
            // Each slot grows by half of size in each dimension: a 40x20 item with size 10x10
            // becomes a 45x25 rect at the item's own X and Y.
            Size possibleRectSize = new(info.jxh.Width + size.Width / 2, info.jxh.Height + size.Height / 2);
            Point possibleRectLoc = new(info.jxh.X, info.jxh.Y);
            Rect possibleRect = new(possibleRectLoc, possibleRectSize);

            nodesRects.Add(possibleRect);
            nodesRectsInfos.Add(info);
        }

        // Create freeSpaces
        FreeSpaceManager freeSpaces = new();
        // jxt receives the rects before sorting, in input order; PreferedArea and MinNodeHeight
        // are read from the manager only after this call.
        freeSpaces.jxt(nodesRects, size.Width, size.Height);


        // Both lists get the identical pair of sorts because later loops pair index i of
        // nodesRects, placedRects and nodesRectsInfos; sorting only one would attach positions to
        // the wrong items.
        nodesRectsInfos.Sort(new NodeSortComparer(NodeSortComparer.SortKey.Width));
        nodesRectsInfos.Sort(new NodeSortComparer(NodeSortComparer.SortKey.Area));

        nodesRects.Sort(new NodeSortComparer(NodeSortComparer.SortKey.Width));
        nodesRects.Sort(new NodeSortComparer(NodeSortComparer.SortKey.Area));

        Rect preferedArea = freeSpaces.PreferedArea;
        ArrayList freeRects = new();
        freeRects.Add(preferedArea);
        // rightHalf is the right half of the preferred area: an area at (0,0) sized 200x100 gives
        // a 100x100 rect starting at x=100.
        Size rightHalfSize = new Size(freeSpaces.PreferedArea.Width / 2, freeSpaces.PreferedArea.Height);
        Point rightHalfLoc = new(freeSpaces.PreferedArea.X + freeSpaces.PreferedArea.Width / 2, freeSpaces.PreferedArea.Y);
        Rect rightHalf = new(rightHalfLoc, rightHalfSize);

        ArrayList fittingSpaces;
        ArrayList placedRects = new();
        ArrayList unplacedIndices = new();

        for (int i = 0; i < nodesRects.Count; i++)
        {
            Rect nodeRect = (Rect)nodesRects[i];

            Size nodeSize = new(nodeRect.Width, nodeRect.Height);
            fittingSpaces = new ArrayList();

            foreach (Rect space in freeRects)
            {
                // The 0.02 slack lets a 49.99-wide space still take a 50-wide node.
                if (space.Width + 0.02 >= nodeSize.Width && space.Height + 0.02 >= nodeSize.Height)
                    fittingSpaces.Add(space);
            }


            Rect chosenSpace = Rect.Empty;
            PlacementInfo placement;
            {
                placement = new();
                placement.InfoArrayList = placedRects;

                if (fittingSpaces.Count > 0)
                    chosenSpace = ChooseSpace(nodeSize, fittingSpaces, placement.Bounds, freeSpaces);



                if (!chosenSpace.IsEmpty)
                {
                    double y = chosenSpace.Y;
                    double x;

                    // A wide node in a narrow space lying mostly in the right half is pushed to
                    // the space's right edge: with rightHalf at x 100..200 and a space at x
                    // 90..150, the overlap is 50 wide, more than half of 60, so a 50-wide node
                    // gets x=100.
                    if (nodeSize.Width > nodeSize.Height && chosenSpace.Width < rightHalf.Width && chosenSpace.IntersectsWith(rightHalf))
                    {
                        Rect overlap = chosenSpace;
                        overlap.Intersect(rightHalf);

                        if (overlap.Width > chosenSpace.Width / 2)
                            x = chosenSpace.Right - nodeSize.Width;
                        else
                            x = chosenSpace.X;
                    }
                    else
                        x = chosenSpace.X;

                    Point location = new(x, y);
                    nodeRect = new(location, nodeSize);

                    placedRects.Add(nodeRect);

                    SpaceSplitter splitter = new();
                    splitter.Bounds = nodeRect;
                    splitter.EmptySpace = chosenSpace;

                    // The chosen space is replaced by the splitter's pieces; Contains compares
                    // Rect values, so equal pieces are not added twice.
                    freeRects.Remove(splitter.EmptySpace);
                    foreach (Rect space in splitter.jxw())
                    {
                        if (!freeRects.Contains(space))
                            freeRects.Add(space);
                    }
                    freeRects = SplitIntersectingSpaces(freeRects, splitter.Bounds);
                }
                else
                {
                    // The unmoved rect is still added so placedRects keeps one entry per sorted
                    // index; unplacedIndices marks it for the fallback column.
                    placedRects.Add(nodeRect);
                    unplacedIndices.Add(i);
                }
            }
        }

        Rect placedBounds = Rect.Empty;
        for (int i = 0; i < placedRects.Count; i++)
        {
            if (!unplacedIndices.Contains(i))
            {
                Rect nodeRect = (Rect)placedRects[i];
                LayoutItem2 info = (LayoutItem2)nodesRectsInfos[i];

                Size infoSize = new Size(info.jxh.Width, info.jxh.Height);
                // The stored position adds back the half-size offset and restores the unpadded
                // size: a node placed at (100,0) with size 10x10 and item size 40x20 ends at
                // (105,5) sized 40x20.
                Point infoLocation = new(nodeRect.X + size.Width / 2, nodeRect.Y + size.Height / 2);


                info.jxh = new Rect(infoLocation, infoSize);

                result.Add(info);

                if (placedBounds.IsEmpty)
                    placedBounds = info.jxh;
                else
                    placedBounds.Union(info.jxh);
            }
        }

        //now we can add the rest nodes:
        double nextY = size.Height / 2;
        for (int i = 0; i < unplacedIndices.Count; i++)
        {
            int index = (int)unplacedIndices[i];
            LayoutItem2 info = (LayoutItem2)nodesRectsInfos[index];

            Size infoSize = new Size(info.jxh.Width, info.jxh.Height);
            // Unplaced nodes form one column right of the placed group, each below the previous
            // one. If nothing was placed, placedBounds is Empty and the column starts at 0.
            Point infoLocation = new((placedBounds.IsEmpty ? 0.0 : placedBounds.Right) + size.Width / 2, nextY + size.Height / 2);

            info.jxh = new Rect(infoLocation, infoSize);

            result.Add(info);
            // nextY grows by the item's height only: with size 10x10, a first unplaced item of
            // height 30 sits at y=10 and the next at y=40.
            nextY += info.jxh.Height;
        }

        return true;
    }

    /// <summary>
    /// Returns the first rect as given unless the node is more than 1.5 times wider than tall; then
    /// the first rect under the Top ordering, or failing that the Left ordering, replaces it when
    /// its height is within MinNodeHeight/2 of the default's. Example: default height 50, candidate
    /// 45, MinNodeHeight 20 gives 5&lt;=10, so the candidate wins. The sorts reorder only the list
    /// passed in.
    /// </summary>
    static Rect ChooseSpace(Size size, ArrayList rects, Rect bounds, FreeSpaceManager freeSpaces)
    {
        Rect chosen = (Rect)rects[0];

        rects.Sort(new RectSortComparer(RectSortComparer.RectSortMode.Top));
        Rect candidate = (Rect)rects[0];

        if (size.Width / size.Height > 1.5 && Math.Abs(candidate.Height - chosen.Height) <= freeSpaces.MinNodeHeight / 2)
            chosen = candidate;
        else
        {
            rects.Sort(new RectSortComparer(RectSortComparer.RectSortMode.Left));
            candidate = (Rect)rects[0];
            if (size.Width / size.Height > 1.5 && Math.Abs(candidate.Height - chosen.Height) <= freeSpaces.MinNodeHeight / 2)
                chosen = candidate;
        }
        return chosen;
    }

    /// <summary>
    /// Walks the original list while editing a clone, because modifying an ArrayList during foreach
    /// throws InvalidOperationException.
    /// </summary>
    static ArrayList SplitIntersectingSpaces(ArrayList spaces, Rect bounds)
    {
        ArrayList newSpaces = (spaces.Clone() as ArrayList)!;
        Rect intersection;
        foreach (Rect space in spaces)
        {
            if (!bounds.IntersectsWith(space))
                continue;

            intersection = bounds;
            intersection.Intersect(space);

            SpaceSplitter splitter = new();
            splitter.Bounds = intersection;
            splitter.EmptySpace = space;

            newSpaces.Remove(space);

            foreach (Rect newSpace in splitter.jxw())
            {
                if (!newSpaces.Contains(newSpace))
                    newSpaces.Add(newSpace);
            }
        }
        // This Width ordering decides which fitting space comes first, and so the default choice
        // ChooseSpace starts from on the next placement.
        newSpaces.Sort(new FreeSpaceComparer(FreeSpaceComparer.FreeSpaceSortMode.Width));

        return newSpaces;
    }
}
