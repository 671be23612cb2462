using System.Collections;
using System.Drawing;


/// <summary>
/// The integer Point version of PointCollection, without persistence.
/// </summary>
internal class PointBuffer : CollectionBase
{
	/// <summary>
	/// Pre-fills size points at the origin so that SetAt and the indexer can be used at once.
	/// </summary>
	public PointBuffer (int size)
	{
		InnerList.Clear();
		for (int i = 0; i < size; i ++)
		{
			InnerList.Add(new Point(0, 0));
		}
	}

	public PointBuffer Clone()
	{
		PointBuffer buffer = new PointBuffer(0);
		foreach (Point pt in InnerList)
		{
			buffer.Add(pt);
		}
		return buffer;
	}


	#region Manipulations

	/// <summary>
	/// Adds a new point at the end of the collection
	/// </summary>
	/// <param name="point">Point to add</param>
	public void Add(Point point)
	{
		List.Add(point);
	}


	/// <summary>
	/// Inserts a new point at the specified position
	/// </summary>
	/// <param name="index">Index of the new point</param>
	/// <param name="point">Point to insert</param>
	public void Insert(int index, Point point)
	{
		List.Insert(index, point);
	}


	/// <summary>
	/// Returns the point at the specified index
	/// </summary>
	/// <param name="index">Point index</param>
	/// <returns>Point instance</returns>
	public Point GetAt(int index)
	{
		// Past the end yields the origin rather than throwing; a negative index still throws.
		if(index >= Count)
		{
			return new Point(0, 0);
		}
		return (Point)List[index];
	}

	/// <summary>
	/// Sets a new value for the point at the specified index
	/// </summary>
	/// <param name="index">Point index</param>
	/// <param name="point">Point value to set</param>
	public void SetAt(int index, Point point)
	{
		List[index] = point;
	}

	/// <summary>
	/// Remove a point from the collection
	/// </summary>
	/// <param name="point">Point to remove</param>
	public void Remove(Point point)
	{
		// Removes the first point equal by value, if any.
		List.Remove(point);
	}


	/// <summary>
	/// Remove all points from the collection
	/// </summary>
	public void RemoveAll()
	{
		List.Clear();
	}

	#endregion

	#region Indexer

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

	#endregion
}
