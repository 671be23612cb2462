using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using IxvoTran.Charting.WinForms;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace WinFormsCharting
{
	/// <summary>
	/// A window with four charts over data built in code: a line chart of two series, a bar chart
	/// of two series side by side, a pie chart and a scatter chart. Hover a data point for its
	/// tool tip; drag a plot to scroll it.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			string[] months = { "Jan", "Feb", "Mar", "Apr", "May", "Jun" };

			LineChart line = new LineChart { Title = "Line chart", Dock = DockStyle.Fill };
			line.Series = new ObservableCollection<Series>
			{
				new Series2D(new double[] { 1, 2, 3, 4, 5, 6 }, new double[] { 3, 5, 4, 7, 6, 9 }, months) { Title = "Sales" },
				new Series2D(new double[] { 1, 2, 3, 4, 5, 6 }, new double[] { 2, 2.5, 3, 3.5, 5, 5.5 }, months) { Title = "Costs" }
			};

			BarChart bar = new BarChart { Title = "Bar chart", Dock = DockStyle.Fill };
			bar.Series = new ObservableCollection<Series>
			{
				new BarSeries(new double[] { 5, 7, 3, 8 }, null, null) { Title = "2024" },
				new BarSeries(new double[] { 6, 4, 5, 9 }, null, null) { Title = "2025" }
			};

			PieChart pie = new PieChart { Title = "Pie chart", Dock = DockStyle.Fill };
			pie.Series = new PieSeries(new double[] { 40, 25, 20, 15 },
				new string[] { "40%", "25%", "20%", "15%" }, null) { Title = "Share" };

			ScatterChart scatter = new ScatterChart { Title = "Scatter chart", Dock = DockStyle.Fill };
			Random random = new Random(7);
			List<double> xs = new List<double>(), ys = new List<double>();
			for (int i = 0; i < 30; i++)
			{
				double x = random.NextDouble() * 10;
				xs.Add(x);
				ys.Add(x * 0.8 + random.NextDouble() * 3);
			}
			scatter.Series = new ObservableCollection<Series> { new Series2D(xs, ys, null) { Title = "Samples" } };

			// One color a series (for the pie: a color a slice), and the legends at the top right.
			line.Plot.SeriesStyle = Style(false, Color.SteelBlue, Color.IndianRed);
			bar.Plot.SeriesStyle = Style(false, Color.SteelBlue, Color.Orange);
			pie.Plot.SeriesStyle = Style(true, Color.SteelBlue, Color.Orange, Color.MediumSeaGreen, Color.IndianRed);
			scatter.Plot.SeriesStyle = Style(false, Color.MediumPurple);
			foreach (Chart chart in new Chart[] { line, bar, scatter })
				chart.LegendHorizontalAlignment = LayoutAlignment.Far;

			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			table.Controls.Add(line, 0, 0);
			table.Controls.Add(bar, 1, 0);
			table.Controls.Add(pie, 0, 1);
			table.Controls.Add(scatter, 1, 1);

			Form form = new Form { Text = "WinForms charts", ClientSize = new Size(900, 640) };
			form.Controls.Add(table);
			Application.Run(form);
		}

		static SeriesStyle Style(bool perElement, params Color[] colors)
		{
			List<Brush> fills = new List<Brush>();
			List<Brush> strokes = new List<Brush>();
			foreach (Color color in colors)
			{
				fills.Add(new SolidBrush(color));
				strokes.Add(new SolidBrush(perElement ? Color.White : color));
			}
			List<double> thicknesses = new List<double> { 2 };
			List<DashStyle> dashes = new List<DashStyle> { DashStyle.Solid };
			if (perElement)
				return new PerElementSeriesStyle(new List<List<Brush>> { fills }, new List<List<Brush>> { strokes },
					new List<List<double>> { thicknesses }, new List<List<DashStyle>> { dashes });
			return new PerSeriesStyle(fills, strokes, thicknesses, dashes);
		}
	}
}
