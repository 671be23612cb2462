namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Specifies when a button raises its Draw event: never, instead of all built-in painting
	/// (Full), or at one point of the built-in painting (Extra1 before the image, Extra2 before the
	/// text, Extra3 after the text).
	/// </summary>
	public enum CustomDraw
	{
		None = 0,
		Extra1,
		Extra2,
		Extra3,
		Full,
		FillBackground
	}
}
