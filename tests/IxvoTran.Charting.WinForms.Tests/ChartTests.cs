using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Charting.WinForms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Charting.WinForms.Tests
{
	public class ChartTests
	{
		static readonly Color Ink = Color.FromArgb(0, 0, 255);

		static bool IsInk(Color c)
		{
			return c.B > 200 && c.R < 80 && c.G < 80;
		}

		static int CountInk(Bitmap bitmap, Func<Color, bool> test)
		{
			int count = 0;
			for (int y = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++)
					if (test(bitmap.GetPixel(x, y)))
						count++;
			return count;
		}

		static T Styled<T>(T chart) where T : Chart
		{
			chart.Size = new Size(400, 300);
			chart.Plot.SeriesStyle = new UniformSeriesStyle(new SolidBrush(Ink), new SolidBrush(Ink), 3, DashStyle.Solid);
			return chart;
		}

		static ObservableCollection<Series> XY(params double[] ys)
		{
			List<double> xs = new List<double>();
			for (int i = 0; i < ys.Length; i++)
				xs.Add(i + 1);
			return new ObservableCollection<Series> { new Series2D(xs, ys, null) { Title = "S" } };
		}

		public static IEnumerable<object[]> ChartTypes()
		{
			yield return new object[] { "Line" };
			yield return new object[] { "Area" };
			yield return new object[] { "Bar" };
			yield return new object[] { "Bar3D" };
			yield return new object[] { "Scatter" };
			yield return new object[] { "Bubble" };
			yield return new object[] { "Candlestick" };
			yield return new object[] { "Pie" };
			yield return new object[] { "Radar" };
			yield return new object[] { "Funnel" };
			yield return new object[] { "Heatmap" };
		}

		static Chart Create(string type)
		{
			switch (type)
			{
				case "Line": return Styled(new LineChart { Series = XY(3, 5, 4, 7) });
				case "Area": return Styled(new AreaChart { Series = XY(3, 5, 4, 7) });
				case "Bar": return Styled(new BarChart { Series = new ObservableCollection<Series> { new BarSeries(new double[] { 3, 5, 4 }, null, null) } });
				case "Bar3D": return Styled(new BarChart3D { Series = new ObservableCollection<Series> { new BarSeries(new double[] { 3, 5, 4 }, null, null) } });
				case "Scatter": return Styled(new ScatterChart { Series = XY(3, 5, 4, 7) });
				case "Bubble": return Styled(new BubbleChart { Series = new ObservableCollection<Series> { new Series3D(new double[] { 1, 2, 3 }, new double[] { 3, 5, 4 }, new double[] { 10, 15, 20 }, null) } });
				case "Candlestick": return Styled(new CandlestickChart { Series = new ObservableCollection<Series> { new StockPriceSeries(new[] { new StockPrice(3, 5, 2, 6), new StockPrice(5, 4, 3, 7), new StockPrice(4, 6, 3, 8) }) } });
				case "Pie": return Styled(new PieChart { Series = new PieSeries(new double[] { 40, 30, 30 }, null, null) });
				case "Radar": return Styled(new RadarChart { Series = XY(3, 5, 4, 7) });
				case "Funnel": return Styled(new FunnelChart { Series = new SimpleSeries(new double[] { 50, 30, 10 }, null) });
				default: return Styled(new HeatmapChart { Series = new ObservableCollection<Series> { new HeatmapSeries(new[] { new HeatmapPoint(1, 1, 5, 2), new HeatmapPoint(3, 2, 9, 2), new HeatmapPoint(2, 4, 2, 2) }) } });
			}
		}

		[Theory]
		[MemberData(nameof(ChartTypes))]
		public void EachChartTypeDrawsItsSeries(string type)
		{
			using (Chart chart = Create(type))
			using (Bitmap image = chart.CreateImage(400, 300))
			{
				Assert.True(CountInk(image, IsInk) > 100, type + " drew no series");
			}
		}

		[Fact]
		public void FieldAddedAfterBindingRebindsSeries()
		{
			using (LineChart chart = new LineChart())
			{
				chart.DataSource = new List<Point> { new Point(1, 3), new Point(2, 5) };
				chart.XDataFields.Add("X");
				chart.DataBind();
				int bound = chart.Series.Count;
				chart.XDataFields.Add("Y");
				chart.DataBind();
				Assert.Equal(bound + 1, chart.Series.Count);
			}
		}

		[Fact]
		public void FieldNamesSurviveTextRoundTrip()
		{
			StringCollectionConverter converter = new StringCollectionConverter();
			ObservableCollection<string> fields = new ObservableCollection<string> { "Sales", "Cost" };
			string text = (string)converter.ConvertTo(null, null, fields, typeof(string));
			ObservableCollection<string> back = (ObservableCollection<string>)converter.ConvertFrom(null, null, text);
			Assert.Equal(fields, back);
		}

		[Fact]
		public void ThemeKeepsItsGaugeFontSizeThroughSaveAndLoad()
		{
			System.Xml.Linq.XDocument doc = new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("Root"));
			new Theme { GaugeFontSize = 14 }.SaveTo(doc.Root);
			Theme loaded = new Theme();
			loaded.LoadFrom(doc.Root);
			Assert.Equal(14, loaded.GaugeFontSize);
		}

		[Fact]
		public void FunctionSeriesSamplesTheUpperLimit()
		{
			// Split into 4 steps, the range 0..8 is sampled at 0, 2, 4, 6 and 8.
			FunctionSeries series = new FunctionSeries("x * x", 4, 0, 8);
			Assert.Equal(5, series.Size);
			Assert.Equal(8, series.GetValue(series.Size - 1, 0));
			Assert.Equal(64, series.GetValue(series.Size - 1, 1));
		}

		[Fact]
		public void ConvexHullOfPointsOnOneLineHoldsEachPointOnce()
		{
			List<Point> hull = new Convex(new List<Point> { new Point(0, 0), new Point(5, 0), new Point(10, 0) }).GenerateConvexHull();
			Assert.Equal(new[] { new Point(0, 0), new Point(10, 0) }, hull);
		}

		[Fact]
		public void AxisLabelIsWrittenThroughTheCustomFormatProvider()
		{
			Axis axis = new Axis { CustomFormat = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "," } };
			XAxisRenderer renderer = new XAxisRenderer(axis);
			Assert.Equal("2,5", renderer.FormatLabel(0, 2.5, new RenderContext(new RectD(0, 0, 400, 300), new Theme())));
		}

		[Fact]
		public void CandlestickRangeIsPaddedOnceWhateverTheNumberOfSeries()
		{
			Axis one = MeasureCandlestickXAxis(1), two = MeasureCandlestickXAxis(2);
			Assert.Equal(one.MeasuredMinValue, two.MeasuredMinValue);
			Assert.Equal(one.MeasuredMaxValue, two.MeasuredMaxValue);
		}

		static Axis MeasureCandlestickXAxis(int seriesCount)
		{
			ObservableCollection<Series> series = new ObservableCollection<Series>();
			for (int i = 0; i < seriesCount; i++)
				series.Add(new StockPriceSeries(new[] { new StockPrice(3, 5, 2, 6), new StockPrice(5, 4, 3, 7) }));
			CandlestickRenderer renderer = new CandlestickRenderer(series) { XAxis = new Axis() };
			RenderContext context = new RenderContext(new RectD(0, 0, 400, 300), new Theme());
			renderer.StartMeasureData(context);
			renderer.MeasureDataRange(context);
			return renderer.XAxis;
		}
	}
}
