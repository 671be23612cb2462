namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/PartitionMethod.cs (other platform's copy).
	/// <summary>
	/// Specifies graph partitioning methods.
	/// </summary>
	public enum PartitionMethod
	{
		BiconnectedComponents = 0,
		ShortestPath = 1,
		Custom = 2,
		/// <summary>
		/// LinkDensity is 3 and follows Custom, so Custom is not the highest value.
		/// </summary>
		LinkDensity = 3
	}
}
