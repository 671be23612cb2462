namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the reason for updating the color properties
	/// of a editor.
	/// </summary>
	public enum ColorEditorUpdateType
	{
		/// <summary>
		/// Update all properties.
		/// </summary>
		All,

		/// <summary>
		/// Update the RGB properties.
		/// </summary>
		RgbColors = 2,

		/// <summary>
		/// Update the HSL properties.
		/// </summary>
		HslColors = 1
	}
}
