using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;

/// <summary>
/// Represents a grid where layout nodes are placed in cells and link
/// routes are looked up between them.
/// </summary>
class RouteGrid
{
    /// <summary>
    /// Gets or sets the x-coordinate of the left-most cell on the board.
    /// </summary>
    public int LeftSide
    {
        // LeftSide, TopSide, RightSide and BottomSide are only as current as the last
        // UpdateSideBounds call. Placing or shifting items does not change them.
        get { return leftSide; }
        set { leftSide = value; }
    }

    /// <summary>
    /// Gets or sets the y-coordinate of the top-most cell on the board.
    /// </summary>
    public int TopSide
    {
        get { return topSide; }
        set { topSide = value; }
    }

    /// <summary>
    /// Gets or sets the x-coordinate of the right-most cell on the board.
    /// </summary>
    public int RightSide
    {
        get { return rightSide; }
        set { rightSide = value; }
    }

    /// <summary>
    /// Gets or sets the y-coordinate of the bottom-most cell on the board.
    /// </summary>
    public int BottomSide
    {
        get { return bottomSide; }
        set { bottomSide = value; }
    }

    /// <summary>
    /// Places an item on the layout board.
    /// </summary>
    /// <param name="item">The item to place.</param>
    /// <param name="x">The item's x-coordinate on the board.</param>
    /// <param name="y">The item's y-coordinate on the board.</param>
    public void Place(LayoutNode item, int x, int y)
    {
        // Placing an item again moves it off its old cell, and placing onto a taken cell removes
        // the earlier item from the board.
        PointI cell = new PointI(x, y);
        if (itemToCell.ContainsKey(item))
            cellToItem.Remove(itemToCell[item]);
        if (cellToItem.ContainsKey(cell))
            itemToCell.Remove(cellToItem[cell]);
        itemToCell[item] = cell;
        cellToItem[cell] = item;
    }

    /// <summary>
    /// Finds an item placed at a specified cell.
    /// </summary>
    /// <param name="x">The x-coordinate of the cell.</param>
    /// <param name="y">The y-coordinate of the cell.</param>
    /// <returns>
    /// The item located at the specified cell, or <strong>null</strong> if
    /// no item is present at this cell.
    /// </returns>
    public LayoutNode GetNodeAt(int x, int y)
    {
        PointI cell = new PointI(x, y);
        if (cellToItem.ContainsKey(cell))
            return cellToItem[cell];
        else
            return null;
    }

    /// <summary>
    /// Constructs a path with at most one turn that connects the
    /// cells containing the two specified items.
    /// </summary>
    /// <param name="a">The first item to find a path for.</param>
    /// <param name="b">The second item to find a path for.</param>
    /// <returns>A path that connects the two items, or
    /// <strong>null</strong> if no such path exists.</returns>
    public List<PointI> FindRoute(LayoutNode a, LayoutNode b)
    {
        // Null for an item that was never placed, so GetPosition below cannot throw.
        if (!HasNode(a) || !HasNode(b))
            return null;

        PointI start = GetPosition(a);
        PointI end = GetPosition(b);

        // A direct line is tried first. Turns are tried only when the two cells share no row or
        // column, or the line between them is blocked.
        List<PointI> path = TryStraightRoute(start, end);
        if (path != null)
            return path;

        // consider paths with one right-angle turn
        if (GetNodeAt(start.X, end.Y) == null)
        {
            // The corner cell must itself be empty, because TryStraightRoute checks only the cells
            // strictly between its two ends.
            PointI turn = new PointI(start.X, end.Y);
            List<PointI> a_turn = TryStraightRoute(start, turn);
            List<PointI> turn_b = TryStraightRoute(turn, end);
            if (a_turn != null && turn_b != null)
            {
                // a_turn holds start and turn, so appending end gives three points; turn_b serves
                // only as the emptiness check. Example: start (0,0) and end (3,2) give (0,0),
                // (0,2), (3,2).
                a_turn.Add(end);
                return a_turn;
            }
        }
        if (GetNodeAt(end.X, start.Y) == null)
        {
            // Tried only when the corner in the end's row fails, so that corner wins when both are
            // free.
            PointI turn = new PointI(end.X, start.Y);
            List<PointI> a_turn = TryStraightRoute(start, turn);
            List<PointI> turn_b = TryStraightRoute(turn, end);
            if (a_turn != null && turn_b != null)
            {
                a_turn.Add(end);
                return a_turn;
            }
        }

        return null;
    }

