using System.Collections;
using System.Collections.Generic;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a collection that provides enumeration and read-only access to the items of another collection.
	/// </summary>
	public class ReadOnlyCollection<T> : ICollection
	{
		/// <summary>
		/// Keeps a reference, not a copy, so the view always shows the current contents of the
		/// wrapped collection.
		/// </summary>
		private ICollection<T> collection;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyCollection&lt;T&gt;"/> class.
		/// </summary>
		public ReadOnlyCollection (ICollection<T> innerCollection)
		{
			collection = innerCollection;
		}

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator ()
		{
			// Enumerators come from the wrapped collection, so changing it during enumeration
			// follows its own rules, usually an exception.
			return collection.GetEnumerator ();
		}


		/// <summary>
		/// Gets an enumerator that iterates through the items of this collection.
		/// </summary>
		public IEnumerator<T> GetEnumerator ()
		{
			return collection.GetEnumerator ();
		}


		#endregion

		#region ICollection

		/// <summary>
		/// Copies the items of the collection to a one-dimensional array,
		/// starting at the specified array index.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The zero-based index in the array at which copying
		/// will begin.</param>
		public void CopyTo (System.Array array, int index)
		{
			// Copies into a temporary list first because ICollection<T> offers CopyTo only for
			// T[]; an array of another element type makes the cast throw.
			new List<T>(collection).CopyTo((T[])array, index);
		}


		/// <summary>
		/// Gets the number of items contained in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return collection.Count;
			}
		}


        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
		/// <remarks>
		/// The underlying collection is returned.
		/// </remarks>
		public object SyncRoot
		{
			get
			{
				// Returns the wrapped collection itself, so locking on it is shared with code that
				// locks the same instance.
				return collection;
			}
		}


		/// <summary>
		/// Returns whether this collection is synchronized (thread-safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				// The view adds no locking of its own.
				return false;
			}
		}


		#endregion
	}


	/// <summary>
	/// Represents a collection that provides enumeration and read-only access
	/// to the diagram items of another collection.
	/// </summary>
	public class ReadOnlyDiagramItemCollection : ReadOnlyCollection<DiagramItem>
	{
		/// <summary>
		/// Typed reference to the same instance given to the base, kept for the index-based members
		/// the base does not have.
		/// </summary>
		DiagramItemCollection collection;


        /// <summary>
        /// Initializes a new instance of 
        /// <see cref="ReadOnlyDiagramItemCollection" /> class.
        /// </summary>
		public ReadOnlyDiagramItemCollection (DiagramItemCollection innerCollection)
            : base(innerCollection)
        {
			collection = innerCollection;
		}


		/// <summary>
		/// Returns the zero-based index of the specified item.
		/// </summary>
		/// <returns>
        /// The zero-based index position of the item if it exists in the collection; 
        /// otherwise, -1.
		/// </returns>
		public int IndexOf (DiagramItem item)
        {
            // Index lookup is delegated, so it reflects the wrapped collection at the time of the
            // call.
            return collection.IndexOf(item);
        }


        /// <summary>
		/// Determines whether the specified item belongs to the collection.
        /// </summary>
        public bool Contains (DiagramItem item)
        {
            return collection.Contains(item);
        }


		/// <summary>
		/// Gets the diagram item instance at the specified position.
		/// </summary>
		/// <param name="index">The zero-based diagram item index.</param>
		public DiagramItem this[int index]
		{
			get
			{
				return collection[index];
			}
		}
	}


	/// <summary>
	/// Represents a collection that provides enumeration and read-only access
	/// to the diagram nodes of another collection.
	/// </summary>
	public class ReadOnlyDiagramNodeCollection : ReadOnlyCollection<DiagramNode>
	{
		/// <summary>
		/// Typed reference to the same instance passed to the base, kept for IndexOf, Contains and
		/// the indexer.
		/// </summary>
		DiagramNodeCollection collection;


		/// <summary>
		/// Initializes a new instance of <see cref="ReadOnlyDiagramNodeCollection" /> class.
		/// </summary>
		public ReadOnlyDiagramNodeCollection (DiagramNodeCollection innerCollection)
            : base(innerCollection)
        {
            collection = innerCollection;
        }


		/// <summary>
		/// Returns the zero-based index of the specified node.
		/// </summary>
		/// <param name="node">A diagram node instance.</param>
		/// <returns>
        /// The zero-based index position of the node if it exists in the collection; 
        /// otherwise, -1.
		/// </returns>
		public int IndexOf (DiagramNode node)
        {
            return collection.IndexOf(node);
        }


        /// <summary>
		/// Determines whether the specified diagram node belongs to the collection.
        /// </summary>
		/// <param name="node">A diagram node instance.</param>
        public bool Contains (DiagramNode node)
        {
            return collection.Contains(node);
        }


		/// <summary>
		/// Gets the diagram node instance at the specified position.
		/// </summary>
		/// <param name="index">The zero-based diagram node index.</param>
		public DiagramNode this[int index]
		{
			get
			{
				return collection[index];
			}
		}
	}


	/// <summary>
	/// Represents a collection that provides enumeration and read-only access
	/// to the diagram links of another collection.
	/// </summary>
	public class ReadOnlyDiagramLinkCollection : ReadOnlyCollection<DiagramLink>
	{
		/// <summary>
		/// Typed reference to the same instance passed to the base, kept for IndexOf, Contains and
		/// the indexer.
		/// </summary>
		DiagramLinkCollection collection;


		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyDiagramLinkCollection" />
		/// class.
		/// </summary>
		public ReadOnlyDiagramLinkCollection (DiagramLinkCollection innerCollection)
            : base(innerCollection)
		{
            collection = innerCollection;
		}


		/// <summary>
		/// Returns the zero-based index of the specified link.
		/// </summary>
		/// <param name="link">A diagram link instance.</param>
		/// <returns>
        /// The zero-based index position of the link if it exists in the collection; 
        /// otherwise, -1.
		/// </returns>
		public int IndexOf (DiagramLink link)
        {
            return collection.IndexOf(link);
        }


        /// <summary>
		/// Determines whether the specified diagram link belongs to the collection.
        /// </summary>
		/// <param name="link">A diagram link instance.</param>
        public bool Contains (DiagramLink link)
        {
            return collection.Contains(link);
        }


		/// <summary>
		/// Gets the diagram link instance at the specified position.
		/// </summary>
		/// <param name="index">The zero-based diagram link index.</param>
		public DiagramLink this[int index]
		{
			get
			{
				return collection[index];
			}
		}
	}
}
