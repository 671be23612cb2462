namespace IxvoTran.Layout
{
	/// <summary>
	/// Tells whether a node of a flow layout has links to another process group.
	/// </summary>
	/// <remarks>
	/// Written from its callers: ObjectPersistence resolves this type when it reads a saved tag
	/// of it; the flow layout engine of the other builds marks nodes with it (NotSpecified until
	/// it looked at them, then Yes or No).
	/// </remarks>
	public enum LinkedToOtherProcessGroup
	{
		/// <summary>Not determined yet.</summary>
		NotSpecified = 0,

		/// <summary>The node has no links to another process group.</summary>
		No = 1,

		/// <summary>The node has links to another process group.</summary>
		Yes = 2
	}
}