    /// <summary>
    /// Constructs a path passing through the outer cells around the board
    /// that connects the cells containing the two specified items.
    /// </summary>
    /// <param name="a">The first item to find a path for.</param>
    /// <param name="b">The second item to find a path for.</param>
    /// <returns>
    /// A path passing around the board that connects the two
    /// items, or <strong>null</strong> if no such path exists.
    /// </returns>
    public List<PointI> FindRouteAroundBounds(LayoutNode a, LayoutNode b)
    {
        if (!HasNode(a) || !HasNode(b))
            return null;

        PointI start = GetPosition(a);
        PointI end = GetPosition(b);

        // These are the lines one cell outside the occupied area. They hold no items while the
        // side bounds are current, so only the legs out of and into the nodes can be blocked.
        int left = LeftSide - 1;
        int top = TopSide - 1;
        int right = RightSide + 1;
        int bottom = BottomSide + 1;

        // two turns, passing along a single side
        List<PointI> rightStart = TryStraightRoute(start, new PointI(right, start.Y));
        // With the right side, the route is start, (right, start.Y), (right, end.Y), end.
        List<PointI> rightEnd = TryStraightRoute(new PointI(right, end.Y), end);
        // Sides are tried right, bottom, left, top, and the first whose two legs are both clear
        // wins.
        if (rightStart != null && rightEnd != null)
        {
            rightStart.AddRange(rightEnd);
            return rightStart;
        }
        List<PointI> bottomStart = TryStraightRoute(start, new PointI(start.X, bottom));
        List<PointI> bottomEnd = TryStraightRoute(new PointI(end.X, bottom), end);
        if (bottomStart != null && bottomEnd != null)
        {
            bottomStart.AddRange(bottomEnd);
            return bottomStart;
        }
        List<PointI> leftStart = TryStraightRoute(start, new PointI(left, start.Y));
        List<PointI> leftEnd = TryStraightRoute(new PointI(left, end.Y), end);
        if (leftStart != null && leftEnd != null)
        {
            leftStart.AddRange(leftEnd);
            return leftStart;
        }
        List<PointI> topStart = TryStraightRoute(start, new PointI(start.X, top));
        List<PointI> topEnd = TryStraightRoute(new PointI(end.X, top), end);
        if (topStart != null && topEnd != null)
        {
            topStart.AddRange(topEnd);
            return topStart;
        }

        // three turns, passing around one corner
        if (rightStart != null && bottomEnd != null)
        {
            // A leg list is extended only in a branch that returns it, so no other candidate ever
            // carries its extra points. Route: start, (right, start.Y), (right, bottom), (end.X,
            // bottom), end.
            rightStart.Add(new PointI(right, bottom));
            rightStart.AddRange(bottomEnd);
            return rightStart;
        }
        if (rightStart != null && topEnd != null)
        {
            rightStart.Add(new PointI(right, top));
            rightStart.AddRange(topEnd);
            return rightStart;
        }
        if (leftStart != null && bottomEnd != null)
        {
            leftStart.Add(new PointI(left, bottom));
            leftStart.AddRange(bottomEnd);
            return leftStart;
        }
        if (leftStart != null && topEnd != null)
        {
            leftStart.Add(new PointI(left, top));
            leftStart.AddRange(topEnd);
            return leftStart;
        }
        if (topStart != null && leftEnd != null)
        {
            topStart.Add(new PointI(left, top));
            topStart.AddRange(leftEnd);
            return topStart;
        }
        if (topStart != null && rightEnd != null)
        {
            topStart.Add(new PointI(right, top));
            topStart.AddRange(rightEnd);
            return topStart;
        }
        if (bottomStart != null && leftEnd != null)
        {
            bottomStart.Add(new PointI(left, bottom));
            bottomStart.AddRange(leftEnd);
            return bottomStart;
        }
        if (bottomStart != null && rightEnd != null)
        {
            bottomStart.Add(new PointI(right, bottom));
            bottomStart.AddRange(rightEnd);
            return bottomStart;
        }

        // four turns, passing around two corners
        if (leftStart != null && rightEnd != null)
        {
            // The legs leave on opposite sides, so the route crosses a third side. Left and right
            // pairs cross the top or bottom, and top and bottom pairs cross the right or left.
            leftStart.Add(new PointI(left, top));
            leftStart.Add(new PointI(right, top));
            leftStart.AddRange(rightEnd);
            return leftStart;
        }
        if (rightStart != null && leftEnd != null)
        {
            rightStart.Add(new PointI(right, bottom));
            rightStart.Add(new PointI(left, bottom));
            rightStart.AddRange(leftEnd);
            return rightStart;
        }
        if (topStart != null && bottomEnd != null)
        {
            topStart.Add(new PointI(right, top));
            topStart.Add(new PointI(right, bottom));
            topStart.AddRange(bottomEnd);
            return topStart;
        }
        if (bottomStart != null && topEnd != null)
        {
            bottomStart.Add(new PointI(left, bottom));
            bottomStart.Add(new PointI(left, top));
            bottomStart.AddRange(topEnd);
            return bottomStart;
        }

        // Reached when every leg from the start or every leg into the end is blocked.
        return null;
    }

