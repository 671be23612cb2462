using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Returns the rectangle of a node manipulator.
	/// </summary>
	public delegate Rect GetManipulatorRect(DiagramNode node);
}
