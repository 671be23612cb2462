/*
 * Chainable setters for TopologicalLayout: each method assigns one property on the receiver and
 * returns the same instance. MultipleGraphsPlacement and BendAdjacentLinks are generic and keep
 * the caller's type; the other four return TopologicalLayout.
 */
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class TopologicalLayoutExtensions
{
	public static T MultipleGraphsPlacement<T>(this T topologicalLayout, MultipleGraphsPlacement value)
		where T : TopologicalLayout
	{
		topologicalLayout.MultipleGraphsPlacement = value;
		return topologicalLayout;
	}

	/// <summary>
	/// Returns the base type, so a derived layout loses its static type for any call chained after
	/// this one.
	/// </summary>
	public static TopologicalLayout SplitGraph(this TopologicalLayout topologicalLayout, bool value)
	{
		topologicalLayout.SplitGraph = value;
		return topologicalLayout;
	}

	public static TopologicalLayout Orientation(this TopologicalLayout topologicalLayout, Orientation value)
	{
		topologicalLayout.Orientation = value;
		return topologicalLayout;
	}

	public static TopologicalLayout Direction(this TopologicalLayout topologicalLayout, Direction value)
	{
		topologicalLayout.Direction = value;
		return topologicalLayout;
	}

	public static TopologicalLayout NodeDistance(this TopologicalLayout topologicalLayout, double value)
	{
		topologicalLayout.NodeDistance = value;
		return topologicalLayout;
	}

	public static T BendAdjacentLinks<T>(this T topologicalLayout, bool value)
		where T : TopologicalLayout
	{
		topologicalLayout.BendAdjacentLinks = value;
		return topologicalLayout;
	}
}
}
