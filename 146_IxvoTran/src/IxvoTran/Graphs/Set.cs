using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// A set of items kept as the keys of a dictionary. Adding an item twice keeps one copy, and
	/// enumeration yields the items in the order they were added while none was removed.
	/// </summary>
	public class Set<T> : ICollection<T>, ICloneable
	{
		private Dictionary<T, bool> items = new Dictionary<T, bool>();

		public Set()
		{
		}

		public Set(IEnumerable<T> items)
		{
			Add(items);
		}

		/// <summary>
		/// Adds the item unless the set already holds it.
		/// </summary>
		public void Add(T item)
		{
			items[item] = true;
		}

		/// <summary>
		/// Adds each of the items.
		/// </summary>
		public void Add(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		public bool Remove(T item)
		{
			return items.Remove(item);
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(T item)
		{
			return items.ContainsKey(item);
		}

		public bool ContainsKey(T item)
		{
			return items.ContainsKey(item);
		}

		/// <summary>
		/// True when every item of the collection is in the set; an empty collection gives true.
		/// </summary>
		public bool ContainsAll(IEnumerable<T> items)
		{
			foreach (T item in items)
				if (!Contains(item))
					return false;

			return true;
		}

		/// <summary>
		/// The value stored with an item; every added item holds true.
		/// </summary>
		public bool this[T item]
		{
			get { return items[item]; }
			set { items[item] = value; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public Dictionary<T, bool>.KeyCollection Keys
		{
			get { return items.Keys; }
		}

		/// <summary>
		/// The first item in enumeration order. The set must not be empty.
		/// </summary>
		public T First
		{
			get
			{
				foreach (T item in items.Keys)
					return item;

				throw new KeyNotFoundException();
			}
		}

		/// <summary>
		/// Removes and returns the first item in enumeration order.
		/// </summary>
		public T RemoveFirst()
		{
			T item = First;
			Remove(item);
			return item;
		}

		/// <summary>
		/// A new set holding the same items.
		/// </summary>
		public object Clone()
		{
			return new Set<T>(items.Keys);
		}

		/// <summary>
		/// A new set in which every item that can be cloned is replaced by its clone; a set of
		/// sets thus gets new inner sets holding the same items.
		/// </summary>
		public Set<T> DeepClone()
		{
			Set<T> result = new Set<T>();
			foreach (T item in items.Keys)
			{
				ICloneable cloneable = item as ICloneable;
				result.Add(cloneable != null ? (T)cloneable.Clone() : item);
			}

			return result;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			items.Keys.CopyTo(array, arrayIndex);
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return false; }
		}
	}
}
