using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using IxvoTran.Charting.Controls;
using Xamarin.Forms;
using Xunit;

namespace IxvoTran.Charting.Android.Tests
{
	public class DashboardRendererTests
	{
		public DashboardRendererTests()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
		}

		[Fact]
		public void RendererDrawsTheChartOnItsCanvas()
		{
			var chart = new LineChart();
			chart.Series.Add(new Series2D(new List<double> { 1, 2, 3, 4 }, new List<double> { 10, 30, 20, 40 }, null));
			chart.Layout(new Rectangle(0, 0, 400, 300));
			var renderer = new DashboardRenderer(new Context());
			renderer.SetElement(chart);
			var canvas = new Canvas(Bitmap.CreateBitmap(400, 300, Bitmap.Config.Argb8888));

			renderer.Draw(canvas);

			// The series: three segments joined end to end, rising from 10 to 40.
			var segments = canvas.Operations.Where(o => o.Name == "Line" && o.Points[0] != o.Points[2] && o.Points[1] != o.Points[3]).ToList();
			Assert.Equal(3, segments.Count);
			for (int i = 1; i < 3; i++)
			{
				Assert.Equal(segments[i - 1].Points[2], segments[i].Points[0], 3);
				Assert.Equal(segments[i - 1].Points[3], segments[i].Points[1], 3);
			}
			Assert.True(segments[2].Points[3] < segments[0].Points[1]);
			Assert.All(canvas.Operations.SelectMany(o => o.Points), v => Assert.InRange(v, -1, 401));
			// Unlicensed: the trial notice is written last.
			Assert.Contains("trial version", string.Concat(canvas.Operations.Where(o => o.Name == "Text").Select(o => o.Text)));
			// A repaint the chart asks for invalidates the view.
			int invalidated = renderer.InvalidateCount;
			chart.Invalidate();
			Assert.True(renderer.InvalidateCount > invalidated);
		}
	}
}
