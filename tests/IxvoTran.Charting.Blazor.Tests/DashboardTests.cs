using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Xunit;

namespace IxvoTran.Charting.Blazor.Tests
{
	public class DashboardTests
	{
		[Fact]
		public async Task ChartsPageServesTheDashboardPicture()
		{
			using var factory = new WebApplicationFactory<Program>();
			string html = await factory.CreateClient().GetStringAsync("/charts");

			Match image = Regex.Match(html, "<img[^>]* src=\"data:image/png;base64,([^\"]+)\"");
			Assert.True(image.Success, html);
			using SKBitmap picture = SKBitmap.Decode(Convert.FromBase64String(WebUtility.HtmlDecode(image.Groups[1].Value)));

			// The line plot fills the upper half of the 600x300 dashboard, the bar plot the lower.
			Assert.True(Count(picture, SalesDashboard.SalesColor, 0, 150) > 100);
			Assert.True(Count(picture, SalesDashboard.CostsColor, 150, 300) > 500);
			Assert.Equal(0, Count(picture, SalesDashboard.SalesColor, 150, 300));
		}

		[Fact]
		public async Task ChangedSeriesIsPaintedAgain()
		{
			var page = new PageRenderer();
			SalesDashboard dashboard = await page.RenderAsync<SalesDashboard>();
			string before = page.ImageSource;

			await page.Dispatcher.InvokeAsync(() => dashboard.Sales.YData = new double[] { 9, 8, 7, 6, 5, 4 });

			Assert.NotEqual(before, page.ImageSource);
			// The line now passes through (4, 6), where the old data had 7.
			Point mid = RootPoint(dashboard.LinePlot, 4, 6);
			using SKBitmap picture = page.Picture();
			Assert.True(Count(picture, SalesDashboard.SalesColor, (int)mid.Y - 3, (int)mid.Y + 4, (int)mid.X - 10, (int)mid.X + 10) > 20);
		}

		[Fact]
		public async Task HoverReachesTheHitTest()
		{
			var page = new PageRenderer();
			SalesDashboard dashboard = await page.RenderAsync<SalesDashboard>();

			Point april = RootPoint(dashboard.LinePlot, 4, 7);
			await page.PointerAsync("onpointermove", april.X, april.Y);

			HitResult hit = dashboard.LinePlot.HighlightedItem;
			Assert.NotNull(hit);
			Assert.Same(dashboard.Sales, hit.Series);
			Assert.Equal(3, hit.Index);
		}

		[Fact]
		public async Task UnlicensedDashboardShowsTrialNotice()
		{
			var page = new PageRenderer();
			await page.RenderAsync<SalesDashboard>();

			// The notice is red text at the top right of the dashboard.
			using SKBitmap picture = page.Picture();
			Assert.True(Count(picture, Colors.Red, 0, 20, 300, 600) > 50);
		}

		static Point RootPoint(Plot2D plot, double x, double y)
		{
			return plot.LocalToRoot(new Point(
				plot.XAxis.MapValueToPixelX(x, plot.ActualWidth),
				plot.YAxis.MapValueToPixelY(y, plot.ActualHeight)));
		}

		static int Count(SKBitmap picture, Color color, int top, int bottom, int left = 0, int right = 600)
		{
			color.ToRgb(out byte r, out byte g, out byte b);
			int count = 0;
			for (int y = Math.Max(top, 0); y < Math.Min(bottom, picture.Height); y++)
				for (int x = Math.Max(left, 0); x < Math.Min(right, picture.Width); x++)
				{
					SKColor pixel = picture.GetPixel(x, y);
					if (pixel.Alpha > 200 && Math.Abs(pixel.Red - r) < 40 && Math.Abs(pixel.Green - g) < 40 && Math.Abs(pixel.Blue - b) < 40)
						count++;
				}
			return count;
		}
	}
}
