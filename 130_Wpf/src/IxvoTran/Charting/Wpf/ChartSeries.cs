using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the series of every chart: the brushes, pen and label settings of its elements, and
	/// the events through which a chart learns that the series' data or look changed.
	/// </summary>
	public abstract class ChartSeries : FrameworkElement
	{
		public static readonly DependencyProperty FillsProperty = DependencyProperty.Register(
			"Fills", typeof(BrushCollection), typeof(ChartSeries), new PropertyMetadata(null, OnBrushCollectionInvalidated));
		public static readonly DependencyProperty StrokesProperty = DependencyProperty.Register(
			"Strokes", typeof(BrushCollection), typeof(ChartSeries), new PropertyMetadata(null, OnBrushCollectionInvalidated));
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
			"StrokeThickness", typeof(double), typeof(ChartSeries), new PropertyMetadata(1.0, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register(
			"StrokeDashArray", typeof(DoubleCollection), typeof(ChartSeries), new PropertyMetadata(null, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeDashCapProperty = DependencyProperty.Register(
			"StrokeDashCap", typeof(PenLineCap), typeof(ChartSeries), new PropertyMetadata(PenLineCap.Flat, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeDashOffsetProperty = DependencyProperty.Register(
			"StrokeDashOffset", typeof(double), typeof(ChartSeries), new PropertyMetadata(0.0, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeEndLineCapProperty = DependencyProperty.Register(
			"StrokeEndLineCap", typeof(PenLineCap), typeof(ChartSeries), new PropertyMetadata(PenLineCap.Flat, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeStartLineCapProperty = DependencyProperty.Register(
			"StrokeStartLineCap", typeof(PenLineCap), typeof(ChartSeries), new PropertyMetadata(PenLineCap.Flat, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeLineJoinProperty = DependencyProperty.Register(
			"StrokeLineJoin", typeof(PenLineJoin), typeof(ChartSeries), new PropertyMetadata(PenLineJoin.Miter, OnAppearancePropertyChanged));
		public static readonly DependencyProperty StrokeMiterLimitProperty = DependencyProperty.Register(
			"StrokeMiterLimit", typeof(double), typeof(ChartSeries), new PropertyMetadata(10.0, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelFontFamilyProperty = DependencyProperty.Register(
			"LabelFontFamily", typeof(FontFamily), typeof(ChartSeries), new PropertyMetadata(new FontFamily("Verdana"), OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register(
			"LabelFontSize", typeof(double), typeof(ChartSeries), new PropertyMetadata(10.0, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelFontStyleProperty = DependencyProperty.Register(
			"LabelFontStyle", typeof(FontStyle), typeof(ChartSeries), new PropertyMetadata(FontStyles.Normal, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelFontWeightProperty = DependencyProperty.Register(
			"LabelFontWeight", typeof(FontWeight), typeof(ChartSeries), new PropertyMetadata(FontWeights.Normal, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register(
			"LabelForeground", typeof(Brush), typeof(ChartSeries), new PropertyMetadata(Brushes.Black, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelBackgroundProperty = DependencyProperty.Register(
			"LabelBackground", typeof(Brush), typeof(ChartSeries), new PropertyMetadata(null, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelBorderBrushProperty = DependencyProperty.Register(
			"LabelBorderBrush", typeof(Brush), typeof(ChartSeries), new PropertyMetadata(null, OnAppearancePropertyChanged));
		public static readonly DependencyProperty LabelBorderThicknessProperty = DependencyProperty.Register(
			"LabelBorderThickness", typeof(Thickness), typeof(ChartSeries), new PropertyMetadata(new Thickness(0), OnAppearancePropertyChanged));
		public static readonly DependencyProperty ToolTipTypeProperty = DependencyProperty.Register(
			"ToolTipType", typeof(ToolTipType), typeof(ChartSeries), new PropertyMetadata(ToolTipType.ChartData, OnAppearancePropertyChanged));
		public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register(
			"ToolTipText", typeof(IList), typeof(ChartSeries), new PropertyMetadata(null, OnAppearancePropertyChanged));

		/// <summary>
		/// Each series gets its own, empty, fill and stroke collections.
		/// </summary>
		protected ChartSeries()
		{
			Fills = new BrushCollection();
			Strokes = new BrushCollection();
		}

		/// <summary>
		/// Raised when the data of the series changed and the chart must be laid out again.
		/// </summary>
		public event EventHandler DataChanged;

		/// <summary>
		/// Raised when a change of the data needs no new layout of the chart.
		/// </summary>
		public event EventHandler DataMinorChanged;

		/// <summary>
		/// Raised when the look of the series changed.
		/// </summary>
		public event EventHandler AppearanceChanged;

		[Category("Appearance")]
		public BrushCollection Fills
		{
			get { return (BrushCollection)GetValue(FillsProperty); }
			set { SetValue(FillsProperty, value); }
		}

		[Category("Appearance")]
		public BrushCollection Strokes
		{
			get { return (BrushCollection)GetValue(StrokesProperty); }
			set { SetValue(StrokesProperty, value); }
		}

		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		public DoubleCollection StrokeDashArray
		{
			get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
			set { SetValue(StrokeDashArrayProperty, value); }
		}

		public PenLineCap StrokeDashCap
		{
			get { return (PenLineCap)GetValue(StrokeDashCapProperty); }
			set { SetValue(StrokeDashCapProperty, value); }
		}

		public double StrokeDashOffset
		{
			get { return (double)GetValue(StrokeDashOffsetProperty); }
			set { SetValue(StrokeDashOffsetProperty, value); }
		}

		public PenLineCap StrokeEndLineCap
		{
			get { return (PenLineCap)GetValue(StrokeEndLineCapProperty); }
			set { SetValue(StrokeEndLineCapProperty, value); }
		}

		public PenLineCap StrokeStartLineCap
		{
			get { return (PenLineCap)GetValue(StrokeStartLineCapProperty); }
			set { SetValue(StrokeStartLineCapProperty, value); }
		}

		public PenLineJoin StrokeLineJoin
		{
			get { return (PenLineJoin)GetValue(StrokeLineJoinProperty); }
			set { SetValue(StrokeLineJoinProperty, value); }
		}

		public double StrokeMiterLimit
		{
			get { return (double)GetValue(StrokeMiterLimitProperty); }
			set { SetValue(StrokeMiterLimitProperty, value); }
		}

		[Category("Labels")]
		public FontFamily LabelFontFamily
		{
			get { return (FontFamily)GetValue(LabelFontFamilyProperty); }
			set { SetValue(LabelFontFamilyProperty, value); }
		}

		[Category("Labels")]
		public double LabelFontSize
		{
			get { return (double)GetValue(LabelFontSizeProperty); }
			set { SetValue(LabelFontSizeProperty, value); }
		}

		[Category("Labels")]
		public FontStyle LabelFontStyle
		{
			get { return (FontStyle)GetValue(LabelFontStyleProperty); }
			set { SetValue(LabelFontStyleProperty, value); }
		}

		[Category("Labels")]
		public FontWeight LabelFontWeight
		{
			get { return (FontWeight)GetValue(LabelFontWeightProperty); }
			set { SetValue(LabelFontWeightProperty, value); }
		}

		[Category("Labels")]
		public Brush LabelForeground
		{
			get { return (Brush)GetValue(LabelForegroundProperty); }
			set { SetValue(LabelForegroundProperty, value); }
		}

		[Category("Labels")]
		public Brush LabelBackground
		{
			get { return (Brush)GetValue(LabelBackgroundProperty); }
			set { SetValue(LabelBackgroundProperty, value); }
		}

		[Category("Labels")]
		public Brush LabelBorderBrush
		{
			get { return (Brush)GetValue(LabelBorderBrushProperty); }
			set { SetValue(LabelBorderBrushProperty, value); }
		}

		[Category("Labels")]
		public Thickness LabelBorderThickness
		{
			get { return (Thickness)GetValue(LabelBorderThicknessProperty); }
			set { SetValue(LabelBorderThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets what the tool tips of the series' elements show.
		/// </summary>
		public ToolTipType ToolTipType
		{
			get { return (ToolTipType)GetValue(ToolTipTypeProperty); }
			set { SetValue(ToolTipTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the tool tip texts, one an element, shown with ToolTipType.CustomText.
		/// </summary>
		[TypeConverter(typeof(StringArrayConverter))]
		public IList ToolTipText
		{
			get { return (IList)GetValue(ToolTipTextProperty); }
			set { SetValue(ToolTipTextProperty, value); }
		}

		/// <summary>
		/// Gets the fill of element <paramref name="index"/>: the fills are used in turn.
		/// </summary>
		internal Brush GetFill(int index)
		{
			return Utilities.GetFill(new System.Collections.Generic.List<Brush>(Fills), index);
		}

		/// <summary>
		/// Gets the stroke of element <paramref name="index"/>: the strokes are used in turn.
		/// </summary>
		internal Brush GetStroke(int index)
		{
			return Utilities.GetStroke(Strokes, index);
		}

		/// <summary>
		/// Tells the chart that the data of the series changed.
		/// </summary>
		internal void OnDataChanged()
		{
			DataChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Tells the chart that the series must be drawn again, after a change of the named
		/// property.
		/// </summary>
		internal void ProvokeRedraw(string propertyName)
		{
			AppearanceChanged?.Invoke(this, EventArgs.Empty);
		}

		internal void OnDataMinorChanged()
		{
			DataMinorChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Change callback of the properties that hold or locate the series' data.
		/// </summary>
		internal static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ChartSeries).OnDataChanged();
		}

		/// <summary>
		/// Change callback of the properties that set the look of the series.
		/// </summary>
		internal static void OnAppearancePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ChartSeries).ProvokeRedraw(e.Property.Name);
		}

		/// <summary>
		/// Change callback of the brush collection properties: the series follows the changes of
		/// the collection it is given and redraws.
		/// </summary>
		internal static void OnBrushCollectionInvalidated(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ChartSeries series = d as ChartSeries;
			if (e.OldValue is BrushCollection oldCollection)
				oldCollection.CollectionChanged -= series.OnBrushesChanged;
			if (e.NewValue is BrushCollection newCollection)
				newCollection.CollectionChanged += series.OnBrushesChanged;
			series.ProvokeRedraw(e.Property.Name);
		}

		void OnBrushesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ProvokeRedraw(null);
		}
	}
}
