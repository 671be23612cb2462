/*
 * Builds a cost map for routing one diagram link across a grid of cells laid over a rectangular
 * region. Initialize sizes or reuses the byte grid and walls off its outer ring with 255.
 * MarkItems then raises cells covered by obstacle nodes to 255, cells near those nodes to a cost
 * that falls with distance, and cells under other cascading links to the crossing cost. The two
 * SearchNode grids are only sized, cleared and handed out for callers to fill. The second
 * constructor starts from a copy of another grid's costs.
 */
using System;
using System.Linq;
using System.Drawing;

namespace IxvoTran.Diagramming
{
  /// <summary>
  /// All arrays are indexed [column, row]. Their allocated size can exceed ColumnCount and RowCount
  /// because Initialize only ever grows them.
  /// </summary>
  internal class RoutingGrid : ITileGrid
  {
    private Diagram diagram;
    /// <summary>
    /// Cost per cell, where 0 is free and 255 is blocked. Marking only ever raises a cell, so a
    /// cheaper item processed later never lowers an earlier cost.
    /// </summary>
    private byte[,] pixelBytes;
    private SearchNode[,] tileGrid;
    private SearchNode[,] tileGridCopy;
    private int rowCount;
    private int columnCount;

    public RoutingGrid(Diagram diagram)
    {
      this.diagram = diagram;
      // The arrays stay null until Initialize allocates them.
      this.pixelBytes = null;
      this.tileGrid = null;
      this.tileGridCopy = null;
    }

    public RoutingGrid(Diagram diagram, ITileGrid source)
    {
      this.diagram = diagram;
      this.rowCount = source.RowCount;
      this.columnCount = source.ColumnCount;
      // Cloning gives this grid its own costs. The SearchNode grids start empty and are sized to
      // the source's allocated array, not to its row and column counts.
      this.pixelBytes = (byte[,])source.GetPixelBytes().Clone();
      this.tileGrid = new SearchNode[this.pixelBytes.GetLength(0), this.pixelBytes.GetLength(1)];
      this.tileGridCopy = new SearchNode[this.pixelBytes.GetLength(0), this.pixelBytes.GetLength(1)];
    }

    public void Initialize(int columns, int rows, RectangleF bounds, DiagramLink link, DiagramItemCollection items)
    {
      this.rowCount = rows;
      this.columnCount = columns;
      int oldColumns = 0;
      int oldRows = 0;
      if (this.pixelBytes != null)
      {
        oldColumns = this.pixelBytes.GetLength(0);
        oldRows = this.pixelBytes.GetLength(1);
      }
      // Arrays are reallocated only when too small in some dimension, and each dimension grows to
      // the larger of old and new, so 40x10 followed by 20x30 gives 40x30.
      if (this.pixelBytes == null || oldColumns < columns || oldRows < rows)
      {
        int newColumns = Math.Max(oldColumns, columns);
        int newRows = Math.Max(oldRows, rows);
        this.pixelBytes = new byte[newColumns, newRows];
        this.tileGrid = new SearchNode[newColumns, newRows];
        this.tileGridCopy = new SearchNode[newColumns, newRows];
      }
      else
      {
        // Reused arrays are cleared in full, including cells past the current counts, so no costs
        // or search state carry over from the previous route.
        Array.Clear((Array)this.pixelBytes, 0, this.pixelBytes.Length);
        Array.Clear((Array)this.tileGrid, 0, this.tileGrid.Length);
        Array.Clear((Array)this.tileGridCopy, 0, this.tileGridCopy.Length);
      }
      // The top and bottom rows, then the left and right columns without the corners already set,
      // get 255 so a route cannot leave the grid.
      for (int index = 0; index < columns; ++index)
      {
        this.pixelBytes[index, 0] = byte.MaxValue;
        this.pixelBytes[index, rows - 1] = byte.MaxValue;
      }
      for (int index = 1; index < rows - 1; ++index)
      {
        this.pixelBytes[0, index] = byte.MaxValue;
        this.pixelBytes[columns - 1, index] = byte.MaxValue;
      }
      this.MarkItems(bounds, link, columns, rows, items);
    }

