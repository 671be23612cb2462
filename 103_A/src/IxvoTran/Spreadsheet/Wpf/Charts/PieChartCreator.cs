/*
 * Builds WPF pie and donut series from a spreadsheet chart. CreateSeries sets the pie variant, the
 * data, optional custom inner labels and a label font taken from the chart's font settings.
 * InitSeries, after the base setup, adds the slice colours.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	internal class PieChartCreator : ChartCreator
	{
		public PieChartCreator(Chart chart)
			: base(chart)
		{
		}

		#region Internal methods

		protected internal override void InitChart(IxvoTran.Charting.Wpf.Chart wpfChart)
		{
			base.InitChart(wpfChart);
		}

		protected override IxvoTran.Charting.Wpf.ChartSeries CreateSeries(IxvoTran.Charting.Wpf.Chart wpfChart, Series series)
		{
			IxvoTran.Charting.Wpf.PieSeries wpfSeries = new IxvoTran.Charting.Wpf.PieSeries();
			wpfSeries.PieType = LineTypeTransfer.GetWpfPieType(Chart.Type);
			double[] data = GetDataSeries(series);
			wpfSeries.Data = new DoubleCollection(data);
			
			// Exploded types detach every slice by the same amount, 10, with one entry per data
			// value so the list matches the slice count.
			if (Chart.Type == ChartType.PieExploded || Chart.Type == ChartType.DonutExploded)
			{
				wpfSeries.DetachedSlicesList = new DoubleCollection();
				foreach (double d in wpfSeries.Data)
				{
					wpfSeries.DetachedSlicesList.Add(10);
				}
			}
			
			string[] labels = GetLabels(series);
			// When GetLabels returns null, the inner label settings are left untouched.
			if (labels != null)
			{
				wpfSeries.InnerLabel = labels;
				wpfSeries.InnerLabelType = LabelType.CustomText;
			}

			wpfSeries.LabelFontFamily = new FontFamily(Chart.FontName);
			// The font size is passed through UnitUtils.Scale before it is applied to the labels.
			wpfSeries.LabelFontSize = UnitUtils.Scale(Chart.FontSize);
			wpfSeries.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
			wpfSeries.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;
			
			return wpfSeries;
		}

		protected override void InitSeries(Series series, IxvoTran.Charting.Wpf.ChartSeries wpfSeries, int seriesContribution)
		{
 			base.InitSeries(series, wpfSeries, seriesContribution);

			// A single series fill colours every slice the same; without one, one generated
			// colour is added per data point.
			if (series.Fill != null)
				wpfSeries.Fills.Add(series.Fill);
			else
			{
				double[] data = GetDataSeries(series);
				for (int k = 0; k < data.Length; k++)
					wpfSeries.Fills.Add(new SolidColorBrush(Chart.CreateColor(k, data.Length)));
			}
		}
		#endregion
	}
}
