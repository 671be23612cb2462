/*
 * Declares the contracts a layout graph offers: IGraph creates and removes nodes and links,
 * IRouteProvider routes a link's points, and ITileGrid exposes grids of SearchNode with row and
 * column counts.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// ILayoutLink extends this interface, so every layout link must also supply a router and route its
/// points.
/// </summary>
internal interface IRouteProvider
{
    RouteRequest GetRouter();

    void RouteLinkPoints(List<Point> p0, RouteRequest p1, PointList p2);
}

[Access(LayoutMode.Manual)]
internal interface IGraph
{
    RectangleF GetDocRect(bool p0);

    ILayoutNode CreateNode(RectangleF p0);

    void RemoveNode(ILayoutNode p0);

    ILayoutLink CreateLink(ILayoutNode p0, ILayoutNode p1);

    void RemoveLink(ILayoutLink p0);

    LayoutNodeCollection Nodes { get; }

    LayoutLinkCollection Links { get; }

    RectangleF DocRect { get; }

    bool Directed { get; }
}

internal interface ITileGrid
{
    byte[,] GetPixelBytes();

    SearchNode[,] GetTileGrid();

    SearchNode[,] GetTileGridCopy();

    int RowCount { get; }

    int ColumnCount { get; }
}
