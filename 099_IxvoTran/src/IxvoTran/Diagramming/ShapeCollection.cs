using System;
using System.Collections;


namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a collection of shapes.
    /// </summary>
    public class ShapeCollection : ICollection
    {
        /// <summary>
        /// Holds Shape references; every constructor fills it with Shape elements only.
        /// </summary>
        private System.Collections.ArrayList list;


        /// <summary>
        /// Initializes a new, empty instance of the <see cref="ShapeCollection"/>
        /// class.
        /// </summary>
		internal ShapeCollection ()
        {
            list = new ArrayList();
        }


        /// <summary>
        /// Creates a shape collection containing the elements of a given collection.
        /// </summary>
        /// <param name="c">
		/// The collection to copy.
        /// </param>
        /// <remarks>
		/// The collection will hold reference to existing items. You can modify the
		/// collection without affecting the supplied one.
        /// </remarks>
		internal ShapeCollection (ICollection c)
        {
            // Copies the elements into a new list, so later changes to either collection do not
            // affect the other; the Shape objects themselves are shared.
            list = new ArrayList (c);
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeCollection"/>
		/// class with a specified array of shapes.
		/// </summary>
		/// <param name="array">
		/// An array of <see cref="Shape"/> instances.
		/// </param>
		/// <remarks>
		/// The collection will hold reference to existing items. You can modify the
		/// collection without affecting the supplied array.
		/// </remarks>
		internal ShapeCollection (Shape[] array)
		{
			list = new ArrayList ();
			// A null array throws here.
			foreach (Shape sh in array)
				list.Add (sh);
		}


        /// <summary>
        /// Returns the shape at the specified position. 
        /// </summary>
        /// <param name="index">
        /// The zero-based index.
        /// </param>
        /// <returns>
        /// The shape at the specified position.
        /// </returns>
		public Shape GetAt(int index)
        {
            // Past the end yields null instead of throwing; a negative index still throws.
            if(index >= Count)
            {
                return null;
            }
            // Uses as, so an element that is not a Shape comes back as null rather than throwing.
            return list[index] as Shape;
        }


        /// <summary>
        /// Determines whether the collection contains a specific item.
        /// </summary>
        /// <param name="shape">
        /// The object to locate in the collection.
        /// </param>
        /// <returns>
		/// <see langword="true"/> if the shape is found in the collection, otherwise
		/// <see langword="false"/>.
        /// </returns>
		public bool Contains(Shape shape)
        {
            return list.Contains(shape);
        }


		#region ICollection

		/// <summary>
		/// Copies the collection items to a one-dimensional array, starting at
		/// the specified index in the array.
		/// </summary>
		/// <param name="array">
		/// The target array. The array must have zero-based indexing.
		/// </param>
		/// <param name="index">
		/// The zero-based index in the array at which copying begins.
		/// </param>
        public void CopyTo (System.Array array, int index)
        {
            // Throws if the target array is too small or its element type does not accept Shape.
            list.CopyTo(array, index);
        }


		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="IEnumerator"/> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator GetEnumerator ()
        {
            // The enumerator fails if the list changes while it is in use.
            return this.list.GetEnumerator();
        }

		#endregion

		#region Indexer

        /// <summary>
        /// Gets the shape at the specified position. If there is no shape at
		/// that index, an exception is thrown.
        /// </summary>
        public Shape this[int index]
        {
            get
            {
                // Unlike GetAt, an out-of-range index throws here.
                return (Shape) this.list[index];
            }
        }

		#endregion

		#region Properties

        /// <summary>
		/// Gets a value indicating whether access to the collection is synchronized
		/// (thread safe).
        /// </summary>
        /// <remarks>
        /// Do not use this property.
		/// For a thread safe collection, use the <see cref="SyncRoot"/> property.
        /// </remarks>
        public bool IsSynchronized
        {
            get
            {
                // Reports the backing ArrayList, which is created unsynchronized, so this is
                // false.
                return list.IsSynchronized;
            }
        }


        /// <summary>
		/// Gets the number of items contained in the collection.
        /// </summary>
		/// <returns>
		/// The number of items.
		/// </returns>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }


        /// <summary>
        /// Gets an object than can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // Callers lock on this object to coordinate access with others using the same
                // root.
                return list.SyncRoot;
            }
        }

		#endregion
    }
}
