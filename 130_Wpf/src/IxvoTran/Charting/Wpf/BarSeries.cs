using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A series drawn as bars, with optional labels inside and on top of each bar, a progress
	/// share of each bar and annotations.
	/// </summary>
	public class BarSeries : AxesSeries
	{
		public static readonly DependencyProperty BarWidthProperty = DependencyProperty.Register(
			"BarWidth", typeof(double), typeof(BarSeries), new PropertyMetadata(1.0, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelsProperty = DependencyProperty.Register(
			"InnerLabels", typeof(IList), typeof(BarSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelTypeProperty = DependencyProperty.Register(
			"InnerLabelType", typeof(LabelType), typeof(BarSeries), new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty InnerLabelPathProperty = DependencyProperty.Register(
			"InnerLabelPath", typeof(string), typeof(BarSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty TopLabelsProperty = DependencyProperty.Register(
			"TopLabels", typeof(IList), typeof(BarSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty TopLabelTypeProperty = DependencyProperty.Register(
			"TopLabelType", typeof(LabelType), typeof(BarSeries), new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty TopLabelPathProperty = DependencyProperty.Register(
			"TopLabelPath", typeof(string), typeof(BarSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));
		public static readonly DependencyProperty TopLabelOffsetProperty = DependencyProperty.Register(
			"TopLabelOffset", typeof(double), typeof(BarSeries), new PropertyMetadata(5.0, OnDataPropertyChanged));
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
			"Progress", typeof(DoubleCollection), typeof(BarSeries), new PropertyMetadata(null, OnDataPropertyChanged));
		public static readonly DependencyProperty ProgressPathProperty = DependencyProperty.Register(
			"ProgressPath", typeof(string), typeof(BarSeries), new PropertyMetadata(string.Empty, OnDataPropertyChanged));

		internal List<CRect> barCartRects = new List<CRect>();
		internal List<Bar> bars = new List<Bar>();
		internal List<double> _progress = new List<double>();
		internal List<string> innerLabelTexts = new List<string>();
		internal List<string> topLabelTexts = new List<string>();
		internal List<TextBlock> innerLabelBlocks = new List<TextBlock>();
		internal List<TextBlock> topLabelBlocks = new List<TextBlock>();

		public BarSeries()
		{
			Progress = new DoubleCollection();
			Annotations = new List<Annotation>();
		}

		public BarSeries(Axis xAxis, Axis yAxis)
			: base(xAxis, yAxis)
		{
			Progress = new DoubleCollection();
			Annotations = new List<Annotation>();
		}

		/// <summary>
		/// Gets or sets the width of each bar as a share (0 to 1) of the space given to it.
		/// </summary>
		[Category("Appearance")]
		public double BarWidth
		{
			get { return (double)GetValue(BarWidthProperty); }
			set { SetValue(BarWidthProperty, value); }
		}

		[TypeConverter(typeof(StringArrayConverter))]
		public IList InnerLabels
		{
			get { return (IList)GetValue(InnerLabelsProperty); }
			set { SetValue(InnerLabelsProperty, value); }
		}

		public LabelType InnerLabelType
		{
			get { return (LabelType)GetValue(InnerLabelTypeProperty); }
			set { SetValue(InnerLabelTypeProperty, value); }
		}

		public string InnerLabelPath
		{
			get { return (string)GetValue(InnerLabelPathProperty); }
			set { SetValue(InnerLabelPathProperty, value); }
		}

		[TypeConverter(typeof(StringArrayConverter))]
		public IList TopLabels
		{
			get { return (IList)GetValue(TopLabelsProperty); }
			set { SetValue(TopLabelsProperty, value); }
		}

		public LabelType TopLabelType
		{
			get { return (LabelType)GetValue(TopLabelTypeProperty); }
			set { SetValue(TopLabelTypeProperty, value); }
		}

		public string TopLabelPath
		{
			get { return (string)GetValue(TopLabelPathProperty); }
			set { SetValue(TopLabelPathProperty, value); }
		}

		public double TopLabelOffset
		{
			get { return (double)GetValue(TopLabelOffsetProperty); }
			set { SetValue(TopLabelOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the completed share (0 to 1) of each bar; a bar with a share strictly
		/// between 0 and 1 is drawn as a progress bar.
		/// </summary>
		public DoubleCollection Progress
		{
			get { return (DoubleCollection)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property of the DataSource items that gives the progress of each bar.
		/// </summary>
		public string ProgressPath
		{
			get { return (string)GetValue(ProgressPathProperty); }
			set { SetValue(ProgressPathProperty, value); }
		}

		/// <summary>
		/// Gets the annotations drawn on the bars.
		/// </summary>
		public List<Annotation> Annotations { get; private set; }

		/// <summary>
		/// The values summed by horizontal stacks (the X values) and by vertical stacks (the Y
		/// values).
		/// </summary>
		internal List<double> _stackedBarsWidth => xData;
		internal List<double> _stackedBarsheight => yData;

		internal override void ResetSeriesData()
		{
			base.ResetSeriesData();
			barCartRects.Clear();
			bars.Clear();
			_progress.Clear();
			innerLabelTexts.Clear();
			topLabelTexts.Clear();
			innerLabelBlocks.Clear();
			topLabelBlocks.Clear();
		}

		internal void BuildInnerLabels(BarType barType)
		{
			BuildLabels(innerLabelTexts, InnerLabelType, InnerLabels, barType);
		}

		internal void BuildTopLabels(BarType barType)
		{
			BuildLabels(topLabelTexts, TopLabelType, TopLabels, barType);
		}

		/// <summary>
		/// Makes one label text a bar: the custom texts, the bar values, or each value's share of
		/// the series' total in percent. Horizontal bars show their X values, vertical ones their
		/// Y values.
		/// </summary>
		void BuildLabels(List<string> texts, LabelType type, IList custom, BarType barType)
		{
			texts.Clear();
			if (type == LabelType.CustomText)
			{
				if (custom != null)
					foreach (object item in custom)
						texts.Add(item.ToString());
				return;
			}

			bool horizontal = barType == BarType.Horizontal || barType == BarType.HorizontalOverlay ||
				barType == BarType.HorizontalStack;
			List<double> values = horizontal ? xData : yData;
			double total = 0;
			foreach (double value in values)
				total += System.Math.Abs(value);
			foreach (double value in values)
			{
				if (type == LabelType.Percents)
					texts.Add((total == 0 ? 0 : value / total * 100).ToString("0.##", CultureInfo.CurrentCulture) + "%");
				else
					texts.Add(value.ToString("0.##", CultureInfo.CurrentCulture));
			}
		}
	}
}
