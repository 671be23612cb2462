using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A tab control that groups several diagrams. Written from its one caller, the designer
	/// metadata (029), which hides it from the toolbox: its only copies are the UWP controls'
	/// (137), on WPF it is the framework's TabControl.
	/// </summary>
	public class DiagramTabControl : TabControl
	{
	}
}
