namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/LayoutLink.cs (other platform's copy).
	/// <summary>
	/// Called when a link is arranged.
	/// </summary>
	public delegate void LayoutLink(object link);
}
