#region Using Directives

using System.Collections;
using System.Windows;
using IxvoTran.Layout;

#endregion

/// <summary>
/// A link is both a route context and a diagram element.
/// </summary>
[Marker(ItemKind.Standard)]
internal interface IDiagramLink : RouteContext, IDiagramElement
{
	void SetRoutePoints(ArrayList points);

	/// <summary>
	/// Given one endpoint node, returns the node at the other end of the link.
	/// </summary>
	LayoutNode GetOtherEnd(LayoutNode node);

	/// <summary>
	/// Returns true if the provided rectangle intersects the link.
	/// </summary>
	/// <param name="rect">The rectangle that is checked for intersections with the link.</param>
	/// <returns>True if <paramref name="rect"/> intersects the link.</returns>
	bool Intersects(Rect rect);

	LayoutNode Origin { get; }

	LayoutNode Destination { get; }

	PointList Points { get; set; }

	bool IsModified { get; set; }

	/// <summary>
	/// A mutable counter and marker that callers read and update while working on links.
	/// </summary>
	int UseCounter { get; set; }

	object Mark { get; set; }

	/// <summary>
	/// These report whether each end of the link is anchored.
	/// </summary>
	bool OriginAnchored { get; }

	bool DestinationAnchored { get; }
}
