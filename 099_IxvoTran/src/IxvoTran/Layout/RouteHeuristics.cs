using System.Drawing;

namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/RouteHeuristics.cs (WPF copy), on the GDI+
	// grid cells (Point) its caller RouteFinder passes.
	/// <summary>
	/// Estimates the routing cost between two points.
	/// </summary>
	public delegate int RouteHeuristics(Point start, Point end);
}
