partial class SwfObjectList
{
	/// <summary>
	/// Index must be within 0..Count-1, or List throws ArgumentOutOfRangeException.
	/// </summary>
	public SwfObject this[int index]
	{
		get { return (SwfObject)List[index]; }
		// Assigning through List runs OnValidate and OnSet, rejecting non-SwfObject values.
		set { List[index] = value; }
	}
}
