using Windows.UI.Xaml.Controls;

namespace IxvoTran.Diagramming
{
	// Written from its one caller, 118's designer metadata, which hides it from the toolbox as a helper
	// control that markup may still use; no member of it is called anywhere.
	/// <exclude/>
	public class DiagramHost : Control
	{
	}
}
