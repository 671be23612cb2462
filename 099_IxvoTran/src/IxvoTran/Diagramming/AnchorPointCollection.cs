using System;
using System.Collections;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a collection of anchor points.
	/// </summary>
	public class AnchorPointCollection : PersistableCollection<AnchorPoint>
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="AnchorPointCollection"/>
		/// class.
		/// </summary>
		public AnchorPointCollection ()
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="AnchorPointCollection"/>
		/// class.
		/// </summary>
		/// <remarks>
		/// The specified array of anchor points initially belong to the new collection.
		/// </remarks>
		public AnchorPointCollection (AnchorPoint[] array)
		{
			// The collection holds the same AnchorPoint references as the array; a null array
			// throws.
			foreach (AnchorPoint ap in array)
				InnerList.Add(ap);
		}


		#region Overrides - PersistableCollection

		/// <summary>
		/// Gets a unique identifier for the collection class.
		/// </summary>
		internal override int GetClassId ()
		{
			// Identifies this class in a persisted stream and must not collide with other class
			// ids.
			return 37;
		}

		#endregion

		#region IList

		/// <summary>
		/// Adds an anchor point at the end of the collection
		/// </summary>
		/// <param name="point">Anchor point to add</param>
		public override void Add(AnchorPoint point)
		{			
			// Writes InnerList directly, so duplicates and null are accepted.
			InnerList.Add(point);
		}


		/// <summary>
		/// Inserts an anchor point at the specified position
		/// </summary>
		/// <param name="index">Index of the new anchor point</param>
		/// <param name="point">Anchor point to insert</param>
		public override void Insert(int index, AnchorPoint point)
		{
			InnerList.Insert(index, point);
		}


		/// <summary>
		/// Removes the point at the specified index
		/// </summary>
		/// <param name="index">The index of the point to remove</param>
		public override void RemoveAt(int index)
		{
			InnerList.RemoveAt(index);
		}


		#endregion

		#region Manipulation

		/// <summary>
		/// Gets the item with the specified zero-based index.
		/// </summary>
		/// <param name="index">
		/// Zero-based index of the item to get.
		/// </param>
		/// <returns>
		/// The item at the specified position or <i>null</i> if the
		/// index is out of bounds.
		/// </returns>
		public AnchorPoint GetAt(int index)
		{
			// Past the end yields null instead of throwing; a negative index still throws.
			return (index < Count) ? InnerList[index] : null;
		}


		/// <summary>
		/// Removes an anchor point from the collection.
		/// </summary>
		/// <param name="point">Anchor point to remove.</param>
		/// <returns>
		/// <see langword="true"/> if the point existed in the collection and was removed; otherwise <see langword="false"/>.
		/// </returns>
		public override bool Remove(AnchorPoint point)
		{
			return InnerList.Remove(point);
		}


		/// <summary>
		/// Removes all anchor points from the collection.
		/// </summary>
		public override void Clear()
		{
			InnerList.Clear();
		}

		#endregion
	}
}
