using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Estimates the routing cost between two points.
	/// </summary>
	public delegate int RouteHeuristics(PointI start, PointI end);
}
