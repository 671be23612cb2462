using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Layout;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif


/// <summary>
/// Stacks nodes in topological order along one axis and redraws every link as a 4-point curve.
/// </summary>
internal class EdgeRouteLayout
{
    /**
     * Constructor.
     */
    public EdgeRouteLayout()
    {
    }

    /**
     * Applies the layout algorithm to the nodes in the diagram.
     * @param model The nodes and links to layout.
     * @param options The layout settings.
     */
    public bool ApplyLayout(IDiagramModel model, LayoutOptions2 options)
    {
        // Create dictionaries for remembering the links between
        // diagram elements and the corresponding underlying graph elements
        Dictionary<Vertex, ITreeMapNode> vexNodes = new Dictionary<Vertex, ITreeMapNode>();
        Dictionary<Edge, IConnectorLink> edgeInLinks = new Dictionary<Edge, IConnectorLink>();

        // Create a temporary graph, which will be used to make an topological sorting of the layout nodes
        Graph tmpGraph = GraphBuilder.BuildGraph(model, vexNodes, edgeInLinks);

        // Identify cycles, and reverse back-edges
        List<Edge> reversedEdges = tmpGraph.MakeAcyclic();

        // Sort the vertices topologically
        int[] sortedVerts = tmpGraph.TopologicalSort();

        // This is required to remember which edges are
        // reversed, and also ones that are originally reversed
        Dictionary<Edge, bool> trueReversedEdges = new Dictionary<Edge, bool>();
        foreach (Edge edge in tmpGraph.Edges)
            trueReversedEdges[edge] = false;

        // Back edges found by MakeAcyclic are flagged first and then reversed, so the flag records
        // the original direction while routing uses the acyclic one.
        foreach (Edge reversedEdge in reversedEdges)
        {
            trueReversedEdges[reversedEdge] = true;
            reversedEdge.Reverse();
        }

        // Remember the order of topmost nodes
        Dictionary<Vertex, int> sortedVertsOrder = new Dictionary<Vertex, int>();
        int n = 0;

        foreach (var index in sortedVerts)
            sortedVertsOrder[tmpGraph.Vertices[index]] = n++;


        // Nodes are centred across the main axis within the thickest node, e.g. thickness 40 and
        // height 20 gives an offset of 10.
        double maxThickness = 0;
        foreach (var vertex in tmpGraph.Vertices)
        {
            if (options.Orientation == FlowDirection.Backward)
            {
                maxThickness = Math.Max(maxThickness, vexNodes[vertex].Bounds.Height);
            }
            else
            {
                maxThickness = Math.Max(maxThickness, vexNodes[vertex].Bounds.Width);
            }
        }

        // Reversal happens after sortedVertsOrder is filled, so adjacency tests still use the
        // unreversed order.
        if (options.Alignment == OnOffState.On)
            Array.Reverse(sortedVerts);


        double layoutOnManiaxis = 0;

        foreach (var index in sortedVerts)
        {
            Vertex vertex = tmpGraph.Vertices[index];
            ITreeMapNode vexNode = vexNodes[vertex];
            Microsoft.Maui.Graphics.Rect rect = vexNode.Bounds;

            if (options.Orientation == FlowDirection.Backward)
            {
                vexNode.Bounds = new Microsoft.Maui.Graphics.Rect
                    (options.NodeSize.Width + layoutOnManiaxis,
                    options.NodeSize.Height + (maxThickness - rect.Height) / 2, rect.Width, rect.Height);

                // Advance along the main axis by the node's length plus Spacing.
                layoutOnManiaxis += rect.Width + options.Spacing;
            }
            else
            {
                vexNode.Bounds = new Microsoft.Maui.Graphics.Rect
                    (options.NodeSize.Width + (maxThickness - rect.Width) / 2,
                    options.NodeSize.Height + layoutOnManiaxis, rect.Width, rect.Height);

                layoutOnManiaxis += rect.Height + options.Spacing;
            }
        }

        // -1 mirrors the horizontal bend of the control points when the order is reversed.
        int reverseModifier = 1;
        if (options.Alignment == OnOffState.On)
            reverseModifier = -1;

        FlowDirection stackDirection = options.Orientation;
        OnOffState stackOrder = options.Alignment;

        /// Re-draw edges
        foreach (Edge edge in tmpGraph.Edges)
        {
            IConnectorLink edgeInLink = edgeInLinks[edge];
            Microsoft.Maui.Graphics.Rect fromRect = edgeInLink.Origin.Bounds;
            Microsoft.Maui.Graphics.Rect toRect = edgeInLink.Destination.Bounds;
            IxvoTran.Layout.PointList plist = new IxvoTran.Layout.PointList(4);

            if (trueReversedEdges[edge] == false)
            {
                // Nodes next to each other in the order are joined from the facing sides; the
                // inner points sit a quarter of the distance in, on the same line.
                if (!options.Compact && Math.Abs(sortedVertsOrder[edge.Origin]
                    - sortedVertsOrder[edge.Destination]) == 1)
                {
                    plist[0] = EdgeRouteLayout.ToPoint
                        ((stackOrder == OnOffState.Off) ?
                        RectAnchors.GetRectAcrossEndEdge(fromRect, stackDirection) :
                        RectAnchors.GetRectAcrossStartEdge(fromRect, stackDirection),
                            RectAnchors.GetRectCenterAlong(fromRect, stackDirection), stackDirection);

                    plist[3] = EdgeRouteLayout.ToPoint
                        ((stackOrder == OnOffState.Off) ?
                        RectAnchors.GetRectAcrossStartEdge(toRect, stackDirection) :
                        RectAnchors.GetRectAcrossEndEdge(toRect, stackDirection),
                        RectAnchors.GetRectCenterAlong(toRect, stackDirection), stackDirection);

                    double differenceX = Math.Abs(RectAnchors.GetPointAcross(plist[3], stackDirection) - RectAnchors.GetPointAcross(plist[0], stackDirection));
                    plist[1] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[0], stackDirection) + reverseModifier * differenceX / 4,
                        RectAnchors.GetPointAlong(plist[0], stackDirection), stackDirection);
                    plist[2] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[3], stackDirection) - reverseModifier * differenceX / 4,
                        RectAnchors.GetPointAlong(plist[3], stackDirection), stackDirection);
                }
                else
                {
                    plist[0] = EdgeRouteLayout.ToPoint(RectAnchors.GetRectCenterAcross(fromRect, stackDirection), RectAnchors.GetRectStartEdge(fromRect, stackDirection), stackDirection);
                    plist[3] = EdgeRouteLayout.ToPoint(RectAnchors.GetRectCenterAcross(toRect, stackDirection), RectAnchors.GetRectStartEdge(toRect, stackDirection), stackDirection);

                    double differenceX = Math.Abs(RectAnchors.GetPointAcross(plist[3], stackDirection) - RectAnchors.GetPointAcross(plist[0], stackDirection));
                    // Links that are not adjacent leave from the start edge and bulge by a third
                    // of the distance, e.g. a distance of 120 bulges by 40.
                    plist[1] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[0], stackDirection) + reverseModifier * differenceX / 4,
                        RectAnchors.GetPointAlong(plist[0], stackDirection) - differenceX / 3, stackDirection);
                    plist[2] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[3], stackDirection) - reverseModifier * differenceX / 4,
                        RectAnchors.GetPointAlong(plist[3], stackDirection) - differenceX / 3, stackDirection);
                }
            }
            else
            {
                // Reversed links leave from the end edge and bulge the other way, so they do not
                // overlap forward links.
                plist[0] = EdgeRouteLayout.ToPoint(RectAnchors.GetRectCenterAcross(fromRect, stackDirection), RectAnchors.GetRectEndEdge(fromRect, stackDirection), stackDirection);
                plist[3] = EdgeRouteLayout.ToPoint(RectAnchors.GetRectCenterAcross(toRect, stackDirection), RectAnchors.GetRectEndEdge(toRect, stackDirection), stackDirection);

                double differenceX = Math.Abs(RectAnchors.GetPointAcross(plist[3], stackDirection) - RectAnchors.GetPointAcross(plist[0], stackDirection));
                plist[1] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[0], stackDirection) - reverseModifier * differenceX / 4,
                    RectAnchors.GetPointAlong(plist[0], stackDirection) + differenceX / 3, stackDirection);
                plist[2] = EdgeRouteLayout.ToPoint(RectAnchors.GetPointAcross(plist[3], stackDirection) + reverseModifier * differenceX / 4,
                    RectAnchors.GetPointAlong(plist[3], stackDirection) + differenceX / 3, stackDirection);
            }

            edgeInLink.Points = plist;
            // Dirty is set after Points are replaced so the change to the link is picked up.
            edgeInLink.Dirty = true;
        }

        return true;
    }

    /// <summary>
    /// Arguments are along the stacking axis then across it; for directions other than Backward
    /// they are swapped into (x, y).
    /// </summary>
    private static Microsoft.Maui.Graphics.Point ToPoint(double first, double second, FlowDirection direction)
    {
        if (direction == FlowDirection.Backward)
            return new Microsoft.Maui.Graphics.Point(first, second);
        else
            return new Microsoft.Maui.Graphics.Point(second, first);
    }
}
