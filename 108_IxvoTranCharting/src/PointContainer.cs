using System.Collections;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a collection of bezier points.
	/// </summary>
	public class PointContainer : CollectionBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PointContainer class.
		/// </summary>
		public PointContainer(int size)
		{
			// Slots start as empty PointCollection instances, so callers can read any slot inside
			// the initial size without a null check.
			InnerList.Clear();
			for (int i = 0; i < size; i++)
			{
				InnerList.Add(new PointCollection(0));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds bezier points for a single chart data member.
		/// </summary>
		public void Add(PointCollection points)
		{
			int index = List.Add(points);
		}

		/// <summary>
		/// Inserts a bezier point into a specified location.
		/// </summary>
		public void Insert(int index, PointCollection points)
		{
			List.Insert(index, points);
		}

		/// <summary>
		/// Gets the bezier points at a specified index.
		/// </summary>
		public PointCollection GetAt(int index)
		{
			// Past-the-end reads give a fresh empty collection that is not stored, so changes to
			// it are lost.
			if (index >= Count)
				return new PointCollection(0);
			else
				return (PointCollection)(List[index]);
		}

		/// <summary>
		/// Sets bezier points at a specified index.
		/// </summary>
		public void SetAt(int index, PointCollection points)
		{
			List[index] = points;
		}

		/// <summary>
		/// Removes bezier points from the collection.
		/// </summary>
		public void Remove(PointCollection points)
		{
			// Unlike PointCollection.Remove there is no Contains check; CollectionBase removal
			// throws when the item is absent.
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
		public PointCollection this[int index]
		{
			get
			{
				return (PointCollection)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion
	}
}
