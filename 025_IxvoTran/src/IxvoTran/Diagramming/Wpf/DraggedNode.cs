/*
 * Pairs a diagram node with a WPF size, both freely settable.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	public class DraggedNode
	{
		public DiagramNode Node { get; set; }
		public Size Size { get; set; }
	}
}
