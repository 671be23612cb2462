namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Specifies how lanes are resized.
	/// </summary>
	public enum LaneResizeType
	{
		/// <summary>
		/// AllowChangeTotal is 0, so default(LaneResizeType) equals AllowChangeTotal.
		/// </summary>
		AllowChangeTotal = 0,
		PreserveTotalSize = 1
	}
}
