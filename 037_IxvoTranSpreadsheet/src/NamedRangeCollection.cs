using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a strongly typed collection of NamedRange objects that can be individually accessed by index.
	/// </summary>
	public sealed class NamedRangeCollection : NamedCollection<NamedRange>, IList<NamedRange>
	{
		internal NamedRangeCollection(Workbook workbook)
			: base(workbook)
		{

		}

		#region IList implementation

		/// <summary>
		/// Copies the elements of the collection to an System.Array, starting at a particular System.Array index.
		/// </summary>
		public void CopyTo(NamedRange[] array, int arrayIndex)
		{
			base.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Adds a named range to the end of the collection.
		/// </summary>
		public void Add(NamedRange item)
		{
			// Appending is an insert at index Count, so Add shares the TrackAdd path with Insert.
			this.TrackAdd(this.Count, item);
		}

		/// <summary>
		/// Inserts a named range into the collection at the specified index.
		/// </summary>
		public void Insert(int index, NamedRange item)
		{
			// An index equal to Count is allowed and appends; anything outside 0..Count throws.
			if (index < 0 || index > this.Count)
				throw new IndexOutOfRangeException();

			this.TrackAdd(index, item);
		}

		/// <summary>
		/// Removes the named range at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= this.Count)
				throw new IndexOutOfRangeException();

			// The item is read before removal so TrackRemove gets both its position and the item
			// itself.
			NamedRange namedRange = this[index];
			this.TrackRemove(index, namedRange);
		}

		/// <summary>
		/// Removes the first occurrence of a specific named range from the collection.
		/// </summary>
		/// <returns>True if item was successfully removed; otherwise false.</returns>
		public bool Remove(NamedRange item)
		{
			int index = this.IndexOf(item);
			if (index == -1)
				return false;

			TrackRemove(index, item);
			return true;
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			// An empty collection returns here, so no clear is tracked.
			if (this.Count == 0)
				return;

			TrackClear();
		}

		/// <summary>
		/// Gets or sets the named range at the specified index.
		/// </summary>
		/// <returns>
		/// The NamedRange object at the specified index.
		/// </returns>
		public NamedRange this[int index]
		{
			get { return base[index]; }
			set
			{
				// The current item is passed as the old value alongside the new one.
				base.TrackReplace(index, base[index], value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion

	}
}
