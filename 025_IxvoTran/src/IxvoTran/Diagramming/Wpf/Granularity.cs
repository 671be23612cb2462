namespace IxvoTran.Diagramming.Wpf
{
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
