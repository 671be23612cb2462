namespace IxvoTran.Swf;

using System;
using System.Collections;

/// <summary>
///    Implements the <see cref="IComparer"/> interface for the specific use on the
///    object in the <see cref="SwfObject"/> hierarchy.
/// </summary>
public class SwfObjectComparer : IComparer
{
	#region IComparer Members

	/// <summary>
	///    Compares two <see cref="SwfObject"/> instances.
	/// </summary>
	/// <param name="x">The first object.</param>
	/// <param name="y">The second object.</param>
	/// <returns>
	///    Less than zero - <b>x</b> is less than <b>y</b>.<br/>
	///    Zero - <b>x</b> equals <b>y</b>.<br/>
	///    Greater than zero - <b>x</b> is greater than <b>y</b>.
	/// </returns>
	/// <remarks>
	///    <para>
	///       Sorting order for the <see cref="SwfObject"/>s is based on a two stage 
	///       comparison. First the <see cref="SwfObject.Type"/> values are compared
	///       as a predicate for ascending order and then the <see cref="SwfObject.ID"/>
	///       are compared as per ascending order if the <see cref="SwfObject.Type"/>s
	///       of both object are equal.
	///    </para>
	/// </remarks>
	public int Compare(object x, object y)
	{
		// Delegates to SwfObject.CompareTo, so the order is by type and then by id. If x is not an
		// IComparable the cast throws InvalidCastException, and a null x throws
		// NullReferenceException.
		return ((IComparable)x).CompareTo(y);
	}

	#endregion
}
