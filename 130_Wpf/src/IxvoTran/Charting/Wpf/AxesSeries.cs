using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the series drawn against an X and a Y axis of an <see cref="AxesChart"/>: their data,
	/// given as values (XData, YData) or as paths into the chart's DataSource.
	/// </summary>
	public abstract class AxesSeries : ChartSeries
	{
		public static readonly DependencyProperty XDataProperty = DependencyProperty.Register(
			"XData", typeof(DoubleCollection), typeof(AxesSeries), new PropertyMetadata(null, OnValuesChanged));
		public static readonly DependencyProperty YDataProperty = DependencyProperty.Register(
			"YData", typeof(DoubleCollection), typeof(AxesSeries), new PropertyMetadata(null, OnValuesChanged));
		public static readonly DependencyProperty XDataPathProperty = DependencyProperty.Register(
			"XDataPath", typeof(string), typeof(AxesSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty YDataPathProperty = DependencyProperty.Register(
			"YDataPath", typeof(string), typeof(AxesSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
			"XAxis", typeof(Axis), typeof(AxesSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(
			"YAxis", typeof(Axis), typeof(AxesSeries), new PropertyMetadata(null, OnDataPropertyChanged));

		/// <summary>
		/// The X and Y values the chart lays out, read from XData and YData or from the data source.
		/// </summary>
		internal List<double> xData = new List<double>();
		internal List<double> yData = new List<double>();

		/// <summary>
		/// The position of the series among the visible series of its kind.
		/// </summary>
		internal int Index;

		protected AxesSeries()
		{
			XData = new DoubleCollection();
			YData = new DoubleCollection();
		}

		protected AxesSeries(Axis xAxis, Axis yAxis)
			: this()
		{
			XAxis = xAxis;
			YAxis = yAxis;
		}

		[Category("Data")]
		public DoubleCollection XData
		{
			get { return (DoubleCollection)GetValue(XDataProperty); }
			set { SetValue(XDataProperty, value); }
		}

		[Category("Data")]
		public DoubleCollection YData
		{
			get { return (DoubleCollection)GetValue(YDataProperty); }
			set { SetValue(YDataProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property of the DataSource items that gives the X values.
		/// </summary>
		[Category("Data")]
		public string XDataPath
		{
			get { return (string)GetValue(XDataPathProperty); }
			set { SetValue(XDataPathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property of the DataSource items that gives the Y values.
		/// </summary>
		[Category("Data")]
		public string YDataPath
		{
			get { return (string)GetValue(YDataPathProperty); }
			set { SetValue(YDataPathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the X axis of the series; null means the chart's first X axis.
		/// </summary>
		public Axis XAxis
		{
			get { return (Axis)GetValue(XAxisProperty); }
			set { SetValue(XAxisProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Y axis of the series; null means the chart's first Y axis.
		/// </summary>
		public Axis YAxis
		{
			get { return (Axis)GetValue(YAxisProperty); }
			set { SetValue(YAxisProperty, value); }
		}

		/// <summary>
		/// Gets the number of complete (x, y) pairs.
		/// </summary>
		internal int MinCountOfDataPairs => Math.Min(xData.Count, yData.Count);

		/// <summary>
		/// Gets the X axis the series is drawn against: its own when the chart holds it, else the
		/// chart's first X axis.
		/// </summary>
		internal Axis ActualXAxis(AxesChart chart)
		{
			if (XAxis != null && (chart.XAxes.Contains(XAxis) || chart.X2Axes.Contains(XAxis)))
				return XAxis;
			return chart.XAxes.Count > 0 ? chart.XAxes[0] : null;
		}

		/// <summary>
		/// Gets the Y axis the series is drawn against: its own when the chart holds it, else the
		/// chart's first Y axis.
		/// </summary>
		internal Axis ActualYAxis(AxesChart chart)
		{
			if (YAxis != null && (chart.YAxes.Contains(YAxis) || chart.Y2Axes.Contains(YAxis)))
				return YAxis;
			return chart.YAxes.Count > 0 ? chart.YAxes[0] : null;
		}

		internal int GetXAxisIndex(AxesChart chart)
		{
			return Math.Max(0, chart.XAxes.IndexOf(ActualXAxis(chart)));
		}

		internal int GetYAxisIndex(AxesChart chart)
		{
			return Math.Max(0, chart.YAxes.IndexOf(ActualYAxis(chart)));
		}

		/// <summary>
		/// Forgets what the last layout read and built for the series.
		/// </summary>
		internal virtual void ResetSeriesData()
		{
			xData.Clear();
			yData.Clear();
		}

		/// <summary>
		/// Reads the series' values: from the data source through XDataPath and YDataPath where
		/// the chart has one and the path is set, else from XData and YData. Without X values the
		/// points are numbered 1, 2, 3...
		/// </summary>
		internal void LoadData(AxesChart chart)
		{
			ReadValues(chart, XDataPath, XData, xData);
			ReadValues(chart, YDataPath, YData, yData);
			if (xData.Count == 0)
			{
				for (int i = 1; i <= yData.Count; i++)
					xData.Add(i);
			}
		}

		static void ReadValues(AxesChart chart, string path, DoubleCollection values, List<double> target)
		{
			if (chart.DataSource != null && !string.IsNullOrEmpty(path))
			{
				CollectionView view = CollectionViewSource.GetDefaultView(chart.DataSource) as CollectionView;
				if (view == null)
					return;
				foreach (object item in view)
				{
					object value = TypeDescriptor.GetProperties(item)[path].GetValue(item);
					target.Add(value is DateTime ? Utilities.ParseDateTimeValue(value) : Convert.ToDouble(value));
				}
			}
			else if (values != null)
			{
				target.AddRange(values);
			}
		}

		static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AxesSeries series = d as AxesSeries;
			if (e.OldValue is DoubleCollection oldValues && !oldValues.IsFrozen)
				oldValues.Changed -= series.OnValuesChanged;
			if (e.NewValue is DoubleCollection newValues && !newValues.IsFrozen)
				newValues.Changed += series.OnValuesChanged;
			series.OnDataChanged();
		}

		void OnValuesChanged(object sender, EventArgs e)
		{
			OnDataChanged();
		}
	}
}
