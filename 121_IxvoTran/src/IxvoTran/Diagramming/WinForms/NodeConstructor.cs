namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Delegate for user method creating a diagram node when the end user draws the diagram.
	/// </summary>
	public delegate DiagramNode NodeConstructor();
}
