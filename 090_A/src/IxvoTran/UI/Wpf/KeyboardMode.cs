namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The layout the virtual keyboard shows.
	/// </summary>
	public enum KeyboardMode
	{
		/// <summary>The main keyboard block.</summary>
		Default,
		/// <summary>Three rows of letters with Shift, Space and Backspace.</summary>
		Compact,
		/// <summary>A 3x4 digit pad.</summary>
		Numeric3x4,
		/// <summary>The keyboard's TemplateLayout.</summary>
		Custom
	}
}
