namespace IxvoTran.Charting
{
	/// <summary>
	/// Messages of the series renderers, by name.
	/// </summary>
	internal static class ZenbetecMessageBank
	{
		/// <summary>
		/// A bubble series lacks its radius dimension.
		/// </summary>
		internal const string SeriesMustHaveThreeDimensions = "Each series must have three dimensions (x, y and radius).";
	}
}
