/*
 * Places graph nodes on the points of a grid drawing and routes links between them. Layout
 * converts the graph into an internal graph, filling maps from vertices to nodes and from edges to
 * links. GridDrawing computes a point per vertex, and each point is scaled by Margins into a node
 * location. Every link then gets a point list from its origin to its destination, so nodes must be
 * placed first, because link points are read from node locations.
 */
using System;
using IxvoTran.Foundation;
using IxvoTran.Graphs;
using Orientation = Windows.UI.Xaml.Controls.Orientation;

namespace IxvoTran.Layout
{

/// <summary>
/// Performs triangular layout and manages internal structures used in the layout process.
/// </summary>
internal class TriangularLayout
{
    #region Variables
        
    private IxvoTran.Graphs.Graph layoutGraph;
    /// <summary>
    /// Filled by the graph conversion and used to map computed vertices and edges back to the
    /// caller's nodes and links; both maps are rebuilt on every Layout call.
    /// </summary>
    private System.Collections.Generic.Dictionary<IxvoTran.Graphs.Vertex, INode> nodes;
    private System.Collections.Generic.Dictionary<IxvoTran.Graphs.Edge, ILink> links;

    #endregion

    #region Constructor

    public TriangularLayout() { }

    #endregion

    #region Layout

    public bool Layout(IGraph graph, TriangularLayoutInfo layoutInfo)
    {
        return Layout(graph, layoutInfo, null);
    }

    public bool Layout(IGraph graph, TriangularLayoutInfo layoutInfo, LayoutProgress func)
    {
        nodes = new System.Collections.Generic.Dictionary<IxvoTran.Graphs.Vertex, INode>();
        links = new System.Collections.Generic.Dictionary<IxvoTran.Graphs.Edge, ILink>();
        
        layoutGraph = GraphLibUtilities.GraphToGraphObject(graph, nodes, links); // convert graph

        IxvoTran.Graphs.GridDrawing layout = new IxvoTran.Graphs.GridDrawing(layoutGraph,  layoutInfo.Orientation == Orientation.Horizontal, true);

        foreach (IxvoTran.Graphs.Vertex vertex in layoutGraph.Vertices) // place nodes
        {
            INode node = nodes[vertex];

            IxvoTran.Graphs.Point point = layout.VertexPoints[vertex];
            // Grid Y is negated, so larger grid Y values are placed higher, where Y grows
            // downward.
            node.Location = new Windows.Foundation.Point(point.X * layoutInfo.Margins, -point.Y * layoutInfo.Margins);
        }


        foreach (var edge in layoutGraph.Edges)
        {
           ILink link = links[edge];

            System.Collections.Generic.List<Windows.Foundation.Point> pointList = new System.Collections.Generic.List<Windows.Foundation.Point>();
            pointList.Add(link.Origin.Location);

            // Without NonPlanarLinks, a replaced edge still gets a straight link from origin to
            // destination.
            if (layout.NonplanarReplacement.ContainsKey(edge))
            {
                if (layoutInfo.NonPlanarLinks)
                {
                    System.Collections.Generic.List<IxvoTran.Graphs.Edge> dummyList = layout.NonplanarReplacement[edge];

                    // line 2 to line sizenum-1 contain the nonplanar replacement
                    for (int j = 0; j < dummyList.Count -1; j++)
                    {
                        IxvoTran.Graphs.Edge dummy = dummyList[j];
                        IxvoTran.Graphs.Vertex dummyDest = dummy.Destination;
                        IxvoTran.Graphs.Point dummyLoc = layout.VertexPoints[dummyDest];
                        // Each intermediate point is shifted left by 20, then right by a fraction
                        // of Margins set by the dummy edge's index among its destination's edges.
                        // For example, Margins 75 and index 1 of 3 gives -20 + 25 = +5.
                        Windows.Foundation.Point loc = new Windows.Foundation.Point(dummyLoc.X * layoutInfo.Margins - 20 + layoutInfo.Margins * dummyDest.Edges.IndexOf(dummy) / dummyDest.Edges.Count, -dummyLoc.Y * layoutInfo.Margins);
                        pointList.Add(loc);
                    }
                }
            }

            pointList.Add(link.Destination.Location);
            link.SetPoints(pointList);
        }

        return true;
    }
	
    #endregion
}
}
