using System.Collections;

/// <summary>
/// Represents a collection of cycles.
/// </summary>
internal class CycleList : System.Collections.CollectionBase
{
#region Methods
	/// <summary>
	/// Initializes a new instance of the <see cref="CycleList"/> class.
	/// </summary>
	public CycleList()
	{
	}

	/// <summary>
	/// Adds a cycle to the collection.
	/// </summary>
	/// <param name="cycle">The cycle.</param>
	public void Append(Cycle cycle)
	{
		List.Add(cycle);
	}

	/// <summary>
	/// Adds a range of provided items to the collection.
	/// </summary>
	/// <param name="cycles">The cycles.</param>
	public void AppendRange(ICollection cycles)
	{
		// Writes to InnerList directly, so the CollectionBase hooks are skipped and the items are
		// not checked to be Cycle.
		InnerList.AddRange(cycles);
	}

	/// <summary>
	/// Inserts a cycle at a specific position.
	/// </summary>
	/// <param name="index">The index.</param>
	/// <param name="cycle">The cycle.</param>
	public void InsertAt(int index, Cycle cycle)
	{
		List.Insert(index, cycle);
	}

	/// <summary>
	/// Gets the cycle at a specific index.
	/// </summary>
	/// <param name="index">The index.</param>
	/// <returns>The cycle at the given index</returns>
	public Cycle GetCycleAt(int index)
	{
		// An index past the end returns null instead of throwing, but a negative index still
		// throws.
		if (index >= this.Count)
		{
			return null;
		}

		return (Cycle)List[index];
	}

	/// <summary>
	/// Removes a given cycle from the collection.
	/// </summary>
	/// <param name="cycle">The cycle.</param>
	public void RemoveCycle(Cycle cycle)
	{
		// Removal and ContainsCycle use Equals, which Cycle does not override, so they match by
		// reference and not by rotation.
		List.Remove(cycle);
	}

	/// <summary>
	/// Clears the collection.
	/// </summary>
	public void ClearAll()
	{
		this.List.Clear();
	}

	/// <summary>
	/// Checks whether a specific cycle is contained in the collection.
	/// </summary>
	/// <param name="item">The cycle.</param>
	/// <returns>True if the list contains the item, otherwise false</returns>
	public bool ContainsCycle(Cycle item)
	{
		return List.Contains(item);
	}
#endregion

#region Indexers
	/// <summary>
	/// Gets or sets the item at a specific index.
	/// </summary>
	public Cycle this[int index]
	{
		set { List[index] = value; }
		get { return (Cycle)List[index]; }
	}
#endregion
}
