namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/AutoResize.cs (other platform's copy).
	/// <summary>
	/// Identifies node auto-resize strategies.
	/// </summary>
	public enum AutoResize
	{
		/// <summary>
		/// No auto-resize.
		/// </summary>
		None = 0,

		/// <summary>
		/// Resize right and down if needed.
		/// </summary>
		/// <remarks>
		/// This mode never decreases the node size.
		/// </remarks>
		RightAndDown = 1,

		/// <summary>
		/// Resize in arbitrary directions.
		/// </summary>
		AllDirections = 2
	}
}
