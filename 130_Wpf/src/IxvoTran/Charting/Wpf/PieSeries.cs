using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A series of a pie chart: one slice a value, with labels inside and outside the slices and
	/// an optional detachment of each slice.
	/// </summary>
	public class PieSeries : ChartSeries
	{
		public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
			"Data", typeof(DoubleCollection), typeof(PieSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty DataPathProperty = DependencyProperty.Register(
			"DataPath", typeof(string), typeof(PieSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelProperty = DependencyProperty.Register(
			"InnerLabel", typeof(IList), typeof(PieSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelPathProperty = DependencyProperty.Register(
			"InnerLabelPath", typeof(string), typeof(PieSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelTypeProperty = DependencyProperty.Register(
			"InnerLabelType", typeof(LabelType), typeof(PieSeries), new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelLocationProperty = DependencyProperty.Register(
			"InnerLabelLocation", typeof(double), typeof(PieSeries), new PropertyMetadata(0.5, OnAppearancePropertyChanged));
		public static readonly DependencyProperty OuterLabelProperty = DependencyProperty.Register(
			"OuterLabel", typeof(IList), typeof(PieSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty OuterLabelPathProperty = DependencyProperty.Register(
			"OuterLabelPath", typeof(string), typeof(PieSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty OuterLabelTypeProperty = DependencyProperty.Register(
			"OuterLabelType", typeof(LabelType), typeof(PieSeries), new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty OuterLabelOffsetProperty = DependencyProperty.Register(
			"OuterLabelOffset", typeof(double), typeof(PieSeries), new PropertyMetadata(10.0, OnAppearancePropertyChanged));

		public PieSeries()
		{
			Data = new DoubleCollection();
			InnerLabel = new List<string>();
			OuterLabel = new List<string>();
			Detachments = new List<double>();
		}

		/// <summary>
		/// Gets or sets the values of the slices.
		/// </summary>
		[Category("Data")]
		public DoubleCollection Data
		{
			get { return (DoubleCollection)GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property of the chart's DataSource items that gives the values.
		/// </summary>
		[Category("Data")]
		public string DataPath
		{
			get { return (string)GetValue(DataPathProperty); }
			set { SetValue(DataPathProperty, value); }
		}

		[TypeConverter(typeof(StringArrayConverter))]
		public IList InnerLabel
		{
			get { return (IList)GetValue(InnerLabelProperty); }
			set { SetValue(InnerLabelProperty, value); }
		}

		public string InnerLabelPath
		{
			get { return (string)GetValue(InnerLabelPathProperty); }
			set { SetValue(InnerLabelPathProperty, value); }
		}

		public LabelType InnerLabelType
		{
			get { return (LabelType)GetValue(InnerLabelTypeProperty); }
			set { SetValue(InnerLabelTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets where the inner labels stand between the inner and the outer edge of a
		/// slice (0 to 1).
		/// </summary>
		public double InnerLabelLocation
		{
			get { return (double)GetValue(InnerLabelLocationProperty); }
			set { SetValue(InnerLabelLocationProperty, value); }
		}

		[TypeConverter(typeof(StringArrayConverter))]
		public IList OuterLabel
		{
			get { return (IList)GetValue(OuterLabelProperty); }
			set { SetValue(OuterLabelProperty, value); }
		}

		public string OuterLabelPath
		{
			get { return (string)GetValue(OuterLabelPathProperty); }
			set { SetValue(OuterLabelPathProperty, value); }
		}

		public LabelType OuterLabelType
		{
			get { return (LabelType)GetValue(OuterLabelTypeProperty); }
			set { SetValue(OuterLabelTypeProperty, value); }
		}

		public double OuterLabelOffset
		{
			get { return (double)GetValue(OuterLabelOffsetProperty); }
			set { SetValue(OuterLabelOffsetProperty, value); }
		}

		/// <summary>
		/// Gets the detachment of each slice from the centre; 0 or a missing entry keeps it in
		/// place.
		/// </summary>
		public List<double> Detachments { get; private set; }

		/// <summary>
		/// Gets the sum of the values, as of the last <see cref="UpdateSeriesSummaries"/>.
		/// </summary>
		internal double Total { get; private set; }

		/// <summary>
		/// Called after the values were read from the data source: keeps one detachment entry a
		/// slice, so that slices added by the data source start in place.
		/// </summary>
		internal void UpdateSeriesData()
		{
			while (Detachments.Count < Data.Count)
				Detachments.Add(0);
		}

		/// <summary>
		/// The category (slice) names are the outer labels: where custom outer labels are wanted
		/// but fewer are given than there are slices, the slices without one are named by their
		/// number.
		/// </summary>
		internal void UpdateSeriesCategoryNames()
		{
			if (OuterLabelType != LabelType.CustomText || OuterLabel == null || OuterLabel.IsFixedSize)
				return;
			for (int i = OuterLabel.Count; i < Data.Count && OuterLabel.Count > 0; i++)
				OuterLabel.Add((i + 1).ToString(CultureInfo.CurrentCulture));
		}

		internal void UpdateSeriesSummaries()
		{
			double total = 0;
			foreach (double value in Data)
				total += value;
			Total = total;
		}

		/// <summary>
		/// Custom inner labels given as objects become their texts.
		/// </summary>
		internal void UpdateLabelsData()
		{
			ToTexts(InnerLabel);
		}

		internal void UpdateOuterLabelsData()
		{
			ToTexts(OuterLabel);
		}

		/// <summary>
		/// Fills the inner labels from the values, as values or percents of the total.
		/// </summary>
		internal void UpdateInnerLabelsSeriesData()
		{
			FromValues(InnerLabel, InnerLabelType);
		}

		internal void UpdateOuterLabelsSeriesData()
		{
			FromValues(OuterLabel, OuterLabelType);
		}

		static void ToTexts(IList labels)
		{
			for (int i = 0; i < labels.Count; i++)
				labels[i] = Convert.ToString(labels[i], CultureInfo.CurrentCulture);
		}

		void FromValues(IList labels, LabelType type)
		{
			if (labels.IsFixedSize)
				return;
			labels.Clear();
			UpdateSeriesSummaries();
			foreach (double value in Data)
			{
				if (type == LabelType.Percents)
					labels.Add((Total == 0 ? 0 : value / Total * 100).ToString("0.##", CultureInfo.CurrentCulture) + "%");
				else
					labels.Add(value.ToString("0.##", CultureInfo.CurrentCulture));
			}
		}
	}
}
