/*
 * Holds one grid search's inputs; FindPath reads grid, endpoints, sides, heuristic and options,
 * and writes Cost.
 */
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

internal class RouteRequest
{
    public GridBase Grid;
    public RoutingOptions Options;
    public System.Windows.Rect Bounds;
    public System.Windows.Point ViewOrigin;
    public PointI Start;
    public int StartSide;
    public System.Windows.Point LastPoint;
    public PointI End;
    public int EndSide;
    public RouteHeuristics Heuristic;
    public int Cost;
}
