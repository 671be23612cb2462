namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The CSS background-attachment of a <see cref="CssBackground"/>; None writes no declaration.
	/// </summary>
	public enum BackgroundAttachment
	{
		None,
		Scroll,
		Fixed
	}
}
