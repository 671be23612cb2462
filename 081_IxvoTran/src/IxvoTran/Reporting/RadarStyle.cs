namespace IxvoTran.Reporting
{
	/// <summary>
	/// Defines the options for rendering the area inside the polars in radar and polar report items.
	/// </summary>
	public enum RadarStyle
	{
		/// <summary>
		/// The areas inside the polars are rendered empty.
		/// </summary>
        Arcs,

		/// <summary>
		/// The areas inside the polars are rendered filled with series associated color.
		/// </summary>
		Area,

		/// <summary>
		/// The areas inside the polars are rendered empty, but bounded by the polar lines.
		/// </summary>
		AreaArcs,

		/// <summary>
		/// The areas inside the polars are rendered empty, with only the polar lines visible.
		/// </summary>
		Lines,

		/// <summary>
		/// The areas inside the polars are empty, with only the polars visible as points.
		/// </summary>
		Points
	}
}
