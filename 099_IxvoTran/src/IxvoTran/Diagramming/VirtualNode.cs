using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a virtual node.
	/// </summary>
	class VirtualNode : VirtualItem
	{
		public Rect Bounds { get; set; }

		public DiagramNode FrontAgent;

		/// <summary>
		/// Returns the stored Bounds as set, so moving the node means assigning Bounds.
		/// </summary>
		public override Rect GetBounds()
		{
			return Bounds;
		}
	}
}
