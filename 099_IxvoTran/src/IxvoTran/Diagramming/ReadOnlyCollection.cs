using System;
using System.Collections;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Wraps a collection so that it cannot be modified.	
	/// </summary>
	public class ReadOnlyCollection : ICollection, IEnumerable
	{
		/// <summary>
		/// Wraps another collection.
		/// </summary>
		/// <param name="innerCollection">The collection to be wrapped.</param>
		public ReadOnlyCollection(ICollection innerCollection)
		{
			this.innerCollection = innerCollection;
		}

		/// <summary>
		/// Gets an enumerator that can iterate through the collection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// The enumerator comes from the wrapped collection, so changes made there show through
			// this wrapper.
			return innerCollection.GetEnumerator();
		}

		/// <summary>
		/// Copies the elements to a an existing one-dimensional Array, starting at the specified array index.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			// Copying goes through a new ArrayList, so the caller never gets the wrapped
			// collection itself.
			new ArrayList(innerCollection).CopyTo(array, index);
		}

		/// <summary>
		/// Gets the number of elements contained in the ICollection.
		/// </summary>
		public int Count
		{
			get
			{
				return innerCollection.Count;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the ICollection.
		/// </summary>
		public Object SyncRoot
		{
			get
			{
				// Locking on SyncRoot locks the wrapped collection, so callers share one lock with
				// code that uses the collection directly.
				return innerCollection;
			}
		}

		/// <summary>
		/// Gets a value indicating whether access to the ICollection is synchronized (thread safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		private ICollection innerCollection;

	}
}
