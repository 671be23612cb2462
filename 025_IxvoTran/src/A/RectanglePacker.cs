/*
 * Packs PackItems into a preferred area by keeping a list of free rectangles. Each item is padded
 * by half the spacing, and items are sorted tallest first. Each item in turn takes a free space it
 * fits, and that space is split into the strips left around it. Items that fit nowhere are stacked
 * in a column to the right of the placed ones. Pack always returns true, and result holds copies
 * of the items with new Bounds, placed ones first.
 */
using System.Collections;
using System.Windows;

namespace A
{
    internal static class RectanglePacker
    {
        /// <summary>
        /// An empty items list gives an empty result. Every element of items must be a PackItem,
        /// because the foreach unboxes it.
        /// </summary>
        public static bool Pack(Size spacing, ArrayList items, out ArrayList result)
        {
            result = new ArrayList();
            if (items.Count == 0)
            {
                return true;
            }

            ArrayList paddedRects = new ArrayList();
            ArrayList sortedItems = new ArrayList();
            foreach (PackItem item in items)
            {
                // Padding example: a 40 x 20 item with spacing (10, 10) becomes 45 x 25. When the
                // item is written back, its position is moved in by 5 on each axis.
                Size paddedSize = new Size(item.Bounds.Width + spacing.Width / 2.0, item.Bounds.Height + spacing.Height / 2.0);
                Point location = new Point(item.Bounds.X, item.Bounds.Y);
                paddedRects.Add(new Rect(location, paddedSize));
                sortedItems.Add(item);
            }

            PackingMetrics metrics = new PackingMetrics();
            metrics.Measure(paddedRects, spacing.Width, spacing.Height);
            // The placement loop reads sortedItems[j] as the item for padded rect j. Both lists
            // therefore go through the same two sorts and must end in the same order.
            sortedItems.Sort(new SizeComparer(SizeComparer.SizeOrder.WidthDescending));
            sortedItems.Sort(new SizeComparer(SizeComparer.SizeOrder.HeightDescending));
            paddedRects.Sort(new SizeComparer(SizeComparer.SizeOrder.WidthDescending));
            paddedRects.Sort(new SizeComparer(SizeComparer.SizeOrder.HeightDescending));
            Rect preferredArea = metrics.PreferedArea;
            ArrayList freeSpaces = new ArrayList();
            freeSpaces.Add(preferredArea);
            Size halfSize = new Size(metrics.PreferedArea.Width / 2.0, metrics.PreferedArea.Height);
            Point halfLocation = new Point(metrics.PreferedArea.X + metrics.PreferedArea.Width / 2.0, metrics.PreferedArea.Y);
            Rect rightHalf = new Rect(halfLocation, halfSize);
            ArrayList candidates = new ArrayList();
            ArrayList placedRects = new ArrayList();
            ArrayList unplacedIndices = new ArrayList();
            for (int i = 0; i < paddedRects.Count; i++)
            {
                Rect rect = (Rect)paddedRects[i];
                Size size = new Size(rect.Width, rect.Height);
                candidates = new ArrayList();
                foreach (Rect space in freeSpaces)
                {
                    // The 0.02 tolerance lets a space count as fitting when it is short only by
                    // rounding error.
                    if (space.Width + 0.02 >= size.Width && space.Height + 0.02 >= size.Height)
                    {
                        candidates.Add(space);
                    }
                }

                Rect chosenSpace = Rect.Empty;
                RectGroup placedGroup = new RectGroup
                {
                    InfoArrayList = placedRects
                };
                if (candidates.Count > 0)
                {
                    chosenSpace = ChooseSpace(size, candidates, placedGroup.Bounds, metrics);
                }

                if (!chosenSpace.IsEmpty)
                {
                    double y = chosenSpace.Y;
                    double x;
                    // rightHalf covers the right half of the preferred area at full height.
                    // Example: with the area at X 0 and width 100, rightHalf spans 50 to 100. A 30
                    // x 10 item in a space from 40 to 80 overlaps it by 30, more than half of 40,
                    // so x = 80 - 30 = 50.
                    if (size.Width > size.Height && chosenSpace.Width < rightHalf.Width && chosenSpace.IntersectsWith(rightHalf))
                    {
                        Rect overlap = chosenSpace;
                        overlap.Intersect(rightHalf);
                        x = overlap.Width > (chosenSpace.Width / 2.0) ? chosenSpace.Right - size.Width : chosenSpace.X;
                    }
                    else
                    {
                        x = chosenSpace.X;
                    }

                    Point location = new Point(x, y);
                    rect = new Rect(location, size);
                    placedRects.Add(rect);
                    SpaceSplitter splitter = new SpaceSplitter
                    {
                        Bounds = rect,
                        EmptySpace = chosenSpace
                    };
                    // The chosen space is removed and replaced by the strips left around the item;
                    // Remove and Contains match Rects by value. SplitFreeSpaces then trims every
                    // other free space the item overlaps.
                    freeSpaces.Remove(splitter.EmptySpace);
                    foreach (Rect remaining in splitter.GetRemainingSpaces())
                    {
                        if (!freeSpaces.Contains(remaining))
                        {
                            freeSpaces.Add(remaining);
                        }
                    }

                    freeSpaces = SplitFreeSpaces(freeSpaces, splitter.Bounds);
                }
                else
                {
                    // An item with no fitting space still adds its unmoved padded rect. This keeps
                    // indices in placedRects aligned with paddedRects and sortedItems, and
                    // unplacedIndices marks the item to be skipped.
                    placedRects.Add(rect);
                    unplacedIndices.Add(i);
                }
            }

            Rect placedBounds = Rect.Empty;
            for (int j = 0; j < placedRects.Count; j++)
            {
                if (unplacedIndices.Contains(j))
                {
                    continue;
                }

                Rect placed = (Rect)placedRects[j];
                PackItem item = (PackItem)sortedItems[j];
                Size itemSize = new Size(item.Bounds.Width, item.Bounds.Height);
                Point itemLocation = new Point(placed.X + spacing.Width / 2.0, placed.Y + spacing.Height / 2.0);
                item.Bounds = new Rect(itemLocation, itemSize);
                result.Add(item);
                placedBounds = placedBounds.IsEmpty ? item.Bounds : Rect.Union(placedBounds, item.Bounds);
            }

            // Unplaced items stack downward from y = spacing.Height, each one starting where the
            // previous ends, with no gap added. Example: spacing 10, placedBounds.Right 200 and
            // heights 30 and 40 put them at (205, 10) and (205, 40).
            double nextY = spacing.Height / 2.0;
            for (int k = 0; k < unplacedIndices.Count; k++)
            {
                int index = (int)unplacedIndices[k];
                PackItem unplaced = (PackItem)sortedItems[index];
                Size unplacedSize = new Size(unplaced.Bounds.Width, unplaced.Bounds.Height);
                Point unplacedLocation = new Point((placedBounds.IsEmpty ? 0.0 : placedBounds.Right) + spacing.Width / 2.0, nextY + spacing.Height / 2.0);
                unplaced.Bounds = new Rect(unplacedLocation, unplacedSize);
                result.Add(unplaced);
                nextY += unplaced.Bounds.Height;
            }

            return true;
        }

