using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Serves as the base for virtual nodes and links.
	/// </summary>
	abstract class VirtualItem
	{
		public object DataItem { get; set; }

		public bool Selected { get; set; }

		/// <summary>
		/// Each subclass defines its own area: nodes store it, links derive it.
		/// </summary>
		public abstract Rect GetBounds();
	}
}
