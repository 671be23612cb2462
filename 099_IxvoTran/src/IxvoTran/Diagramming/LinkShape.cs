namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/LinkShape.cs (other platform's copy).
	/// <summary>
	/// Specifies link shapes.
	/// </summary>
	public enum LinkShape
	{
		/// <summary>
		/// Bezier is 0, not Polyline, so default(LinkShape) equals Bezier.
		/// </summary>
		Bezier = 0,
		Polyline = 1,
		Cascading = 2,
		Spline = 3
	}
}
