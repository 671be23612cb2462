using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a collection of bezier points.
	/// </summary>
	public class PointCollection : CollectionBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PointCollection class.
		/// </summary>
		public PointCollection(int size)
		{
			// Each pre-filled slot is a zero-length array rather than null, so GetAt and the
			// indexer return an empty point set for any slot inside the initial size.
			InnerList.Clear();
			for (int i = 0; i < size; i++)
			{
				InnerList.Add(new PointF[0]);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds bezier points for a single chart data member.
		/// </summary>
		public void Add(PointF[] points)
		{
			int index = List.Add(points);
		}

		/// <summary>
		/// Inserts a bezier point into a specified location.
		/// </summary>
		public void Insert(int index, PointF[] points)
		{
			List.Insert(index, points);
		}

		/// <summary>
		/// Gets the bezier points at a specified index.
		/// </summary>
		public PointF[] GetAt(int index)
		{
			// Reading past the end returns a new empty array instead of throwing, but a negative
			// index still reaches List and throws.
			if (index >= Count)
				return new PointF[0];
			else
				return (PointF[])(List[index]);
		}

		/// <summary>
		/// Sets bezier points at a specified index.
		/// </summary>
		public void SetAt(int index, PointF[] points)
		{
			List[index] = points;
		}

		/// <summary>
		/// Removes bezier points from the collection.
		/// </summary>
		public void Remove(PointF[] points)
		{
			// Removal matches by array reference, so an equal but separate array is not found and
			// nothing is removed.
			if (List.Contains(points))
				List.Remove(points);
		}

		/// <summary>
		/// Clears the collection of bezier points.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}

		#endregion

		#region Indexer

		/// <summary>
		/// Gets or sets an individual bezier points.
		/// </summary>
		public PointF[] this[int index]
		{
			// Unlike GetAt, the indexer throws for an index at or past Count.
			get
			{
				return (PointF[])List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion
	}
}
