namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how polyline segments are routed.
	/// </summary>
	public enum PolylineRouting
	{
		/// <summary>
		/// UnrestrictedInclined is 0, so default(PolylineRouting) equals UnrestrictedInclined.
		/// </summary>
		UnrestrictedInclined = 0,
		EndSegmentsOrthogonal = 1,
		AllOrthogonal = 2
	}
}
