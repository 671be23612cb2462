using System.Drawing;

namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/LayoutNode.cs (other platform's copy; GDI+ rectangle).
	/// <summary>
	/// Called when a node is arranged.
	/// </summary>
	public delegate void LayoutNode(object node, RectangleF oldBounds);
}
