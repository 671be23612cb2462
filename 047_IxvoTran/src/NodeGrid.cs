/*
 * Keeps nodes on an integer grid, routes links between them as orthogonal cell lists that avoid
 * other nodes, and turns cells into drawing coordinates. A node-to-cell map and a cell-to-node map
 * are kept as inverses by every method that moves nodes. After placing, inserting or swapping,
 * UpdateBounds must run, since routing and ComputeCoordinates read MinX to MaxY and the empty
 * frame one cell outside them; ComputeCoordinates must run before any center lookup, which only
 * reads what it stored.
 */
using IxvoTran;
using System.Collections.Generic;
using Point = Microsoft.Maui.Graphics.Point;
using Rect = Microsoft.Maui.Graphics.Rect;

internal class NodeGrid
{
  /// <summary>
  /// Placing a node again moves it off its old cell, and placing onto a taken cell removes the
  /// earlier node from the grid.
  /// </summary>
  public void PlaceNode(ITreeMapNode node, int column, int row)
  {
    PointI cell = new PointI(column, row);
    // Clear the node's old reverse entry first, so a moved node leaves its former cell empty.
    if (cellsByNode.ContainsKey(node))
      nodesByCell.Remove(cellsByNode[node]);
    // A displaced occupant loses its forward entry too, so HasNode then reports it unplaced.
    if (nodesByCell.ContainsKey(cell))
      cellsByNode.Remove(nodesByCell[cell]);
    cellsByNode[node] = cell;
    nodesByCell[cell] = node;
  }

  public ITreeMapNode NodeAt(int column, int row)
  {
    PointI cell = new PointI(column, row);
    if (nodesByCell.ContainsKey(cell))
      return nodesByCell[cell];

    return null;
  }

  /// <summary>
  /// Tries a straight line, then an L whose corner sits first at the source's column and target's
  /// row, then the reverse; the corner must be empty and both legs clear. Example: (1,1) to (4,3)
  /// gives [(1,1),(1,3),(4,3)]. A blocked pair sharing a row or column gets null, since each corner
  /// then lands on one of their own cells.
  /// </summary>
  public List<PointI> RouteElbow(ITreeMapNode source, ITreeMapNode target)
  {
    if (!HasNode(source) || !HasNode(target))
      return null;

    PointI start = PointOf(source);
    PointI end = PointOf(target);
    List<PointI> path = StraightPath(start, end);
    if (path != null)
      return path;

    if (NodeAt(start.X, end.Y) == null)
    {
      PointI corner = new PointI(start.X, end.Y);
      List<PointI> firstLeg = StraightPath(start, corner);
      List<PointI> secondLeg = StraightPath(corner, end);
      if (firstLeg != null && secondLeg != null)
      {
        // firstLeg already holds start and corner; secondLeg served only as the clearance check.
        firstLeg.Add(end);
        return firstLeg;
      }
    }
    if (NodeAt(end.X, start.Y) == null)
    {
      PointI corner = new PointI(end.X, start.Y);
      List<PointI> firstLeg = StraightPath(start, corner);
      List<PointI> secondLeg = StraightPath(corner, end);
      if (firstLeg != null && secondLeg != null)
      {
        firstLeg.Add(end);
        return firstLeg;
      }
    }
    return null;
  }


