using System;
using System.Collections;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/IItemFactory.cs (WPF copy); the binary
	// loader (PersistContext.CreateObject) asks it for IPersists objects by class name or by
	// class id.
	/// <summary>
	/// Creates diagram items by class name.
	/// </summary>
	public interface IItemFactory
	{
		IPersists CreateItem(string itemClass);

		IPersists CreateItem(int classId);

		event EventHandler<InstantiateItemEventArgs> InstantiateItem;

		/// <summary>
		/// Both tables are non-generic Hashtables, so keys and values come back as object.
		/// </summary>
		Hashtable TypeTable { get; }

		Hashtable ClsidTable { get; }
	}
}
