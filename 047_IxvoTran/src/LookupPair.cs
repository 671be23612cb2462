using System.Collections;

/// <summary>
/// Holds a pair of lookup tables.
/// </summary>
internal class LookupPair
{
#region Members
	/// <summary>
	/// Both tables start empty; the class never fills them or keeps them in step with each other.
	/// </summary>
	internal Hashtable ForwardIndex;
	internal Hashtable BackwardIndex;

#region Methods
	/// <summary>
	/// Initializes a new instance of the <see cref="LookupPair"/> class.
	/// </summary>
	internal LookupPair()
	{
		ForwardIndex = new Hashtable();

		BackwardIndex = new Hashtable();
	}
#endregion
#endregion
}
