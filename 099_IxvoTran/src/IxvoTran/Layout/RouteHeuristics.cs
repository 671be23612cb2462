#if !MAUI
using System.Drawing;
#endif

namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/RouteHeuristics.cs (WPF copy), on the GDI+
	// grid cells (Point) its caller RouteFinder passes; in the MAUI flavour on the PointI cells that
	// Router.Route (Layout/PointList.cs) passes.
	/// <summary>
	/// Estimates the routing cost between two points.
	/// </summary>
#if MAUI
	public delegate int RouteHeuristics(PointI start, PointI end);
#else
	public delegate int RouteHeuristics(Point start, Point end);
#endif
}
