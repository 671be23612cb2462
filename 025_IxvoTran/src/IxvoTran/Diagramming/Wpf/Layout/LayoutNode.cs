using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Called when a node is arranged.
	/// </summary>
	public delegate void LayoutNode(object node, Rect oldBounds);
}
