namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A label of a DiagramLink. Written from its one caller, the designer metadata (029), which
	/// hides it from the toolbox: no WPF file holds it (099's and 139's copies build on the GDI+
	/// and Silverlight models). ItemLabel draws, edits and saves it.
	/// </summary>
	public class LinkLabel : ItemLabel
	{
	}
}
