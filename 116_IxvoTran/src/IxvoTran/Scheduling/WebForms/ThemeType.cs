namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Identifies the stylesheet theme of the <see cref="Calendar"/>; Default links the Standard
	/// stylesheet.
	/// </summary>
	public enum ThemeType
	{
		Default,
		Standard,
		Vista,
		Silver,
		Lila,
		Windows2003
	}
}
