namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Defines valid alignment types in one dimension.
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Align at the minimum coordinate.
		/// </summary>
		Near = 0,

		/// <summary>
		/// Align at the maximum coordinate.
		/// </summary>
		Far = 1
	}
}
