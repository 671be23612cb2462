using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a container of objects used for routing.
	/// </summary>
	/// <remarks>
	/// <para>
	/// One reason for the existence of this class is to remove
	/// a common member shared by two different classes.
	/// <see cref="IxvoTran.Diagramming"/> <see cref="IxvoTran.Diagramming.DiagramLink"/>
	/// and <see cref="IxvoTran.Diagramming"/> <see cref="IxvoTran.Diagramming.TableNode"/>
	/// are unrelated, yet they both needed a way to update their own geometry while the Router
	/// is doing it's work. So in the end, the routing function always works
	/// on a RouteDescriptor regardless of the actual derived instance from Routable.
	/// In the end this fact makes the rutung function reusable and we can use it for even more
	/// complicated objects.
	/// </para>
	/// </remarks>
	internal class RouteDescriptor
	{
		/// <summary>
		/// A grid built based on the bounds of the diagram items.
		/// </summary>
		public RoutingGrid routingGrid;

		/// <summary>
		/// The routing algorithm options to use.
		/// </summary>
		public RoutingOptions routingOptions;

		/// <summary>
		/// The rectangle of the routed item.
		/// </summary>
		public Rect routeBounds;

		/// <summary>
		/// The start point of the route.
		/// </summary>
		public IxvoTran.Diagramming.PointI start;

		/// <summary>
		/// The nearest anchor point of the start shape to the
		/// actual start point.
		/// </summary>
		public int oNearest;

		/// <summary>
		/// The end point of the route.
		/// </summary>
		public IxvoTran.Diagramming.PointI end;
		
		/// <summary>
		/// The nearest anchor point of the end shape to the
		/// actual end point.
		/// </summary>
		public int dNearest;

		/// <summary>
		/// The method, used for approximating the route
		/// left till the end point.
		/// </summary>
		public RouteHeuristics routeHeuristics;
	}
}
