namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The role of a <see cref="ColorBox"/> swatch in a colour picker.
	/// </summary>
	public enum ColorBoxType
	{
		Basic = 0,
		Custom,
		Palette,
		Selected
	}
}
