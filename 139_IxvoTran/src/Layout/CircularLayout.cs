/*
 * Places the nodes of a graph evenly around a circle. Arrange converts the input graph to an
 * internal Graph while filling maps from vertices and edges back to the input nodes and links. It
 * lets CircularDrawing fix the vertex order, then sets each node's center at equal angular steps.
 * CircularLayoutInfo carries the settings, including the radius, the sifting rounds passed to
 * CircularDrawing and the factor used when the radius is computed.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
  [Access(AccessType.Public)]
  class CircularLayoutInfo
  {
    public CircularLayoutInfo()
    {
      margins = new Size(5, 5);
      radius = 225;
      autoRadiusFactor = 1.0;
    }

    private Size margins;
    public Size Margins
    {
      get
      {
        return margins;
      }
      set
      {
        margins = value;
      }
    }

    private double radius;
    public double Radius
    {
      get
      {
        return radius;
      }
      set
      {
        radius = value;
      }
    }

    private int siftingRounds;
    public int SiftingRounds
    {
      get
      {
        return siftingRounds;
      }
      set
      {
        siftingRounds = value;
      }
    }

    private double autoRadiusFactor;
    public double AutoRadiusFactor
    {
      get
      {
        return autoRadiusFactor;
      }
      set
      {
        autoRadiusFactor = value;
      }
    }


  }

  [Access(AccessType.Public)]
  class CircularLayout
  {

    private IxvoTran.Graphs.Graph graph;
    private Dictionary<Vertex, INode> graphToDiagMapNodes;
    private Dictionary<Edge, ILink> graphToDiagMapLinks;

    public CircularLayout()
    {

    }

    public bool Arrange(IGraph graph, CircularLayoutInfo info)
    {
      return Arrange(graph, info, null);
    }

    public bool Arrange(IGraph igraph, CircularLayoutInfo info, LayoutProgress progress)
    {
      graphToDiagMapNodes = new Dictionary<Vertex, INode>();
      graphToDiagMapLinks = new Dictionary<Edge, ILink>();
      graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

      CircularDrawing cd = new CircularDrawing(graph, info.SiftingRounds);
      List<Vertex> ver = cd.VertexOrder;

      // With no nodes, nothing is moved and the call still reports success.
      if (igraph.Nodes.Count == 0) return true;

      double r = info.Radius;
      // A radius of zero requests an automatic radius derived from the node sizes.
      if (Math.Abs(r) < double.Epsilon)
        r = CircularLayoutRadius(igraph.Nodes, info.AutoRadiusFactor);
      Rect bounds = igraph.Nodes[0].Bounds;
      // The circle's bounding square starts at the first node's top-left corner; vertex 0 lands at
      // angle 0, directly to the right of the center.
      Point center = new Point(r + bounds.X, r + bounds.Y);
      for (int i = 0; i < ver.Count; i++)
      {
        INode n = graphToDiagMapNodes[ver[i]];
        double x = center.X + r * Math.Cos(2 * i * Math.PI / ver.Count);
        double y = center.Y + r * Math.Sin(2 * i * Math.PI / ver.Count);
        n.Center = new Point((double)x, (double)y);
      }

      return true;
    }

    private double CircularLayoutRadius(NodeCollection nodes, double factor)
    {
      double sumP = 0;
      double ziP;

      foreach (INode node in nodes)
      {
        // Sums the node diagonals, scales the sum by 1.5 and the factor, and treats the result as
        // the circumference: two 30x40 nodes give (50+50)*1.5 = 150, so the radius is about 23.9.
        ziP = Math.Sqrt(Math.Pow(node.Bounds.Width, 2) + Math.Pow(node.Bounds.Height, 2));
        sumP += ziP;
      }
      sumP = sumP * 1.5 * factor;

      return (double)(sumP / (2 * Math.PI));
    }

  }

}
