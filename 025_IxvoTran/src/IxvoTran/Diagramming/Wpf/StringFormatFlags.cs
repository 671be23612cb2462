namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; the WPF StringFormat (StringFormat.cs) carries these flags as GDI+'s
	// StringFormatFlags does, with the same values, which the text attribute conversion reads.
	/// <summary>
	/// Specifies the display and layout information of a text format.
	/// </summary>
	[System.Flags]
	public enum StringFormatFlags
	{
		DirectionRightToLeft = 0x0001,
		DirectionVertical = 0x0002,
		FitBlackBox = 0x0004,
		DisplayFormatControl = 0x0020,
		NoFontFallback = 0x0400,
		MeasureTrailingSpaces = 0x0800,
		NoWrap = 0x1000,
		LineLimit = 0x2000,
		NoClip = 0x4000
	}
}
