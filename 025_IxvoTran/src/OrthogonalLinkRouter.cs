/*
 * Places every diagram node reachable from a start node on a grid of cells, gives placed nodes new
 * centers, and redraws the links between them as orthogonal polylines. The start node comes from
 * the options or is the node with the greatest out-link depth. PlaceNeighbours places
 * out-neighbours around each placed node, and the main loop attaches each remaining node next to
 * an already placed neighbour. Links are then routed through the grid and their end points moved
 * onto node edges. Finally, parallel segments that share a row or column are spread into lanes
 * offset by LinkPadding.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Graphs;

// tweaks for orthogonal layout
[Marker(ItemKind.None)]
internal class OrthogonalLinkRouter
{
  public OrthogonalLinkRouter()
  {
  }

  /// <summary>
  /// Same as RouteLinks with no progress callback.
  /// </summary>
  public bool Route(IDiagramDocument document,
     LayoutOptions3 options)
  {
    return RouteLinks(document, options, null);
  }

  /// <summary>
  /// Always returns true, including when the document has no nodes. Nodes not connected to the
  /// placed part keep their old centers, and links touching them are left unchanged.
  /// </summary>
  public bool RouteLinks(IDiagramDocument document,
     LayoutOptions3 options,
     ProgressCallback progress)
  {
    // Holds nodes that have no cell yet; the expansion loop below runs until this set is empty or
    // no remaining node has a link to a placed node.
    Set<LayoutNode> unplaced = new Set<LayoutNode>();
    foreach (LayoutNode node in document.Nodes)
    {
      unplaced.Add(node);
    }

    LayoutNode startNode = options.StartNode;
    if (startNode == null)
    {
      startNode = FindStartNode(document);
    }

    // FindStartNode returns null only when the document has no nodes, because every node has a
    // depth of at least 1.
    if (startNode == null)
    {
      return true;
    }

    RouteGrid grid;
    grid = new RouteGrid();
    grid.krb(startNode, 0, 0);
    unplaced.Remove(startNode);

    // Places up to three out-neighbours of each reached node, depth-first, before the general
    // expansion starts.
    PlaceNeighbours(startNode, grid, unplaced);

    // expand to all nodes
    while (unplaced.Count > 0)
    {
      LayoutNode nodeToPlace = null;
      LayoutNode placedNeighbour = null;

      // first pair of neighbours
      foreach (LayoutNode node in unplaced)
      {
        foreach (IDiagramLink link in node.OutLinks)
        {
          if (grid.krh(link.Destination))
          {
            nodeToPlace = node;
            placedNeighbour = link.Destination;
            break;
          }
        }

        if (nodeToPlace != null)
        {
          break;
        }
      }

      if (nodeToPlace == null)
      {
        foreach (LayoutNode node in unplaced)
        {
          foreach (IDiagramLink link in node.InLinks)
          {
            if (grid.krh(link.Origin))
            {
              nodeToPlace = node;
              placedNeighbour = link.Origin;
              break;
            }
          }

          if (nodeToPlace != null)
          {
            break;
          }
        }
      }

      // Nodes left here stay off the grid; the krh checks further down skip them and their links.
      if (nodeToPlace == null)
      {
        // remaining node is not connected to
        // rest of graph
        break;
      }

      PointI neighbourCell = grid.krg(placedNeighbour);
      PointI? freeCell = FindFreeCell(neighbourCell, grid);

      // When all eight surrounding cells are taken, krj is called with the neighbour's column and
      // the new node takes the neighbour's own cell coordinates.
      if (!freeCell.HasValue)
      {
        // insert before 
        grid.krj(neighbourCell.X);
        freeCell = neighbourCell;
      }

      grid.krb(nodeToPlace, freeCell.Value.X, freeCell.Value.Y);
      unplaced.Remove(nodeToPlace);

      PlaceNeighbours(nodeToPlace, grid, unplaced);
    }

    // krm is applied only for right-to-left layouts, and before krk and krl.
    if (options.Orientation ==
       Orientation2.RightToLeft)
    {
      grid.krm();
    }

    grid.krk();
    grid.krl(0, options.HorizontalPadding,
       0, options.VerticalPadding);

    // Only nodes on the grid get a center from krp.
    foreach (LayoutNode node in document.Nodes)
    {
      if (grid.krh(node))
      {
        var p = grid.krp(node);
        node.Center = p;
      }
    }

    // orthGridPos gathers horizontal segments keyed by their row Y, and orthGridNeg gathers
    // vertical segments keyed by their column X. Each segment is stored as two endpoint entries.
    var orthGridPos = new Dictionary<int,
       List<LinkSegment>>();
    var orthGridNeg = new Dictionary<int,
       List<LinkSegment>>();

    // choose ortho routes
    foreach (IDiagramLink link in document.Links)
    {
      List<PointI> route = null;

      if (!grid.krh(link.Origin) || !grid.krh(link.Destination))
      {
        continue;
      }

      PointI originCell =
         grid.krg(link.Origin);
      PointI destinationCell =
         grid.krg(link.Destination);

      // Links whose cells differ by at most one on both axes keep their existing points. For
      // example, (2,3) to (3,4) is skipped, but (2,3) to (4,3) is routed.
      if (Math.Abs(originCell.X - destinationCell.X) > 1 ||
         Math.Abs(originCell.Y - destinationCell.Y) > 1)
      {
        // kre is tried only when krd finds nothing and both end cells pass HasRouteOut; its route
        // is then passed to krr.
        route = grid.krd(link.Origin, link.Destination);

        if (route == null && CanRouteAround(link, grid))
        {
          route = grid.kre(link.Origin, link.Destination);

          grid.krr(route);
        }
      }

      if (route != null)
      {
        // Existing points are replaced with exactly one point per route cell, so point indexes
        // match route indexes in the splitting loop.
        link.Points.Clear();

        foreach (PointI cell in route)
        {
          link.Points.Add(grid.krq(cell));
        }

        link.IsModified = true;

        // attach end points to node edges
        bool firstHorizontal = route[0].Y == route[1].Y;
        bool lastHorizontal = route[route.Count - 1].Y ==
           route[route.Count - 2].Y;

        Point first = link.Points[0];
        Point second = link.Points[1];
        if (firstHorizontal)
        {
          first.X = second.X > link.Origin.Center.X ?
             link.Origin.Bounds.Right :
             link.Origin.Bounds.Left;
        }
        else
        {
          first.Y = second.Y > link.Origin.Center.Y ?
             link.Origin.Bounds.Bottom :
             link.Origin.Bounds.Top;
        }
        link.Points[0] = first;

        Point last = link.Points[link.Points.Count - 1];
        Point beforeLast = link.Points[link.Points.Count - 2];
        if (lastHorizontal)
        {
          last.X = beforeLast.X > link.Destination.Center.X ?
             link.Destination.Bounds.Right :
             link.Destination.Bounds.Left;
        }
        else
        {
          last.Y = beforeLast.Y > link.Destination.Center.Y ?
             link.Destination.Bounds.Bottom :
             link.Destination.Bounds.Top;
        }
        link.Points[link.Points.Count - 1] = last;

        // splitting to different dicts
        for (int i = 0; i < route.Count - 1; i++)
        {
          // Consecutive cells form one segment; equal X means vertical. Start marks the endpoint
          // with the lower coordinate. For a vertical segment from Y=5 to Y=2, d1 (Coord 5) has
          // Start false and d2 (Coord 2) has Start true.
          PointI start = route[i];
          PointI end = route[i + 1];

          if (start.X == end.X)
          {
            int group = start.X;
            if (!orthGridNeg.ContainsKey(group))
            {
              orthGridNeg[group] =
                 new List<LinkSegment>();
            }

            LinkSegment d1, d2;
            d1 = new LinkSegment()
            {
              Link = link,
              Coord = start.Y,
              Index = i,
              Start = start.Y < end.Y
            };
            d2 = new LinkSegment()
            {
              Link = link,
              Coord = end.Y,
              Index = i + 1,
              Start = start.Y >= end.Y,
            };

            // The pairing lets a lane shift move both end points of the same segment.
            d1.Paired = d2;
            d2.Paired = d1;

            orthGridNeg[group].Add(d1);
            orthGridNeg[group].Add(d2);
          }
          else
          {
            int group = start.Y;
            if (!orthGridPos.ContainsKey(group))
            {
              orthGridPos[group] =
                 new List<LinkSegment>();
            }

            LinkSegment d1, d2;
            d1 = new LinkSegment()
            {
              Link = link,
              Coord = start.X,
              Index = i,
              Start = start.X < end.X
            };
            d2 = new LinkSegment()
            {
              Link = link,
              Coord = end.X,
              Index = i + 1,
              Start = start.X >= end.X,
            };

            d1.Paired = d2;
            d2.Paired = d1;

            orthGridPos[group].Add(d1);
            orthGridPos[group].Add(d2);
          }
        }
        // end of splitting loop
      }
    }

    double padding = options.LinkPadding;
    // Reused for each group and cleared whenever the open count returns to zero.
    var routeSegments = new List<LinkSegment>();

    // sort ortho grids
    foreach (List<LinkSegment> list in orthGridPos.Values)
    {
      // The sweep below depends on the order given by LinkSegment's own comparison.
      list.Sort();
    }

    // sort ortho grids
    foreach (List<LinkSegment> list in orthGridNeg.Values)
    {
      list.Sort();
    }

    // Sweeps each row. Start entries open a segment and the others close one. Each time the count
    // drops back to zero, the segments opened since the last zero form one cluster that gets
    // lanes.
    foreach (var pair in orthGridPos)
    {
      List<LinkSegment> segments = pair.Value;

      int count = 0;
      foreach (var segment in segments)
      {
        if (segment.Start)
        {
          routeSegments.Add(segment);
          count++;
        }
        else
        {
          count--;
        }

        if (count == 0)
        {
          // A lone segment needs no shift.
          if (routeSegments.Count > 1)
          {
            routeSegments.Sort(LinkSegment.krz);

            // Greedy lanes: each segment is checked with ksb against earlier segments in the
            // current top lane only. Scanning backward stops at the first segment in a lower lane.
            // A collision opens a new lane, so lanes run from 0 to totalLanes.
            int totalLanes = 0;
            for (int i = 0; i < routeSegments.Count; i++)
            {
              bool collides = false;
              var node = routeSegments[i];
              for (int j = i - 1; j >= 0; j--)
              {
                // if previous is on different lane
                // then there is no point to check
                if (routeSegments[j].Lane !=
                   totalLanes)
                  break;

                if (routeSegments[j].ksb(node))
                {
                  collides = true;
                  break;
                }
              }

              if (collides)
                totalLanes++;
              node.Lane = totalLanes;
            }

            if (totalLanes > 0)
            {
              // Centers the lanes on the original line. With totalLanes 2, half is 1 and shift is
              // 0, giving offsets of -p, 0 and +p. With totalLanes 1, half is 0 and shift is -p/2,
              // giving offsets of -p/2 and +p/2.
              double shift = totalLanes % 2 == 1 ?
                 -padding / 2 : 0;

              int half = totalLanes / 2;
              foreach (var node in routeSegments)
              {
                IDiagramLink lk = node.Link;
                Point p = lk.Points[node.Index];
                // Horizontal segments move vertically; both end points get the same offset.
                p.Y += shift + (node.Lane - half) * padding;
                lk.Points[node.Index] = p;

                p = lk.Points[node.Paired.Index];
                p.Y += shift + (node.Lane - half) * padding;
                lk.Points[node.Paired.Index] = p;
              }
            }
          }

          routeSegments.Clear();
        }
      }
    }

    // Same sweep for columns, with vertical segments shifted along X.
    foreach (var pair in orthGridNeg)
    {
      List<LinkSegment> segments = pair.Value;

      int count = 0;
      foreach (var segment in segments)
      {
        if (segment.Start)
        {
          routeSegments.Add(segment);
          count++;
        }
        else
        {
          count--;
        }

        if (count == 0)
        {
          if (routeSegments.Count > 1)
          {
            routeSegments.Sort(LinkSegment.krz);

            int totalLanes = 0;
            for (int i = 0; i < routeSegments.Count; i++)
            {
              bool collides = false;
              var node = routeSegments[i];
              for (int j = i - 1; j >= 0; j--)
              {
                // if previous is on different lane
                // then there is no point to check
                if (routeSegments[j].Lane !=
                   totalLanes)
                  break;

                if (routeSegments[j].ksb(node))
                {
                  collides = true;
                  break;
                }
              }

              if (collides)
                totalLanes++;
              node.Lane = totalLanes;
            }

            if (totalLanes > 0)
            {
              double shift = totalLanes % 2 == 1 ?
                 -padding / 2 : 0;

              int half = totalLanes / 2;
              foreach (var node in routeSegments)
              {
                IDiagramLink lk = node.Link;
                Point p = lk.Points[node.Index];
                p.X += shift + (node.Lane - half) * padding;
                lk.Points[node.Index] = p;

                p = lk.Points[node.Paired.Index];
                p.X += shift + (node.Lane - half) * padding;
                lk.Points[node.Paired.Index] = p;
              }
            }
          }

          routeSegments.Clear();
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Picks the node with the greatest GetDepth. Because the comparison is strict, ties go to the
  /// first node in enumeration order.
  /// </summary>
  private LayoutNode FindStartNode(IDiagramDocument document)
  {
    LayoutNode best = null;
    int maxDepth = 0;
    foreach (LayoutNode node in document.Nodes)
    {
      int depth = GetDepth(node);
      if (depth > maxDepth)
      {
        maxDepth = depth;
        best = node;
      }
    }

    return best;
  }

  /// <summary>
  /// Each root gets a fresh visited set.
  /// </summary>
  private int GetDepth(LayoutNode node)
  {
    Set<LayoutNode> visited = new Set<LayoutNode>();
    return GetDepth(node, visited);
  }

  /// <summary>
  /// Depth is 1 plus the largest depth among out-neighbours not yet visited. For a chain A→B→C, A's
  /// depth is 3. Because the visited set is shared across branches, a node reached through one
  /// branch is not explored again through another, and cycles end.
  /// </summary>
  private int GetDepth(LayoutNode node,
        Set<LayoutNode> visited)
  {
    visited.Add(node);

    int d = 0;
    foreach (IDiagramLink edge in node.OutLinks)
    {
      LayoutNode next = edge.Destination;
      if (!visited.Contains(next))
      {
        d = Math.Max(d, GetDepth(next, visited));
      }
    }

    return (1 + d);
  }

  /// <summary>
  /// Depth-first via an explicit stack. For each popped node, its first three out-neighbours
  /// without a cell go to (X, Y+1), then (X+1, Y), then (X-1, Y). Before each placement, kri or krj
  /// is called when the target cell is occupied. Any further neighbours are left for the main loop.
  /// </summary>
  private void PlaceNeighbours(LayoutNode start,
    RouteGrid grid,
    Set<LayoutNode> unplaced)
  {
    var stack = new Stack<LayoutNode>();
    stack.Push(start);

    while (stack.Count > 0)
    {
      LayoutNode node = stack.Pop();

      PointI i = grid.krg(node);

      int branch = 0;
      foreach (IDiagramLink edge in node.OutLinks)
      {
        LayoutNode adj = edge.Destination;

        if (!grid.krh(adj))
        {
          switch (branch)
          {
            case 0:
              if (grid.krc(i.X, i.Y + 1) != null)
                grid.kri(i.Y + 1);
              grid.krb(adj, i.X, i.Y + 1);
              unplaced.Remove(adj);
              stack.Push(adj);
              break;

            case 1:
              if (grid.krc(i.X + 1, i.Y) != null)
                grid.krj(i.X + 1);
              grid.krb(adj, i.X + 1, i.Y);
              unplaced.Remove(adj);
              stack.Push(adj);
              break;

            case 2:
              // When the left cell is taken, krj is called with the node's own column and the
              // neighbour takes the node's own coordinates.
              if (grid.krc(i.X - 1, i.Y) != null)
              {
                grid.krj(i.X);
                grid.krb(adj, i.X, i.Y);
              }
              else
              {
                grid.krb(adj, i.X - 1, i.Y);
              }
              unplaced.Remove(adj);
              stack.Push(adj);
              break;
          }

          // Only placements advance branch, so neighbours that already have a cell do not use up a
          // slot.
          if (branch == 2)
            break;

          branch++;
        }
      }
    }
  }

  /// <summary>
  /// Checks the four orthogonal cells in the order (X-1,Y), (X,Y-1), (X+1,Y), (X,Y+1), then the
  /// four diagonals. Returns the first cell where krc gives null, or null when all eight are
  /// occupied.
  /// </summary>
  private PointI? FindFreeCell(PointI a,
     RouteGrid b)
  {
    if (b.krc(a.X - 1, a.Y) == null)
    {
      return new PointI(a.X - 1, a.Y);
    }

    if (b.krc(a.X, a.Y - 1) == null)
    {
      return new PointI(a.X, a.Y - 1);
    }

    if (b.krc(a.X + 1, a.Y) == null)
    {
      return new PointI(a.X + 1, a.Y);
    }

    if (b.krc(a.X, a.Y + 1) == null)
    {
      return new PointI(a.X, a.Y + 1);
    }

    if (b.krc(a.X - 1, a.Y - 1) == null)
    {
      return new PointI(a.X - 1, a.Y - 1);
    }

    if (b.krc(a.X - 1, a.Y + 1) == null)
    {
      return new PointI(a.X - 1, a.Y + 1);
    }

    if (b.krc(a.X + 1, a.Y - 1) == null)
    {
      return new PointI(a.X + 1, a.Y - 1);
    }

    if (b.krc(a.X + 1, a.Y + 1) == null)
    {
      return new PointI(a.X + 1, a.Y + 1);
    }

    return null;
  }

  /// <summary>
  /// Both end cells must pass HasRouteOut.
  /// </summary>
  private bool CanRouteAround(IDiagramLink link,
     RouteGrid grid)
  {
    PointI originCell = grid.krg(link.Origin);
    PointI destinationCell = grid.krg(link.Destination);
    return (HasRouteOut(originCell, grid) && HasRouteOut(destinationCell, grid));
  }

  /// <summary>
  /// Tries krf from the cell toward a point just outside each grid side, along the cell's own row
  /// or column. The sides are tried in the order left, top, right, bottom, and the method returns
  /// true on the first non-null result.
  /// </summary>
  private bool HasRouteOut(PointI a,
     RouteGrid b)
  {
    if (b.krf(a, new PointI(b.LeftSide - 1, a.Y)) !=
       null)
    {
      return true;
    }

    if (b.krf(a, new PointI(a.X, b.TopSide - 1)) !=
       null)
    {
      return true;
    }

    if (b.krf(a, new PointI(b.RightSide + 1, a.Y)) !=
       null)
    {
      return true;
    }

    if (b.krf(a, new PointI(a.X, b.BottomSide + 1)) !=
       null)
    {
      return true;
    }

    return false;
  }
}
