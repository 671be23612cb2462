namespace IxvoTran.Drawing
{
	/// <summary>
	/// How text that does not fit its layout rectangle is cut. The values are those that files
	/// saved by the GDI+ flavour hold.
	/// </summary>
	public enum StringTrimming
	{
		None = 0,
		Character = 1,
		Word = 2,
		EllipsisCharacter = 3,
		EllipsisWord = 4,
		EllipsisPath = 5
	}
}
