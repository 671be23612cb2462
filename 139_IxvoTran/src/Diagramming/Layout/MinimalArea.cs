/*
 * Packs rectangular nodes into a small area, ignoring their links, by placing them largest first
 * into free rectangles and splitting those rectangles around each placed node. Arrange pads each
 * node by the margins and uses AdditionalGraphProperty to size a starting free area. It keeps a
 * list of overlapping free rectangles: Obstacle cuts a rectangle into the pieces around a node,
 * and RecalculEmptySpaces re-cuts every rectangle the node overlaps, then sorts the list top to
 * bottom with YBoundsComparer. Nodes that fit no free rectangle are stacked in a column to the
 * right of the packed ones. MaxBoundsComparer and YBoundsComparer order the mixed object lists by
 * size or position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// Keeps no state between calls; every working list is local to one Arrange call.
    /// </summary>
    internal static class MinimalArea
    {
        /// <summary>
        /// Rearranges nodes in a minimal area, without bother for their links (uses an approximate algorithm)
        /// Fast enough
        /// </summary>
        /// <param name="margins">Horizontal and vertical gaps between the nodes</param>
        /// <param name="graphBounds">CoupleObjectBounds items holding the objects to arrange and their bounds</param>
        /// <param name="newGraphBounds">List that is created by the method, listing the bounds of the objects in the new arranged area</param>
        /// <returns>True if executed succesfully, false otherwise</returns>
        public static bool Arrange(Size margins, List<object> graphBounds, out List<object> newGraphBounds)
        {
            // The output list is created before the early return, so the caller gets an empty,
            // non-null list and true for empty input.
            newGraphBounds = new List<object>();

            if (graphBounds.Count == 0)
                return true;

            //preparing the list of nodes and additionaly the list of objects bounds with enlarged - including x and y gaps - width and height
            List<object> nodesBoundsEnlarged = new List<object>();
            List<object> coupleNodesBounds = new List<object>();

            // The foreach casts each item, so an item that is not a CoupleObjectBounds throws
            // InvalidCastException; the method has no path that returns false.
            foreach (CoupleObjectBounds cpl in graphBounds)
            {
                // Each node is padded by half of each gap on each side. Two neighbours together add one full
                // gap; for example, margins of 10 turn a 40 wide node into 50.
                Size sz = new Size(cpl.Bounds.Width + margins.Width, cpl.Bounds.Height + margins.Height);
                Point pt = new Point(cpl.Bounds.X, cpl.Bounds.Y);
                Rect rt = new Rect(pt, sz);
                nodesBoundsEnlarged.Add(rt);
                coupleNodesBounds.Add(cpl);
            }

            AdditionalGraphProperty addGraphProp = new AdditionalGraphProperty();
            // The preferred area is sized from the padded sizes, so it already includes the gaps
            // between nodes.
            addGraphProp.CalculAddtnlGraphProp(nodesBoundsEnlarged, margins.Width, margins.Height);

            //ordering in descending width and height
            coupleNodesBounds.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingWidth));
            // List.Sort is not stable, so this second sort sets the final order, by descending
            // height. Both lists are sorted with the same keys so that they end in the same order;
            // index i of placedNodes is later paired with coupleNodesBounds[i].
            coupleNodesBounds.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingHeight));

            nodesBoundsEnlarged.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingWidth));
            nodesBoundsEnlarged.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingHeight));

            //all emptySpaces at start
            Rect prefArea = addGraphProp.PreferedArea;
            List<object> allEmptySpaces = new List<object>();
            // At the start the whole preferred area is the only free rectangle; it is later split
            // into overlapping pieces.
            allEmptySpaces.Add(prefArea); //containing usual empty spaces

            // The right half of the preferred area, at full height, is used to push wide nodes
            // toward the right.
            Size prefHalfSize = new Size(addGraphProp.PreferedArea.Width / 2, addGraphProp.PreferedArea.Height);
            Point prefHalfPt = new Point(addGraphProp.PreferedArea.X + addGraphProp.PreferedArea.Width / 2, addGraphProp.PreferedArea.Y);
            Rect prefHalf4TotalHeight = new Rect(prefHalfPt, prefHalfSize);

            List<object> possibleEmptySpaces;
            List<object> placedNodes = new List<object>();
            // Holds boxed int indexes into placedNodes, not rectangles.
            List<object> nodesPlacedInNewRow = new List<object>(); //i.e. not in empty space
            int indexR;

            for (int i = 0; i < nodesBoundsEnlarged.Count; i++)
            {
                Rect nBound = (Rect)(nodesBoundsEnlarged[i]);
                Size nSize = new Size(nBound.Width, nBound.Height);

                possibleEmptySpaces = new List<object>();
                foreach (object obj in allEmptySpaces)
                {
                    Rect rect = (Rect)obj;
                    // The 0.02 tolerance lets a space fit a node that is a little larger, which
                    // absorbs the 0.01 pieces and rounding that the splitting leaves behind.
                    if (rect.Width + 0.02 >= nSize.Width && rect.Height + 0.02 >= nSize.Height)
                    {
                        possibleEmptySpaces.Add(rect);
                    }
                }

                Rect bestArea = Rect.Empty;
                InfoArray nodesBounds = new InfoArray();
                // The list is shared, not copied, so the bounds reflect every node placed so far.
                nodesBounds.InfoArrayList = placedNodes;
                if (possibleEmptySpaces.Count > 0)
                    bestArea = ReturnCloserEmptySpace(nSize, possibleEmptySpaces, nodesBounds.Bounds, addGraphProp);

                double newNodeX;
                double newNodeY;

                if (!bestArea.IsEmpty)
                {
                    //find the y-position
                    newNodeY = bestArea.Y;

                    //find x-position;
                    if (nSize.Width > nSize.Height && bestArea.Width < prefHalf4TotalHeight.Width
                        && Utilities.IntersectsWith(bestArea, prefHalf4TotalHeight))
                    {
                        // Example: with bestArea spanning X 100 to 160 and the right half starting
                        // at 120, the overlap is 40 wide, which is more than 30, so the node goes
                        // at 160 minus its width.
                        Rect tempRect = bestArea;
                        tempRect.Intersect(prefHalf4TotalHeight);
                        if (tempRect.Width > bestArea.Width / 2) // place it right
                            newNodeX = bestArea.Right - nSize.Width;
                        else
                            newNodeX = bestArea.X;
                    }
                    else
                    {
                        newNodeX = bestArea.X;
                    }

                    //find location
                    Point mPt = new Point(newNodeX, newNodeY);
                    Rect newBounds = new Rect(mPt, nSize);
                    // Added at index i in both branches, so placedNodes stays aligned with the
                    // sorted node lists.
                    placedNodes.Add(newBounds);

                    //recalculate emptyspaces
                    Obstacle mainObst = new Obstacle();
                    mainObst.Bounds = newBounds;
                    mainObst.EmptySpace = bestArea;

                    // List.Remove compares the boxed Rect by value, so the matching space is found
                    // even though it is a separate box.
                    allEmptySpaces.Remove(mainObst.EmptySpace);
                    // The pieces around the node replace the used space; a piece equal to an
                    // existing space is not added twice.
                    List<object> newSpaces = mainObst.RecalculEmptySpaces();
                    foreach (Rect rt in newSpaces)
                        if (!allEmptySpaces.Contains(rt))
                            allEmptySpaces.Add(rt);
                    // Free rectangles overlap each other, so other spaces that the new node covers
                    // must be cut as well, or later nodes could be placed on top of it.
                    allEmptySpaces = RecalculEmptySpaces(allEmptySpaces, mainObst.Bounds);
                }
                else
                {
                    // The padded rectangle keeps the index aligned; its position is ignored,
                    // because these nodes are moved into the column below.
                    placedNodes.Add(nBound);
                    nodesPlacedInNewRow.Add(i);
                }
            }

            Rect completeBounds = Rect.Empty;

            for (int i = 0; i < placedNodes.Count; i++)
            {
                if (nodesPlacedInNewRow.Contains(i))
                    continue;

                Rect temp = (Rect)placedNodes[i];
                // Unboxing a struct gives a copy, so changing Bounds here leaves the item in the
                // input list unchanged; only the copy added to newGraphBounds gets the new
                // position.
                CoupleObjectBounds coupleTemp = (CoupleObjectBounds)(coupleNodesBounds[i]);

                Size mSize = new Size(coupleTemp.Bounds.Width, coupleTemp.Bounds.Height);
                // Half a margin is added to move from the top-left of the padded slot to the
                // node's own box; its size goes back to the unpadded size.
                Point mPt = new Point(temp.X + margins.Width / 2, temp.Y + margins.Height / 2);

                coupleTemp.Bounds = new Rect(mPt, mSize);
                newGraphBounds.Add(coupleTemp);

                // completeBounds gathers the packed nodes so the column can start to its right.
                if (completeBounds.IsEmpty)
                    completeBounds = coupleTemp.Bounds;
                else
                    completeBounds.Union(coupleTemp.Bounds);
            }

            // Example: with margins of 10 the first column node lands at Y 10; a 40 high node
            // moves yPos from 5 to 55, so the next one lands at Y 60.
            double yPos = margins.Height / 2;
            for (int i = 0; i < nodesPlacedInNewRow.Count; i++)
            {
                indexR = (int)nodesPlacedInNewRow[i];
                Rect temp = (Rect)placedNodes[indexR];
                CoupleObjectBounds coupleTemp = (CoupleObjectBounds)(coupleNodesBounds[indexR]);
                Size mSize = new Size(coupleTemp.Bounds.Width, coupleTemp.Bounds.Height);
                // The preferred area is at least as wide as the widest padded node and twice as
                // tall as the tallest, so the first node always fits and completeBounds is set
                // whenever this loop runs.
                Point mPt = new Point(completeBounds.Right + margins.Width / 2, yPos + margins.Height / 2);

                coupleTemp.Bounds = new Rect(mPt, mSize);
                newGraphBounds.Add(coupleTemp);

                yPos += coupleTemp.Bounds.Height + margins.Height;
            }
            return true;
        }

        private static Rect ReturnCloserEmptySpace(Size size, List<object> possibleEmptySpaces, Rect CurrentBounds, AdditionalGraphProperty addGraphProp)
        {
            // The default is the first fitting space in list order; after the first placement the
            // list is sorted by Y and then X, so this is the topmost, leftmost fit.
            Rect bestRect = (Rect)possibleEmptySpaces[0];
            // Sorting changes only this per-node list, not allEmptySpaces.
            possibleEmptySpaces.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.Ascending));
            Rect helpRect = (Rect)possibleEmptySpaces[0];
            // Example: a 90 by 30 node has ratio 3, so the first space in this order replaces the
            // default when their heights differ by no more than half the smallest padded node
            // height. For a ratio of 1.5 or less, both tests fail and the default is kept.
            if (((size.Width / size.Height) > 1.5 && // then place it up or down on the right most X position
                Math.Abs(helpRect.Height - bestRect.Height) <= addGraphProp.MinNodeHeight / 2))
            {
                bestRect = helpRect;
            }
            else
            {
                // Reached only when the first test fails; the same test is then tried on the first
                // space in descending order.
                possibleEmptySpaces.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.Descending));
                helpRect = (Rect)possibleEmptySpaces[0];
                if (((size.Width / size.Height) > 1.5 && // then place it up or down on the left most X position
                Math.Abs(helpRect.Height - bestRect.Height) <= addGraphProp.MinNodeHeight / 2))
                    bestRect = helpRect;
            }

            return bestRect;
        }

        private static List<object> RecalculEmptySpaces(List<object> emptySpacesOld, Rect placedNodeBounds)
        {
            // Changes go to the copy so that the old list can be iterated safely while spaces are
            // removed and added.
            List<object> emptySpacesNew = Utilities.Clone(emptySpacesOld);

            foreach (Rect rec in emptySpacesOld)
            {
                if (Utilities.IntersectsWith(placedNodeBounds, rec))
                {
                    // Only the part of the node inside this space is used, so each space is cut
                    // around its own overlap.
                    Rect intersect = placedNodeBounds;
                    intersect.Intersect(rec);
                    Obstacle mainObst = new Obstacle();
                    mainObst.Bounds = intersect;
                    mainObst.EmptySpace = rec;
                    emptySpacesNew.Remove(mainObst.EmptySpace);
                    List<object> newSpaces = mainObst.RecalculEmptySpaces();
                    foreach (Rect r in newSpaces)
                        if (!emptySpacesNew.Contains(r))
                            emptySpacesNew.Add(r);
                }
            }
            // Sorting by Y and then X makes the first fitting space in the next round the topmost
            // and leftmost one.
            emptySpacesNew.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Ascending));
            return emptySpacesNew;
        }
    }

	/// <summary>
	/// Helper structure
	/// </summary>
    internal struct CoupleObjectBounds
    {
        /// <summary>
        /// As a struct stored in List&lt;object&gt;, every read yields a copy, so changes must be
        /// added back to a list to persist.
        /// </summary>
        public object Obj;
        public Rect Bounds;

        public CoupleObjectBounds(object obj, Rect bounds)
        {
            Obj = obj;
            Bounds = bounds;
        }
    }

    /// <summary>
    /// More advanced array abandoning with array functions and rect functions
    /// </summary>
    internal class InfoArray
    {
        private List<object> list;

        public InfoArray()
        {
            list = new List<object>();
        }

        public Rect GetBounds()
        {
            // For an empty list the loop is skipped and the result is Rect(0,0,0,0), not
            // Rect.Empty.
            double imax = 0, jmax = 0, imin = 0, jmin = 0;
            Rect bounds;

            if (list.Count > 0)
            {
                if (list[0] is Rect)
                    bounds = (Rect)list[0];
                else
                    return Rect.Empty;
                
                imax = bounds.Right;
                jmax = bounds.Bottom;
                imin = bounds.Left;
                jmin = bounds.Top;
            }

            // Any item that is not a Rect makes the whole result Rect.Empty.
            for (int i = 0; i < list.Count; i++)
            {
                if(list[i] is Rect)
                    bounds=(Rect) list[i];
                else
                    return Rect.Empty;

                if (imax < bounds.Right) imax = bounds.Right;
                if (jmax < bounds.Bottom) jmax = bounds.Bottom;
                if (imin > bounds.Left) imin = bounds.Left;
                if (jmin > bounds.Top) jmin = bounds.Top;
            }

            // The result is the union of all item rectangles, built from the extreme edges.
            return new Rect(imin, jmin, Math.Abs(imax - imin), Math.Abs(jmax - jmin));
        }

        public List<object> InfoArrayList
        {
            get { return list; }
            // The setter keeps the caller's list reference, so later changes to that list show up
            // in Bounds.
            set { list = value; }
        }

        public Rect Bounds
        {
            // Recomputed from the list on each read.
            get { return GetBounds(); }
        }

        public Point Center
        {
            get { return Utilities.Center(Bounds); }
        }
    }

	/// <summary>
	/// This class has common funcionality for helping in preprocesing steps
	/// </summary>
    internal class AdditionalGraphProperty
    {
        /// <summary>
        /// The extremes are filled in by CalculAddtnlGraphProp; the common values are sums over all
        /// nodes, not averages.
        /// </summary>
        private double _maxSurfase,
                       _minSurfase,
                       _maxWidth,
                       _minWidth,
                       _maxHeight,
                       _minHeight,
                       _commonHeight,
                       _commonWidth;

        /// <summary>
        /// Stays Rect.Empty until CalculAddtnlGraphProp runs with at least one node.
        /// </summary>
        private Rect _preferedArea = Rect.Empty;

        public AdditionalGraphProperty()
        {
            _maxSurfase = 0;
            _minSurfase = 0;
            _maxWidth = 0;
            _minWidth = 0;
            _maxHeight = 0;
            _minHeight = 0;
            _commonHeight = 0;
            _commonWidth = 0;
        }

        /// <summary>
        /// Method that can be used for initializing most of the PROPERTIES of this class
        /// as you run CalculAddtnlGraphProp(..) , all properties have assigned correctly calculated values
        /// </summary>
        /// <param name="nodes">List of rects, the bounds of the nodes to work with</param>
        /// <param name="xGap">X-space between the nodes; the width of free rectangle space</param>
        /// <param name="yGap">Y-space between the nodes; the height of free rectangle space</param>
        public void CalculAddtnlGraphProp(List<object> nodes, double xGap, double yGap)
        {
            // With no nodes, every value stays zero and PreferedArea stays empty.
            if (nodes.Count <= 0)
                return;

            Rect temp = (Rect)nodes[0];
            _maxSurfase = temp.Width * temp.Height;
            _minSurfase = temp.Width * temp.Height;
            _maxWidth = temp.Width;
            _minWidth = temp.Width;
            _maxHeight = temp.Height;
            _minHeight = temp.Height;
            _commonHeight = 0;
            _commonWidth = 0;

            double tempSurfase;

            foreach (Rect rect in nodes)
            {
                tempSurfase = rect.Width * rect.Height;
                // Each node adds one gap to the sums, so the average below already includes one
                // gap.
                _commonWidth += rect.Width + xGap;
                _commonHeight += rect.Height + yGap;

                if (rect.Width > _maxWidth) _maxWidth = rect.Width;
                if (rect.Width < _minWidth) _minWidth = rect.Width;
                if (rect.Height > _maxHeight) _maxHeight = rect.Height;
                if (rect.Height < _minHeight) _minHeight = rect.Height;
                if (tempSurfase > _maxSurfase) _maxSurfase = tempSurfase;

                if (tempSurfase < _minSurfase)
                {
                    _minSurfase = tempSurfase;
                    temp = rect;
                }
            }

            double commonAvWidth = _commonWidth / nodes.Count;
            double commonAvHeight = _commonHeight / nodes.Count;
            // Example: five nodes 50 wide with xGap 10 give a sum of 300 and an average of 60;
            // ceil(sqrt(5)) is 3, so the width is 70 times 3 plus 10, which is 220.
            double approxTotalWidth = (commonAvWidth + xGap) * Math.Ceiling(Math.Sqrt(nodes.Count)) + xGap;
            double approxTotalHeight = (commonAvHeight + yGap) * Math.Ceiling(Math.Sqrt(nodes.Count)) + yGap;

            double prefW = Math.Max(_maxWidth, approxTotalWidth);
            double prefH = Math.Max(_maxHeight, approxTotalHeight);

            // The area starts one gap in from the origin, and its height is doubled so that taller
            // layouts still have room.
            _preferedArea = new Rect(xGap, yGap, prefW, prefH * 2);
        }

        /// <summary>
        /// Represents a rectangle surface that will be tried to use when placing nodes in it
        /// </summary>
        public Rect PreferedArea
        {
            get { return _preferedArea; }
            set { _preferedArea = value; }
        }

        public double MaxNodeSurface
        {
            get { return _maxSurfase; }
            set { _maxSurfase = value; }
        }

        public double MinNodeSurface
        {
            get { return _minSurfase; }
            set { _minSurfase = value; }
        }

        public double MaxNodeWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        public double MinNodeWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }
        public double MaxNodeHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        public double MinNodeHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }

        /// <summary>
        /// Ot return real commonHeight divide it with nodes count
        /// </summary>
        public double CommonHeigth
        {
            get { return _commonHeight; }
            set { _commonHeight = value; }
        }

        /// <summary>
        /// To return real commonWidth divide it with nodes count
        /// </summary>
        public double CommonWidth
        {
            get { return _commonWidth; }
            set { _commonWidth = value; }
        }
    }

	/// <summary>
	/// This class represents information about laying obstacle - its bounds and its separation from free surface
	/// Used by methods that work with free surfaces
	/// </summary>
    internal class Obstacle
    {
        /// <summary>
        /// Bounds is the node or overlap being placed; emptySpace is the free rectangle it is cut
        /// from.
        /// </summary>
        private Rect obstacle;
        private Rect emptySpace;

        public Obstacle()
        {
            emptySpace = Rect.Empty;
            obstacle = Rect.Empty;
        }

        /// <summary>
        /// Gets the parts of the empty space that are not a part of the obstacle.
        /// </summary>
        /// <returns>The rectangles representing the four parts of the empty space.</returns>
        public List<object> RecalculEmptySpaces()
        {
            // Example: space (0,0,100,100) with node (0,0,40,30) gives the right piece
            // (40,0,60,100) and the lower piece (0,30,100,70); the left and upper pieces have zero
            // size and are dropped.
            List<object> newEmptySpaces = new List<object>();

            // up-right empty space
            Rect helpRect = new Rect(Bounds.Right,
                                     EmptySpace.Y,
                                     Math.Max(.01, Math.Abs(EmptySpace.Right - Bounds.Right)),
                                     EmptySpace.Height);
            // Math.Max keeps the size positive, which Rect requires, and a size of exactly 0.01
            // marks an empty piece that is then skipped.
            if (helpRect.Width > .01)
                newEmptySpaces.Add(helpRect);

            // down-right empty space
            helpRect = new Rect(EmptySpace.X,
                                Bounds.Bottom,
                                EmptySpace.Width,
                                Math.Max(.01, Math.Abs(EmptySpace.Bottom - Bounds.Bottom)));
            // Pieces span the full width or height of the space, so they overlap each other.
            if (helpRect.Height > .01)
                newEmptySpaces.Add(helpRect);

            // left empty space
            helpRect = new Rect(EmptySpace.X,
                                EmptySpace.Y,
                                Math.Max(.01, Math.Abs(Bounds.Left - EmptySpace.X)),
                                EmptySpace.Height);
            // Same sentinel test: a node flush with the left edge gives no left piece.
            if (helpRect.Width > .01)
                newEmptySpaces.Add(helpRect);

            // up empty space
            helpRect = new Rect(EmptySpace.X,
                                EmptySpace.Y,
                                EmptySpace.Width,
                                Math.Max(.01, Math.Abs(Bounds.Top - EmptySpace.Y)));
            // Same sentinel test for a node flush with the top edge.
            if (helpRect.Height > .01)
                newEmptySpaces.Add(helpRect);

            return newEmptySpaces;
        }

        /// <summary>
        /// Rectangle that represents bounds of the placed obstacle
        /// </summary>
        public Rect Bounds
        {
            get { return obstacle; }
            set { obstacle = value; }
        }

        /// <summary>
        /// The empty space before being assigned and placed.
        /// </summary>
        public Rect EmptySpace
        {
            get { return emptySpace; }
            set { emptySpace = value; }
        }
    }

	/// <summary>
	/// Implements an IComparer for objects that have bounds - Nodes, Rect
	/// objects are compared by their surface area, width or height.
	/// </summary>
    internal class MaxBoundsComparer : IComparer<object>
    {
        public enum SortOrder
        {
            AscendingSurface = 0,
            DescendingSurface = 1,
            AscendingWidth = 2,
            DescendingWidth = 3,
            AscendingHeight = 4,
            DescendingHeight = 5
        };

        /// <summary>
        /// Selects which measure is compared and in which direction; the parameterless constructor
        /// uses ascending surface.
        /// </summary>
        private MaxBoundsComparer.SortOrder _sortOrder;

        public MaxBoundsComparer()
        {
            _sortOrder = MaxBoundsComparer.SortOrder.AscendingSurface;
        }

        public MaxBoundsComparer(MaxBoundsComparer.SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(object x, object y)
        {
            // The reference check returns 0 for the same object; two separate boxes holding equal
            // values still reach the measure comparison below.
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            if (!(x is ShapeNode) && !(x is Rect) && !(x is InfoArray) && !(x is CoupleObjectBounds))
                return -1;
            if (!(y is ShapeNode) && !(y is Rect) && !(y is InfoArray) && !(y is CoupleObjectBounds))
                return -1;

			Rect xRect;
			if (x is ShapeNode || x is ShapeNode)
				xRect = (x as ShapeNode).Bounds;
			else if (x is InfoArray)
				xRect = (x as InfoArray).Bounds;
			else if (x is Rect)
				xRect = (Rect)x;
			else
				xRect = ((CoupleObjectBounds)x).Bounds;

			Rect yRect;
			if (y is ShapeNode)
				yRect = (y as ShapeNode).Bounds;
			else if (y is InfoArray)
				yRect = (y as InfoArray).Bounds;
			else if (y is Rect)
				yRect = (Rect)y;
			else
				yRect = ((CoupleObjectBounds)y).Bounds;

            // The surface is width times height, used only by the two surface orders.
            double xSize = xRect.Width * xRect.Height;
            double ySize = yRect.Width * yRect.Height;

            // Descending orders swap the arguments. Example: for DescendingHeight with heights 30
            // and 50, the 50 high item sorts first.
            if (_sortOrder == MaxBoundsComparer.SortOrder.AscendingSurface)
                return Comparer<object>.Default.Compare(xSize, ySize);
            else if (_sortOrder == MaxBoundsComparer.SortOrder.DescendingSurface)
                return Comparer<object>.Default.Compare(ySize, xSize);
            else if (_sortOrder == MaxBoundsComparer.SortOrder.AscendingWidth)
                return Comparer<object>.Default.Compare(xRect.Width, yRect.Width);
            else if (_sortOrder == MaxBoundsComparer.SortOrder.DescendingWidth)
                return Comparer<object>.Default.Compare(yRect.Width, xRect.Width);
            else if (_sortOrder == MaxBoundsComparer.SortOrder.AscendingHeight)
                return Comparer<object>.Default.Compare(xRect.Height, yRect.Height);
            else
                return Comparer<object>.Default.Compare(yRect.Height, xRect.Height);
        }
    }

	/// <summary>
	/// Implements an IComparer for objects that have bounds - Nodes, Rect
	/// objects are compared by their bounding rect's Y coordinate.
	/// </summary>
    internal class YBoundsComparer : IComparer<object>
    {
        public enum SortOrder
        {
            Ascending = 0,
            Descending = 1
        };

        private YBoundsComparer.SortOrder _sortOrder;

        public YBoundsComparer()
        {
            _sortOrder = YBoundsComparer.SortOrder.Ascending;
        }

        public YBoundsComparer(YBoundsComparer.SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(object x, object y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            if (!(x is ShapeNode) && !(x is InfoArray) && !(x is Rect) && !(x is CoupleObjectBounds))
                return -1;
            if (!(y is ShapeNode) && !(y is InfoArray) && !(y is Rect) && !(y is CoupleObjectBounds))
                return -1;

			Rect xRect;
			if (x is ShapeNode)
				xRect = (x as ShapeNode).Bounds;
			else if (x is InfoArray)
				xRect = (x as InfoArray).Bounds;
			else if (x is Rect)
			   xRect = (Rect)x;
			else
				xRect = ((CoupleObjectBounds)x).Bounds;

			Rect yRect;
			if (y is ShapeNode)
				yRect = (y as ShapeNode).Bounds;
			else if (y is InfoArray)
				yRect = (y as InfoArray).Bounds;
			else if (y is Rect)
				yRect = (Rect)y;
			else
				yRect = ((CoupleObjectBounds)y).Bounds;

            // Rounding to two decimals makes coordinates that differ by rounding noise compare as
            // equal.
            double xx = Math.Round(xRect.X, 2);
            double yx = Math.Round(yRect.X, 2);
            double xy = Math.Round(xRect.Y, 2);
            double yy = Math.Round(yRect.Y, 2);

            if (_sortOrder == YBoundsComparer.SortOrder.Ascending)
            {
                // Items with equal Y are ordered by ascending X.
                if (xy == yy)
                    return Comparer<object>.Default.Compare(xx, yx);
                return Comparer<object>.Default.Compare(xy, yy);
            }
            else
            {
                // The descending order reverses only Y; ties on Y are still broken by ascending X.
                if (xy == yy)
                    return Comparer<object>.Default.Compare(xx, yx);
                return Comparer<object>.Default.Compare(yy, xy);
            }
        }
    }
}
