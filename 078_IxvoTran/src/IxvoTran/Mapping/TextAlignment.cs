namespace IxvoTran.Mapping
{
	/// <summary>
	/// Alignment of text against its anchor point; the values match System.Drawing.StringAlignment.
	/// </summary>
	public enum TextAlignment
	{
		Near = 0,
		Center = 1,
		Far = 2
	}
}
