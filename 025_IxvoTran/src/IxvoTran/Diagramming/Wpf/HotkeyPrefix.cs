namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how hotkey prefixes are displayed.
	/// </summary>
	public enum HotkeyPrefix
	{
		/// <summary>
		/// None is 0 and distinct from Hide at 2; default(HotkeyPrefix) equals None.
		/// </summary>
		None = 0,
		Show = 1,
		Hide = 2
	}
}
