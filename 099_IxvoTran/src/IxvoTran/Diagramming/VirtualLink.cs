/*
 * Describes a virtual link whose bounds are computed from the centers of the two nodes it joins.
 */
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a virtual link.
	/// </summary>
	class VirtualLink : VirtualItem
	{
		public VirtualNode Origin { get; set; }
		public VirtualNode Destination { get; set; }

		public DiagramLink FrontAgent;

		public override Rect GetBounds()
		{
			// Rect(Point, Point) spans both centers in either order, so a link pointing left or up
			// still gets positive size.
			return new Rect(Utilities.Center(Origin.Bounds), Utilities.Center(Destination.Bounds));
		}
	}
}
