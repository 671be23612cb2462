/*
 * Repacks the top-level nodes of a Diagram along one axis, then reshapes link control points to
 * follow the moved ends. Compact builds a Graph with one vertex per top-level node, adding an edge
 * from an earlier-sorted node to a later one whenever the two overlap across the axis. It walks
 * that graph in topological order, pushing each node just past its predecessors. It can then slide
 * whole connected components to shorten the links between them. The private helpers measure
 * component bounds, count and measure links, and move components; all of them expect each vertex's
 * Data to be a DiagramNode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Graphs;

namespace A
{
  internal class DiagramCompactor
  {
    /// <summary>
    /// Diagram whose nodes and links are edited in place; set once by the constructor.
    /// </summary>
    private Diagram diagram;

    internal DiagramCompactor(Diagram diagram)
    {
      this.diagram = diagram;
    }

    /// <summary>
    /// Horizontal orientation changes only node X positions, any other value only Y; spacing is the
    /// gap left before each node; compact enables the component-sliding pass.
    /// </summary>
    public void Compact(Orientation orientation, double spacing, bool compact)
    {
      // Control points are cloned before any node moves, because the final step rescales each
      // link's interior points from these original positions.
      Dictionary<DiagramLink, PointCollection> dictionary = new Dictionary<DiagramLink, PointCollection>();
      foreach (DiagramLink link in this.diagram.Links)
      {
        dictionary[link] = link.ControlPoints.Clone();
      }
      List<DiagramNode> list = new List<DiagramNode>();
      foreach (DiagramNode current in this.diagram.Nodes)
      {
        // Only nodes with no MasterGroup are placed; nodes attached to a group are reached through
        // SubordinateGroup in the link helpers.
        if (current.MasterGroup == null)
        {
          list.Add(current);
        }
      }
      // Sorting by leading edge ensures every edge added below runs from a node that starts
      // earlier on the axis to one that starts later.
      if (orientation == Orientation.Horizontal)
      {
        list.Sort(new DiagramCompactor.HorizontalComparer());
      }
      else
      {
        list.Sort(new DiagramCompactor.VerticalComparer());
      }
      Graph graph = new Graph();
      Dictionary<DiagramNode, Vertex> dictionary2 = new Dictionary<DiagramNode, Vertex>();
      for (int i = 0; i < list.Count; i++)
      {
        DiagramNode diagramNode = list[i];
        Vertex vertex = graph.AddVertex();
        vertex.Data = diagramNode;
        dictionary2[diagramNode] = vertex;
        // Each node is tested against every earlier node; an edge means the two share some extent
        // across the axis and would collide if packed onto the same position along it.
        for (int j = 0; j < i; j++)
        {
          DiagramNode diagramNode2 = list[j];
          if (orientation == Orientation.Horizontal)
          {
            if (this.OverlapVertically(diagramNode2, diagramNode))
            {
              graph.AddEdge(dictionary2[diagramNode2], vertex);
            }
          }
          else
          {
            if (this.OverlapHorizontally(diagramNode2, diagramNode))
            {
              graph.AddEdge(dictionary2[diagramNode2], vertex);
            }
          }
        }
      }
      // Topological order places every predecessor before its successors, so their final right or
      // bottom edges are known when a node is positioned.
      int[] array = graph.TopologicalSort();
      if (array == null)
      {
        graph.MakeAcyclic();
        array = graph.TopologicalSort();
      }
      // Returning here leaves every node and the UndoManager untouched.
      if (array == null)
      {
        return;
      }
      // All node and link changes below happen between this UndoManager call and the one at the
      // end of the method.
      this.diagram.UndoManager.OE(RHE.I(40791));
      foreach (int index in array)
      {
        Vertex vertex2 = graph.Vertices[index];
        DiagramNode node = (DiagramNode)vertex2.Data;
        Rect bounds = node.Bounds;
        // A node with no predecessor goes to the diagram's leading edge plus spacing; only X or Y
        // changes, so width and height are kept.
        if (vertex2.InEdges.Count == 0)
        {
          if (orientation == Orientation.Horizontal)
          {
            bounds.X = this.diagram.Bounds.Left + spacing;
          }
          else
          {
            bounds.Y = this.diagram.Bounds.Top + spacing;
          }
        }
        else
        {
          if (orientation == Orientation.Horizontal)
          {
            // Example: predecessors whose right edges are 120 and 150, diagram left 0 and spacing
            // 10 put this node at X = 160.
            double val = this.diagram.Bounds.Left;
            foreach (Edge edge in vertex2.InEdges)
            {
              Vertex origin = edge.Origin;
              DiagramNode originNode = (DiagramNode)origin.Data;
              double right = originNode.Bounds.Right;
              val = Math.Max(val, right);
            }
            bounds.X = val + spacing;
          }
          else
          {
            double val2 = this.diagram.Bounds.Top;
            foreach (Edge edge2 in vertex2.InEdges)
            {
              Vertex origin2 = edge2.Origin;
              DiagramNode originNode2 = (DiagramNode)origin2.Data;
              double bottom = originNode2.Bounds.Bottom;
              val2 = Math.Max(val2, bottom);
            }
            bounds.Y = val2 + spacing;
          }
        }
        // Rect is a value type, so the edited copy must be written back for the move to take
        // effect.
        node.Bounds = bounds;
      }
      if (compact && list.Count > 0)
      {
        // Components come from the overlap graph, not from diagram links; links only decide below
        // how each component is placed.
        Graph[] connectedComponents = graph.GetConnectedComponents();
        // The largest component is the anchor and is never moved; rect is taken once, before any
        // other component moves, and bounds every search range.
        Graph graph2 = this.GetLargestComponent(connectedComponents);
        Rect rect = this.GetComponentBounds(graph2);
        bool flag = orientation == Orientation.Horizontal;
        List<Graph> list2 = new List<Graph>();
        Graph[] array2 = connectedComponents;
        for (int k = 0; k < array2.Length; k++)
        {
          Graph graph3 = array2[k];
          if (graph3 != graph2)
          {
            // Components with no links to the anchor are deferred only if they link somewhere
            // else; components with no outside links stay where the layout put them.
            if (this.CountLinksBetween(graph3, graph2) == 0)
            {
              if (this.CountExternalLinks(graph3) > 0)
              {
                list2.Add(graph3);
              }
            }
            else
            {
              double num = double.MaxValue;
              double num2 = 0.0;
              if (flag)
              {
                // Each trial really moves the component, in steps of 20 from the anchor's leading
                // edge up to but not including its trailing edge; the strict comparison keeps the
                // earliest position with the lowest total link length.
                for (double num3 = rect.X; num3 < rect.Right; num3 += 20.0)
                {
                  this.MoveComponentTo(graph3, num3, flag);
                  double num4 = this.GetLinkLengthBetween(graph2, graph3, flag);
                  num4 = Math.Abs(num4);
                  if (num4 < num)
                  {
                    num = num4;
                    num2 = num3;
                  }
                }
                // The component ends at the best trial position, not the last one tried.
                this.MoveComponentTo(graph3, num2, flag);
              }
              else
              {
                for (double num5 = rect.Y; num5 < rect.Bottom; num5 += 20.0)
                {
                  this.MoveComponentTo(graph3, num5, flag);
                  double num6 = this.GetLinkLengthBetween(graph2, graph3, flag);
                  num6 = Math.Abs(num6);
                  if (num6 < num)
                  {
                    num = num6;
                    num2 = num5;
                  }
                }
                this.MoveComponentTo(graph3, num2, flag);
              }
            }
          }
        }
        // Deferred components are placed after the first pass, so their cost, the length of every
        // link leaving them, already reflects where linked components were moved.
        using (List<Graph>.Enumerator enumerator4 = list2.GetEnumerator())
        {
          while (enumerator4.MoveNext())
          {
            Graph current4 = enumerator4.Current;
            double num7 = double.MaxValue;
            double num8 = 0.0;
            if (flag)
            {
              for (double num9 = rect.X; num9 < rect.Right; num9 += 20.0)
              {
                this.MoveComponentTo(current4, num9, flag);
                double num10 = this.GetExternalLinkLength(current4, flag);
                num10 = Math.Abs(num10);
                if (num10 < num7)
                {
                  num7 = num10;
                  num8 = num9;
                }
              }
              this.MoveComponentTo(current4, num8, flag);
            }
            else
            {
              for (double num11 = rect.Y; num11 < rect.Bottom; num11 += 20.0)
              {
                this.MoveComponentTo(current4, num11, flag);
                double num12 = this.GetExternalLinkLength(current4, flag);
                num12 = Math.Abs(num12);
                if (num12 < num7)
                {
                  num7 = num12;
                  num8 = num11;
                }
              }
              this.MoveComponentTo(current4, num8, flag);
            }
          }
        }
      }
      // Every link is re-fitted against the snapshot taken at the start.
      using (IEnumerator<DiagramLink> enumerator5 = this.diagram.Links.GetEnumerator())
      {
        while (enumerator5.MoveNext())
        {
          DiagramLink current5 = enumerator5.Current;
          PointCollection pointCollection = dictionary[current5];
          int num13 = pointCollection.Count - 1;
          Point point = pointCollection[0];
          Point point2 = pointCollection[num13];
          // A link whose first and last snapshot points still equal its current start and end
          // keeps its control points unchanged.
          if (!(point != current5.StartPoint))
          {
            if (!(point2 != current5.EndPoint))
            {
              continue;
            }
          }
          double num14 = point2.X - point.X;
          double num15 = point2.Y - point.Y;
          double num16 = current5.EndPoint.X - current5.StartPoint.X;
          double num17 = current5.EndPoint.Y - current5.StartPoint.Y;
          // Scale is new span over old span per axis, or 1 when the old span was zero. Example:
          // old ends (0,0)-(100,50), new ends (20,0)-(220,50) give scales 2 and 1, so an interior
          // point at (50,50) moves to (120,50).
          double num18 = (num14 != 0.0) ? (num16 / num14) : 1.0;
          double num19 = (num15 != 0.0) ? (num17 / num15) : 1.0;
          double num20 = current5.StartPoint.X - point.X;
          double num21 = current5.StartPoint.Y - point.Y;
          // Only interior points are rewritten; the first and last are left as the link already
          // has them.
          for (int l = 1; l < num13; l++)
          {
            Point point3 = current5.ControlPoints[l];
            point3.X = point.X + num20 + num18 * (pointCollection[l].X - point.X);
            point3.Y = point.Y + num21 + num19 * (pointCollection[l].Y - point.Y);
            current5.ControlPoints[l] = point3;
          }
          current5.UpdateFromPoints(false);
        }
      }
      this.diagram.UndoManager.BE();
    }

    /// <summary>
    /// Shifts the component so its left edge (horizontal) or top edge lands exactly on position;
    /// the other coordinate is left alone.
    /// </summary>
    private void MoveComponentTo(Graph component, double position, bool horizontal)
    {
      Rect bounds = this.GetComponentBounds(component);
      if (horizontal)
      {
        this.OffsetComponent(component, position - bounds.X, horizontal);
        return;
      }
      this.OffsetComponent(component, position - bounds.Y, horizontal);
    }

    /// <summary>
    /// Passes the same offset to AO for every node in the component, on the chosen axis only, so
    /// relative placement within the component is kept.
    /// </summary>
    private void OffsetComponent(Graph component, double offset, bool horizontal)
    {
      using (List<Vertex>.Enumerator enumerator = component.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          DiagramNode node = (DiagramNode)current.Data;
          if (horizontal)
          {
            node.AO(offset, 0.0);
          }
          else
          {
            node.AO(0.0, offset);
          }
        }
      }
    }

    /// <summary>
    /// Union of all node bounds in the component; for a component with no vertices, reading
    /// rect.Value throws InvalidOperationException.
    /// </summary>
    private Rect GetComponentBounds(Graph component)
    {
      Rect? rect = default(Rect?);
      using (List<Vertex>.Enumerator enumerator = component.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          DiagramNode diagramNode = (DiagramNode)current.Data;
          if (!rect.HasValue)
          {
            rect = new Rect?(diagramNode.Bounds);
          }
          else
          {
            rect = new Rect?(Rect.Union(rect.Value, diagramNode.Bounds));
          }
        }
      }
      return rect.Value;
    }

    /// <summary>
    /// Collects the node's own outgoing links plus, recursively, those of every node attached to
    /// its subordinate group, so a group's links count for its top-level node.
    /// </summary>
    private DiagramLinkCollection GetOutgoingLinks(DiagramNode node)
    {
      DiagramLinkCollection diagramLinkCollection = node.GetAllOutgoingLinks();
      if (node.SubordinateGroup != null)
      {
        foreach (DiagramNode diagramNode in node.SubordinateGroup.AttachedNodes)
        {
          DiagramLinkCollection diagramLinkCollection2 = this.GetOutgoingLinks(diagramNode);
          foreach (DiagramLink diagramLink in diagramLinkCollection2)
          {
            diagramLinkCollection.Add(diagramLink);
          }
        }
      }
      return diagramLinkCollection;
    }

    /// <summary>
    /// Incoming counterpart of GetOutgoingLinks, with the same recursion through subordinate
    /// groups.
    /// </summary>
    private DiagramLinkCollection GetIncomingLinks(DiagramNode node)
    {
      DiagramLinkCollection diagramLinkCollection = node.GetAllIncomingLinks();
      if (node.SubordinateGroup != null)
      {
        foreach (DiagramNode diagramNode in node.SubordinateGroup.AttachedNodes)
        {
          DiagramLinkCollection diagramLinkCollection2 = this.GetIncomingLinks(diagramNode);
          foreach (DiagramLink diagramLink in diagramLinkCollection2)
          {
            diagramLinkCollection.Add(diagramLink);
          }
        }
      }
      return diagramLinkCollection;
    }

    /// <summary>
    /// Counts links in either direction whose far end, resolved through IQ, is a node of other;
    /// each matching link is counted once per end node found in component.
    /// </summary>
    private int CountLinksBetween(Graph component, Graph other)
    {
      List<DiagramNode> list = new List<DiagramNode>();
      using (List<Vertex>.Enumerator enumerator = component.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          list.Add((DiagramNode)current.Data);
        }
      }
      List<DiagramNode> collection = new List<DiagramNode>();
      foreach (Vertex vertex in other.Vertices)
      {
        collection.Add((DiagramNode)vertex.Data);
      }
      int num = 0;
      foreach (DiagramNode diagramNode in list)
      {
        foreach (DiagramLink outgoing in this.GetOutgoingLinks(diagramNode))
        {
          if (collection.Contains(outgoing.Destination.IQ(null) as DiagramNode))
          {
            num++;
          }
        }
        foreach (DiagramLink incoming in this.GetIncomingLinks(diagramNode))
        {
          if (collection.Contains(incoming.Origin.IQ(null) as DiagramNode))
          {
            num++;
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Counts links whose far end is not a node of the component; an end that does not resolve to a
    /// DiagramNode also counts as external.
    /// </summary>
    private int CountExternalLinks(Graph component)
    {
      List<DiagramNode> list = new List<DiagramNode>();
      using (List<Vertex>.Enumerator enumerator = component.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          list.Add((DiagramNode)current.Data);
        }
      }
      int num = 0;
      foreach (DiagramNode diagramNode in list)
      {
        foreach (DiagramLink outgoing in this.GetOutgoingLinks(diagramNode))
        {
          if (!list.Contains(outgoing.Destination.IQ(null) as DiagramNode))
          {
            num++;
          }
        }
        foreach (DiagramLink incoming in this.GetIncomingLinks(diagramNode))
        {
          if (!list.Contains(incoming.Origin.IQ(null) as DiagramNode))
          {
            num++;
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Sums, along the chosen axis, the absolute distance between the centers of the two end nodes
    /// of every link joining main and component; links with an unresolved far end are skipped.
    /// </summary>
    private double GetLinkLengthBetween(Graph main, Graph component, bool horizontal)
    {
      List<DiagramNode> list = new List<DiagramNode>();
      using (List<Vertex>.Enumerator enumerator = main.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          list.Add((DiagramNode)current.Data);
        }
      }
      List<DiagramNode> list2 = new List<DiagramNode>();
      using (List<Vertex>.Enumerator enumerator2 = component.Vertices.GetEnumerator())
      {
        while (enumerator2.MoveNext())
        {
          Vertex current2 = enumerator2.Current;
          list2.Add((DiagramNode)current2.Data);
        }
      }
      double num = 0.0;
      foreach (DiagramNode diagramNode in list)
      {
        foreach (DiagramLink outgoing in this.GetOutgoingLinks(diagramNode))
        {
          DiagramNode diagramNode2 = outgoing.Destination.IQ(null) as DiagramNode;
          DiagramNode diagramNode3 = outgoing.Origin.IQ(null) as DiagramNode;
          if (diagramNode2 != null)
          {
            if (list2.Contains(diagramNode2))
            {
              num += (horizontal ? Math.Abs(diagramNode2.GetCenter().X - diagramNode3.GetCenter().X) : Math.Abs(diagramNode2.GetCenter().Y - diagramNode3.GetCenter().Y));
            }
          }
        }
        using (IEnumerator<DiagramLink> enumerator5 = this.GetIncomingLinks(diagramNode).GetEnumerator())
        {
          while (enumerator5.MoveNext())
          {
            DiagramLink incoming = enumerator5.Current;
            DiagramNode diagramNode4 = incoming.Destination.IQ(null) as DiagramNode;
            DiagramNode diagramNode5 = incoming.Origin.IQ(null) as DiagramNode;
            if (diagramNode5 != null)
            {
              if (list2.Contains(diagramNode5))
              {
                num += (horizontal ? Math.Abs(diagramNode4.GetCenter().X - diagramNode5.GetCenter().X) : Math.Abs(diagramNode4.GetCenter().Y - diagramNode5.GetCenter().Y));
              }
            }
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Same measure as GetLinkLengthBetween, but for every link with one end inside the component
    /// and the other anywhere outside it.
    /// </summary>
    private double GetExternalLinkLength(Graph component, bool horizontal)
    {
      List<DiagramNode> list = new List<DiagramNode>();
      using (List<Vertex>.Enumerator enumerator = component.Vertices.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Vertex current = enumerator.Current;
          list.Add((DiagramNode)current.Data);
        }
      }
      double num = 0.0;
      foreach (DiagramNode diagramNode in list)
      {
        foreach (DiagramLink outgoing in this.GetOutgoingLinks(diagramNode))
        {
          DiagramNode diagramNode2 = outgoing.Destination.IQ(null) as DiagramNode;
          DiagramNode diagramNode3 = outgoing.Origin.IQ(null) as DiagramNode;
          if (diagramNode2 != null)
          {
            if (!list.Contains(diagramNode2))
            {
              num += (horizontal ? Math.Abs(diagramNode2.GetCenter().X - diagramNode3.GetCenter().X) : Math.Abs(diagramNode2.GetCenter().Y - diagramNode3.GetCenter().Y));
            }
          }
        }
        using (IEnumerator<DiagramLink> enumerator5 = this.GetIncomingLinks(diagramNode).GetEnumerator())
        {
          while (enumerator5.MoveNext())
          {
            DiagramLink incoming = enumerator5.Current;
            DiagramNode diagramNode4 = incoming.Destination.IQ(null) as DiagramNode;
            DiagramNode diagramNode5 = incoming.Origin.IQ(null) as DiagramNode;
            if (diagramNode5 != null)
            {
              if (!list.Contains(incoming.Origin))
              {
                num += (horizontal ? Math.Abs(diagramNode4.GetCenter().X - diagramNode5.GetCenter().X) : Math.Abs(diagramNode4.GetCenter().Y - diagramNode5.GetCenter().Y));
              }
            }
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Picks the component with the most vertices; a tie keeps the earlier one, and an empty array
    /// gives null.
    /// </summary>
    private Graph GetLargestComponent(Graph[] components)
    {
      Graph result = null;
      int num = 0;
      Graph[] array = components;
      for (int i = 0; i < array.Length; i++)
      {
        Graph graph = array[i];
        if (graph.Vertices.Count > num)
        {
          num = graph.Vertices.Count;
          result = graph;
        }
      }
      return result;
    }

    /// <summary>
    /// Closed-interval test, so touching edges count: Y ranges 0–50 and 50–80 overlap.
    /// </summary>
    private bool OverlapVertically(DiagramNode first, DiagramNode second)
    {
      Rect bounds = first.Bounds;
      Rect bounds2 = second.Bounds;
      return bounds.Top <= bounds2.Bottom && bounds2.Top <= bounds.Bottom;
    }

    /// <summary>
    /// Same closed-interval test on X ranges.
    /// </summary>
    private bool OverlapHorizontally(DiagramNode first, DiagramNode second)
    {
      Rect bounds = first.Bounds;
      Rect bounds2 = second.Bounds;
      return bounds.Left <= bounds2.Right && bounds2.Left <= bounds.Right;
    }

    /// <summary>
    /// Orders nodes by left edge; List.Sort does not keep the order of nodes with equal X.
    /// </summary>
    private class HorizontalComparer : IComparer<DiagramNode>
    {
      public HorizontalComparer()
      {
      }

      public int Compare(DiagramNode node1, DiagramNode node2)
      {
        double x = node1.Bounds.X;
        return x.CompareTo(node2.Bounds.X);
      }
    }

    /// <summary>
    /// Orders nodes by top edge, used when orientation is not horizontal.
    /// </summary>
    private class VerticalComparer : IComparer<DiagramNode>
    {
      public VerticalComparer()
      {
      }

      public int Compare(DiagramNode node1, DiagramNode node2)
      {
        double y = node1.Bounds.Y;
        return y.CompareTo(node2.Bounds.Y);
      }
    }
  }
}
