namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how a text is aligned horizontally.
	/// </summary>
	public enum HorizontalAlignment
	{
		/// <summary>
		/// Left is the default used by StringFormat.Default.
		/// </summary>
		Left = 0,
		Center = 1,
		Right = 2
	}
}
