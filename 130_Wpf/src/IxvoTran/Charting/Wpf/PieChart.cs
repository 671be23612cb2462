using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A two-dimensional pie chart: each <see cref="PieSeries"/> is drawn as a pie of slices
	/// (<see cref="PiePiece"/>), their values read from Data or, through DataPath, from the
	/// chart's DataSource.
	/// </summary>
	[TemplatePart(Name = "PART_PlotAreaCanvas", Type = typeof(Canvas))]
	public class PieChart : Chart
	{
		Canvas _plotAreaCanvas;

		public PieChart()
		{
			FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
			grid.AppendChild(new FrameworkElementFactory(typeof(Canvas), "PART_PlotAreaCanvas"));
			Template = new ControlTemplate(typeof(PieChart)) { VisualTree = CreateFrame(grid) };
			SizeChanged += (sender, e) => UpdateChart();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_plotAreaCanvas = GetTemplateChild("PART_PlotAreaCanvas") as Canvas;
			UpdateChart();
		}

		/// <summary>
		/// Reads the values and draws one pie a series, side by side, each slice swept in
		/// proportion to its value.
		/// </summary>
		public override void UpdateChart()
		{
			if (_plotAreaCanvas == null)
				return;
			_plotAreaCanvas.Children.Clear();
			PieSeries[] pies = Series.OfType<PieSeries>().ToArray();
			double width = _plotAreaCanvas.ActualWidth / Math.Max(1, pies.Length);
			double height = _plotAreaCanvas.ActualHeight;
			if (width <= 0 || height <= 0)
				return;

			for (int s = 0; s < pies.Length; s++)
			{
				PieSeries series = pies[s];
				if (!string.IsNullOrEmpty(series.DataPath))
					LoadData(series);
				series.UpdateSeriesData();
				series.UpdateSeriesSummaries();
				if (series.Total <= 0)
					continue;

				double radius = Math.Min(width, height) / 2;
				Point center = new Point(width * s + width / 2, height / 2);
				double start = 0;
				for (int i = 0; i < series.Data.Count; i++)
				{
					double sweep = series.Data[i] / series.Total * 360;
					PiePiece piece = new PiePiece
					{
						center = center,
						radiusX = radius,
						radiusY = radius,
						startAngle = start,
						sweepAngle = sweep,
						detached = series.Detachments[i],
						pieceValue = series.Data[i],
						percent = series.Data[i] / series.Total * 100,
						seriesIndex = s,
						pieceIndex = i,
						Fill = series.Fills.Count > 0 ? series.Fills[i % series.Fills.Count] : null,
						Stroke = series.Strokes.Count > 0 ? series.Strokes[i % series.Strokes.Count] : null,
						StrokeThickness = series.StrokeThickness
					};
					_plotAreaCanvas.Children.Add(piece.CreateShape());
					start += sweep;
				}
			}
		}

		/// <summary>
		/// The values of the series: its DataPath read from each item of the DataSource; a value
		/// that is no number counts as 0.
		/// </summary>
		void LoadData(PieSeries series)
		{
			series.Data.Clear();
			ICollectionView view = CollectionViewSource.GetDefaultView(DataSource);
			if (view == null)
				return;
			foreach (object item in view)
			{
				PropertyDescriptor property = TypeDescriptor.GetProperties(item)[series.DataPath];
				double value;
				object raw = property == null ? null : property.GetValue(item);
				series.Data.Add(raw != null && double.TryParse(Convert.ToString(raw, System.Globalization.CultureInfo.InvariantCulture),
					System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0);
			}
		}
	}
}
