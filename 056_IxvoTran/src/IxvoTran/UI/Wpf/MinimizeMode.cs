namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents a position for dockable panel minimization.
	/// </summary>
	public enum MinimizeMode
	{
		/// <summary>
		/// Minimize in place.
		/// </summary>
		InPlace,
		/// <summary>
		/// Minimize to the bottom of the host window.
		/// </summary>
		HostBottom,
		/// <summary>
		/// Minimize to the top of the host window.
		/// </summary>
		HostTop
	}
}
