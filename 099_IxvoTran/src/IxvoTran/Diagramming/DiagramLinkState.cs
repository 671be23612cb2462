using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Makes it possible to restore a link to an earlier state.
	/// </summary>
	public class DiagramLinkState : DiagramItemState
	{
		/// <summary>
		/// Internal flag kept with the saved state alongside the route and connection data.
		/// </summary>
		internal bool Dirty;
		internal PointCollection RoutePoints;
		internal LinkShape ShapeObject;
		internal ConnectionPoint OriginPoint;
		/// <summary>
		/// Index stored with the origin connection point; both are needed to restore the link's
		/// start attachment.
		/// </summary>
		internal int OriginIndex;
		internal ConnectionPoint DestinationPoint;
		internal int DestinationIndex;
		internal PointF StartPoint;
		internal PointF EndPoint;
	}
}
