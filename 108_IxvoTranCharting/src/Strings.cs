namespace IxvoTran.Charting
{
	/// <summary>
	/// Texts and format settings of the charts, by name.
	/// </summary>
	internal static class Strings
	{
		/// <summary>
		/// The composite format with which a value is written through an axis' custom format
		/// provider (Axis.CustomFormat).
		/// </summary>
		internal const string DefaultIFormatProvider = "{0}";

		/// <summary>
		/// Tool tip of the button that resets the zoom.
		/// </summary>
		internal const string ResetZoomHint = "Reset zoom";

		/// <summary>
		/// Tool tip of the button that zooms out.
		/// </summary>
		internal const string ZoomOutHint = "Zoom out";

		/// <summary>
		/// Raised when data is bound without the names of its fields.
		/// </summary>
		internal const string NoFieldNames = "No data field names are specified.";
	}
}
