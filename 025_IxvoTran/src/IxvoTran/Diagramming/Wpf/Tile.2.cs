/*
 * Splits a rectangle into a tree of tiles around obstacle rectangles. It then links each leaf tile
 * to the leaves that border it, and lets callers look up tiles and neighbours by point.
 * AddObstacle cuts a leaf into a grid of up to 3x3 children and marks the middle child as an
 * obstacle; later rectangles are passed down to the children they meet. ComputeNeighbors must run
 * after all obstacles are added, because it fills the neighbors lists that FindNeighbor,
 * FindNearestNeighbor and Merge read. Merge joins two leaves into a new tile and rewires their
 * neighbours' lists. It marks both old tiles removed with a mergedInto link, and FindTile and
 * Resolve follow that link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using A;

namespace IxvoTran.Diagramming.Wpf
{
    //single non-overlap tile
    //or compose of several non-overlap tiles
    internal class Tile
    {
        //delegate for selecting tile axes
        private delegate double AxisSelector(Tile tile);
        //delegate for selecting tile neighbors
        private delegate void NeighborAction(Tile tile1, Tile tile2);

        /// <summary>
        /// Every constructor takes the next value of the static counter as id. Ids therefore follow
        /// creation order across all tiles, including tiles made by Merge.
        /// </summary>
        public Tile(double left, double top, double right, double bottom)
        {
            rect = new NAA(left, top, right, bottom);
            id = nextId++;
        }

        public Tile(NAA R)
        {
            rect = R;
            id = nextId++;
        }

        public NAA DRect { get { return rect; } }

        /// <summary>
        /// Calls are accepted in any order, but each one only refines the tree built so far. An
        /// empty rectangle, or a tile that is already an obstacle, is left unchanged.
        /// </summary>
        public void AddObstacle(NAA R)
        {
            if (obstacle || R.IsEmpty)
                //already a complete obstacle tile
                return;

            // When NAA.W holds, the whole tile becomes an obstacle and any existing grid is
            // dropped, so FindTile, Draw and CollectTiles then treat it as one leaf.
            if (NAA.W(rect, R))
            {
                //the entire rectangle is a single obstacle tile
                obstacle = true;
                children = null;
                return;
            }

            // Each child receives only NAA.AA of its own rect and R, never R itself, and each
            // child splits itself independently.
            if (children != null)
            {
                //has been split, push the rectangle into the smaller tiles
                foreach (Tile tile in children)
                    if (tile.rect.K(R))
                        //do not push into tiles that don't intersect the rect
                        tile.AddObstacle(NAA.AA(tile.rect, R));

                return;
            }

            //initialize the horizontal and vertical split axes
            int rows = 3;
            int cols = 3;

            // Example: rect.O=0, rect.J=10, R.O=0, R.J=4 gives {0,0,4,10}. If YAA.O(0,0) holds but
            // YAA.O(0,4) and YAA.O(4,10) do not, cols becomes 2.
            double[] vSplit = new double[] { rect.O, R.O, R.J, rect.J };

            for (int i = -1; i <= 1; i++)
                if (YAA.O(vSplit[i + 1], vSplit[i + 2]))
                    cols--;

            double[] hSplit = new double[] { rect.U, R.U, R.I, rect.I };

            for (int i = -1; i <= 1; i++)
                if (YAA.O(hSplit[i + 1], hSplit[i + 2]))
                    rows--;

            //compute the dimensions and the position of this tile in the grid
            int centerRow = YAA.O(hSplit[0], hSplit[1]) ? 0 : 1;
            int centerCol = YAA.O(vSplit[0], vSplit[1]) ? 0 : 1;

            //create a new grid of tiles, and split this tile into several smaller tiles
            children = new Tile[rows, cols];

            // row and col run from -1 to 1 relative to the obstacle band. Continuing the example,
            // col -1 is skipped, col 0 fills index 0 (0 to 4, the obstacle) and col 1 fills index
            // 1 (4 to 10).
            for (int row = -1; row <= 1; row++)
                for (int col = -1; col <= 1; col++)
                    if (!YAA.O(hSplit[row + 1], hSplit[row + 2]) &&
                        !YAA.O(vSplit[col + 1], vSplit[col + 2]))
                        children[centerRow + row, centerCol + col] =
                            new Tile(
                                vSplit[col + 1], hSplit[row + 1], vSplit[col + 2], hSplit[row + 2]);

            //mark the center tile (the rectangle) as an obstacle
            children[centerRow, centerCol].Obstacle = true;
        }

        /// <summary>
        /// Appends leaves depth-first in grid order. Tiles created by Merge sit in no children
        /// grid, so they are never collected here, while the removed tiles they replaced still are.
        /// </summary>
        public void CollectTiles(List<Tile> tiles)
        {
            if (children != null)
            {
                //collect the tiles of all children
                foreach (Tile child in children)
                    child.CollectTiles(tiles);
            }
            else //only if child (that is a tile), not if a grid
                tiles.Add(this);
        }

        /// <summary>
        /// Removed tiles are filled AliceBlue and get no border. Split tiles draw their fill and
        /// then let each child draw over it. Only leaves draw a border and their id label.
        /// </summary>
        public void Draw(DrawingContext context, Pen gridLinePen, Brush fillBrush)
        {
            //draw the tile
            if (Removed)
                context.DrawRectangle(Brushes.AliceBlue, null, rect.GA());
            else
            {
                context.DrawRectangle(fillBrush, null, rect.GA());

                //draw the border of tiles that are not split
                if (children == null)
                    DAA.O(context, gridLinePen, rect.GA());
            }

            if (children != null)
            {
                //draw each child tile
                foreach (Tile child in children)
                    child.Draw(context, gridLinePen, fillBrush);
            }
            else
            {
                //draw a tile identifier in the top left corner
                var text = new FormattedText(
                    id.ToString(),
                    CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(DXA.U(2526)), 8, Brushes.Black);

                context.DrawText(text, new Point(rect.O, rect.U));
            }
        }

        /// <summary>
        /// Works bottom-up. Every tile's neighbors is reset to empty, and only leaves end up with
        /// entries. The facade holds the leaves on each outer side of a tile, so the parent can
        /// link its children without walking their subtrees.
        /// </summary>
        public void ComputeNeighbors()
        {
            neighbors = new TileNeighbors();

            //first compute the neighbors of all children
            if (children == null) //simple tile
            {
                // A leaf is its own facade on all four sides.
                facade = new TileNeighbors(this);
                return;
            }

            //compose of child tiles
            foreach (Tile child in children)
                child.ComputeNeighbors();

            //create a facade by collecting the facades of the border children
            facade = new TileNeighbors();

            // Facade lists are joined in row order for Left/Right and column order for Top/Bottom.
            // This keeps them sorted along their side, which ConnectFacades depends on.
            int rows = children.GetLength(0);
            int cols = children.GetLength(1);

            //left/right facades are formed by connecting ALL children from the left/right column
            for (int row = 0; row < rows; row++)
                facade.Left.AddRange(children[row, 0].facade.Left);

            for (int col = 0; col < cols; col++)
                facade.Top.AddRange(children[0, col].facade.Top);

            for (int row = 0; row < rows; row++)
                facade.Right.AddRange(children[row, cols - 1].facade.Right);

            for (int col = 0; col < cols; col++)
                facade.Bottom.AddRange(children[rows - 1, col].facade.Bottom);

            //process all children and connect them with adjacent neighboring tiles
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                {
                    // Pairs this child's Right facade with the next child's Left facade, walking
                    // both by the value GetBottom reads.
                    if (col < cols - 1)
                        //process the right neighbors of the child
                        ConnectFacades(
                             children[row, col].facade.Right,
                             children[row, col + 1].facade.Left,
                            new AxisSelector(GetBottom),
                            new NeighborAction(ConnectHorizontal)
                            );

                    // Pairs this child's Bottom facade with the Top facade of the child below,
                    // walking both by the value GetRight reads.
                    if (row < rows - 1)
                        //process the bottom neighbors of the child
                        ConnectFacades(
                            children[row, col].facade.Bottom,
                            children[row + 1, col].facade.Top,
                            new AxisSelector(GetRight),
                            new NeighborAction(ConnectVertical)
                            );
                }
        }

        /// <summary>
        /// A two-pointer walk over two sorted facade lists. Each step links the current pair with
        /// acts, then moves past whichever tile ends first by the selector, or past both when they
        /// end together. Every pair whose spans overlap is linked once.
        /// </summary>
        private void ConnectFacades(List<Tile> tl1, List<Tile> tl2, AxisSelector right, NeighborAction acts)
        {
            //these lists should be ordered at all times during their population
            int tl1index = 0;
            int tl2index = 0;

            while (tl1index < tl1.Count && tl2index < tl2.Count)
            {
                Tile tl1current = tl1[tl1index];
                Tile tl2current = tl2[tl2index];

                acts(tl1current, tl2current);

                double tl1right = right(tl1current);
                double tl2right = right(tl2current);

                // Example: tl1 ends at 5 and 10, tl2 at 3 and 10. The steps link (a1,b1) and
                // advance tl2 (5>3), link (a1,b2) and advance tl1 (5<10), then link (a2,b2) and
                // advance both.
                if (tl1right <= tl2right)
                    tl1index++;

                if (tl1right >= tl2right)
                    tl2index++;
            }
        }

        //returns the segment of this tile's edge that is shared
        //with the given adjacent tile
        internal TAA[] GetCommonEdge(Tile other)
        {
            // The four sides are tested in order and the first match wins. If a matching side has
            // no overlapping span, null is returned at once without trying the other sides.
            if (YAA.O(rect.J, other.rect.O))
            {
                double[] cli = IntersectRanges(rect.U, rect.I, other.rect.U, other.rect.I);

                if (cli == null)
                    return null;

                return new TAA[]
                    {
                        new TAA(rect.J, cli[0]),
                        new TAA(rect.J, cli[1])
                    };
            }

            if (YAA.O(rect.O, other.rect.J))
            {
                double[] cli = IntersectRanges(rect.U, rect.I, other.rect.U, other.rect.I);

                if (cli == null)
                    return null;

                return new TAA[]
                    {
                        new TAA(rect.O, cli[0]),
                        new TAA(rect.O, cli[1])
                    };
            }

            if (YAA.O(rect.I, other.rect.U))
            {
                double[] cli = IntersectRanges(rect.O, rect.J, other.rect.O, other.rect.J);

                if (cli == null)
                    return null;

                return new TAA[]
                    {
                        new TAA(cli[0], rect.I),
                        new TAA(cli[1], rect.I)
                    };
            }

            if (YAA.O(rect.U, other.rect.I))
            {
                double[] cli = IntersectRanges(rect.O, rect.J, other.rect.O, other.rect.J);

                if (cli == null)
                    return null;

                return new TAA[]
                    {
                        new TAA(cli[0], rect.U),
                        new TAA(cli[1], rect.U)
                    };
            }

            return null;
        }

        /// <summary>
        /// Returns the overlap as [start, end], or null when the ranges only touch or are apart.
        /// Example: (0,10,5,20) gives [5,10], while (0,5,5,10) gives null.
        /// </summary>
        internal static double[] IntersectRanges(double start1, double end1, double start2, double end2)
        {
            if (start1 >= end2)
                //the second range ends before the first one starts
                return null;

            if (start2 >= end1)
                //the first range ends before the second one starts
                return null;

            return new double[]
                {
                    Math.Max(start1, start2),
                    Math.Min(end1, end2)
                };
        }

        private static double GetLeft(Tile tile)
        {
            return tile.rect.O;
        }

        private static double GetTop(Tile tile)
        {
            return tile.rect.U;
        }

        private static double GetRight(Tile tile)
        {
            return tile.rect.J;
        }

        private static double GetBottom(Tile tile)
        {
            return tile.rect.I;
        }

        /// <summary>
        /// The Contains checks keep a pair from being listed twice when several facade walks link
        /// the same two leaves.
        /// </summary>
        private static void ConnectVertical(Tile upper, Tile lower)
        {
            if (!upper.neighbors.Bottom.Contains(lower))
                upper.neighbors.Bottom.Add(lower);

            if (!lower.neighbors.Top.Contains(upper))
                lower.neighbors.Top.Add(upper);
        }

        private static void ConnectHorizontal(Tile leftTile, Tile rightTile)
        {
            if (!leftTile.neighbors.Right.Contains(rightTile))
                leftTile.neighbors.Right.Add(rightTile);

            if (!rightTile.neighbors.Left.Contains(leftTile))
                rightTile.neighbors.Left.Add(leftTile);
        }

        /// <summary>
        /// On a split tile, children are tried in grid order and the first whose DRect.XA accepts
        /// the point is searched. The result is null if none accepts it. A leaf returns Resolve(),
        /// so a tile merged away yields its replacement.
        /// </summary>
        public Tile FindTile(TAA point)
        {
            if (this.children != null)
            {
                //find the child that contains the point
                foreach (Tile child in this.children)
                    if (child.DRect.XA(point))
                    {
                        //point is inside
                        Tile found = child.FindTile(point);
                        return found;
                    }

                //not found, return
                return null;
            }

            //return the tile this one has been merged into, or self
            return Resolve();
        }

        /// <summary>
        /// Needs ComputeNeighbors to have run. Sides are tried in the order Left, Right, Top,
        /// Bottom. A later side replaces an earlier choice only if it is strictly closer and has a
        /// neighbour whose span includes the point's coordinate. result is the point moved onto
        /// that side, and stays the input point when null is returned.
        /// </summary>
        public Tile FindNearestNeighbor(TAA point, out TAA result)
        {
            Tile left = null;
            double minDist = Double.MaxValue;
            result = point;

            // minDist starts at Double.MaxValue, so the first side is always examined. Despite its
            // name, the variable left holds the chosen tile from any side.
            if (Math.Abs(point.O - rect.O) < minDist)
            {
                foreach (Tile leftTile in neighbors.Left)
                    if (leftTile.rect.U <= point.U &&
                        leftTile.rect.I >= point.U)
                    {
                        left = leftTile;
                        minDist = Math.Abs(point.O - rect.O);
                        result = new TAA(rect.O, point.U);

                        break;
                    }
            }

            if (Math.Abs(point.O - rect.J) < minDist)
            {
                foreach (Tile rightTile in neighbors.Right)
                    if (rightTile.rect.U <= point.U &&
                        rightTile.rect.I >= point.U)
                    {
                        left = rightTile;
                        minDist = Math.Abs(point.O - rect.J);
                        result = new TAA(rect.J, point.U);

                        break;
                    }
            }

            if (Math.Abs(point.U - rect.U) < minDist)
            {
                foreach (Tile topTile in neighbors.Top)
                    if (topTile.rect.O <= point.O &&
                        topTile.rect.J >= point.O)
                    {
                        left = topTile;
                        minDist = Math.Abs(point.U - rect.U);
                        result = new TAA(point.O, rect.U);

                        break;
                    }
            }

            if (Math.Abs(point.U - rect.I) < minDist)
            {
                foreach (Tile bottomTile in neighbors.Bottom)
                    if (bottomTile.rect.O <= point.O &&
                        bottomTile.rect.J >= point.O)
                    {
                        left = bottomTile;
                        minDist = Math.Abs(point.U - rect.I);
                        result = new TAA(point.O, rect.I);

                        break;
                    }
            }

            return left;
        }

        /// <summary>
        /// Only the direction matters: a segment with equal U values is tested against the Left and
        /// Right sides, and one with equal O values against the Top and Bottom sides. The first
        /// neighbour whose span includes start is returned, or null if none does.
        /// </summary>
        public Tile FindNeighbor(TAA start, TAA end)
        {
            if (YAA.O(start.U, end.U))
            {
                //points inside same tile and
                //the segment is horizontal
                if (YAA.O(start.O, rect.O))
                {
                    foreach (Tile left in neighbors.Left)
                        if (left.rect.U <= start.U &&
                            left.rect.I >= start.U)
                            return left;
                }

                if (YAA.O(start.O, rect.J))
                {
                    foreach (Tile right in neighbors.Right)
                        if (right.rect.U <= start.U &&
                            right.rect.I >= start.U)
                            return right;
                }
            }

            if (YAA.O(start.O, end.O))
            {
                //points inside same tile and
                //the segment is vertical
                if (YAA.O(start.U, rect.U))
                {
                    foreach (Tile top in neighbors.Top)
                        if (top.rect.O <= start.O &&
                            top.rect.J >= start.O)
                            return top;
                }

                if (YAA.O(start.U, rect.I))
                {
                    foreach (Tile bottom in neighbors.Bottom)
                        if (bottom.rect.O <= start.O &&
                            bottom.rect.J >= start.O)
                            return bottom;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the signs of dx and dy are used. Both zero or both non-zero return null. Span
        /// checks are inclusive, so a point on a shared corner returns the first neighbour listed.
        /// </summary>
        public Tile FindNeighbor(TAA point, int dx, int dy)
        {
            if (dy == 0)
            {
                if (dx < 0)
                    //moving along the left border
                    foreach (Tile left in neighbors.Left)
                        if (left.rect.U <= point.U &&
                            left.rect.I >= point.U)
                            return left;

                if (dx > 0)
                    //moving along the right border
                    foreach (Tile right in neighbors.Right)
                        if (right.rect.U <= point.U &&
                            right.rect.I >= point.U)
                            return right;
            }

            if (dx == 0)
            {
                if (dy < 0)
                    //moving along the top border
                    foreach (Tile top in neighbors.Top)
                        if (top.rect.O <= point.O &&
                            top.rect.J >= point.O)
                            return top;

                if (dy > 0)
                    //moving along the bottom border
                    foreach (Tile bottom in neighbors.Bottom)
                        if (bottom.rect.O <= point.O &&
                            bottom.rect.J >= point.O)
                            return bottom;
            }

            return null;
        }

        /// <summary>
        /// Moves the point onto the nearest side, with ties going to the earlier side. Example:
        /// with rect.O=0, rect.J=10, rect.U=0, rect.I=20 and point (3,18), the distances are 3, 7,
        /// 18 and 2, so the result is (3,20).
        /// </summary>
        public TAA ProjectToBorder(TAA point)
        {
            double minDist = Double.MaxValue;
            TAA result = point;

            if (Math.Abs(point.O - rect.O) < minDist)
            {
                minDist = Math.Abs(point.O - rect.O);
                result = new TAA(rect.O, point.U);
            }

            if (Math.Abs(point.O - rect.J) < minDist)
            {
                minDist = Math.Abs(point.O - rect.J);
                result = new TAA(rect.J, point.U);
            }

            if (Math.Abs(point.U - rect.U) < minDist)
            {
                minDist = Math.Abs(point.U - rect.U);
                result = new TAA(point.O, rect.U);
            }

            if (Math.Abs(point.U - rect.I) < minDist)
            {
                minDist = Math.Abs(point.U - rect.I);
                result = new TAA(point.O, rect.I);
            }

            return result;
        }

        /// <summary>
        /// Both tiles must have the same obstacle flag and share a full side, otherwise
        /// ArgumentException is thrown. C gets a fresh id and no children or facade. The neighbour
        /// lists of A and B themselves are not changed.
        /// </summary>
        public static Tile Merge(Tile A, Tile B)
        {
            if (A.obstacle != B.obstacle)
                throw new ArgumentException(DXA.U(31351));

            Tile C = new Tile(
                NAA.ZA(A.rect, B.rect));

            C.obstacle = A.obstacle;
            C.neighbors = new TileNeighbors();

            // The outer sides come from one tile each. The two sides running along the joint take
            // both tiles' lists, with repeats removed.
            if (YAA.O(A.rect.J, B.rect.O)) //A is left of B
            {
                C.neighbors.Left.AddRange(A.neighbors.Left);
                C.neighbors.Right.AddRange(B.neighbors.Right);

                C.neighbors.Top.AddRange(A.neighbors.Top);
                C.neighbors.Top.AddRange(B.neighbors.Top);
                // Distinct returns a new list, so the field now refers to a different list object
                // than before.
                C.neighbors.Top = Distinct(C.neighbors.Top);

                C.neighbors.Bottom.AddRange(A.neighbors.Bottom);
                C.neighbors.Bottom.AddRange(B.neighbors.Bottom);
                C.neighbors.Bottom = Distinct(C.neighbors.Bottom);

                //replace A with C in the right neighbors of the left neighbors
                foreach (Tile leftTile in C.neighbors.Left)
                    ReplaceTile(leftTile.neighbors.Right, A, C);

                //replace B with C in the left neighbors of the right neighbors
                foreach (Tile rightTile in C.neighbors.Right)
                    ReplaceTile(rightTile.neighbors.Left, B, C);

                //replace A and B with C into the top/bottom neighbors
                foreach (Tile topTile in C.neighbors.Top)
                {
                    // ReplaceTile swaps only the first match. A neighbour that touched both A and
                    // B ends up listing C twice, and the Distinct call that follows removes the
                    // extra entry.
                    ReplaceTile(topTile.neighbors.Bottom, A, C);
                    ReplaceTile(topTile.neighbors.Bottom, B, C);

                    topTile.neighbors.Bottom = Distinct(topTile.neighbors.Bottom);
                }

                foreach (Tile bottomTile in C.neighbors.Bottom)
                {
                    ReplaceTile(bottomTile.neighbors.Top, A, C);
                    ReplaceTile(bottomTile.neighbors.Top, B, C);

                    bottomTile.neighbors.Top = Distinct(bottomTile.neighbors.Top);
                }
            }
            else if (YAA.O(A.rect.I, B.rect.U))//A is over B
            {
                C.neighbors.Top.AddRange(A.neighbors.Top);
                C.neighbors.Bottom.AddRange(B.neighbors.Bottom);

                C.neighbors.Left.AddRange(A.neighbors.Left);
                C.neighbors.Left.AddRange(B.neighbors.Left);
                C.neighbors.Left = Distinct(C.neighbors.Left);

                C.neighbors.Right.AddRange(A.neighbors.Right);
                C.neighbors.Right.AddRange(B.neighbors.Right);
                C.neighbors.Right = Distinct(C.neighbors.Right);

                //replace A with C in the bottom neighbors of the top neighbors
                foreach (Tile topTile in C.neighbors.Top)
                    ReplaceTile(topTile.neighbors.Bottom, A, C);

                //replace B with C in the top neighbors of the bottom neighbors
                foreach (Tile bottomTile in C.neighbors.Bottom)
                    ReplaceTile(bottomTile.neighbors.Top, B, C);

                //replace A and B with C into the left/right neighbors
                foreach (Tile leftTile in C.neighbors.Left)
                {
                    ReplaceTile(leftTile.neighbors.Right, A, C);
                    ReplaceTile(leftTile.neighbors.Right, B, C);

                    leftTile.neighbors.Right = Distinct(leftTile.neighbors.Right);
                }

                foreach (Tile rightTile in C.neighbors.Right)
                {
                    ReplaceTile(rightTile.neighbors.Left, A, C);
                    ReplaceTile(rightTile.neighbors.Left, B, C);

                    rightTile.neighbors.Left = Distinct(rightTile.neighbors.Left);
                }
            }
            else
                throw new ArgumentException(DXA.U(31426));

            //mark the merged tiles as removed
            A.removed = true;
            // Resolve and FindTile follow mergedInto, so a tile merged more than once leads to the
            // latest tile.
            A.mergedInto = C;

            B.removed = true;
            B.mergedInto = C;

            return C;
        }

        /// <summary>
        /// Keeps the first occurrence of each tile in its original order, using the linear Contains
        /// for each item.
        /// </summary>
        private static List<Tile> Distinct(List<Tile> tiles)
        {
            List<Tile> result = new List<Tile>();

            foreach (Tile tile in tiles)
                if (!result.Contains(tile))
                    result.Add(tile);

            return result;
        }

        /// <summary>
        /// Only the first match is replaced; later copies of oldTile stay.
        /// </summary>
        private static void ReplaceTile(List<Tile> tiles, Tile oldTile, Tile newTile)
        {
            for (int index = 0; index < tiles.Count; index++)
                if (tiles[index] == oldTile)
                {
                    tiles[index] = newTile;
                    return;
                }
        }

        /// <summary>
        /// True when the point matches a top corner, otherwise the result of the bottom-corner
        /// test. Each test applies YAA.O to one U value and to either O or J.
        /// </summary>
        public bool IsCorner(TAA point)
        {
            if (!IsTopCorner(point))
                return IsBottomCorner(point);

            return true;
        }

        public bool IsTopCorner(TAA point)
        {
            if (YAA.O(point.U, rect.U))
                return YAA.O(point.O, rect.O) || YAA.O(point.O, rect.J);

            return false;
        }

        public bool IsBottomCorner(TAA point)
        {
            if (YAA.O(point.U, rect.I))
                return YAA.O(point.O, rect.O) || YAA.O(point.O, rect.J);

            return false;
        }

        public bool Obstacle
        { get { return obstacle; } set { obstacle = value; } }

        public bool Removed
        { get { return removed; } set { removed = value; } }

        public TileNeighbors Neighbors
        { get { return neighbors; } }

        public override string ToString()
        {
            return id.ToString();
        }

        /// <summary>
        /// Walks the mergedInto chain recursively, returning this tile when it has no link.
        /// </summary>
        public Tile Resolve()
        {
            if (mergedInto == null)
                return this;

            return mergedInto.Resolve();
        }

        private NAA rect;
        /// <summary>
        /// Null for a leaf. Otherwise a grid of 1 to 3 rows and columns built by AddObstacle, with
        /// no null cell.
        /// </summary>
        private Tile[,] children;
        private bool obstacle;
        /// <summary>
        /// Filled only on leaves, and only by ComputeNeighbors or Merge; it stays null before
        /// either has run.
        /// </summary>
        private TileNeighbors neighbors;
        /// <summary>
        /// The leaves along each outer side, sorted along that side. It is built by
        /// ComputeNeighbors and read only by the parent's ComputeNeighbors.
        /// </summary>
        private TileNeighbors facade;
        internal int id;
        /// <summary>
        /// Static and shared by all trees.
        /// </summary>
        static private int nextId = 0;
        private bool removed = false;
        /// <summary>
        /// Set by Merge on both merged tiles to point at the tile that replaced them.
        /// </summary>
        internal Tile mergedInto;
    }
}
