namespace IxvoTran.UI.Silverlight
{
	/// <summary>
	/// Represents the initial position of the window.
	/// </summary>
	public enum WindowStartupLocation
	{
		/// <summary>
		/// The window is centered on the screen.
		/// </summary>
		CenterScreen,

		/// <summary>
		/// The position of the window is set by code.
		/// </summary>
		Manual
	}
}
