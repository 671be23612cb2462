using IxvoTran.Diagramming.Wpf;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Associates a link with the cells it passes, its end points and its segments.
/// </summary>
internal class LinkRoute2
{
    /// <summary>
    /// The associated link.
    /// </summary>
    public DiagramLink Link;

    /// <summary>
    /// Nodes holds the cells the route passes through, in the order given by the caller.
    /// </summary>
    public List<VisibilityCell> Nodes;

    public EdgePoint StartPoint;

    public EdgePoint EndPoint;

    /// <summary>
    /// Segments is not set by the constructor and stays null until assigned.
    /// </summary>
    public List<RouteSegment> Segments;


    /// <summary>
    /// Initializes a new instance of the <see cref="LinkRoute2"/> class. 
    /// </summary>
    /// <param name="link">The associated link.</param>
    /// <param name="nodes">The cells along the route.</param>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    public LinkRoute2(DiagramLink link, List<VisibilityCell> nodes, EdgePoint startPoint, EdgePoint endPoint)
    {
        Link = link;
        Nodes = nodes;
        StartPoint = startPoint;
        EndPoint = endPoint;
    }
}
