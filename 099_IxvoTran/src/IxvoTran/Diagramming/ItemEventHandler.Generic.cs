namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (Silverlight copy), the
	// delegate of CollectionBase<T, E>'s Adding, Inserting and Removing events.
	/// <summary>
	/// Represents the method that handles the events of a typed item collection.
	/// </summary>
	public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> e);
}
