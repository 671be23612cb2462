using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// List implementation on top of sparse array
	/// This is memory efficient, but some operations 
	/// such list cloning are performance expensive
	/// </summary>
	internal class SparseListStorage<T> : IListStorage<T> where T : class
	{
		/// <summary>
		/// Only non-null items are stored, keyed by index; missing indices read as null.
		/// </summary>
		Dictionary<int, T> _storage;
		int _count;

		public SparseListStorage()
		{
			_storage = new Dictionary<int, T>();
			// Count never drops below 256, even when the list is empty.
			_count = 256;
		}

		public void Clear()
		{
			_storage.Clear();
			_count = 256;
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return _storage.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _storage.Values.GetEnumerator();
		}

		public T this[int index]
		{
			get
			{
				T t;
				if (_storage.TryGetValue(index, out t))
					return t;

				return default(T);
			}
			set
			{
				if (value == null)
				{
					// Assigning null removes the entry and leaves Count unchanged.
					_storage.Remove(index);
					return;
				}

				_storage[index] = value;
				// Count only grows: writing index 300 makes it 301, and removals never shrink it.
				_count = Math.Max(_count, index + 1);
			}
		}

		public int Count
		{
			get
			{
				return _count;
			}
		}
	}
}
