using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A two-dimensional store of items addressed by column and row; unset positions read as null.
	/// </summary>
	internal interface IGridStorage<T> : IEnumerable<T>
		where T : class
	{
		/// <summary>
		/// Removes all items.
		/// </summary>
		void Clear();

		/// <summary>
		/// Recomputes <see cref="Columns"/> and <see cref="Rows"/> from the stored items.
		/// </summary>
		void UpdateDimensions();

		/// <summary>
		/// Gets or sets the item at the specified position; null removes it.
		/// </summary>
		T this[int column, int row] { get; set; }

		/// <summary>
		/// Gets the number of columns up to the last one holding an item.
		/// </summary>
		int Columns { get; }

		/// <summary>
		/// Gets the number of rows up to the last one holding an item.
		/// </summary>
		int Rows { get; }
	}
}
