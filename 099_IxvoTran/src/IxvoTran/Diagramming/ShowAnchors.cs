namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ShowAnchors.cs (other platform's copy).
	/// <summary>
	/// Specifies when anchor marks are displayed.
	/// </summary>
	public enum ShowAnchors
	{
		Always = 0,
		Never = 1,
		Auto = 2,
		/// <summary>
		/// Selected is 4, skipping 3; Always, not Never, is the default value 0.
		/// </summary>
		Selected = 4
	}
}
