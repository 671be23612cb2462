using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Renders an item within the specified bounds.
	/// </summary>
	public delegate bool RenderCallback<T>(T item, DrawingContext graphics, Rect bounds);
}