    /// <summary>
    /// Constructs a straight path between two cells lying on the same
    /// row or column.
    /// </summary>
    /// <param name="a">The first cell to find a path for.</param>
    /// <param name="b">The second cell to find a path for.</param>
    /// <returns>
    /// A straight path that connects two cells, or <strong>
    /// null</strong> if there are no empty cells between the two cells.
    /// </returns>
    public List<PointI> TryStraightRoute(PointI a, PointI b)
    {
        // a straight segment connects the two cells
        if (a.Y == b.Y)
        {
            // The endpoints are excluded, so the occupied start and end cells never block their
            // own route. Equal cells give a two-point list with the same point twice.
            int min = Math.Min(a.X, b.X);
            int max = Math.Max(a.X, b.X);
            bool empty = true;
            for (int i = min + 1; i < max; i++)
            {
                if (GetNodeAt(i, a.Y) != null)
                {
                    empty = false;
                    break;
                }
            }

            if (empty)
                return new List<PointI>() { a, b };
        }

        // a straight segment connects the two cells
        if (a.X == b.X)
        {
            int min = Math.Min(a.Y, b.Y);
            int max = Math.Max(a.Y, b.Y);
            bool empty = true;
            for (int i = min + 1; i < max; i++)
            {
                if (GetNodeAt(a.X, i) != null)
                {
                    empty = false;
                    break;
                }
            }

            if (empty)
                return new List<PointI>() { a, b };
        }

        // Cells that share neither a row nor a column always give null.
        return null;
    }

    /// <summary>
    /// Gets the cell where a layout node is placed.
    /// </summary>
    /// <param name="item">The node to obtain the cell of.</param>
    /// <returns>
    /// A point whose X and Y coordinates are coordinates of the cell
    /// on the internal board that is occupied by the specified node.
    /// </returns>
    public PointI GetPosition(LayoutNode item)
    {
        // Throws KeyNotFoundException for an unplaced item, so callers must check HasNode first.
        return itemToCell[item];
    }

    /// <summary>
    /// Checks whether a layout node is placed on the internal board.
    /// </summary>
    /// <param name="item">The node to check.</param>
    /// <returns>
    /// <strong>True</strong> if the specified node is placed, otherwise
    /// <strong>false</strong>.
    /// </returns>
    public bool HasNode(LayoutNode item)
    {
        return itemToCell.ContainsKey(item);
    }

