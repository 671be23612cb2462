using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a collection of Point instances.
	/// </summary>
	internal class PtCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Initializes an instance of this class with specified size.
		/// </summary>
		public PtCollection(int size)
		{
			// Guarantees exactly size zero points; a size of zero or less leaves the collection
			// empty.
			InnerList.Clear();

			for (int i = 0; i < size; i++)
				InnerList.Add(new Point(0, 0));
		}

		/// <summary>
		/// Makes a copy of this instance.
		/// </summary>
		public PtCollection Clone()
		{
			PtCollection pc = new PtCollection(0);

			// Point is a struct, so each added element is an independent copy.
			foreach (Point point in InnerList)
				pc.Add(point);

			return pc;
		}

		/// <summary>
		/// Adds a new Point instance to this collection.
		/// </summary>
		public void Add(Point point)
		{
			List.Add(point);
		}

		/// <summary>
		/// Inserts a Point to this collection at the specified index.
		/// </summary>
		public void Insert(int index, Point point)
		{
			List.Insert(index, point);
		}

		/// <summary>
		/// Returns the Point at the specified index in this collection.
		/// </summary>
		public Point GetAt(int index)
		{
			// Only indexes at or past Count yield the zero point; a negative index still reaches
			// List and throws, so callers must not rely on this for underflow.
			return index < Count ? (Point)List[index] : new Point(0, 0);
		}

		/// <summary>
		/// Replaces an existing Point instance with a new one.
		/// </summary>
		public void SetAt(int index, Point point)
		{
			List[index] = point;
		}

		/// <summary>
		/// Removes a Point instance from this collection.
		/// </summary>
		public void Remove(Point point)
		{
			// Point is a value type, so Remove matches by coordinate equality and drops only the
			// first equal point; duplicates stay.
			List.Remove(point);
		}

		/// <summary>
		/// Deletes all instances in this collection.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		public Point this[int index]
		{
			get
			{
				return (Point)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
	}
}
