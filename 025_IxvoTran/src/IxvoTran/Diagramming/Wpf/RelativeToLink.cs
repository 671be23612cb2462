namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies to which part of a link a position is relative.
	/// </summary>
	public enum RelativeToLink
	{
		/// <summary>
		/// Segment is 0, so default(RelativeToLink) equals Segment.
		/// </summary>
		Segment = 0,
		ControlPoint = 1,
		LinkLength = 2
	}
}
