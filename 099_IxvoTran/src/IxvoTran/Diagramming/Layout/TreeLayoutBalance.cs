namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/TreeLayoutBalance.cs (other platform's copy).
	/// <summary>
	/// Specifies tree layout balance.
	/// </summary>
	public enum TreeLayoutBalance
	{
		Original = 0,
		Reversed = 1,
		LeftHeavy = 2,
		RightHeavy = 3,
		/// <summary>
		/// Preserve is 104, far from 0 to 3, so range checks over 0 to 3 exclude it.
		/// </summary>
		Preserve = 104
	}
}
