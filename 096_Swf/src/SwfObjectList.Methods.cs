using System;

partial class SwfObjectList
{
	/// <summary>
	///    Adds an object to the end of the <see cref="SwfObjectList"/>.
	/// </summary>
	/// <param name="obj">
	///    The <see cref="SwfObject"/> to be added to the end of the 
	///    <see cref="SwfObjectList"/>.
	/// </param>
	/// <returns >
	///    The <see cref="SwfObjectList"/> index at which the value has been added.
	/// </returns>
	public int Append(SwfObject obj)
	{
		// OnValidate throws ArgumentException for null or non-SwfObject values before the item is
		// added.
		return List.Add(obj);
	}

	/// <summary>
	///    Determines the index of a specific <see cref="SwfObject"/>.
	/// </summary>
	/// <param name="obj">The <see cref="SwfObject"/> to locate.</param>
	/// <returns>
	///    The index of the specified <paramref ref="obj"/> if found; otherwise,
	///    -1.
	/// </returns>
	public int IndexOfItem(SwfObject obj)
	{
		// Returns -1 when the object is absent. Matching uses Equals, and SwfObject does not
		// override it here, so this is reference identity.
		return List.IndexOf(obj);
	}

	/// <summary>
	///    Inserts an <see cref="SwfObject"/> to the <see cref="SwfObjectList"/>
	///    at the specified index.
	/// </summary>
	/// <param name="index">
	///     The index at which <paramref ref="obj"/> should be inserted.
	/// </param>
	/// <param name="obj">
	///     The <see cref="SwfObject"/> to insert.
	/// </param>
	public void InsertAt(int index, SwfObject obj)
	{
		// An index less than zero or greater than Count throws ArgumentOutOfRangeException from
		// the list.
		List.Insert(index, obj);
	}

	/// <summary>
	///    Removes a specific <see cref="SwfObject"/> from the 
	///    <see cref="SwfObjectList"/>.
	/// </summary>
	/// <param name="obj">
	///     The <see cref="SwfObject"/> to be removed from the 
	///     <see cref="SwfObjectList"/>.
	/// </param>
	public void RemoveItem(SwfObject obj)
	{
		// Removing an object that is not in the list does nothing. If the list holds duplicates,
		// only the first match is removed.
		List.Remove(obj);
	}

	/// <summary>
	///    Determines whether the <see cref="SwfObjectList"/> contains a 
	///    specific element.
	/// </summary>
	/// <param name="obj">
	///    The <see cref="SwfObject"/> to locate in the 
	///    <see cref="SwfObjectList"/>.
	/// </param>
	/// <returns>
	///    <see langword="true">true</see> if the <see cref="SwfObjectList"/> contains
	///    the specified <paramref ref="obj"/>; otherwise, <see langword="false">false</see>.
	/// </returns>
	public bool ContainsItem(SwfObject obj)
	{
		// Like IndexOfItem, this matches by reference identity.
		return List.Contains(obj);
	}

	/// <summary>
	///    Performs additional custom processes when inserting an <see cref="SwfObject"/> 
	///    to the <see cref="SwfObjectList"/> instance.
	/// </summary>
	/// <param name="index">
	///     The zero-based index at which <paramref ref="value"/> should be inserted.
	/// </param>
	/// <param name="value">
	///     The <see cref="SwfObject"/> to insert.
	/// </param>
	protected override void OnInsert(int index, object value)
	{
		// Runs after OnValidate as a second type guard on insert, so a null value is rejected here
		// as well.
		if (!(value is SwfObject))
		{
			throw new ArgumentException(StringTable.Get(7790));
		}
	}

	/// <summary>
	///    Performs additional custom processes when removing an <see cref="SwfObject"/>
	///    from the <see cref="SwfObjectList"/> instance.
	/// </summary>
	/// <param name="index">
	///     The zero-based index at which <paramref ref="value"/> can be found.
	/// </param>
	/// <param name="value">
	///     The <see cref="SwfObject"/> to remove.
	/// </param>
	protected override void OnRemove(
		int index,
		 object value)
	{
	}

	/// <summary>
	///    Performs additional custom processes when setting a value in the
	///    <see cref="SwfObjectList"/> instance.
	/// </summary>
	/// <param name="index">
	///     The zero-based index at which the old <paramref ref="oldValue"/> can be found.
	/// </param>
	/// <param name="oldValue">
	///    The value to replace with <paramref ref="newValue"/>.
	/// </param>
	/// <param name="newValue">
	///    The new value of the element at <paramref ref="index"/>.
	/// </param>
	protected override void OnSet(int index, object oldValue, object newValue)
	{
		// Rejects a null or foreign replacement before the slot is overwritten, which keeps the
		// indexer cast valid.
		if (!(newValue is SwfObject))
		{
			throw new ArgumentException(StringTable.Get(7770));
		}
	}

	/// <summary>
	///    Performs additional custom processes when validating a value.
	/// </summary>
	/// <param name="value">
	///    The <see cref="SwfObject"/> to validate.
	/// </param>
	protected override void OnValidate(
		object value)
	{
		// CollectionBase calls this for Add, Insert, Remove and Set. It is the single place that
		// keeps the list homogeneous.
		if (!(value is SwfObject))
		{
			throw new ArgumentException(StringTable.Get(7814));
		}
	}
}
