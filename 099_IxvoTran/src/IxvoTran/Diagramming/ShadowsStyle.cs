namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ShadowsStyle.cs (other platform's copy).
	/// <summary>
	/// Determines shadow options of a WPF <see cref="Diagram"/>.
	/// </summary>
	public enum ShadowsStyle
	{
		/// <summary>
		/// No shadows.
		/// </summary>
		None = 0,

		/// <summary>
		/// Only first level of shadows is visible.
		/// </summary>
		OneLevel = 1,

		/// <summary>
		/// The visibility of shadows is determined by the ZOrder
		/// of the node to which they belong.
		/// </summary>
		ZOrder = 2
	}
}
