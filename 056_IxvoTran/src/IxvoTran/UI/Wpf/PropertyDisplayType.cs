namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the display type of a browsable property container.
	/// </summary>
	public enum PropertyDisplayType
	{
		/// <summary>
		/// Display all properties.
		/// </summary>
		All,

		/// <summary>
		/// Display only declared properties.
		/// </summary>
		DeclaredOnly
	}
}
