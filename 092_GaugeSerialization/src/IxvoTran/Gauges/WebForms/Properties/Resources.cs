namespace IxvoTran.Gauges.WebForms.Properties
{
	/// <summary>
	/// The designers' texts. The assembly's .resx is absent; these are its entries in their
	/// plainest form.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// The design-time picture of a gauge: {0} is its width, {1} its height, {2} the image URL.
		/// </summary>
		internal const string DesignTimeTemplate = "<img src=\"{2}\" style=\"width:{0};height:{1}\" alt=\"\" />";

		/// <summary>
		/// The design-time picture of an oval gauge (as DesignTimeTemplate).
		/// </summary>
		internal const string OvalGaugeDesignTimeImage = DesignTimeTemplate;

		/// <summary>
		/// The name of the OvalGauge property that the smart tag edits.
		/// </summary>
		internal const string OGStyle = "GaugeStyle";

		internal const string OGStyleLabel = "Gauge style";

		/// <summary>
		/// The smart-tag category of the gauge properties.
		/// </summary>
		internal const string BaseGaugeProperties = "Gauge";
	}
}
