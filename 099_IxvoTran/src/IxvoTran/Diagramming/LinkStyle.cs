namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies different styles of links.
	/// </summary>
	public enum LinkStyle
	{
		/// <summary>
		/// Specifies a bezier curve with arrow at the end point.
		/// </summary>
		Bezier = 0,
		
		/// <summary>
		/// Specifies a polyline with arrow at the end point.
		/// </summary>
		Polyline,

		/// <summary>
		/// Specifies a cascading polyline with arrow at the end point.
		/// </summary>
		Cascading
	}
}
