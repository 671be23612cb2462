using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using IxvoTran.Charting.WinForms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Charting.WinForms.Tests
{
	/// <summary>
	/// A line chart whose mouse handlers the tests call as the window would.
	/// </summary>
	class MouseLineChart : LineChart
	{
		public void Drag(PointF from, PointF to)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)from.X, (int)from.Y, 0));
			OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (int)to.X, (int)to.Y, 0));
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)to.X, (int)to.Y, 0));
		}

		public void Click(PointF at)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0));
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0));
		}

		public void Hover(PointF at)
		{
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, (int)at.X, (int)at.Y, 0));
		}
	}

	public class InteractionTests
	{
		static MouseLineChart NewChart()
		{
			MouseLineChart chart = new MouseLineChart { Size = new Size(400, 300) };
			chart.Series = new ObservableCollection<Series>
			{
				new Series2D(new double[] { 1, 2, 3, 4 }, new double[] { 10, 50, 30, 40 }, new[] { "a", "b", "c", "d" })
					{ Title = "First", SupportedLabels = LabelKinds.ToolTip },
				new Series2D(new double[] { 1, 2, 3, 4 }, new double[] { 20, 20, 25, 15 }, null) { Title = "Second" }
			};
			chart.Plot.SeriesStyle = new PerSeriesStyle(
				new List<Brush> { new SolidBrush(Color.FromArgb(0, 0, 255)), new SolidBrush(Color.FromArgb(0, 200, 0)) },
				new List<Brush> { new SolidBrush(Color.FromArgb(0, 0, 255)), new SolidBrush(Color.FromArgb(0, 200, 0)) },
				new List<double> { 2 }, new List<DashStyle> { DashStyle.Solid });
			chart.CreateImage(400, 300).Dispose();
			return chart;
		}

		/// <summary>
		/// Where a data value is drawn, in the chart's coordinates.
		/// </summary>
		static PointF Pixel(BiaxialChart chart, double x, double y)
		{
			Plot plot = chart.Plot;
			PointD local = new PointD(chart.XAxis.MapValueToPixelX(x, plot.ActualWidth), chart.YAxis.MapValueToPixelY(y, plot.ActualHeight));
			return (PointF)plot.LocalToRoot(local);
		}

		static int Count(Bitmap image, Rectangle area, Color color)
		{
			int count = 0;
			for (int y = Math.Max(0, area.Top); y < Math.Min(image.Height, area.Bottom); y++)
				for (int x = Math.Max(0, area.Left); x < Math.Min(image.Width, area.Right); x++)
					if (image.GetPixel(x, y).ToArgb() == color.ToArgb())
						count++;
			return count;
		}

		[Fact]
		public void AxesFollowTheDataAndTheLegendListsTheSeries()
		{
			using (MouseLineChart chart = NewChart())
			{
				Assert.True(chart.XAxis.EffectiveMinValue <= 1 && chart.XAxis.EffectiveMaxValue >= 4);
				Assert.True(chart.YAxis.EffectiveMinValue <= 10 && chart.YAxis.EffectiveMaxValue >= 50);
				Assert.True(chart.YAxis.EffectiveMaxValue - chart.YAxis.EffectiveMinValue < 80);

				chart.Series[1] = new Series2D(new double[] { 1, 2 }, new double[] { 200, 400 }, null) { Title = "Second" };
				using (Bitmap image = chart.CreateImage(400, 300))
				{
					Assert.True(chart.YAxis.EffectiveMaxValue >= 400);

					// The legend shows a swatch in each series' color.
					LegendRenderer legend = chart.LegendRenderer;
					PointD corner = legend.LocalToRoot(new PointD(0, 0));
					Rectangle box = new Rectangle((int)corner.X, (int)corner.Y, (int)legend.ActualWidth, (int)legend.ActualHeight);
					Assert.True(Count(image, box, Color.FromArgb(0, 0, 255)) > 20);
					Assert.True(Count(image, box, Color.FromArgb(0, 200, 0)) > 20);
				}
			}
		}

		[Fact]
		public void HitTestToolTipScrollAndZoom()
		{
			using (MouseLineChart chart = NewChart())
			{
				// Hit test and tool tip of the data point (3, 30).
				PointF point = Pixel(chart, 3, 30);
				HitResult hit = chart.HitTest(point);
				Assert.NotNull(hit);
				Assert.Equal(2, hit.Index);
				Assert.Equal(30, hit.Value);
				Assert.Null(chart.HitTest(Pixel(chart, 2.5, 12)));

				chart.Hover(point);
				chart.CreateImage(400, 300).Dispose();
				Assert.Equal("c", ToolTip.Text);

				// A drag on the plot scrolls it: dragging left shows larger x values.
				double min = chart.XAxis.EffectiveMinValue, max = chart.XAxis.EffectiveMaxValue;
				chart.Drag(Pixel(chart, 3, 30), Pixel(chart, 2, 30));
				Assert.Equal(min + 1, chart.XAxis.EffectiveMinValue, 1);
				Assert.Equal(max + 1, chart.XAxis.EffectiveMaxValue, 1);
				// The release may start a glide on a timer thread; a press stops it, as a user's
				// next press would, and a tick already running is let finish.
				chart.Click(Pixel(chart, 2, 30));
				System.Threading.Thread.Sleep(50);
				chart.ResetZoom();
				chart.XAxis.MinValue = chart.XAxis.MaxValue = null;
				chart.CreateImage(400, 300).Dispose();

				// A drag along the x axis zooms the plot to the dragged range; zooming out returns.
				PointF from = Pixel(chart, 2, chart.YAxis.EffectiveMinValue), to = Pixel(chart, 3, chart.YAxis.EffectiveMinValue);
				from.Y += 5;
				to.Y += 5;
				chart.Drag(from, to);
				Assert.Equal(2, chart.XAxis.EffectiveMinValue, 1);
				Assert.Equal(3, chart.XAxis.EffectiveMaxValue, 1);
				chart.ZoomOut();
				Assert.Equal(min, chart.XAxis.EffectiveMinValue, 1);
				Assert.Equal(max, chart.XAxis.EffectiveMaxValue, 1);
			}
		}

		[Fact]
		public void ExportsImageSvgAndPdf()
		{
			string dir = Path.Combine(Path.GetTempPath(), "charting-export-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			using (MouseLineChart chart = NewChart())
			{
				chart.ExportImage(Path.Combine(dir, "chart.png"), 400, 300);
				using (Bitmap png = new Bitmap(Path.Combine(dir, "chart.png")))
					Assert.Equal(new Size(400, 300), png.Size);

				chart.ExportSvg(Path.Combine(dir, "chart.svg"), 400, 300);
				XmlDocument svg = new XmlDocument();
				svg.Load(Path.Combine(dir, "chart.svg"));
				XmlNamespaceManager ns = new XmlNamespaceManager(svg.NameTable);
				ns.AddNamespace("s", "http://www.w3.org/2000/svg");
				Assert.Equal("0 0 400 300", svg.DocumentElement.GetAttribute("viewBox"));
				Assert.NotNull(svg.SelectSingleNode("//s:path[@stroke='#0000ff']", ns));
				Assert.NotNull(svg.SelectSingleNode("//s:text/s:tspan[.='First']", ns));

				chart.ExportPdf(Path.Combine(dir, "chart.pdf"), 400, 300);
				byte[] pdf = File.ReadAllBytes(Path.Combine(dir, "chart.pdf"));
				Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
			}
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PanVelocityKeepsItsSamplesWhenThePointerRestsBeforeRelease()
		{
			// The pan and rotate controllers add the last move, often a zero one, before they ask
			// for the velocity: a full window must keep its samples, and asking twice gives one answer.
			VelocityTracker tracker = new VelocityTracker(2);
			tracker.AddSample(new IxvoTran.Charting.Vector(10, 0), 1000000);
			tracker.AddSample(new IxvoTran.Charting.Vector(0, 10), 1000000);
			tracker.AddSample(new IxvoTran.Charting.Vector(0, 0), 1000000);
			IxvoTran.Charting.Vector velocity = tracker.ComputeVelocity();
			Assert.Equal(16.67, velocity.X, 2);
			Assert.Equal(33.33, velocity.Y, 2);
			Assert.Equal(velocity, tracker.ComputeVelocity());
		}
	}
}
