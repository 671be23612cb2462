namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the tick placement for a <see cref="IxvoTran.UI.Wpf.ColorSlider"/>.
	/// </summary>
	public enum TickPosition
	{
		/// <summary>
		/// Place ticks on the left side.
		/// </summary>
		Left,
		/// <summary>
		/// Place ticks on the right side.
		/// </summary>
		Right,
		/// <summary>
		/// Place ticks on both sides.
		/// </summary>
		Both,
		/// <summary>
		/// No ticks.
		/// </summary>
		None
	}
}
