/*
 * Lays out a document with a fractal drawing and writes the results back onto its nodes and links.
 * GraphBuilder.FromNetwork turns the document into a graph and fills two maps that pair vertices
 * and edges with their nodes and links. Node sizes are copied onto the vertices so the drawing can
 * space them. The computed points then set node centers, and each link gets a straight two-point
 * route between its new endpoint centers. Root should be set before calling Layout, because the
 * matching vertex is chosen during the call.
 */
using IxvoTran.Graphs;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

internal class FractalLayout2
{
    Graph m_graph;
    Dictionary<Vertex, LayoutNode> m_nodeMap;
    Dictionary<Edge, IDiagramLink> m_linkMap;
    LayoutNode m_root;
    /// <summary>
    /// Used as the spacing passed to FractalDrawing, 20 unless MinNodeDistance is set.
    /// </summary>
    double m_minNeighborDistance = 20.0;

    public FractalLayout2()
    {
    }

    public bool Layout(IDiagramDocument document)
    {
        return Layout(document, null);
    }

    public bool Layout(IDiagramDocument document, ProgressCallback progress)
    {
        Vertex root = null;

        m_nodeMap = new Dictionary<Vertex, LayoutNode>();
        m_linkMap = new Dictionary<Edge, IDiagramLink>();
        m_graph = GraphBuilder.FromNetwork(document, m_nodeMap, m_linkMap);

        foreach (Vertex v in m_graph.Vertices)
        {
            LayoutNode node = m_nodeMap[v];

            v.Traits[LayoutTraits.Width] = (double)node.Bounds.Width;
            v.Traits[LayoutTraits.Height] = (double)node.Bounds.Height;

            // Compares references, not values, to find the vertex built for the Root node; if Root
            // is unset or not in the document, root stays null.
            if ((object)node == (object)m_root)
                root = v;
        }
        
        FractalDrawing layout = new FractalDrawing(m_graph, root, m_minNeighborDistance);

        foreach (Vertex v in m_graph.Vertices)
        {
            LayoutNode node = m_nodeMap[v];

            PointD center = layout.VertexPoints[v];
            node.Center = new Point(center.X, center.Y);
        }

        // This must run after the centers are assigned above, or the routes would use the old
        // positions.
        foreach (Edge e in m_graph.Edges)
        {
            IDiagramLink link = m_linkMap[e];

            ArrayList points = new ArrayList();
            points.Add(link.Origin.Center);
            points.Add(link.Destination.Center);
            link.SetRoutePoints(points);
        }

        // The shown code always returns true.
        return true;
    }

    public LayoutNode Root
    {
        get { return m_root; }
        set { m_root = value; }
    }

    public double MinNodeDistance
    {
        get { return m_minNeighborDistance; }
        set { m_minNeighborDistance = value; }
    }

}
