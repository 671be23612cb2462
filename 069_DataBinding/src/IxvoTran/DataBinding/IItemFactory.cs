using System.Collections;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Creates and removes the items of a target collection for a DataSourceTracker.
	/// </summary>
	public interface IItemFactory
	{
		/// <summary>
		/// Creates a new item, adds it to the list and returns it.
		/// </summary>
		object AddItem(IList list, object owner);

		/// <summary>
		/// Removes an item from the list.
		/// </summary>
		void RemoveItem(IList list, object itemToRemove);
	}
}
