using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using IxvoTran.Charting.Controls;
using UIKit;
using Xamarin.Forms;
using Xunit;

namespace IxvoTran.Charting.iOS.Tests
{
	public class DashboardRendererTests
	{
		public DashboardRendererTests()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
		}

		[Fact]
		public void RendererDrawsTheChartInItsContext()
		{
			var chart = new BarChart();
			chart.Series.Add(new BarSeries(new List<double> { 10, 20, 40 }, null, null));
			chart.Layout(new Rectangle(0, 0, 400, 300));
			var renderer = new DashboardRenderer();
			renderer.SetElement(chart);
			var context = new CGContext(400, 300);

			renderer.DrawInContext(context);

			// The bars: three fills of one colour side by side on one baseline, as high as their
			// values on one scale.
			var bars = Bars(context);
			Assert.True(bars[0].Right <= bars[1].Left && bars[1].Right <= bars[2].Left);
			Assert.Equal(bars[0].Bottom, bars[2].Bottom, 6);
			Assert.Equal(1.0 / 3, (bars[1].Height - bars[0].Height) / (bars[2].Height - bars[0].Height), 4);
			// Unlicensed: the trial notice is written.
			Assert.Contains("trial version", string.Concat(context.Operations.Where(o => o.Name == "Text").Select(o => o.Text)));
			// A repaint the chart asks for marks the view for redrawing.
			chart.Invalidate();
			Assert.NotEmpty(renderer.NeedsDisplay);
		}

		[Fact]
		public void PartialRedrawPaintsTheBarsWhereAFullDrawDoes()
		{
			var chart = new BarChart();
			chart.Series.Add(new BarSeries(new List<double> { 10, 20, 40 }, null, null));
			chart.Layout(new Rectangle(0, 0, 400, 300));
			var renderer = new DashboardRenderer();
			renderer.SetElement(chart);
			var full = new CGContext(400, 300);
			renderer.DrawInContext(full);

			// UIKit asks for the lower right quarter only, as after a partial invalidation.
			var part = new CGContext(400, 300);
			UIGraphics.PushContext(part);
			try
			{
				renderer.Draw(new CGRect(200, 150, 200, 150));
			}
			finally
			{
				UIGraphics.PopContext();
			}

			Assert.Equal(Bars(full), Bars(part));
		}

		static List<CGRect> Bars(CGContext context)
		{
			return context.Operations.Where(o => o.Name == "Fill").GroupBy(o => string.Join(",", o.FillColor.Components))
				.Single(g => g.Count() == 3).Select(o => o.Bounds).ToList();
		}

		[Fact]
		public void LongPressEndsWithoutTouchesLeft()
		{
			var chart = new BarChart();
			chart.Layout(new Rectangle(0, 0, 400, 300));
			var renderer = new DashboardRenderer();
			renderer.SetElement(chart);
			var press = renderer.GestureRecognizers.OfType<UILongPressGestureRecognizer>().Single();
			press.Location = new CGPoint(100, 100);

			press.Recognize(UIGestureRecognizerState.Began);
			// The ended press holds no touches; its release point still reaches the chart.
			press.Recognize(UIGestureRecognizerState.Ended);
		}
	}
}
