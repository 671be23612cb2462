namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The CSS background-repeat of a <see cref="CssBackground"/>; None writes no declaration.
	/// </summary>
	public enum BackgroundRepeat
	{
		None,
		Repeat,
		NoRepeat,
		RepeatX,
		RepeatY
	}
}
