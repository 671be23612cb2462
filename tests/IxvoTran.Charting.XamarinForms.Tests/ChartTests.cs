using System.Collections.Generic;
using System.Linq;
using IxvoTran.Charting.Controls;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using Xunit;

namespace IxvoTran.Charting.XamarinForms.Tests
{
	public class ChartTests
	{
		public ChartTests()
		{
			StandInPlatformProvider.Install();
		}

		static StandInGraphics Paint(Dashboard chart)
		{
			chart.Layout(new Rectangle(0, 0, 400, 300));
			var graphics = new StandInGraphics();
			chart.Paint(graphics, new Rectangle(0, 0, 400, 300));
			// Unlicensed: the trial notice is drawn over the chart, last.
			Assert.Contains("trial version", graphics.Shapes.Last().Text);
			return graphics;
		}

		static void AssertClose(Rectangle expected, Rectangle actual)
		{
			Assert.Equal(expected.X, actual.X, 6);
			Assert.Equal(expected.Y, actual.Y, 6);
			Assert.Equal(expected.Size, actual.Size);
		}

		[Fact]
		public void LineChartDrawsItsSeriesThroughTheDataPoints()
		{
			var chart = new LineChart();
			chart.Series.Add(new Series2D(new List<double> { 1, 2, 3, 4 }, new List<double> { 10, 30, 20, 40 }, null));

			var segments = Paint(chart).Shapes.Where(s => s.Operation == "DrawLine" && s.Points[0].X != s.Points[1].X && s.Points[0].Y != s.Points[1].Y).ToList();

			Assert.Equal(3, segments.Count);
			var points = segments.Select(s => s.Points[0]).Append(segments.Last().Points[1]).ToList();
			for (int i = 1; i < 3; i++)
				Assert.Equal(segments[i - 1].Points[1], segments[i].Points[0]);
			// Equal x steps; y from the bottom (10) to the top (40) of the plot, 30 two thirds up.
			Assert.Equal(points[1].X - points[0].X, points[3].X - points[2].X, 6);
			Assert.True(points[3].Y < points[0].Y);
			Assert.Equal(2.0 / 3, (points[0].Y - points[1].Y) / (points[0].Y - points[3].Y), 6);
		}

		[Fact]
		public void BarChartDrawsOneBarPerValueAsHighAsItsValue()
		{
			var chart = new BarChart();
			chart.Series.Add(new BarSeries(new List<double> { 10, 20, 40 }, null, null));

			// The bars are the fills in the series' colour.
			var bars = Paint(chart).Shapes.Where(s => s.Operation == "FillRectangle")
				.GroupBy(s => s.Brush.ToColor()).Single(g => g.Count() == 3).Select(s => s.Bounds).ToList();

			Assert.True(bars[0].Right <= bars[1].Left && bars[1].Right <= bars[2].Left);
			Assert.Equal(bars[0].Width, bars[2].Width, 6);
			Assert.Equal(bars[0].Bottom, bars[2].Bottom, 6);
			// Heights grow with the values on one scale: 20 lies a third of the way from 10 to 40.
			Assert.Equal(1.0 / 3, (bars[1].Height - bars[0].Height) / (bars[2].Height - bars[0].Height), 4);
		}

		[Fact]
		public void BarChartOfSmallValuesDrawsItsBarsFromZero()
		{
			var chart = new BarChart();
			chart.Series.Add(new BarSeries(new List<double> { 0.01, 0.02, 0.04 }, null, null));

			var bars = Paint(chart).Shapes.Where(s => s.Operation == "FillRectangle")
				.GroupBy(s => s.Brush.ToColor()).Single(g => g.Count() == 3).Select(s => s.Bounds).ToList();

			// The value axis starts at 0, so 0.01 is a quarter as high as 0.04.
			Assert.Equal(0.25, bars[0].Height / bars[2].Height, 4);
		}

		[Fact]
		public void RadialMenuLaysItsItemsOnTheArcAndPicksThem()
		{
			var menu = new RadialMenu(new Rectangle(0, 0, 200, 100));
			IMenuItem left = menu.AddMenuItem("left.png");
			IMenuItem top = menu.AddMenuItem("top.png");
			IMenuItem right = menu.AddMenuItem("right.png");

			// Position Top: the half ellipse from -180 to 0 degrees, items centred on it.
			AssertClose(new Rectangle(-15, 35, 30, 30), left.Bounds);
			AssertClose(new Rectangle(85, -15, 30, 30), top.Bounds);
			AssertClose(new Rectangle(185, 35, 30, 30), right.Bounds);

			Assert.Same(top, menu.ItemFromPoint(new Point(100, 0)));
			Assert.Null(menu.ItemFromPoint(new Point(100, 50)));
			Assert.Same(right, menu.ClosestMenuItem(190, 45, 20));
			Assert.Null(menu.ClosestMenuItem(100, 50, 20));

			Color stroke = left.StrokeColor.Color;
			menu.SelectedItem = left;
			menu.SelectedItem = top;
			Assert.Equal(IxvoTran.Drawing.Colors.Orange, top.StrokeColor.Color);
			Assert.Equal(stroke, left.StrokeColor.Color);
		}

		[Fact]
		public void RadialMenuSelectionClearedWithNullRestoresTheItemsStroke()
		{
			var menu = new RadialMenu(new Rectangle(0, 0, 200, 100));
			IMenuItem item = menu.AddMenuItem("item.png");
			Color stroke = item.StrokeColor.Color;

			menu.SelectedItem = item;
			menu.SelectedItem = null;

			Assert.Null(menu.SelectedItem);
			Assert.Equal(stroke, item.StrokeColor.Color);
		}
	}
}
