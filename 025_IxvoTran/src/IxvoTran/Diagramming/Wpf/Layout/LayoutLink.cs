namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Called when a link is arranged.
	/// </summary>
	public delegate void LayoutLink(object link);
}
