using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Returns the node bounds for a data item.
	/// </summary>
	public delegate Rect ResolveNodePosition(object dataItem);
}
