namespace IxvoTran.Charting
{
	/// <summary>
	/// Messages of the charting core, by name.
	/// </summary>
	internal static class Res
	{
		/// <summary>
		/// The file read by XmlPersistContext is not a chart XML file.
		/// </summary>
		internal const string strXmlInvalidFile = "The file is not a valid chart XML file.";

		/// <summary>
		/// Returns the message stored under a name.
		/// </summary>
		internal static string GetString(string name)
		{
			switch (name)
			{
				case "ErrHeatmapSeriesDimensions":
					return "Heatmap series must have at least three dimensions (x, y and intensity).";
				default:
					return name;
			}
		}
	}
}
