using System.Collections.ObjectModel;
using IxvoTran.Charting;
using IxvoTran.Charting.Blazor;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;

namespace AspNetCore.Components
{
	/// <summary>
	/// A dashboard with a line chart of monthly sales over a bar chart of monthly costs, on data
	/// built in code: two plots, each with its axes, laid out by the dashboard's LayoutBuilder.
	/// </summary>
	public class SalesDashboard : Dashboard
	{
		public static readonly Color SalesColor = Color.FromRgb(0, 90, 200);
		public static readonly Color CostsColor = Color.FromRgb(40, 160, 60);

		public SalesDashboard()
		{
			string[] months = { "Jan", "Feb", "Mar", "Apr", "May", "Jun" };
			double[] x = { 1, 2, 3, 4, 5, 6 };

			Sales = new Series2D(x, new double[] { 3, 5, 4, 7, 6, 9 }, months) { Title = "Sales" };
			Costs = new BarSeries(new double[] { 2, 3, 2.5, 4, 3.5, 5 }, null, null) { Title = "Costs" };

			LinePlot = CreatePlot("Sales", new LineRenderer(new ObservableCollection<Series> { Sales })
			{
				SeriesStyle = new UniformSeriesStyle(new SolidBrush(SalesColor), new SolidBrush(SalesColor), 3, DashStyle.Solid)
			});
			BarPlot = CreatePlot("Costs", new BarRenderer(new ObservableCollection<Series> { Costs })
			{
				SeriesStyle = new UniformSeriesStyle(new SolidBrush(CostsColor), new SolidBrush(CostsColor), 1, DashStyle.Solid)
			});
		}

		public Series2D Sales { get; }

		public BarSeries Costs { get; }

		public Plot2D LinePlot { get; }

		public Plot2D BarPlot { get; }

		Plot2D CreatePlot(string title, Renderer2D renderer)
		{
			var plot = new Plot2D
			{
				XAxis = new Axis { Title = "Month" },
				YAxis = new Axis { Title = title, TargetDivisions = 4 }
			};
			plot.SeriesRenderers.Add(renderer);
			LayoutBuilder.CreateAndAddPlotWithBottomAndLeftAxes(
				plot, new XAxisRenderer(plot.XAxis), new YAxisRenderer(plot.YAxis));
			return plot;
		}
	}
}