    /// <summary>
    /// a is the grid's bounds in diagram coordinates, b is the link being routed, c and e are the
    /// column and row counts, and h is the items to consider. A point maps to cell ((x - a.Left) /
    /// GridSize, (y - a.Top) / GridSize), truncated toward zero. With Left 100 and GridSize 10, x
    /// 137 lands in column 3.
    /// </summary>
    private void MarkItems(RectangleF a, DiagramLink b, int c, int e, DiagramItemCollection h)
    {
      RoutingOptions routingOptions = this.diagram.RoutingOptions;
      float gridSize = routingOptions.GridSize;
      byte crossingCost = routingOptions.CrossingCost;
      // With no items given, this uses what diagram.cuj returns for the bounds when the spatial
      // index is on, and otherwise every diagram item.
      if (h == null)
      {
        if (this.diagram.EnableSpatialIndex)
        {
          h = new DiagramItemCollection();
          foreach (DiagramItem diagramItem in this.diagram.cuj(a))
            h.Add(diagramItem);
        }
        else
          h = this.diagram.Items;
      }
      foreach (DiagramItem diagramItem in h)
      {
        if (diagramItem.Visible)
        {
          // Other links add cost only when the crossing cost is nonzero and overlap avoidance is
          // on. Otherwise a link falls through to the node check below.
          if (diagramItem is DiagramLink && (int)crossingCost > 0 && this.diagram.RoutingOptions.AvoidOverlaps)
          {
            if (diagramItem != b)
            {
              DiagramLink diagramLink = diagramItem as DiagramLink;
              // Only cascading links with at least two control points are marked, segment by
              // segment.
              if (diagramLink.ControlPoints.Count >= 2 && diagramLink.Shape == LinkShape.Cascading)
              {
                PointF firstControlPoint = (PointF)diagramLink.ControlPoints[0];
                Point startCell = new Point((int)(((double)firstControlPoint.X - (double)a.Left) / (double)gridSize), (int)(((double)firstControlPoint.Y - (double)a.Top) / (double)gridSize));
                for (int index = 0; index < diagramLink.ControlPoints.Count - 1; ++index)
                {
                  PointF nextControlPoint = (PointF)diagramLink.ControlPoints[index + 1];
                  Point endCell = new Point((int)(((double)nextControlPoint.X - (double)a.Left) / (double)gridSize), (int)(((double)nextControlPoint.Y - (double)a.Top) / (double)gridSize));
                  // A segment whose ends fall in one cell marks nothing.
                  if (!startCell.Equals((object)endCell))
                  {
                    // A segment within one column is treated as vertical. Any other segment is
                    // marked horizontally along the start cell's row.
                    if (startCell.X == endCell.X)
                    {
                      if (startCell.X >= 0 && startCell.X < c)
                      {
                        // The run is clamped to the grid's rows, and a column outside the grid
                        // skips the segment entirely.
                        int minRow = Math.Min(startCell.Y, endCell.Y);
                        int fromRow = Math.Max(0, minRow);
                        int maxRow = Math.Max(startCell.Y, endCell.Y);
                        int toRow = Math.Min(e - 1, maxRow);
                        for (int row = fromRow; row <= toRow; ++row)
                        {
                          // This raises the cell to the crossing cost without lowering walls or
                          // obstacles that are already higher.
                          if ((int)this.pixelBytes[startCell.X, row] < (int)crossingCost)
                            this.pixelBytes[startCell.X, row] = crossingCost;
                        }
                      }
                    }
                    else if (startCell.Y >= 0 && startCell.Y < e)
                    {
                      int minColumn = Math.Min(startCell.X, endCell.X);
                      int fromColumn = Math.Max(0, minColumn);
                      int maxColumn = Math.Max(startCell.X, endCell.X);
                      int toColumn = Math.Min(c - 1, maxColumn);
                      for (int column = fromColumn; column <= toColumn; ++column)
                      {
                        if ((int)this.pixelBytes[column, startCell.Y] < (int)crossingCost)
                          this.pixelBytes[column, startCell.Y] = crossingCost;
                      }
                    }
                  }
                  // The end cell becomes the next segment's start, so each shared point is
                  // converted once.
                  startCell = endCell;
                }
              }
            }
          }
          else if (diagramItem is DiagramNode)
          {
            DiagramNode diagramNode = diagramItem as DiagramNode;
            // An obstacle is skipped when its master group's main item is the link being routed.
            if (diagramNode.Obstacle && (diagramNode.MasterGroup == null || diagramNode.MasterGroup.MainItem != (DiagramItem)b))
            {
              RectangleF rotatedBounds = diagramNode.GetRotatedBounds();
              if (a.IntersectsWith(rotatedBounds))
              {
                // Only the part of the node inside the grid bounds is marked. Its corners are
                // converted to cells and clamped to valid indices.
                RectangleF rect = a;
                rect.Intersect(rotatedBounds);
                Point topLeftCell = new Point((int)(((double)rect.Left - (double)a.Left) / (double)gridSize), (int)(((double)rect.Top - (double)a.Top) / (double)gridSize));
                Point bottomRightCell = new Point((int)(((double)rect.Right - (double)a.Left) / (double)gridSize), (int)(((double)rect.Bottom - (double)a.Top) / (double)gridSize));
                if (topLeftCell.X < 0)
                  topLeftCell.X = 0;
                if (topLeftCell.Y < 0)
                  topLeftCell.Y = 0;
                if (topLeftCell.X >= c)
                  topLeftCell.X = c - 1;
                if (topLeftCell.Y >= e)
                  topLeftCell.Y = e - 1;
                if (bottomRightCell.X < 0)
                  bottomRightCell.X = 0;
                if (bottomRightCell.Y < 0)
                  bottomRightCell.Y = 0;
                if (bottomRightCell.X >= c)
                  bottomRightCell.X = c - 1;
                if (bottomRightCell.Y >= e)
                  bottomRightCell.Y = e - 1;
                // An expanded container blocks only its outline, and only when the link's origin
                // and destination are both inside it or both outside it. When exactly one end is
                // inside, the container's cells are left as they were, so the route can cross its
                // edge.
                if (diagramNode is ContainerNode containerNode && !containerNode.Folded)
                {
                  bool holdsOrigin = containerNode.ContainsRecursively(b.Origin);
                  bool holdsDestination = containerNode.ContainsRecursively(b.Destination);
                  if (holdsOrigin == holdsDestination)
                  {
                    for (int X = topLeftCell.X; X <= bottomRightCell.X; ++X)
                    {
                      this.pixelBytes[X, topLeftCell.Y] = byte.MaxValue;
                      this.pixelBytes[X, bottomRightCell.Y] = byte.MaxValue;
                    }
                    for (int Y = topLeftCell.Y; Y <= bottomRightCell.Y; ++Y)
                    {
                      this.pixelBytes[topLeftCell.X, Y] = byte.MaxValue;
                      this.pixelBytes[bottomRightCell.X, Y] = byte.MaxValue;
                    }
                  }
                }
                else
                {
                  // Any other node, including a folded container, blocks its whole cell rectangle.
                  for (int X = topLeftCell.X; X <= bottomRightCell.X; ++X)
                  {
                    for (int Y = topLeftCell.Y; Y <= bottomRightCell.Y; ++Y)
                      this.pixelBytes[X, Y] = byte.MaxValue;
                  }
                }
                // Vicinity rings surround the node rectangle, even for a container left unblocked
                // above. Ring i, for i from 1 up to NodeVicinitySize / GridSize, costs
                // NodeVicinityCost / i with integer division. For example, cost 100, size 30 and
                // grid 10 give rings of 100, 50 and 33.
                if ((int)routingOptions.NodeVicinityCost != 0)
                {
                  for (int index = 1; (double)index <= (double)routingOptions.NodeVicinitySize / (double)gridSize; ++index)
                  {
                    byte ringCost = (byte)((int)routingOptions.NodeVicinityCost / index);
                    int firstColumn = Math.Max(0, topLeftCell.X - index);
                    int lastColumn = Math.Min(c - 1, bottomRightCell.X + index);
                    int firstRow = Math.Max(0, topLeftCell.Y - index);
                    int lastRow = Math.Min(e - 1, bottomRightCell.Y + index);
                    // Each side of a ring is drawn only if its row or column lies inside the grid.
                    // The span along each side is clamped, and sides meet at shared corner cells.
                    int topRow = topLeftCell.Y - index;
                    if (topRow >= 0)
                    {
                      for (int X = firstColumn; X <= lastColumn; ++X)
                      {
                        if ((int)this.pixelBytes[X, topRow] < (int)ringCost)
                          this.pixelBytes[X, topRow] = ringCost;
                      }
                    }
                    int bottomRow = bottomRightCell.Y + index;
                    // lastRow equals bottomRow exactly when bottomRow is inside the grid, so this
                    // tests the bottom edge. The same holds for rightColumn below.
                    if (bottomRow <= lastRow)
                    {
                      for (int X = firstColumn; X <= lastColumn; ++X)
                      {
                        if ((int)this.pixelBytes[X, bottomRow] < (int)ringCost)
                          this.pixelBytes[X, bottomRow] = ringCost;
                      }
                    }
                    int leftColumn = topLeftCell.X - index;
                    if (leftColumn >= 0)
                    {
                      for (int Y = firstRow; Y <= lastRow; ++Y)
                      {
                        if ((int)this.pixelBytes[leftColumn, Y] < (int)ringCost)
                          this.pixelBytes[leftColumn, Y] = ringCost;
                      }
                    }
                    int rightColumn = bottomRightCell.X + index;
                    if (rightColumn <= lastColumn)
                    {
                      for (int Y = firstRow; Y <= lastRow; ++Y)
                      {
                        if ((int)this.pixelBytes[rightColumn, Y] < (int)ringCost)
                          this.pixelBytes[rightColumn, Y] = ringCost;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the live array, whose dimensions may exceed ColumnCount and RowCount.
    /// </summary>
    public byte[,] GetPixelBytes()
    {
      return this.pixelBytes;
    }

    public SearchNode[,] GetTileGrid()
    {
      return this.tileGrid;
    }

    /// <summary>
    /// A second SearchNode grid of the same size, cleared or reallocated together with the first.
    /// </summary>
    public SearchNode[,] GetTileGridCopy()
    {
      return this.tileGridCopy;
    }

    /// <summary>
    /// The count from the last Initialize or the copied source, not the array dimension.
    /// </summary>
    public int RowCount => this.rowCount;

    public int ColumnCount => this.columnCount;
  }
}
