namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A part of a chart whose text and background are styled separately.
	/// </summary>
	internal enum ChartPart
	{
		/// <summary>The whole chart area.</summary>
		Chart,
		/// <summary>The chart title.</summary>
		Title,
		/// <summary>The legend.</summary>
		Legend,
		/// <summary>The plot area.</summary>
		PlotArea,
		/// <summary>The horizontal axis.</summary>
		AxisX,
		/// <summary>The vertical axis.</summary>
		AxisY
	}
}
