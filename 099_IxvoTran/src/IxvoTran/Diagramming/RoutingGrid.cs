using System;
using System.Linq;
using System.Drawing;

namespace IxvoTran.Diagramming
{
  /// <summary>
  /// Cost grid indexed [column, row]. 0 is free, 255 is blocked, and values in between are extra
  /// cost.
  /// </summary>
  internal class RoutingGrid : ITileGrid
  {
    private Diagram diagram;
    private byte[,] pixelBytes;
    private SearchNode[,] tileGrid;
    private SearchNode[,] tileGridCopy;
    private int rowCount;
    private int columnCount;

    public RoutingGrid(Diagram diagram)
    {
      this.diagram = diagram;
      this.pixelBytes = null;
      this.tileGrid = null;
      this.tileGridCopy = null;
    }

    public RoutingGrid(Diagram diagram, ITileGrid source)
    {
      this.diagram = diagram;
      this.rowCount = source.RowCount;
      this.columnCount = source.ColumnCount;
      // The cost bytes are copied so this grid can change them without affecting the source. The
      // search node arrays start empty.
      this.pixelBytes = (byte[,])source.GetPixelBytes().Clone();
      this.tileGrid = new SearchNode[this.pixelBytes.GetLength(0), this.pixelBytes.GetLength(1)];
      this.tileGridCopy = new SearchNode[this.pixelBytes.GetLength(0), this.pixelBytes.GetLength(1)];
    }

