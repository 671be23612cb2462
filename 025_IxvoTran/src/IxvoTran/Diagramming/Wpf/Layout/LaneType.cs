namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Specifies lane types.
	/// </summary>
	public enum LaneType
	{
		/// <summary>
		/// LaneGrid is 0, so default(LaneType) equals LaneGrid.
		/// </summary>
		LaneGrid = 0,
		LaneNodes = 1,
		Custom = 2
	}
}
