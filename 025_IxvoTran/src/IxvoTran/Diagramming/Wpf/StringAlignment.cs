namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies text alignment.
	/// </summary>
	public enum StringAlignment
	{
		Near = 0,
		/// <summary>
		/// Center is 1 here, so casting Alignment.Far, also 1, gives Center.
		/// </summary>
		Center = 1,
		Far = 2
	}
}