    /// <summary>
    /// Inserts an empty row into the internal board at a specified position.
    /// </summary>
    /// <param name="y">
    /// The coordinate of the row to shift. Every item on the board that
    /// occupies this row or is located below will be shifted towards the
    /// bottom side of the board by one cell.
    /// </param>
    public void ShiftRowsDown(int y)
    {
        // All old cells are removed before any new one is written. Writing at once would break a
        // column with items in rows 3 and 4: row 3's item moves to 4, then removing the other
        // item's old cell 4 would erase that new entry.
        List<LayoutNode> disableRehash = new List<LayoutNode>();
        // The keys are copied because itemToCell is assigned inside the loop.
        foreach (LayoutNode item in new List<LayoutNode>(itemToCell.Keys))
        {
            PointI cell = itemToCell[item];
            if (cell.Y >= y)
            {
                disableRehash.Add(item);
                cellToItem.Remove(cell);
                cell.Y++;
                itemToCell[item] = cell;
            }
        }

        foreach (LayoutNode item in disableRehash)
            cellToItem[itemToCell[item]] = item;
    }

    /// <summary>
    /// Inserts an empty column into the internal board at a specified
    /// position.
    /// </summary>
    /// <param name="x">
    /// The coordinate of the column to shift. Every item on the board that
    /// occupies this column or is located to the right will be shifted
    /// towards the right side of the board by one cell.
    /// </param>
    public void ShiftColumnsRight(int x)
    {
        // Deferred rewrite for the same reason as in ShiftRowsDown, with items in adjacent columns
        // of one row.
        List<LayoutNode> disableRehash = new List<LayoutNode>();
        foreach (LayoutNode item in new List<LayoutNode>(itemToCell.Keys))
        {
            PointI cell = itemToCell[item];
            if (cell.X >= x)
            {
                disableRehash.Add(item);
                cellToItem.Remove(cell);
                cell.X++;
                itemToCell[item] = cell;
            }
        }

        foreach (LayoutNode item in disableRehash)
            cellToItem[itemToCell[item]] = item;
    }

    public void UpdateSideBounds()
    {
        // Starting from the extremes lets the first cell set all four sides. On an empty board
        // they stay at int.MaxValue and int.MinValue, leaving the left side greater than the
        // right.
        LeftSide = int.MaxValue;
        TopSide = int.MaxValue;
        RightSide = int.MinValue;
        BottomSide = int.MinValue;

        foreach (PointI cell in cellToItem.Keys)
        {
            LeftSide = Math.Min(LeftSide, cell.X);
            TopSide = Math.Min(TopSide, cell.Y);
            RightSide = Math.Max(RightSide, cell.X);
            BottomSide = Math.Max(BottomSide, cell.Y);
        }
    }

