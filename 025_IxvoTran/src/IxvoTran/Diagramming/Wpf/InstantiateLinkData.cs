namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates a data item for a link.
	/// </summary>
	public delegate object InstantiateLinkData(DiagramLink link);
}
