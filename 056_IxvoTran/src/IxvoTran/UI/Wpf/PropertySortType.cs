namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the sort type for a property container.
	/// </summary>
	public enum PropertySortType
	{
		/// <summary>
		/// Sort properties alphabetically.
		/// </summary>
		Alphabetically,

		/// <summary>
		/// Sort properties in categories.
		/// </summary>
		ByCategory
	}
}
