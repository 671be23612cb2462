namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Describes the change that raised a CollectionChanged event of the components' own
	/// ObservableCollection. Written from its callers; the values match
	/// System.Collections.Specialized.NotifyCollectionChangedAction.
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		Add = 0,
		Remove = 1,
		Replace = 2,
		Move = 3,
		Reset = 4
	}
}
