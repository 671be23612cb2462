namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/BaseLayout.cs (other platform's copy).
	/// <summary>
	/// Specifies base layout kinds.
	/// </summary>
	public enum BaseLayout
	{
		Layered = 0,
		Grid = 1,
		Custom = 2,
		/// <summary>
		/// Cascading is 3, placed after Custom, so Custom is not the last value.
		/// </summary>
		Cascading = 3
	}
}
