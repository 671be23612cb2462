using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A one-dimensional store of items addressed by index; unset indices read as null.
	/// </summary>
	internal interface IListStorage<T> : IEnumerable<T>
		where T : class
	{
		/// <summary>
		/// Removes all items.
		/// </summary>
		void Clear();

		/// <summary>
		/// Gets or sets the item at the specified index; null removes it.
		/// </summary>
		T this[int index] { get; set; }

		/// <summary>
		/// Gets the number of indices up to the last one holding an item.
		/// </summary>
		int Count { get; }
	}
}
