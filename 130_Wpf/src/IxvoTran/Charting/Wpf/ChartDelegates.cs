namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Handles the PlotArea event raised when its canvas is created.
	/// </summary>
	internal delegate void PlotAreaCanvasInitializedHandler(object sender, ChartCanvasEventArgs e);

	/// <summary>
	/// Handles the PlotArea event raised when its canvas gets its size.
	/// </summary>
	internal delegate void CanvasSizeInitializedHandler(object sender, CanvasSizeEventArgs e);
}