    public void Initialize(int columns, int rows, RectangleF bounds, DiagramLink link, DiagramItemCollection items)
    {
      this.rowCount = rows;
      this.columnCount = columns;
      int num1 = 0;
      int num2 = 0;
      if (this.pixelBytes != null)
      {
        num1 = this.pixelBytes.GetLength(0);
        num2 = this.pixelBytes.GetLength(1);
      }
      // The buffers only grow. Smaller requests reuse them after clearing, so GetLength on the
      // arrays can exceed ColumnCount and RowCount, and callers must use the counts.
      if (this.pixelBytes == null || num1 < columns || num2 < rows)
      {
        int num3 = Math.Max(num1, columns);
        int num4 = Math.Max(num2, rows);
        this.pixelBytes = new byte[num3, num4];
        this.tileGrid = new SearchNode[num3, num4];
        this.tileGridCopy = new SearchNode[num3, num4];
      }
      else
      {
        Array.Clear((Array)this.pixelBytes, 0, this.pixelBytes.Length);
        Array.Clear((Array)this.tileGrid, 0, this.tileGrid.Length);
        Array.Clear((Array)this.tileGridCopy, 0, this.tileGridCopy.Length);
      }
      // The outer ring of cells is set to 255 so no route leaves the grid. This must run after
      // clearing and before MarkItems, which only raises costs.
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
    /// a is the grid area in diagram coordinates, b is the link being routed, c and e are the
    /// column and row counts, and h is the optional item list.
    /// </summary>
    private void MarkItems(RectangleF a, DiagramLink b, int c, int e, DiagramItemCollection h)
    {
      RoutingOptions routingOptions = this.diagram.RoutingOptions;
      float gridSize = routingOptions.GridSize;
      byte crossingCost = routingOptions.CrossingCost;
      // When no item list is passed, the items from diagram.cuj(a) are used if the spatial index
      // is enabled, or else the whole diagram.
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
          // Links add cost only when CrossingCost is non-zero and AvoidOverlaps is on. Otherwise
          // they are ignored, because a link is never a node.
          if (diagramItem is DiagramLink && (int)crossingCost > 0 && this.diagram.RoutingOptions.AvoidOverlaps)
          {
            if (diagramItem != b)
            {
              DiagramLink diagramLink = diagramItem as DiagramLink;
              if (diagramLink.ControlPoints.Count >= 2 && diagramLink.Shape == LinkShape.Cascading)
              {
                PointF controlPoint1 = (PointF)diagramLink.ControlPoints[0];
                Point point1 = new Point((int)(((double)controlPoint1.X - (double)a.Left) / (double)gridSize), (int)(((double)controlPoint1.Y - (double)a.Top) / (double)gridSize));
                for (int index = 0; index < diagramLink.ControlPoints.Count - 1; ++index)
                {
                  PointF controlPoint2 = (PointF)diagramLink.ControlPoints[index + 1];
                  Point point2 = new Point((int)(((double)controlPoint2.X - (double)a.Left) / (double)gridSize), (int)(((double)controlPoint2.Y - (double)a.Top) / (double)gridSize));
                  // Control points that fall into the same cell add no cost. A segment is treated
                  // as horizontal whenever its X cells differ, which suits cascading links made of
                  // axis-aligned segments.
                  if (!point1.Equals((object)point2))
                  {
                    if (point1.X == point2.X)
                    {
                      // Segments outside the grid are skipped, and row ranges are clamped, so
                      // index values stay in bounds.
                      if (point1.X >= 0 && point1.X < c)
                      {
                        int val1 = Math.Min(point1.Y, point2.Y);
                        int num1 = Math.Max(0, val1);
                        int val2 = Math.Max(point1.Y, point2.Y);
                        int num2 = Math.Min(e - 1, val2);
                        for (int index2 = num1; index2 <= num2; ++index2)
                        {
                          // Raising only to crossingCost, never lowering, keeps blocked cells
                          // (255) and higher vicinity costs intact.
                          if ((int)this.pixelBytes[point1.X, index2] < (int)crossingCost)
                            this.pixelBytes[point1.X, index2] = crossingCost;
                        }
                      }
                    }
                    else if (point1.Y >= 0 && point1.Y < e)
                    {
                      int val1 = Math.Min(point1.X, point2.X);
                      int num1 = Math.Max(0, val1);
                      int val2 = Math.Max(point1.X, point2.X);
                      int num2 = Math.Min(c - 1, val2);
                      for (int index2 = num1; index2 <= num2; ++index2)
                      {
                        if ((int)this.pixelBytes[index2, point1.Y] < (int)crossingCost)
                          this.pixelBytes[index2, point1.Y] = crossingCost;
                      }
                    }
                  }
                  point1 = point2;
                }
              }
            }
          }
          else if (diagramItem is DiagramNode)
          {
            DiagramNode diagramNode = diagramItem as DiagramNode;
            // Nodes grouped under the routed link itself are skipped so they do not block its own
            // path.
            if (diagramNode.Obstacle && (diagramNode.MasterGroup == null || diagramNode.MasterGroup.MainItem != (DiagramItem)b))
            {
              RectangleF rotatedBounds = diagramNode.GetRotatedBounds();
              if (a.IntersectsWith(rotatedBounds))
              {
                RectangleF rect = a;
                rect.Intersect(rotatedBounds);
                // Cell indices are offsets from the grid's top-left corner divided by GridSize and
                // truncated. The clamps below keep both corners within 0..c-1 and 0..e-1.
                Point position1 = new Point((int)(((double)rect.Left - (double)a.Left) / (double)gridSize), (int)(((double)rect.Top - (double)a.Top) / (double)gridSize));
                Point position2 = new Point((int)(((double)rect.Right - (double)a.Left) / (double)gridSize), (int)(((double)rect.Bottom - (double)a.Top) / (double)gridSize));
                if (position1.X < 0)
                  position1.X = 0;
                if (position1.Y < 0)
                  position1.Y = 0;
                if (position1.X >= c)
                  position1.X = c - 1;
                if (position1.Y >= e)
                  position1.Y = e - 1;
                if (position2.X < 0)
                  position2.X = 0;
                if (position2.Y < 0)
                  position2.Y = 0;
                if (position2.X >= c)
                  position2.X = c - 1;
                if (position2.Y >= e)
                  position2.Y = e - 1;
                // A folded container takes the else branch and is filled solid like an ordinary
                // node.
                if (diagramNode is ContainerNode containerNode && !containerNode.Folded)
                {
                  bool flag1 = containerNode.ContainsRecursively(b.Origin);
                  bool flag2 = containerNode.ContainsRecursively(b.Destination);
                  // A container the link neither starts nor ends in (or that holds both ends)
                  // blocks only its outline, so the route cannot cross its border but may pass
                  // inside. When exactly one end is inside, the container is not blocked at all.
                  if (flag1 == flag2)
                  {
                    for (int X = position1.X; X <= position2.X; ++X)
                    {
                      this.pixelBytes[X, position1.Y] = byte.MaxValue;
                      this.pixelBytes[X, position2.Y] = byte.MaxValue;
                    }
                    for (int Y = position1.Y; Y <= position2.Y; ++Y)
                    {
                      this.pixelBytes[position1.X, Y] = byte.MaxValue;
                      this.pixelBytes[position2.X, Y] = byte.MaxValue;
                    }
                  }
                }
                else
                {
                  for (int X = position1.X; X <= position2.X; ++X)
                  {
                    for (int Y = position1.Y; Y <= position2.Y; ++Y)
                      this.pixelBytes[X, Y] = byte.MaxValue;
                  }
                }
                if ((int)routingOptions.NodeVicinityCost != 0)
                {
                  // The number of rings is NodeVicinitySize divided by GridSize; for example, size
                  // 20 with grid 8 gives rings 1 and 2 (2.5 truncated by the loop test).
                  for (int index = 1; (double)index <= (double)routingOptions.NodeVicinitySize / (double)gridSize; ++index)
                  {
                    // Vicinity cost falls off with distance from the node: with NodeVicinityCost
                    // 100 the first ring of cells costs 100, the second 50 and the third 33
                    // (integer division). Cells already costing more keep their value.
                    byte num1 = (byte)((int)routingOptions.NodeVicinityCost / index);
                    int num2 = Math.Max(0, position1.X - index);
                    int num3 = Math.Min(c - 1, position2.X + index);
                    int num4 = Math.Max(0, position1.Y - index);
                    int num5 = Math.Min(e - 1, position2.Y + index);
                    int num6 = position1.Y - index;
                    if (num6 >= 0)
                    {
                      for (int X = num2; X <= num3; ++X)
                      {
                        if ((int)this.pixelBytes[X, num6] < (int)num1)
                          this.pixelBytes[X, num6] = num1;
                      }
                    }
                    int num7 = position2.Y + index;
                    if (num7 <= num5)
                    {
                      for (int X = num2; X <= num3; ++X)
                      {
                        if ((int)this.pixelBytes[X, num7] < (int)num1)
                          this.pixelBytes[X, num7] = num1;
                      }
                    }
                    int index1 = position1.X - index;
                    if (index1 >= 0)
                    {
                      for (int Y = num4; Y <= num5; ++Y)
                      {
                        if ((int)this.pixelBytes[index1, Y] < (int)num1)
                          this.pixelBytes[index1, Y] = num1;
                      }
                    }
                    int index2 = position2.X + index;
                    if (index2 <= num3)
                    {
                      for (int Y = num4; Y <= num5; ++Y)
                      {
                        if ((int)this.pixelBytes[index2, Y] < (int)num1)
                          this.pixelBytes[index2, Y] = num1;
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

    public byte[,] GetPixelBytes()
    {
      return this.pixelBytes;
    }

    public SearchNode[,] GetTileGrid()
    {
      return this.tileGrid;
    }

    public SearchNode[,] GetTileGridCopy()
    {
      return this.tileGridCopy;
    }

    public int RowCount => this.rowCount;

    public int ColumnCount => this.columnCount;
  }
}
