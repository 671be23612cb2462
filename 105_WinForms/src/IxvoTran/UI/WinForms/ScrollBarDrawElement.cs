namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Specifies the part of a scroll bar that a <see cref="ScrollBar.Draw"/> handler paints: the
	/// track (Background, or BackgroundActive while the mouse is over the bar) and the thumb in its
	/// normal, hot and pressed states.
	/// </summary>
	public enum ScrollBarDrawElement
	{
		Background,
		BackgroundActive,
		Thumb,
		ThumbMouseOver,
		ThumbPressed
	}
}