    /// <summary>
    /// Computes the coordinates of rows and columns, adding horizontal and
    /// vertical padding between cells.
    /// </summary>
    /// <param name="x">The x-coordinate where the left-most column
    /// begins.</param>
    /// <param name="xPadding">The minimum span between cells connected
    /// horizontally.</param>
    /// <param name="y">The y-coordinate where the top-most row
    /// begins.</param>
    /// <param name="yPadding">The minimum span between cells connected
    /// vertically.</param>
    public void ComputeCoordinates(double x, double xPadding, double y, double yPadding)
    {
        // remember these
        dblXPadding = xPadding;
        dblYPadding = yPadding;
        rowHeights.Clear();
        colWidths.Clear();

        // compute row heights and column widths
        foreach (KeyValuePair<LayoutNode, PointI> pair in itemToCell)
        {
            LayoutNode item = pair.Key;
            PointI cell = pair.Value;
            Rect bounds = item.Bounds;

            int row = cell.Y;
            int col = cell.X;

            // A row is as tall as its tallest item and a column as wide as its widest.
            if (!rowHeights.ContainsKey(row))
                rowHeights[row] = 0;
            rowHeights[row] = Math.Max(rowHeights[row], bounds.Height);

            if (!colWidths.ContainsKey(col))
                colWidths[col] = 0;
            colWidths[col] = Math.Max(colWidths[col], bounds.Width);
        }


        // assign coordinates to columns
        for (int col = LeftSide; col <= RightSide; col++)
        {
            if (!colWidths.ContainsKey(col))
                colWidths[col] = 0;
            // colX holds the centre of each column. Example: x = 0, widths 40 and 60, padding 20
            // give centres 20 and 90, and x ends at 140.
            colX[col] = x + colWidths[col] / 2;
            x += colWidths[col] + xPadding;
        }

        for (int row = TopSide; row <= BottomSide; row++)
        {
            if (!rowHeights.ContainsKey(row))
                rowHeights[row] = 0;
            rowY[row] = y + rowHeights[row] / 2;
            y += rowHeights[row] + yPadding;
        }

        // add special cells for processing link's start and end segments
        
        colWidths[LeftSide - 1] = xPadding;
        colWidths[RightSide + 1] = xPadding;
        rowHeights[TopSide - 1] = yPadding;
        rowHeights[BottomSide + 1] = yPadding;

        // This centres the outer line in the padding gap beyond the first column's edge. With the
        // numbers above, 20 - 20 - 10 = -10.
        colX[LeftSide - 1] = colX[LeftSide] - colWidths[LeftSide] / 2 - xPadding / 2;
        // With the numbers above, 90 + 30 + 10 = 130.
        colX[RightSide + 1] = colX[RightSide] + colWidths[RightSide] / 2 + xPadding / 2;
        rowY[TopSide - 1] = rowY[TopSide] - rowHeights[TopSide] / 2 - yPadding / 2;
        rowY[BottomSide + 1] = rowY[BottomSide] + rowHeights[BottomSide] / 2 + yPadding / 2;
    }

    /// <summary>
    /// Exchanges the x and y coordinates of the cells on the internal board.
    /// </summary>
    /// <remarks>
    /// Used for computing horizontal board arrangements.
    /// </remarks>
    public void SwapAxes()
    {
        // The side bounds are not swapped here, so UpdateSideBounds must run afterwards.
        foreach (LayoutNode item in new List<LayoutNode>(itemToCell.Keys))
        {
            PointI cell = itemToCell[item];
            int tmp = cell.X;
            cell.X = cell.Y;
            cell.Y = tmp;
            itemToCell[item] = cell;
        }

        // The reverse map is rebuilt from scratch. Swapping in place could let one item's new cell
        // collide with another item's old one, as (1,2) and (2,1) do.
        cellToItem.Clear();
        foreach (KeyValuePair<LayoutNode, PointI> pair in itemToCell)
            cellToItem[pair.Value] = pair.Key;
    }

    /// <summary>
    /// Returns the y-coordinate of a row cell.
    /// </summary>
    /// <param name="row">The index of the row to find the
    /// y-coordinate for.</param>
    /// <returns>
    /// The y-coordinate of the specified row on the <strong>Y</strong>
    /// axis.
    /// </returns>
    public double GetRowY(int row)
    {
        // Only rows TopSide - 1 through BottomSide + 1 are filled by ComputeCoordinates; any other
        // row throws.
        return rowY[row];
    }

    /// <summary>
    /// Returns the x-coordinate of a column cell.
    /// </summary>
    /// <param name="col">The index of the column to find the
    /// x-coordinate for.</param>
    /// <returns>
    /// The x-coordinate of the specified column on the <strong>X</strong>
    /// axis.
    /// </returns>
    public double GetColumnX(int col)
    {
        return colX[col];
    }

    /// <summary>
    /// Gets the center of the cell with a specified item placed.
    /// </summary>
    /// <param name="item">
    /// The item to obtain the cell center of.
    /// </param>
    /// <returns>
    /// The center of the cell containing the specified item.
    /// </returns>
    public Point GetNodeCenter(LayoutNode item)
    {
        PointI cell = itemToCell[item];
        return new Point(GetColumnX(cell.X), GetRowY(cell.Y));
    }

