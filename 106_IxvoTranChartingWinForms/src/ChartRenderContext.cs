using IxvoTran.Charting;
#if XAMARIN
using IxvoTran.Charting.Controls;
#elif MAUI
using IxvoTran.Charting.Blazor;
using RectD = Microsoft.Maui.Graphics.Rect;
#else
using IxvoTran.Charting.WinForms;
#endif

// Render context that takes its axes from a biaxial chart.
internal class ChartRenderContext : RenderContext
{
	private BiaxialChart chart;

	/// <summary>
	/// Axes are read from the chart on every access, so they follow later changes to the chart's
	/// XAxis and YAxis.
	/// </summary>
	public ChartRenderContext(BiaxialChart chart, RectD bounds)
		: base(bounds, chart.Theme)
	{
		Chart = chart;
	}

	private BiaxialChart Chart
	{
		get { return chart; }
		set { chart = value; }
	}

	public override IxvoTran.Charting.Axis XAxis
	{
		get { return Chart.XAxis; }
	}

	public override IxvoTran.Charting.Axis YAxis
	{
		get { return Chart.YAxis; }
	}
}
