namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/OrderDirection.cs (other platform's copy).
	/// <summary>
	/// Specifies order directions.
	/// </summary>
	public enum OrderDirection
	{
		Leftward = 0,
		Rightward = 1,
		Upward = 2,
		Downward = 3,
		/// <summary>
		/// NotSpecified is 4, so default(OrderDirection) is Leftward, not NotSpecified.
		/// </summary>
		NotSpecified = 4
	}
}
