namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Specifies how the <see cref="Overview"/> scales the diagram it shows.
	/// </summary>
	/// <remarks>
	/// Written from its callers (Overview, OverviewConverter) after the WPF and MVC copies.
	/// </remarks>
	public enum ScaleMode
	{
		/// <summary>
		/// The whole diagram fits the overview.
		/// </summary>
		FitAll,

		/// <summary>
		/// The overview shows the diagram at the view's zoom factor times its ScaleFactor.
		/// </summary>
		CombinedScales,

		/// <summary>
		/// The overview shows the diagram at its own ScaleFactor.
		/// </summary>
		FixedScale
	}
}
