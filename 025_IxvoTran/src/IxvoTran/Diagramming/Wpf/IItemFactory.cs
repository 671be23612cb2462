using System;
using System.Collections;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates diagram items by class name.
	/// </summary>
	public interface IItemFactory
	{
		object CreateItem(string itemClass);

		event EventHandler<InstantiateItemEventArgs> InstantiateItem;

		/// <summary>
		/// Both tables are non-generic Hashtables, so keys and values come back as object.
		/// </summary>
		Hashtable TypeTable { get; }

		Hashtable ClsidTable { get; }
	}
}
