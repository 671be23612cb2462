/*
 * Groups a tooltip's target diagram item, its content and its display rectangle.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	internal class ToolTipInfo
	{
		internal DiagramItem Target;
		internal object Content;
		internal Rect Location;
	}

}
