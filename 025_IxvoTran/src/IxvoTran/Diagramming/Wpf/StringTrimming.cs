namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies text trimming.
	/// </summary>
	public enum StringTrimming
	{
		/// <summary>
		/// None is 0, so default(StringTrimming) equals None.
		/// </summary>
		None = 0,
		Character = 1,
		Word = 2,
		EllipsisCharacter = 3,
		EllipsisWord = 4,
		EllipsisPath = 5
	}
}
