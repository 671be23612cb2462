namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A label of a DiagramNode. Written from its one caller, the designer metadata (029), which
	/// hides it from the toolbox: no WPF file holds it (099's copy builds on the GDI+ model).
	/// ItemLabel draws, edits and saves it.
	/// </summary>
	public class NodeLabel : ItemLabel
	{
	}
}
