/*
 * Measures a list of node bounds and splits the area around them into free rectangles in two
 * passes, one sorted by y and one by x, storing each pass as a BoundsGroup in LayoutTensor. The
 * NodeList constructor drives the whole process: AnalyzeNodes gathers each bound and the extremes,
 * sets PreferedArea and CurrentArea, then BuildTensors runs FindEmptySpaces twice. FindEmptySpaces
 * starts from CurrentArea as a single free rectangle and, node by node, replaces every free
 * rectangle that node overlaps with pieces from EmptySpaceFinder. It also keeps node RuntimeData
 * lists stored under OrthogonalLayoutKeys in step with those splits. The fields are shared state
 * that each pass overwrites.
 */
using System;
using System.Collections;
using System.Windows;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    internal class SpaceLayoutEngine
    {
        /// <summary>
        /// Keys matched against INode.RuntimeData; values stored under them are cast to ArrayList
        /// of Rect during splitting.
        /// </summary>
        ArrayList orthogonalLayoutKeys = new ArrayList();
        string[] defaultKeys = { ResourceStrings.GetString(11871), ResourceStrings.GetString(11881), ResourceStrings.GetString(11924), ResourceStrings.GetString(11904), ResourceStrings.GetString(11914), ResourceStrings.GetString(11917), ResourceStrings.GetString(11953), ResourceStrings.GetString(11967), ResourceStrings.GetString(11940), ResourceStrings.GetString(11991) };

        /// <summary>
        /// maxRectX and maxRectY hold the furthest right and bottom edges, and minRectX and
        /// minRectY the nearest left and top. commonHeight and commonWidth become totals over all
        /// nodes, not averages.
        /// </summary>
        double maxRectSurface, minRectSurface, maxRectWidth, minRectWidth, maxRectHeight, minRectHeight, maxRectX, minRectX, maxRectY, minRectY, commonHeight, commonWidth, minNodeDistance;
        NodeList nodes;

        Rect preferedArea = Rect.Empty;
        Rect currentArea = Rect.Empty;
        /// <summary>
        /// Working list of the current pass; each FindEmptySpaces call replaces it, so BoundsGroups
        /// built earlier keep their own lists.
        /// </summary>
        ArrayList emptySpaces = new ArrayList();
        ArrayList objectsBounds = new ArrayList();
        /// <summary>
        /// Gathers the results of both passes, so an identical rectangle can appear in it twice.
        /// </summary>
        ArrayList allEmptySpaces;
        TensorSet layoutTensor = new TensorSet();

        /// <summary>
        /// Runs no analysis: nodes stays empty and LayoutTensor gets no groups.
        /// </summary>
        public SpaceLayoutEngine()
        {
            maxRectSurface = 0;
            minRectSurface = 0;
            maxRectWidth = 0;
            minRectWidth = 0;
            maxRectHeight = 0;
            minRectHeight = 0;
            maxRectX = 0;
            minRectX = 0;
            maxRectY = 0;
            minRectY = 0;
            emptySpaces = new ArrayList();
            objectsBounds = new ArrayList();
            nodes = new NodeList();
            commonHeight = 0;
            commonWidth = 0;
            minNodeDistance = 0;
            allEmptySpaces = new ArrayList();
            orthogonalLayoutKeys.AddRange(defaultKeys);
        }

        /// <summary>
        /// Runs the full analysis at construction; spacing.Width and spacing.Height act as the gaps
        /// used to size PreferedArea.
        /// </summary>
        public SpaceLayoutEngine(NodeList nodeList, Size spacing)
        {
            orthogonalLayoutKeys = new ArrayList();
            // This set of keys replaces the field-initialiser set before any analysis, so only
            // these keys are matched for this instance.
            defaultKeys = new[] { ResourceStrings.GetString(11971), ResourceStrings.GetString(12028), ResourceStrings.GetString(12099), ResourceStrings.GetString(12111), ResourceStrings.GetString(12145), ResourceStrings.GetString(12848), ResourceStrings.GetString(12879), ResourceStrings.GetString(13137), ResourceStrings.GetString(13120), ResourceStrings.GetString(13177) };
            preferedArea = Rect.Empty;
            currentArea = Rect.Empty;
            emptySpaces = new ArrayList();
            objectsBounds = new ArrayList();
            layoutTensor = new TensorSet();
            maxRectSurface = 0;
            minRectSurface = 0;
            maxRectWidth = 0;
            minRectWidth = 0;
            maxRectHeight = 0;
            minRectHeight = 0;
            maxRectX = 0;
            minRectX = 0;
            maxRectY = 0;
            minRectY = 0;
            emptySpaces = new ArrayList();
            objectsBounds = new ArrayList();
            allEmptySpaces = new ArrayList();
            nodes = nodeList;
            commonHeight = 0;
            commonWidth = 0;
            minNodeDistance = 0;
            orthogonalLayoutKeys.AddRange(defaultKeys);
            AnalyzeNodes(nodes, spacing.Width, spacing.Height);
        }

        /// <summary>
        /// Smallest distance between any endpoint of one interval and any endpoint of the other.
        /// Example: [0,10] and [14,20] give min(14,20,4,10) = 4; overlapping [0,10] and [5,20] give
        /// 5, not 0.
        /// </summary>
        private double MinEdgeGap(double start1, double end1, double start2, double end2)
        {
            return Math.Min(Math.Min(Math.Abs(start1 - start2), Math.Abs(start1 - end2)), Math.Min(Math.Abs(end1 - start2), Math.Abs(end1 - end2)));
        }

        /// <summary>
        /// The smaller of the horizontal and vertical edge gaps; two rects that share a left edge
        /// give 0 however far apart they are vertically.
        /// </summary>
        private double MinRectGap(Rect first, Rect second)
        {
            double horizontalGap = MinEdgeGap(first.X, first.Right, second.X, second.Right);

            double verticalGap = MinEdgeGap(first.Y, first.Bottom, second.Y, second.Bottom);
            return Math.Min(horizontalGap, verticalGap);
        }

        /// <summary>
        /// Returns silently if the list is empty or the first item is not a Rect, BoundsGroup or
        /// INode. A later unsupported item ends the loop early, leaving partial statistics and no
        /// areas or tensors.
        /// </summary>
        private void AnalyzeNodes(NodeList nodeList, double spacingX, double spacingY)
        {
            if (nodeList.Count <= 0)
            {
                return;
            }
            object first = nodeList[0];
            if (!(first is Rect))
            {
                if (!(first is BoundsGroup) && !(first is INode))
                {
                    return;
                }
            }
            Rect bounds;
            if (first is INode)
                bounds = (first as INode).Bounds;
            else if (first is BoundsGroup)
                bounds = (first as BoundsGroup).Bounds;
            else if (first is Rect)
                bounds = (Rect)first;
            else
                return;

            maxRectSurface = (bounds.Width * bounds.Height);
            minRectSurface = (bounds.Width * bounds.Height);
            maxRectWidth = bounds.Width;
            minRectWidth = bounds.Width;
            maxRectHeight = bounds.Height;
            minRectHeight = bounds.Height;

            maxRectX = bounds.Right;
            minRectX = bounds.X;
            maxRectY = bounds.Bottom;
            minRectY = bounds.Y;
            commonHeight = bounds.Height;
            commonWidth = bounds.Width;
            minNodeDistance = 0;
            nodes = nodeList;

            // Consecutive items must be of the same kind, because previous is cast to the same
            // type as current.
            object previous = first;
            // objectsBounds follows nodeList order here; FindEmptySpaces sorts it later.
            objectsBounds.Add(bounds);

            for (int index = 1; index < nodeList.Count; index++)
            {
                object current = nodeList[index];
                previous = nodeList[index - 1];
                if (!(current is Rect) && !(current is BoundsGroup) && !(current is INode))
                {
                    return;
                }
                Rect currentBounds, previousBounds;
                if (current is INode)
                {
                    currentBounds = (current as INode).Bounds;
                    previousBounds = (previous as INode).Bounds;
                }
                else if (current is BoundsGroup)
                {
                    currentBounds = (current as BoundsGroup).Bounds;
                    previousBounds = (previous as BoundsGroup).Bounds;
                }
                else if (current is Rect)
                {
                    currentBounds = (Rect)current;
                    previousBounds = (Rect)previous;
                }
                else
                    return;
                objectsBounds.Add(currentBounds);
                double surface = (currentBounds.Width * currentBounds.Height);
                // The totals start from the first item's size, so after the loop they cover every
                // item.
                commonWidth += currentBounds.Width;
                commonHeight += currentBounds.Height;
                if (currentBounds.Width > maxRectWidth)
                {
                    maxRectWidth = currentBounds.Width;
                }
                if (currentBounds.Width < minRectWidth)
                {
                    minRectWidth = currentBounds.Width;
                }
                if (currentBounds.Height > maxRectHeight)
                {
                    maxRectHeight = currentBounds.Height;
                }
                if (currentBounds.Height < minRectHeight)
                {
                    minRectHeight = currentBounds.Height;
                }
                if (currentBounds.Right > maxRectX)
                {
                    maxRectX = currentBounds.Right;
                }
                if (currentBounds.X < minRectX)
                {
                    minRectX = currentBounds.X;
                }
                if (currentBounds.Bottom > maxRectY)
                {
                    maxRectY = currentBounds.Bottom;
                }
                if (currentBounds.Y < minRectY)
                {
                    minRectY = currentBounds.Y;
                }
                if (surface > maxRectSurface)
                {
                    maxRectSurface = surface;
                }
                if (surface < minRectSurface)
                {
                    minRectSurface = surface;
                    bounds = currentBounds;
                }
                double distance = MinRectGap(currentBounds, previousBounds);
                if (minNodeDistance < distance)
                {
                    minNodeDistance = distance;
                }
            }
            // Example: 4 nodes averaging 50x30 with spacing 10x10 give ceil(sqrt 4) = 2,
            // preferredWidth (50+10)*2+10 = 130 and preferredHeight (30+10)*2+10 = 90.
            double averageWidth = commonWidth / nodeList.Count;

            double averageHeight = commonHeight / nodeList.Count;

            double preferredWidth = (averageWidth + spacingX) * Math.Ceiling(Math.Sqrt(nodeList.Count)) + spacingX;

            double preferredHeight = (averageHeight + spacingY) * Math.Ceiling(Math.Sqrt(nodeList.Count)) + spacingY;

            // The area is never narrower or shorter than the largest node.
            double areaWidth = Math.Max(maxRectWidth, preferredWidth);

            double areaHeight = Math.Max(maxRectHeight, preferredHeight);

            double minSize = 1;
            preferedArea = new Rect(spacingX, spacingY, areaWidth, areaHeight);

            // Adds a margin of the smallest node width on the left and right, and of the smallest
            // node height on the top and bottom, with each side at least 1. Example: nodes
            // spanning x 0..100 with smallest width 20 give x = -20, width 140, right edge 120.
            currentArea = new Rect(minRectX - minRectWidth, minRectY - minRectHeight, Math.Max(maxRectX + 2 * minRectWidth - minRectX, minSize), Math.Max(maxRectY + 2 * minRectHeight - minRectY, minSize));

            BuildTensors();
        }

        private void BuildTensors()
        {
            // The y pass runs first and its group goes to YInfoTensor; the x pass follows into
            // XInfoTensor. Each pass's direction string must equal one of the two that
            // FindEmptySpaces tests, or that pass stops at its first split.
            FindEmptySpaces(ResourceStrings.GetString(13224), 1);

            emptySpaces.Sort(new NodePositionComparer(NodePositionComparer.ObjectSortMode.ByY));
            allEmptySpaces.AddRange(emptySpaces);
            BoundsGroup group = new BoundsGroup();
            group.InfoArrayList = emptySpaces;
            LayoutTensor.YInfoTensor.Add(group);
            FindEmptySpaces(ResourceStrings.GetString(13276), 1);
            emptySpaces.Sort(new NodeAxisComparer(NodeAxisComparer.PointSortMode.ByX));
            allEmptySpaces.AddRange(emptySpaces);
            group = new BoundsGroup();
            group.InfoArrayList = emptySpaces;
            LayoutTensor.XInfoTensor.Add(group);
        }

        /// <summary>
        /// Loop iteration index pairs objectsBounds[index] with nodes[index], so the code relies on
        /// the two separate sorts below putting both lists in matching order. spaceOwners maps each
        /// free rectangle, keyed by Rect value, to the nodes that touch it.
        /// </summary>
        private bool FindEmptySpaces(string direction, double minSize)
        {
            // A fresh list each call; the previous pass's list stays referenced by its
            // BoundsGroup.
            emptySpaces = new ArrayList();
            emptySpaces.Add(currentArea);
            Hashtable spaceOwners = new Hashtable();
            ArrayList owners = new ArrayList();
            ArrayList splitSpaces = new ArrayList();
            bool updated = false;

            objectsBounds.Sort(new NodePositionComparer(NodePositionComparer.ObjectSortMode.ByY));

            nodes.Sort(new BoundsComparer(BoundsComparer.SortDirection.Ascending));

            for (int index = 0; index < objectsBounds.Count; index++)
            {
                Rect objectBounds = (Rect)objectsBounds[index];
                ArrayList hitSpaces = new ArrayList();
                // Hit spaces are collected first and changed afterwards, because removing from
                // emptySpaces inside this foreach would invalidate the enumerator.
                foreach (Rect space in emptySpaces)
                {
                    Rect overlap = space;
                    overlap.Intersect(objectBounds);
                    if (!overlap.IsEmpty)
                    {
                        // A shared edge yields an overlap of zero width but nonzero height, which
                        // still counts as a hit here.
                        if (overlap.Width != 0 || overlap.Height != 0)
                        {
                            hitSpaces.Add(space);
                            if (spaceOwners.Contains(space))
                            {
                                owners = (ArrayList)spaceOwners[space];
                            }
                            else
                            {
                                owners = new ArrayList();
                            }
                            owners.Add(nodes[index]);
                            spaceOwners[space] = owners;
                        }
                    }
                }
                foreach (Rect hitSpace in hitSpaces)
                {
                    Rect intersection = objectBounds;
                    intersection.Intersect(hitSpace);
                    EmptySpaceFinder finder = new EmptySpaceFinder();
                    finder.Bounds = intersection;
                    if (!intersection.IsEmpty || !(intersection.Width < minSize) || !(intersection.Height < minSize))
                    {
                        finder.EmptySpace = hitSpace;
                        emptySpaces.Remove(finder.EmptySpace);
                        // The direction decides which EmptySpaceFinder method produces the
                        // replacement pieces for the node.
                        if (direction == ResourceStrings.GetString(14195))
                        {
                            splitSpaces = finder.lty(nodes[index], minSize);
                        }
                        else if (direction == ResourceStrings.GetString(14197))
                        {
                            splitSpaces = finder.ltx(nodes[index], minSize);
                        }
                        else
                        {
                            // An unmatched direction abandons the pass, leaving emptySpaces partly
                            // split.
                            return false;
                        }
                        // Each piece is added to emptySpaces only once, and the current node is
                        // recorded as one of its owners.
                        foreach (Rect splitSpace in splitSpaces)
                        {
                            if (!emptySpaces.Contains(splitSpace))
                            {
                                emptySpaces.Add(splitSpace);
                            }
                            if (spaceOwners.Contains(splitSpace))
                            {
                                owners = (ArrayList)spaceOwners[splitSpace];
                            }
                            else
                            {
                                owners = new ArrayList();
                            }
                            if (!owners.Contains(nodes[index]))
                            {
                                owners.Add(nodes[index]);
                            }
                            spaceOwners[splitSpace] = owners;
                        }
                        // Only hit spaces that already had owners are handed on: each owning
                        // node's keyed RuntimeData lists that contain the hit space gain the
                        // pieces lying near that node.
                        if (spaceOwners.Contains(hitSpace))
                        {
                            updated = false;
                            owners = (ArrayList)spaceOwners[hitSpace];
                            for (int ownerIndex = 0; ownerIndex < owners.Count; ownerIndex++)
                            {
                                if (owners[ownerIndex] is INode)
                                {
                                    System.Collections.IDictionary runtimeData = (owners[ownerIndex] as INode).RuntimeData;
                                    Rect ownerBounds = (owners[ownerIndex] as INode).Bounds;
                                    // Iterates over a copy of RuntimeData so that writing
                                    // RuntimeData[entry.Key] inside the loop does not change the
                                    // collection being enumerated.
                                    foreach (System.Collections.DictionaryEntry entry in new Hashtable(runtimeData))
                                    {
                                        if (OrthogonalLayoutKeys.Contains(entry.Key))
                                        {
                                            ArrayList nodeSpaces = (ArrayList)entry.Value;
                                            if (nodeSpaces.Contains(hitSpace))
                                            {
                                                bool keyUpdated = false;
                                                foreach (Rect splitSpace in splitSpaces)
                                                {
                                                    Rect nearOverlap = splitSpace;
                                                    // Grows the node's bounds by minSize only on the
                                                    // left and top, since the right and bottom edges
                                                    // stay at X+Width and Y+Height. Example:
                                                    // (10,10,20,20) with minSize 1 becomes (9,9,21,21),
                                                    // whose right edge is still 30.
                                                    Rect inflatedBounds = new Rect(ownerBounds.X - minSize, ownerBounds.Y - minSize, ownerBounds.Width + minSize, ownerBounds.Height + minSize);
                                                    nearOverlap.Intersect(inflatedBounds);
                                                    if (!nearOverlap.IsEmpty)
                                                    {
                                                        if (nearOverlap.Width != 0 || nearOverlap.Height != 0)
                                                        {
                                                            if (!nodeSpaces.Contains(splitSpace))
                                                            {
                                                                nodeSpaces.Add(splitSpace);
                                                                updated = true;
                                                                keyUpdated = true;
                                                                ArrayList splitOwners;
                                                                if (spaceOwners.Contains(splitSpace))
                                                                {
                                                                    splitOwners = (ArrayList)spaceOwners[splitSpace];
                                                                }
                                                                else
                                                                {
                                                                    splitOwners = new ArrayList();
                                                                }
                                                                if (splitOwners.Count == 0 || !splitOwners.Contains(owners[ownerIndex]))
                                                                {
                                                                    splitOwners.Add(owners[ownerIndex]);
                                                                    spaceOwners[splitSpace] = splitOwners;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // The hit space leaves the node's list only after at
                                                // least one piece has been added, so a node never
                                                // loses a space without a replacement.
                                                if (keyUpdated)
                                                {
                                                    nodeSpaces.Remove(hitSpace);
                                                    if (owners[ownerIndex] is INode)
                                                    {
                                                        (owners[ownerIndex] as INode).RuntimeData[entry.Key] = nodeSpaces;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The old space's owner entry is dropped only when some node list was
                            // rewritten for it.
                            if (updated)
                            {
                                spaceOwners.Remove(hitSpace);
                            }
                        }
                        else
                        {
                            updated = false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The analysis runs inside the constructor, so setting keys afterwards has no effect on
        /// the tensors already built.
        /// </summary>
        public ArrayList OrthogonalLayoutKeys
        {
            get { return orthogonalLayoutKeys; }
            set { orthogonalLayoutKeys = value; }
        }

        public ArrayList AllEmptySpaces
        {
            get { return allEmptySpaces; }
            set { allEmptySpaces = value; }
        }

        /// <summary>
        /// Holds YInfoTensor and XInfoTensor, and each pass adds one BoundsGroup to one of them.
        /// </summary>
        public TensorSet LayoutTensor
        {
            get { return layoutTensor; }
            set { layoutTensor = value; }
        }

        public ArrayList ObjectsBounds
        {
            get { return objectsBounds; }
            set { objectsBounds = value; }
        }

        public Rect PreferedArea
        {
            get { return preferedArea; }
            set { preferedArea = value; }
        }

        public Rect CurrentArea
        {
            get { return currentArea; }
            set { currentArea = value; }
        }

        public double MinNodeDistance
        {
            get { return minNodeDistance; }
            set { minNodeDistance = value; }
        }

        public double MaxRectSurface
        {
            get { return maxRectSurface; }
            set { maxRectSurface = value; }
        }

        public double MinRectSurface
        {
            get { return minRectSurface; }
            set { minRectSurface = value; }
        }

        public double MaxRectWidth
        {
            get { return maxRectWidth; }
            set { maxRectWidth = value; }
        }

        public double MinRectWidth
        {
            get { return minRectWidth; }
            set { minRectWidth = value; }
        }

        public double MaxRectHeight
        {
            get { return maxRectHeight; }
            set { maxRectHeight = value; }
        }

        public double MinRectHeight
        {
            get { return minRectHeight; }
            set { minRectHeight = value; }
        }

        public double MaxRectX
        {
            get { return maxRectX; }
            set { maxRectX = value; }
        }

        public double MinRectX
        {
            get { return minRectX; }
            set { minRectX = value; }
        }

        public double MaxRectY
        {
            get { return maxRectY; }
            set { maxRectY = value; }
        }

        public double MinRectY
        {
            get { return minRectY; }
            set { minRectY = value; }
        }

        /// <summary>
        /// Returns the summed height of all analysed nodes, not an average.
        /// </summary>
        public double CommonHeigth
        {
            get { return commonHeight; }
            set { commonHeight = value; }
        }

        public double CommonWidth
        {
            get { return commonWidth; }
            set { commonWidth = value; }
        }

    }

}
