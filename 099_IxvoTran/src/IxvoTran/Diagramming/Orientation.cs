namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Orientation.cs (other platform's copy).
	/// <summary>
	/// Specifies orientation.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Auto is 0 here; in Layout.Orientation 0 is Vertical instead.
		/// </summary>
		Auto = 0,
		Horizontal = 1,
		Vertical = 2
	}
}