  /// <summary>
  /// Detours through the frame one cell outside the bounds, which holds no node while the bounds
  /// are current, so only the legs out to it are checked. Single sides go right, bottom, left, top:
  /// start (2,1), end (2,3), MaxX 4 gives [(2,1),(5,1),(5,3),(2,3)] if (3,1), (4,1), (3,3) and
  /// (4,3) are empty.
  /// </summary>
  public List<PointI> RouteAroundBounds(ITreeMapNode source, ITreeMapNode target)
  {
    if (!HasNode(source) || !HasNode(target))
      return null;

    PointI start = PointOf(source);
    PointI end = PointOf(target);
    int left = MinX - 1;
    int top = MinY - 1;
    int right = MaxX + 1;
    int bottom = MaxY + 1;

    List<PointI> rightStart = StraightPath(start, new PointI(right, start.Y));
    List<PointI> rightEnd = StraightPath(new PointI(right, end.Y), end);
    if (rightStart != null && rightEnd != null)
    {
      rightStart.AddRange(rightEnd);
      return rightStart;
    }

    List<PointI> bottomStart = StraightPath(start, new PointI(start.X, bottom));
    List<PointI> bottomEnd = StraightPath(new PointI(end.X, bottom), end);
    if (bottomStart != null && bottomEnd != null)
    {
      bottomStart.AddRange(bottomEnd);
      return bottomStart;
    }

    List<PointI> leftStart = StraightPath(start, new PointI(left, start.Y));
    List<PointI> leftEnd = StraightPath(new PointI(left, end.Y), end);
    if (leftStart != null && leftEnd != null)
    {
      leftStart.AddRange(leftEnd);
      return leftStart;
    }

    List<PointI> topStart = StraightPath(start, new PointI(start.X, top));
    List<PointI> topEnd = StraightPath(new PointI(end.X, top), end);

    if (topStart != null && topEnd != null)
    {
      topStart.AddRange(topEnd);
      return topStart;
    }

    // Failing that, a leg leaving one side joins a leg reaching an adjacent side through their
    // shared frame corner.
    if (rightStart != null && bottomEnd != null)
    {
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

    // Opposite sides need two frame corners, wrapping past one fixed side: top for left to right,
    // bottom for right to left, right for top to bottom, left for bottom to top.
    if (leftStart != null && rightEnd != null)
    {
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

    return null;
  }

  /// <summary>
  /// Returns the two end cells when they share a row or column with no node strictly between; the
  /// ends themselves are not checked, since route ends normally hold the linked nodes. Equal cells
  /// give [start, end]; diagonal or blocked pairs give null. Example: (1,2) to (4,2) checks (2,2)
  /// and (3,2).
  /// </summary>
  public List<PointI> StraightPath(PointI start, PointI end)
  {
    if (start.Y == end.Y) //horizontal line
    {
      int minX = System.Math.Min(start.X, end.X);
      int maxX = System.Math.Max(start.X, end.X);

      bool free = true;
      for (int x = minX + 1; x < maxX; x++)
      {
        if (NodeAt(x, start.Y) != null)
        {
          free = false;
          break;
        }
      }

      if (free)
        return new List<PointI>() { start, end };
    }

    if (start.X == end.X) //vertical line
    {
      int minY = System.Math.Min(start.Y, end.Y);
      int maxY = System.Math.Max(start.Y, end.Y);

      bool free = true;
      for (int y = minY + 1; y < maxY; y++)
      {
        if (NodeAt(start.X, y) != null)
        {
          free = false;
          break;
        }
      }

      if (free)
        return new List<PointI>() { start, end };
    }
    return null;
  }

  public PointI PointOf(ITreeMapNode node)
  {
    // Throws KeyNotFoundException for an unplaced node; the routers check HasNode first.
    return cellsByNode[node];
  }

  public bool HasNode(ITreeMapNode node)
  {
    return cellsByNode.ContainsKey(node);
  }

  /// <summary>
  /// Moves every node whose row is at least row down one index, leaving that row empty; bounds are
  /// left to UpdateBounds. Reverse entries are re-added only after all moves, since a node written
  /// to its new cell could otherwise be erased when that cell's old occupant is processed.
  /// </summary>
  public void InsertRow(int row)
  {
    List<ITreeMapNode> moved = new List<ITreeMapNode>();

    // Iterates a copy of the keys because the loop writes into cellsByNode.
    foreach (ITreeMapNode node in new List<ITreeMapNode>(cellsByNode.Keys))
    {
      PointI cell = cellsByNode[node];

      if (cell.Y >= row)
      {
        moved.Add(node);
        nodesByCell.Remove(cell);

        cell.Y++;
        cellsByNode[node] = cell;
      }
    }
    foreach (ITreeMapNode node in moved)
      nodesByCell[cellsByNode[node]] = node;
  }

  /// <summary>
  /// Same two-pass shift as InsertRow, for columns whose index is at least column.
  /// </summary>
  public void InsertColumn(int column)
  {
    List<ITreeMapNode> moved = new List<ITreeMapNode>();

    foreach (ITreeMapNode node in new List<ITreeMapNode>(cellsByNode.Keys))
    {
      PointI cell = cellsByNode[node];

      if (cell.X >= column)
      {
        moved.Add(node);
        nodesByCell.Remove(cell);

        cell.X++;
        cellsByNode[node] = cell;
      }
    }
    foreach (ITreeMapNode node in moved)
      nodesByCell[cellsByNode[node]] = node;
  }

  /// <summary>
  /// Rescans every occupied cell; with no nodes the minimums stay int.MaxValue and the maximums
  /// int.MinValue.
  /// </summary>
  public void UpdateBounds()
  {
    MinX = int.MaxValue;
    MinY = int.MaxValue;
    MaxX = int.MinValue;
    MaxY = int.MinValue;
    foreach (PointI cell in nodesByCell.Keys)
    {
      MinX = System.Math.Min(MinX, cell.X);
      MinY = System.Math.Min(MinY, cell.Y);
      MaxX = System.Math.Max(MaxX, cell.X);
      MaxY = System.Math.Max(MaxY, cell.Y);
    }
  }

  /// <summary>
  /// A column is as wide as its widest node and a row as tall as its tallest; columns are laid out
  /// from x, each centred half its width past its left edge, then x advances by width plus
  /// hSpacing. Example: x 0, widths 40 and 60, hSpacing 10 give centers 20 and 80.
  /// </summary>
  public void ComputeCoordinates(double x, double hSpacing, double y, double vSpacing)
  {
    columnSpacing = hSpacing;
    rowSpacing = vSpacing;
    rowHeights.Clear();
    columnWidths.Clear();
    foreach (KeyValuePair<ITreeMapNode, PointI> entry in cellsByNode)
    {
      ITreeMapNode node = entry.Key;
      PointI cell = entry.Value;

      Rect bounds = node.Bounds;

      int row = cell.Y;
      int column = cell.X;

      if (!rowHeights.ContainsKey(row))
        rowHeights[row] = 0;
      rowHeights[row] = System.Math.Max(rowHeights[row], bounds.Height);

      if (!columnWidths.ContainsKey(column))
        columnWidths[column] = 0;
      columnWidths[column] = System.Math.Max(columnWidths[column], bounds.Width);
    }

    for (int column = MinX; column <= MaxX; ++column)
    {
      columnCenters[column] = x + columnWidths[column] / 2;
      x += columnWidths[column] + hSpacing;
    }

    for (int row = MinY; row <= MaxY; ++row)
    {
      rowCenters[row] = y + rowHeights[row] / 2;
      y += rowHeights[row] + vSpacing;
    }

    // Frame columns and rows, one spacing wide, are added after the loops so real cells don't
    // shift; their centers sit half a spacing past the outer cells, so the example's frame centers
    // are -5 and 115.
    columnWidths[MinX - 1] = hSpacing;
    columnWidths[MaxX + 1] = hSpacing;
    rowHeights[MinY - 1] = vSpacing;
    rowHeights[MaxY + 1] = vSpacing;

    columnCenters[MinX - 1] = columnCenters[MinX] - columnWidths[MinX] / 2 - hSpacing / 2;
    columnCenters[MaxX + 1] = columnCenters[MaxX] + columnWidths[MaxX] / 2 + hSpacing / 2;
    rowCenters[MinY - 1] = rowCenters[MinY] - rowHeights[MinY] / 2 - vSpacing / 2;
    rowCenters[MaxY + 1] = rowCenters[MaxY] + rowHeights[MaxY] / 2 + vSpacing / 2;
  }

  /// <summary>
  /// Transposes every cell, then rebuilds the reverse map whole, since nodes at (1,2) and (2,1)
  /// would overwrite each other if updated one by one. Bounds stay unswapped until UpdateBounds
  /// runs.
  /// </summary>
  public void SwapXY()
  {
    System.Collections.Generic.List<ITreeMapNode> keys = new System.Collections.Generic.List<ITreeMapNode>(cellsByNode.Keys);
    foreach (ITreeMapNode node in keys)
    {
      PointI cell = cellsByNode[node];

      int column = cell.X;
      int row = cell.Y;

      cell.X = row;
      cell.Y = column;
      cellsByNode[node] = cell;
    }

    nodesByCell.Clear();
    foreach (KeyValuePair<ITreeMapNode, PointI> entry in cellsByNode)
    {
      nodesByCell[entry.Value] = entry.Key;
    }
  }

  public int MinX { get { return minX; } set { minX = value; } }
  public int MinY { get { return minY; } set { minY = value; } }
  public int MaxX { get { return maxX; } set { maxX = value; } }
  public int MaxY { get { return maxY; } set { maxY = value; } }

  public double RowCenter(int index) { return rowCenters[index]; }

  public double ColumnCenter(int index) { return columnCenters[index]; }

  /// <summary>
  /// Retrieves the center of the cell holding a node.
  /// </summary>
  public Point CenterOf(ITreeMapNode node)
  {
    PointI cell = cellsByNode[node];
    return new Point(ColumnCenter(cell.X), RowCenter(cell.Y));
  }

  /// <summary>
  /// Retrieves the center of the cell at specified grid coordinates.
  /// </summary>
  public Point ToPoint(PointI cell)
  {
    return new Point(ColumnCenter(cell.X), RowCenter(cell.Y));
  }

  /// <summary>
  /// Tightens U-shaped detours in place: when both outer points of a four-point window lie on the
  /// same side of its middle segment, that segment moves to the nearest line beyond them whose
  /// cells along its span are empty. Windows slide by one, so later ones see earlier moves.
  /// Example: (2,1),(6,1),(6,4),(3,4) becomes (2,1),(4,1),(4,4),(3,4) if column 4 is free on rows 1
  /// to 4.
  /// </summary>
  internal void AlignSegments(List<PointI> points)
  {
    if (points.Count < 4)
      return;

      for (int i = 0; i <= points.Count - 4; i++) 
      {
        PointI p0 = points[i];
        PointI p1 = points[i + 1];

        PointI p2 = points[i + 2];
        PointI p3 = points[i + 3];

        int dirX1 = p1.X - p0.X;
        int dirX2 = p2.X - p3.X;

        // A positive product puts p0 and p3 on the same side of a vertical middle segment; a leg
        // with no X change makes it zero and skips.
        if (dirX1*dirX2 > 0 && 
          p1.X == p2.X)
        {
        int alignDir = dirX1 / System.Math.Abs(dirX1);

         // Search starts one step past whichever of p0 and p3 is nearer the segment and walks
         // toward the segment's current column, stopping unchanged there.
         int alignX = (alignDir > 0 ? System.Math.Max(p0.X, p3.X) :
          System.Math.Min(p0.X, p3.X)) + alignDir;

          while (alignX != p1.X) {
            int minY = System.Math.Min(p1.Y, p2.Y);
            int maxY = System.Math.Max(p1.Y, p2.Y);

            bool canAlign = true;

            // End rows are included, so the moved corners must land on empty cells too.
            for (int locY = minY; locY <= maxY; locY++)
            {
            if (NodeAt(alignX, locY) != null)
              {
              canAlign = false;
                break;
              }
            }

          if (canAlign)
            {
            p1.X = alignX;
              p2.X = alignX;

              points[i + 1] = p1;
              points[i + 2] = p2;
              break;
              }

              alignX += alignDir;
            }
      }

      // Same for a horizontal middle segment, using p1 and p2 as possibly already moved above.
      int dirY1 = p1.Y - p0.Y;
      int dirY2 = p2.Y - p3.Y;

        if (dirY1*dirY2 > 0 &&
          p1.Y == p2.Y)
        {
        int alignDir = dirY1 / System.Math.Abs(dirY1);

          int alignY = (alignDir > 0 ? System.Math.Max(p0.Y, p3.Y) :
          System.Math.Min(p0.Y, p3.Y)) + alignDir;

          while (alignY != p1.Y) {
            int minX = System.Math.Min(p1.X, p2.X);
            int maxX = System.Math.Max(p1.X, p2.X);

            bool canAlign = true;

            for (int locX = minX; locX <= maxX; locX++)
            {
            if (NodeAt(locX, alignY) != null)
              {
                  canAlign = false;
                  break;
                }
            }

          if (canAlign)
            {
            p1.Y = alignY;
              p2.Y = alignY;

              points[i + 1] = p1;
              points[i + 2] = p2;
              break;
              }

            alignY += alignDir;
          }
      }
    }
  }

  /// <summary>
  /// Forward and reverse maps; each node has one cell and each cell at most one node.
  /// </summary>
  private System.Collections.Generic.Dictionary<ITreeMapNode, PointI> cellsByNode =
    new System.Collections.Generic.Dictionary<ITreeMapNode, PointI>();

  private System.Collections.Generic.Dictionary<PointI, ITreeMapNode> nodesByCell =
    new System.Collections.Generic.Dictionary<PointI, ITreeMapNode>();

  private System.Collections.Generic.Dictionary<int, double> rowHeights =
    new System.Collections.Generic.Dictionary<int, double>();

  private System.Collections.Generic.Dictionary<int, double> columnWidths =
    new System.Collections.Generic.Dictionary<int, double>();

  private System.Collections.Generic.Dictionary<int, double> rowCenters =
    new System.Collections.Generic.Dictionary<int, double>();

  private System.Collections.Generic.Dictionary<int, double> columnCenters =
    new System.Collections.Generic.Dictionary<int, double>();

  private int minX;
  private int minY;
  private int maxX;
  private int maxY;
  private double columnSpacing;
  private double rowSpacing;
}