        /// <summary>
        /// The default is the first candidate in freeSpaces order, which SplitFreeSpaces keeps
        /// sorted top to bottom. An item more than 1.5 times as wide as tall takes the leftmost
        /// candidate instead, or else the rightmost, when that candidate's height is within half of
        /// MinNodeHeight of the default's. Example: a 60 x 20 item with MinNodeHeight 20 switches
        /// to a leftmost space 55 high when the default is 50 high. The sorts reorder the caller's
        /// candidates list.
        /// </summary>
        private static Rect ChooseSpace(Size size, ArrayList candidates, Rect placedBounds, PackingMetrics metrics)
        {
            Rect chosen = (Rect)candidates[0];
            candidates.Sort(new ColumnOrderComparer(ColumnOrderComparer.ColumnOrder.LeftToRight));
            Rect first = (Rect)candidates[0];
            if (size.Width / size.Height > 1.5 && System.Math.Abs(first.Height - chosen.Height) <= metrics.MinNodeHeight / 2.0)
            {
                chosen = first;
                return chosen;
            }
            candidates.Sort(new ColumnOrderComparer(ColumnOrderComparer.ColumnOrder.RightToLeft));
            first = (Rect)candidates[0];
            if (size.Width / size.Height > 1.5 && System.Math.Abs(first.Height - chosen.Height) <= metrics.MinNodeHeight / 2.0)
            {
                chosen = first;
            }

            return chosen;
        }

        /// <summary>
        /// Iterates the original list and edits a clone, since changing an ArrayList during foreach
        /// throws. Each space the occupied rect overlaps is replaced by the strips around the
        /// overlap, and the result is sorted top to bottom.
        /// </summary>
        private static ArrayList SplitFreeSpaces(ArrayList spaces, Rect occupied)
        {
            ArrayList result = spaces.Clone() as ArrayList;
            foreach (Rect space in spaces)
            {
                if (!occupied.IntersectsWith(space))
                {
                    continue;
                }

                Rect overlap = occupied;
                overlap.Intersect(space);
                SpaceSplitter splitter = new SpaceSplitter
                {
                    Bounds = overlap,
                    EmptySpace = space
                };
                result.Remove(splitter.EmptySpace);
                foreach (Rect remaining in splitter.GetRemainingSpaces())
                {
                    if (!result.Contains(remaining))
                    {
                        result.Add(remaining);
                    }
                }
            }

            result.Sort(new RowOrderComparer(RowOrderComparer.RowOrder.TopToBottom));
            return result;
        }
    }
}
