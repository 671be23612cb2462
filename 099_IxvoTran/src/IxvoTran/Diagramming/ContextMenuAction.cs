using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a handler that handles context menu events of items.
	/// </summary>
	/// <param name="item">Specify which item's point does it handle.</param>
	/// <param name="point">The location of the context menu.</param>
	public delegate void ContextMenuAction(DiagramItem item, Point point);
}
