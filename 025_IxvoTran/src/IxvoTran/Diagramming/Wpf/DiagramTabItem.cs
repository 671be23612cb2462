using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A tab of a DiagramTabControl. Written from its callers, the designer metadata (029), which
	/// hides it from the toolbox, and TabEventArgs: its only copies are the UWP controls' (137),
	/// on WPF it is the framework's TabItem.
	/// </summary>
	public class DiagramTabItem : TabItem
	{
	}
}
