namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents direction for the navigation scroll.
	/// </summary>
	public enum ScrollDirection
	{
		/// <summary>
		/// Scroll to the left.
		/// </summary>
		Left,
		/// <summary>
		/// Scroll to the top.
		/// </summary>
		Top,
		/// <summary>
		/// Scroll to the right.
		/// </summary>
		Right,
		/// <summary>
		/// Scroll to the bottom.
		/// </summary>
		Bottom
	}
}
