namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the visual state of a IxvoTran Floating Window.
	/// </summary>
	public enum WindowState
	{
		/// <summary>
		/// Ordinary state, appearing in the layout and size as it was defined
		/// at design time
		/// </summary>
		Normal,
		/// <summary>
		/// Minimized state.
		/// </summary>
		Minimized,
		/// <summary>
		/// Maximized state.
		/// </summary>
		Maximized
	}
}
