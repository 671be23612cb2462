using System;
using System.Collections;
using System.Runtime.CompilerServices;

using IxvoTran.Swf;

/// <summary>
///    Represents a strongly typed collection of <see cref="SwfObject"/> instances.
/// </summary>
internal partial class SwfObjectList : CollectionBase
{
	/// <summary>
	/// The comparer is created once here and is never null, so the check in SortItems never throws.
	/// </summary>
	private readonly IComparer comparer = new SwfObjectComparer();

	/// <summary>
	///    Sorts the elements in the entire <see cref="SwfObjectList"/> using 
	///    the <see cref="SwfObjectComparer"/> object.
	/// </summary>
	public void SortItems()
	{
		if (comparer == null)
		{
			throw new ArgumentNullException(StringTable.Get(7181), StringTable.Get(7736));
		}

		// Sorts the underlying list directly, which bypasses the OnSet validation hooks.
		InnerList.Sort(comparer);
	}
}
