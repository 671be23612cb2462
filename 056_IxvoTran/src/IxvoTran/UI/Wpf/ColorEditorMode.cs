namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the mode of a color editor.
	/// </summary>
	public enum ColorEditorMode
	{
		/// <summary>
		/// Show the standard 48 basic colors.
		/// </summary>
		ShowBasicColors,
		/// <summary>
		/// Show the custom colors.
		/// </summary>
		ShowCustomColors,
		/// <summary>
		/// Show all color properties.
		/// </summary>
		ShowAllColors
	}
}
