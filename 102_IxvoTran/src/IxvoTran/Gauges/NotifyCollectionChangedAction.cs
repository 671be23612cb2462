namespace IxvoTran.Gauges
{
	/// <summary>
	/// Describes the change reported by <see cref="ObservableCollection{T}.CollectionChanged"/>.
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		/// <summary>
		/// Items were added.
		/// </summary>
		Add,

		/// <summary>
		/// Items were removed.
		/// </summary>
		Remove,

		/// <summary>
		/// An item was replaced.
		/// </summary>
		Replace,

		/// <summary>
		/// The collection was cleared.
		/// </summary>
		Reset
	}
}