    public Point ToPoint(PointI cell)
    {
        return new Point(GetColumnX(cell.X), GetRowY(cell.Y));
    }

    /// <summary>
    /// Moves the middle segments of right-angle link paths closer to
    /// their neighbouring segments when the cells in between are empty.
    /// </summary>
    internal void StraightenRoutes(List<PointI> path)
    {
        // A window of four points is needed to find a middle segment with a neighbour on each
        // side.
        if (path.Count < 4)
            return;

        for (int i = 0; i <= path.Count - 4; i++)
        {
            PointI a = path[i];
            PointI b = path[i + 1];
            PointI c = path[i + 2];
            PointI d = path[i + 3];

            // For points a, b, c, d with b-c vertical, a positive product means a and d lie on the
            // same side of b.X. The b-c segment can then be pulled back towards them.
            int side = b.X - a.X;
            int side2 = c.X - d.X;
            if ((side * side2 > 0) && (b.X == c.X))
            {
                // The positive product rules out a zero side, so step is always 1 or -1.
                int step = side / Math.Abs(side);
                // The search starts one column beyond the farther of a and d. Example: a (0,0), b
                // (5,0), c (5,3), d (1,3) give step 1, and coord starts at 2.
                int coord = (step > 0 ? Math.Max(a.X, d.X) : Math.Min(a.X, d.X)) + step;
                // Stops at b.X with nothing changed. The segment never passes a or d, so both
                // neighbouring segments keep their direction.
                while (coord != b.X)
                {
                    int min = Math.Min(b.Y, c.Y);
                    int max = Math.Max(b.Y, c.Y);
                    bool empty = true;
                    // The bounds are inclusive, so the new corner cells at b and c must be empty
                    // as well.
                    for (int j = min; j <= max; j++)
                    {
                        if (GetNodeAt(coord, j) != null)
                        {
                            empty = false;
                            break;
                        }
                    }

                    if (empty)
                    {
                        b.X = coord;
                        c.X = coord;
                        // The path is changed in place, so later windows see the moved points.
                        path[i + 1] = b;
                        path[i + 2] = c;
                        break;
                    }

                    coord += step;
                }
            }

            // Uses b and c as possibly moved by the column pass above.
            int side3 = b.Y - a.Y;
            int side4 = c.Y - d.Y;
            if ((side3 * side4 > 0) && (b.Y == c.Y))
            {
                int step = side3 / Math.Abs(side3);
                int coord = (step > 0 ? Math.Max(a.Y, d.Y) : Math.Min(a.Y, d.Y)) + step;
                while (coord != b.Y)
                {
                    int min = Math.Min(b.X, c.X);
                    int max = Math.Max(b.X, c.X);
                    bool empty = true;
                    for (int j = min; j <= max; j++)
                    {
                        if (GetNodeAt(j, coord) != null)
                        {
                            empty = false;
                            break;
                        }
                    }

                    if (empty)
                    {
                        b.Y = coord;
                        c.Y = coord;
                        path[i + 1] = b;
                        path[i + 2] = c;
                        break;
                    }

                    coord += step;
                }
            }
        }
    }

    /// <summary>
    /// The two maps mirror each other, and every method that moves an item updates both.
    /// </summary>
    private Dictionary<LayoutNode, PointI> itemToCell
        = new Dictionary<LayoutNode, PointI>();
    private Dictionary<PointI, LayoutNode> cellToItem
        = new Dictionary<PointI, LayoutNode>();

    private Dictionary<int, double> rowHeights = new Dictionary<int, double>();
    private Dictionary<int, double> colWidths = new Dictionary<int, double>();
    private Dictionary<int, double> rowY = new Dictionary<int, double>();
    private Dictionary<int, double> colX = new Dictionary<int, double>();

    private int leftSide;
    private int topSide;
    private int rightSide;
    private int bottomSide;
    private double dblXPadding;
    private double dblYPadding;
}
