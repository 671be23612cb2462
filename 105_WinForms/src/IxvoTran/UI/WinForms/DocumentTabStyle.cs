namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// The look of the tabs of the tabbed document: plain rectangles, or the slanted tabs of
	/// Modern_Visual_Studio.
	/// </summary>
	public enum DocumentTabStyle
	{
		Classic,
		Modern_Visual_Studio
	}
}
