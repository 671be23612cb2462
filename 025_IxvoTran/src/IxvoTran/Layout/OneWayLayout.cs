using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
  /// <summary>
  /// Encapsulates the parameters that are sent to the algorithm for Upward Planar Drawing. 
  /// </summary>
  [Access(AccessType.Public)]
  internal class OneWayLayoutInfo
  {
    /// <summary>
    /// Initializes the data members of the class to their default values. Default values
    /// are 5 pixels as margins, vertical orientation and node distance 20 pixels.
    /// </summary>
    /// <remarks>
    /// Creates a new instance of OneWayLayoutInfo.
    /// </remarks>
    public OneWayLayoutInfo()
    {
      // Defaults: 5-pixel margins, straight links, vertical levels, 20 pixels between nodes.
      margins = new System.Windows.Size(5, 5);
      roundedLinks = false;
      orientation = Orientation.Vertical;
      nodeDistance = 20;
    }

    System.Windows.Size margins;
    /// <summary>
    /// Horizontal and vertical space around the "grid" cells  that contain the diagram layout.
    /// </summary>
    public System.Windows.Size Margins
    {
      get { return margins; }
      set { margins = value; }
    }

    bool roundedLinks;
    /// <summary>
    /// Sets a value indicating whether to round or not the directed links. 
    /// </summary>
    /// <value>False to make the links direct, true to round them</value>
    public bool RoundedLinks
    {
      get { return roundedLinks; }
      set { roundedLinks = value; }
    }

    Orientation orientation;
    /// <summary>
    /// Gets or sets a value indicating whether the algorithm should arrange the nodes
    /// in a vertical or horizontal layout.
    /// </summary>
    public Orientation Orientation
    {
      get { return orientation; }
      set { orientation = value; }
    }

    double nodeDistance;
    /// <summary>
    /// Gets or sets the uniform distance between two neigboring nodes.
    /// </summary>
    /// <remarks>
    /// The algorithm for Upward Planar Drawing calculates the distance between two diagram
    /// nodes depending on node sizes. If you want uniform distance between all pairs
    /// of nodes, set this parameter to the desired value.
    /// <para/>
    /// Decrease this parameter if you are working with small diagram.
    /// </remarks>
    public double NodeDistance
    {
      get { return nodeDistance; }
      set { nodeDistance = value; }
    }
  }
  /// <summary>
  /// Arranges diagrams using the graph algorithm for Upward Planar Drawing of 
  /// directed graphs from IxvoTran.Graphs.
  /// </summary>
  [Access(AccessType.Public)]
  internal class OneWayLayout
  {
    /// <summary>
    /// Creates a new OneWayLayout instance.
    /// </summary>
    public OneWayLayout()
    {

    }

    
    Graph graph;
    Dictionary<Vertex, INode> graphToDiagMapNodes;
    Dictionary<Edge, ILink> graphToDiagMapLinks;

    /// <overloads>
    /// Arranges the diagram using the given algorithm parameters.
    /// </overloads>
    /// <summary>
    /// Arranges the diagram using the provided algorithm parameters.
    /// </summary>
    public bool Arrange(IGraph graph, OneWayLayoutInfo info)
    {
      return Arrange(graph, info, null);
    }

    /// <summary>
    /// Arranges the diagram using the provided algorithm parameters.
    /// </summary>
    public bool Arrange(IGraph igraph, OneWayLayoutInfo info, LayoutProgress progress)
    {
      // Graphs of two nodes or fewer are left unchanged and reported as not arranged.
      if (igraph.Nodes.Count <= 2)
        return false;

      graphToDiagMapNodes = new Dictionary<Vertex, INode>();
      graphToDiagMapLinks = new Dictionary<Edge, ILink>();
      graph = GraphLibUtilities.GraphFromIGraph(
        igraph, graphToDiagMapNodes, graphToDiagMapLinks);

      QuasiUpwardDrawing upward = new QuasiUpwardDrawing(graph);

      // No vertex coordinates means nothing is moved, but this still counts as success.
      if (upward.VertexPoints == null)
        return true;

      // Grid step is the largest node size plus NodeDistance; nodes 100 wide with distance 20 give
      // a column step of 120.
      double ratioX = info.NodeDistance;
      double ratioY = info.NodeDistance;
      double max1 = double.MinValue;
      double max2 = double.MinValue;
      foreach (INode n in igraph.Nodes)
      {
        max1 = Math.Max(max1, n.Bounds.Width);
        max2 = Math.Max(max2, n.Bounds.Height);
      }
      ratioX += max1;
      ratioY += max2;

      foreach (Vertex vertex in graph.Vertices)
      {
        INode diagVertex = graphToDiagMapNodes[vertex];
        PointF point = upward.VertexPoints[vertex];
        // Horizontal layout swaps X and Y, so the levels run left to right.
        if (info.Orientation == Orientation.Horizontal)
        {
          double tempC = point.X;
          point.X = point.Y;
          point.Y = (float)tempC;
        }
        point.X = (float)(point.X * ratioX);
        point.Y = (float)(point.Y * ratioY);
        // Nodes are centred on their grid points, shifted by the margins.
        diagVertex.Bounds = new System.Windows.Rect(
          info.Margins.Width + point.X - diagVertex.Bounds.Width / 2.0,
          info.Margins.Height + point.Y - diagVertex.Bounds.Height / 2.0,
          diagVertex.Bounds.Width,
          diagVertex.Bounds.Height);
      }
      foreach (Edge edge in graph.Edges)
      {
        ILink diagEdge = graphToDiagMapLinks[edge];
        PointList pointList = new PointList();

        List<PointF> listPoints = upward.EdgePoints[edge];

        if (info.Orientation == Orientation.Horizontal)
        {
          for (int i = 0; i < listPoints.Count; i++)
          {
            PointF tempB = listPoints[i];
            double temp = tempB.X;
            tempB.X = tempB.Y;
            tempB.Y = (float)temp;
            listPoints[i] = tempB;
          }
        }
        // Consecutive duplicates are removed first: a straight link gets no zero-length segment,
        // and a rounded one keeps its 3-point stride.
        for (int i = listPoints.Count - 1; i > 0; i--)
        {
          if (listPoints[i].Equals(listPoints[i - 1]))
            listPoints.RemoveAt(i);
        }
        if (!info.RoundedLinks)
        {
          for (int i = 0; i < listPoints.Count; i++)
          {
            PointF tempB = listPoints[i];
            tempB.X = (float)(tempB.X * ratioX);
            tempB.Y = (float)(tempB.Y * ratioY);
            pointList.Add(new System.Windows.Point(
              info.Margins.Width + tempB.X,
              info.Margins.Height + tempB.Y));
          }
        }
        else
        {
          for (int i = 0; i < listPoints.Count; i++)
          {
            PointF tempB = listPoints[i];
            tempB.X = (float)(tempB.X * ratioX);
            tempB.Y = (float)(tempB.Y * ratioY);
            pointList.Add(new System.Windows.Point(
              info.Margins.Width + tempB.X,
              info.Margins.Height + tempB.Y));

            if (i < listPoints.Count - 1)
            {
              PointF tempPoint = listPoints[i + 1];
              PointF tempPoint2 = tempB;
              tempPoint.X = (float)(tempPoint.X * ratioX);
              tempPoint.Y = (float)(tempPoint.Y * ratioY);
              float difX = tempPoint.X - tempB.X;
              float difY = tempPoint.Y - tempB.Y;
              // Adds two points at thirds of each segment, giving three points per input segment;
              // later index arithmetic relies on that stride of 3.
              for (int j = 0; j < 2; j++)
              {
                tempPoint2.X = (float)(tempPoint2.X + (difX / 3));
                tempPoint2.Y = (float)(tempPoint2.Y + (difY / 3));
                pointList.Add(new System.Windows.Point(
                  info.Margins.Width + tempPoint2.X,
                  info.Margins.Height + tempPoint2.Y));
              }
              if (i > 0)
              {
                int noLug = pointList.Count - 3;
                System.Windows.Point P1 = (System.Windows.Point)pointList[noLug - 3];
                System.Windows.Point P2 = new System.Windows.Point(
                  info.Margins.Width + tempB.X,
                  info.Margins.Height + tempB.Y);
                System.Windows.Point P3 = new System.Windows.Point(
                  info.Margins.Width + tempPoint.X,
                  info.Margins.Height + tempPoint.Y);
                // The product is positive when the previous and next points lie on the same side
                // of this point, i.e. the route turns back; the neighbouring thirds are then moved
                // to form a rounded corner.
                if (info.Orientation == Orientation.Vertical ? (P2.Y - P1.Y) * (P2.Y - P3.Y) > 0 : (P2.X - P1.X) * (P2.X - P3.X) > 0)
                {
                  System.Windows.Point lugar1 = (System.Windows.Point)pointList[noLug - 1];
                  if (info.Orientation == Orientation.Vertical)
                  {
                    lugar1.X = (P2.X + P1.X) / 2;
                    lugar1.Y = P2.Y;
                  }
                  else
                  {
                    lugar1.X = P2.X;
                    lugar1.Y = (P2.Y + P1.Y) / 2;
                  }
                  pointList[noLug - 1] = lugar1;
                  lugar1 = (System.Windows.Point)pointList[noLug + 1];
                  if (info.Orientation == Orientation.Vertical)
                  {
                    lugar1.X = (P2.X + P3.X) / 2;
                    lugar1.Y = P2.Y;
                  }
                  else
                  {
                    lugar1.X = P2.X;
                    lugar1.Y = (P2.Y + P3.Y) / 2;
                  }
                  pointList[noLug + 1] = lugar1;

                  lugar1 = (System.Windows.Point)pointList[noLug - 2];
                  if (info.Orientation == Orientation.Vertical)
                  {
                    lugar1.X = P1.X;
                    lugar1.Y = (P2.Y + P1.Y) / 2;
                  }
                  else
                  {
                    lugar1.X = (P2.X + P1.X) / 2;
                    lugar1.Y = P1.Y;
                  }
                  pointList[noLug - 2] = lugar1;
                  lugar1 = (System.Windows.Point)pointList[noLug + 2];
                  if (info.Orientation == Orientation.Vertical)
                  {
                    lugar1.X = P3.X;
                    lugar1.Y = (P2.Y + P3.Y) / 2;
                  }
                  else
                  {
                    lugar1.X = (P2.X + P3.X) / 2;
                    lugar1.Y = P3.Y;
                  }
                  pointList[noLug + 2] = lugar1;
                }
              }
            }
          }
          // A negative product means the route passes straight through; the corner point moves to
          // the midpoint of its neighbours to smooth it.
          for (int index = 1; index * 3 + 3 < pointList.Count; index++)
          {
            int no = index * 3;
            System.Windows.Point P1Final = (System.Windows.Point)pointList[no - 3];
            System.Windows.Point P2Final = (System.Windows.Point)pointList[no];
            System.Windows.Point P3Final = (System.Windows.Point)pointList[no + 3];
            if (info.Orientation == Orientation.Vertical ? (P2Final.Y - P1Final.Y) * (P2Final.Y - P3Final.Y) < 0 : (P2Final.X - P1Final.X) * (P2Final.X - P3Final.X) < 0)
            {
              pointList[no] = MidPoint((System.Windows.Point)pointList[no - 1], (System.Windows.Point)pointList[no + 1]);
            }
          }
        }
        diagEdge.Points.Clear();
        diagEdge.Points.AddRange(pointList);
        // Marks the link as changed after its point list is replaced.
        diagEdge.IsModified = true;
      }
      return true;
    }

    private static System.Windows.Point MidPoint(System.Windows.Point pt1, System.Windows.Point pt2)
    {
      return new System.Windows.Point((pt1.X + pt2.X) / 2f, (pt1.Y + pt2.Y) / 2f);
    }
  }
}
