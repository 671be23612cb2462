namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies how the criteria of an auto-filter column are applied.
	/// </summary>
	public enum AutoFilterOperator
	{
		/// <summary>Both criteria must match.</summary>
		And,
		/// <summary>Either criterion must match.</summary>
		Or,
		/// <summary>The top N items (N in the first criterion).</summary>
		Top10Items,
		/// <summary>The bottom N items (N in the first criterion).</summary>
		Bottom10Items,
		/// <summary>The top N percent of the items (N in the first criterion).</summary>
		Top10Percent,
		/// <summary>The bottom N percent of the items (N in the first criterion).</summary>
		Bottom10Percent,
		/// <summary>The values in the first criterion (a list of values) are shown.</summary>
		FilterValues,
		/// <summary>A <see cref="DynamicFilterType"/> in the first criterion decides.</summary>
		FilterDynamic
	}
}
