namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Granularity.cs (other platform's copy).
	/// <summary>
	/// Specifies granularity levels.
	/// </summary>
	public enum Granularity
	{
		/// <summary>
		/// Values rise from coarse to fine, so ordered comparisons follow granularity.
		/// </summary>
		CoarseGrained = 0,
		Normal = 1,
		FineGrained = 2
	}
}
