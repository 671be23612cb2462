namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Lists the possible collection changes.
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		/// <summary>
		/// The collection has changed as a result of a new item being added to the collection.
		/// </summary>
		Add,

		/// <summary>
		/// The collection has changed as a result of an item being removed from it.
		/// </summary>
		Remove,

		/// <summary>
		/// The collection has changed as a result of an item being replaced inside.
		/// </summary>
		Replace,

		/// <summary>
		/// The collection has changed as a result of an item being moved within it.
		/// </summary>
		Move,

		/// <summary>
		/// The collection has completely changed.
		/// </summary>
		Reset
	}
}
