using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents an axis at an AxesChart chart.
	/// </summary>
	[ToolboxItem(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Axis : FrameworkElement
	{
		/// <summary>
		/// Identifies the ValueFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueFormatProperty =
			DependencyProperty.Register(
			  "ValueFormat",
			  typeof(ValueFormat),
			  typeof(Axis),
			  new PropertyMetadata(ValueFormat.Number, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFormatProperty =
			DependencyProperty.Register(
			  "LabelFormat",
			  typeof(string),
			  typeof(Axis),
			  new PropertyMetadata(@"{0:F0}", OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the Interval dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty =
			DependencyProperty.Register(
			  "Interval",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(double.NaN, OnIntervalChanged));

		/// <summary>
		/// Identifies the MinValue dependency property.
		/// </summary>
		public static readonly DependencyProperty MinValueProperty =
			DependencyProperty.Register(
			  "MinValue",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(double.NaN, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the MaxValue dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty =
			DependencyProperty.Register(
			  "MaxValue",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(double.NaN, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the AxisCrossingPoint dependency property.
		/// </summary>
		public static readonly DependencyProperty AxisCrossingPointProperty =
			DependencyProperty.Register(
			  "AxisCrossingPoint",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(double.NaN, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the TitleOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleOffsetProperty =
			DependencyProperty.Register(
			  "TitleOffset",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(5.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the Labels dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelsProperty =
			DependencyProperty.Register(
			  "Labels",
			  typeof(IList),
			  typeof(Axis),
			  new PropertyMetadata(new ArrayList(), OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelPath dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelPathProperty =
			DependencyProperty.Register(
			  "LabelPath",
			  typeof(string),
			  typeof(Axis),
			  new PropertyMetadata(String.Empty, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelOffsetProperty =
			DependencyProperty.Register(
			  "LabelOffset",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(5.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the horizontal label alignment property.
		/// </summary>
		public static readonly DependencyProperty HorLabelAlignmentProperty =
			DependencyProperty.Register(
			  "HorLabelAlignment",
			  typeof(HorizontalAlignment?),
			  typeof(Axis),
			  new PropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the vertical label alignment property.
		/// </summary>
		public static readonly DependencyProperty VertLabelAlignmentProperty =
			DependencyProperty.Register(
			  "VertLabelAlignment",
			  typeof(VerticalAlignment?),
			  typeof(Axis),
			  new PropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the Title dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register(
			  "Title",
			  typeof(string),
			  typeof(Axis),
			  new PropertyMetadata(@"", OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the Tick dependency property.
		/// </summary>
		public static readonly DependencyProperty TickProperty =
			DependencyProperty.Register(
			  "Tick",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(0.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelType dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelTypeProperty =
			DependencyProperty.Register(
			  "LabelType",
			  typeof(LabelType),
			  typeof(Axis),
			  new PropertyMetadata(LabelType.AutoScale, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelRotationAngle dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelRotationAngleProperty =
			DependencyProperty.Register(
			  "LabelRotationAngle",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(0.0d, OnDependencyPropertyChanged),
					AngleValidate);

		/// <summary>
		/// Identifies the TitleRotationAngle dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleRotationAngleProperty =
			DependencyProperty.Register(
			  "TitleRotationAngle",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(0.0d, OnDependencyPropertyChanged),
					AngleValidate);

		/// <summary>
		/// Identifies the TitleFontFamily dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontFamilyProperty =
			DependencyProperty.Register(
			  "TitleFontFamily",
			  typeof(FontFamily),
			  typeof(Axis),
			  new PropertyMetadata(new FontFamily("Segoe UI"), OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the TitleFontSize dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontSizeProperty =
			DependencyProperty.Register(
			  "TitleFontSize",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(14.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the TitleFontStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontStyleProperty =
			DependencyProperty.Register(
			  "TitleFontStyle",
			  typeof(FontStyle),
			  typeof(Axis),
			  new PropertyMetadata(FontStyles.Normal, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the TitleFontWeight dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontWeightProperty =
			DependencyProperty.Register(
			  "TitleFontWeight",
			  typeof(FontWeight),
			  typeof(Axis),
			  new PropertyMetadata(FontWeights.Normal, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelFontFamily dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFontFamilyProperty =
			DependencyProperty.Register(
			  "LabelFontFamily",
			  typeof(FontFamily),
			  typeof(Axis),
			  new PropertyMetadata(new FontFamily("Segoe UI"), OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelFontSize dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFontSizeProperty =
			DependencyProperty.Register(
			  "LabelFontSize",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(12.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelFontStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFontStyleProperty =
			DependencyProperty.Register(
			  "LabelFontStyle",
			  typeof(FontStyle),
			  typeof(Axis),
			  new PropertyMetadata(FontStyles.Normal, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelFontWeight dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFontWeightProperty =
			DependencyProperty.Register(
			  "LabelFontWeight",
			  typeof(FontWeight),
			  typeof(Axis),
			  new PropertyMetadata(FontWeights.Normal, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the CustomLabelPosition dependency property.
		/// </summary>
		public static readonly DependencyProperty CustomLabelPositionProperty =
			DependencyProperty.Register(
			  "CustomLabelPosition",
			  typeof(CustomLabelPosition),
			  typeof(Axis),
			  new PropertyMetadata(CustomLabelPosition.ChartDataPoints, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the Stroke dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeProperty =
			DependencyProperty.Register(
			  "Stroke",
			  typeof(Brush),
			  typeof(Axis),
			  new PropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the LabelStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelStrokeProperty =
			DependencyProperty.Register(
			  "LabelStroke",
			  typeof(Brush),
			  typeof(Axis),
			  new PropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the TitleStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleStrokeProperty =
			DependencyProperty.Register(
			  "TitleStroke",
			  typeof(Brush),
			  typeof(Axis),
			  new PropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the StrokeThickness dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty =
			DependencyProperty.Register(
			  "StrokeThickness",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(1.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the IntervalCount dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalCountProperty =
			DependencyProperty.Register(
			  "IntervalCount",
			  typeof(int),
			  typeof(Axis),
			  new PropertyMetadata(0, OnDependencyPropertyChanged));

		/// <summary>
		/// Identifies the AxisOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty AxisOffsetProperty =
			DependencyProperty.Register(
			  "AxisOffset",
			  typeof(double),
			  typeof(Axis),
			  new PropertyMetadata(20.0d, OnDependencyPropertyChanged));

		/// <summary>
		/// Creates a new instance of the Axis class.
		/// </summary>
		public Axis()
		{
			// NaN marks the calculated scale values as not yet computed. They are separate from
			// the user-set MinValue, MaxValue and Interval, which also default to NaN, meaning
			// "derive automatically".
			calculatedMaxValue = double.NaN;
			calculatedMinValue = double.NaN;
			calculatedInterval = double.NaN;
			scaleType = ScaleType.Linear;

			// Sets the same value as the registered default, so the effective value does not
			// change. In any case no handler can be attached to InnerValueChanged while the
			// constructor runs.
			ValueFormat = ValueFormat.Number;

			// Each axis gets its own lists so label data is never shared between axes.
			// labelValues, labelTexts and labelTextBlocks are filled by chart code.
			labelValues = new List<double>();
			labelTexts = new List<string>();
			labelTextBlocks = new List<TextBlock>();

			labelSize = new Size();
		}

		/// <summary>
		/// Visibility is inherited from UIElement and has no callback of its own here. Overriding
		/// its metadata for Axis makes showing or hiding an axis raise InnerValueChanged like every
		/// property registered above, so the chart redraws.
		/// </summary>
		static Axis()
		{
			VisibilityProperty.OverrideMetadata(
				typeof(Axis),
				new PropertyMetadata(OnDependencyPropertyChanged));
		}

		/// <summary>
		/// Raises InnerValueChanged, which tells the owning chart to recalculate and redraw. The
		/// null check covers an axis that no chart has subscribed to yet, such as one still under
		/// construction.
		/// </summary>
		private void FireInnerValueChanged()
		{
			if (InnerValueChanged != null)
				InnerValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared change callback for the dependency properties of this class. These properties are
		/// registered on Axis, and the Visibility override is scoped to Axis, so element is an Axis
		/// here.
		/// </summary>
		private static void OnDependencyPropertyChanged(
			DependencyObject element,
			DependencyPropertyChangedEventArgs args)
		{
			(element as Axis).FireInnerValueChanged();
		}

		/// <summary>
		/// Coerces a zero Interval by writing the old value back instead of firing the change
		/// event. The write-back runs this callback again with the old value as the new one. That
		/// value is non-zero, so the second pass fires InnerValueChanged once. Example: setting 0
		/// over 2.5 restores 2.5 and the chart is told of a change to 2.5. Because the default is
		/// NaN, and NaN never equals 0, NaN passes straight through.
		/// </summary>
		private static void OnIntervalChanged(
			DependencyObject element,
			DependencyPropertyChangedEventArgs args)
		{
			Axis axis = element as Axis;

			// Only an exact zero is rejected. Negative, NaN and infinite intervals are accepted
			// here and left to whatever reads Interval.
			if ((double)args.NewValue == 0)
				axis.Interval = (double)args.OldValue;
			else
				axis.FireInnerValueChanged();
		}

		/// <summary>
		/// Validate callback shared by LabelRotationAngle and TitleRotationAngle. Accepts only the
		/// closed range 0 to 360, so both 0 and 360 pass. A failing value makes SetValue throw
		/// ArgumentException and leaves the property unchanged. NaN fails both comparisons and is
		/// rejected too, so a negative angle such as -90 must be given as 270.
		/// </summary>
		private static bool AngleValidate(object value)
		{
			double angle = (double)value;

			return angle >= 0 && angle <= 360;
		}

		/// <summary>
		/// Gets or sets the format of data related to this axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The format of data related to this axis.")]
		public ValueFormat ValueFormat
		{
			get { return (ValueFormat)GetValue(ValueFormatProperty); }
			set { SetValue(ValueFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the labels.
		/// </summary>
		[Category("Appearance")]
		[Description("The format of the labels.")]
		public string LabelFormat
		{
			// Used as a composite format string with the label value as argument 0. With the
			// default {0:F0}, the value 3.7 shows as "4".
			get { return (string)GetValue(LabelFormatProperty); }
			set { SetValue(LabelFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the interval between two adjacent values at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The interval between two adjacent values at the axis.")]
		public double Interval
		{
			get { return (double)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimun value at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The minimun value at the axis.")]
		public double MinValue
		{
			// NaN, the default, means the minimum is derived rather than fixed. The same holds for
			// MaxValue.
			get { return (double)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum value at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The maximum value at the axis.")]
		public double MaxValue
		{
			get { return (double)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the point where this axis is crossed by the other axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The point where this axis is crossed by the other axis.")]
		public double AxisCrossingPoint
		{
			// NaN, the default, means no explicit crossing point has been set.
			get { return (double)GetValue(AxisCrossingPointProperty); }
			set { SetValue(AxisCrossingPointProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset of the title label from the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The offset of the title label from the axis.")]
		public double TitleOffset
		{
			get { return (double)GetValue(TitleOffsetProperty); }
			set { SetValue(TitleOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets custom labels for the axis.
		/// </summary>
		[Category("Labels")]
		[Description("Gets or sets custom labels for the axis.")]
		[TypeConverter(typeof(StringArrayConverter))]
		public IList Labels
		{
			// Custom labels, taken as they are. The default list instance belongs to the property
			// metadata, so assign a new list rather than adding items to the default one.
			get { return (IList)GetValue(LabelsProperty); }
			set { SetValue(LabelsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the path to the property of the DataSource used for retrieving labels.
		/// </summary>
		[Category("Labels")]
		[Description("Gets or sets the path to the property of the DataSource used for retrieving labels.")]
		public string LabelPath
		{
			get { return (string)GetValue(LabelPathProperty); }
			set { SetValue(LabelPathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset of the title label from the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The offset of the title label from the axis.")]
		public double LabelOffset
		{
			get { return (double)GetValue(LabelOffsetProperty); }
			set { SetValue(LabelOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The horizontal alignment of labels at the axis.")]
		public HorizontalAlignment? HorLabelAlignment
		{
			get { return (HorizontalAlignment?)GetValue(HorLabelAlignmentProperty); }
			set { SetValue(HorLabelAlignmentProperty, value); }
		}
		/// <summary>
		/// Resolves the label alignment to use. An explicit HorLabelAlignment always wins. When it
		/// is null, the default comes from which of the chart's axis collections holds this axis,
		/// checked in the order X, Y, Y2, X2. An axis found in more than one collection takes the
		/// first match. An axis found in none gets null back, so callers must handle a null result.
		/// chart must not be null.
		/// </summary>
		internal HorizontalAlignment? GetHorLabelAlignment(AxesChart chart)
		{
			if (!HorLabelAlignment.HasValue)
			{
				if (chart.XAxes.Contains(this)) return HorizontalAlignment.Center;
				if (chart.YAxes.Contains(this)) return HorizontalAlignment.Left;
				if (chart.Y2Axes.Contains(this)) return HorizontalAlignment.Right;
				if (chart.X2Axes.Contains(this)) return HorizontalAlignment.Center;
				// This branch is reached only when HorLabelAlignment has no value, so it always
				// returns null.
				return HorLabelAlignment;   
			}
			else return HorLabelAlignment;
		}

		/// <summary>
		/// Gets or sets the vertical alignment of labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The vertical alignment of labels at the axis.")]
		public VerticalAlignment? VertLabelAlignment
		{
			get { return (VerticalAlignment?)GetValue(VertLabelAlignmentProperty); }
			set { SetValue(VertLabelAlignmentProperty, value); }
		}
		/// <summary>
		/// Same rule as GetHorLabelAlignment, applied to vertical alignment: an explicit value
		/// wins, otherwise the first matching collection in the order X, Y, Y2, X2 decides, and an
		/// axis outside all four gets null.
		/// </summary>
		internal VerticalAlignment? GetVertLabelAlignment(AxesChart chart)
		{
			if (!VertLabelAlignment.HasValue)
			{
				if (chart.XAxes.Contains(this)) return VerticalAlignment.Bottom;
				if (chart.YAxes.Contains(this)) return VerticalAlignment.Center;
				if (chart.Y2Axes.Contains(this)) return VerticalAlignment.Center;
				if (chart.X2Axes.Contains(this)) return VerticalAlignment.Top;
				// This branch is reached only when VertLabelAlignment has no value, so it always
				// returns null.
				return VertLabelAlignment;  
			}
			else return VertLabelAlignment;
		}

		/// <summary>
		/// Gets or sets the title of the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The title of the axis.")]
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the length of tick marks.
		/// </summary>
		[Category("Appearance")]
		[Description("The length of tick marks.")]
		public double Tick
		{
			get { return (double)GetValue(TickProperty); }
			set { SetValue(TickProperty, value); }
		}

		/// <summary>
		/// Gets or sets the type of labels drawn at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The type of labels drawn at the axis.")]
		public LabelType LabelType
		{
			get { return (LabelType)GetValue(LabelTypeProperty); }
			set { SetValue(LabelTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the rotation angle of labels at a horizontal axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The rotation angle of labels at a horizontal axis.")]
		public double LabelRotationAngle
		{
			// Must stay within 0 to 360, because AngleValidate rejects any other value.
			get { return (double)GetValue(LabelRotationAngleProperty); }
			set { SetValue(LabelRotationAngleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the rotation angle of the title label at a horizontal axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The rotation angle of the title label at a horizontal axis.")]
		public double TitleRotationAngle
		{
			// Must stay within 0 to 360, because AngleValidate rejects any other value.
			get { return (double)GetValue(TitleRotationAngleProperty); }
			set { SetValue(TitleRotationAngleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font family for the title.
		/// </summary>
		[Category("Appearance")]
		[Description("The font family for the title.")]
		public FontFamily TitleFontFamily
		{
			get { return (FontFamily)GetValue(TitleFontFamilyProperty); }
			set { SetValue(TitleFontFamilyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font size for the title.
		/// </summary>
		[Category("Appearance")]
		[Description("The font size for the title.")]
		public double TitleFontSize
		{
			get { return (double)GetValue(TitleFontSizeProperty); }
			set { SetValue(TitleFontSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font style for the title.
		/// </summary>
		[Category("Appearance")]
		[Description("The font style for the title.")]
		public FontStyle TitleFontStyle
		{
			get { return (FontStyle)GetValue(TitleFontStyleProperty); }
			set { SetValue(TitleFontStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font weight for the title.
		/// </summary>
		[Category("Appearance")]
		[Description("The font weight for the title.")]
		public FontWeight TitleFontWeight
		{
			get { return (FontWeight)GetValue(TitleFontWeightProperty); }
			set { SetValue(TitleFontWeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font family for the labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The font family for the labels at the axis.")]
		public FontFamily LabelFontFamily
		{
			get { return (FontFamily)GetValue(LabelFontFamilyProperty); }
			set { SetValue(LabelFontFamilyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font size for the labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The font size for the labels at the axis.")]
		public double LabelFontSize
		{
			get { return (double)GetValue(LabelFontSizeProperty); }
			set { SetValue(LabelFontSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font style for the chart labels.
		/// </summary>
		[Category("Appearance")]
		[Description("The font style for the chart labels.")]
		public FontStyle LabelFontStyle
		{
			get { return (FontStyle)GetValue(LabelFontStyleProperty); }
			set { SetValue(LabelFontStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font weight for the labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The font weight for the labels at the axis.")]
		public FontWeight LabelFontWeight
		{
			get { return (FontWeight)GetValue(LabelFontWeightProperty); }
			set { SetValue(LabelFontWeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the position of custom labels.
		/// </summary>
		[Category("Appearance")]
		[Description("The position of custom labels.")]
		public CustomLabelPosition CustomLabelPosition
		{
			get { return (CustomLabelPosition)GetValue(CustomLabelPositionProperty); }
			set { SetValue(CustomLabelPositionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush for drawing the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush for drawing the axis.")]
		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush for drawing the labels at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush for drawing the labels at the axis.")]
		public Brush LabelStroke
		{
			get { return (Brush)GetValue(LabelStrokeProperty); }
			set { SetValue(LabelStrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush for drawing the title of the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush for drawing the title of the axis.")]
		public Brush TitleStroke
		{
			get { return (Brush)GetValue(TitleStrokeProperty); }
			set { SetValue(TitleStrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the thickness of the stroke for this axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The thickness of the stroke for this axis.")]
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the count of intervals at the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The count of intervals at the axis.")]
		public int IntervalCount
		{
			// 0, the default, means no interval count has been set.
			get { return (int)GetValue(IntervalCountProperty); }
			set { SetValue(IntervalCountProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset of the axis.
		/// </summary>
		[Category("Appearance")]
		[Description("The offset of the axis.")]
		public double AxisOffset
		{
			get { return (double)GetValue(AxisOffsetProperty); }
			set { SetValue(AxisOffsetProperty, value); }
		}

		/// <summary>
		/// Space reserved for this axis during chart layout. It is only stored here; the chart sets
		/// and reads it.
		/// </summary>
		private double layoutSpace;

		internal double LayoutSpace
		{
			get { return layoutSpace; }
			set { layoutSpace = value; }
		}

		/// <summary>
		/// Measured size of the labels. Like LayoutSpace, it is written by layout code and holds no
		/// value until then.
		/// </summary>
		private Size labelSize;

		internal Size LabelSize
		{
			get { return labelSize; }
			set { labelSize = value; }
		}

		/// <summary>
		/// Scale values the chart actually uses, as opposed to the user-set properties above. They
		/// stay NaN until computed.
		/// </summary>
		internal double calculatedInterval;
		internal double calculatedMinValue;
		internal double calculatedMaxValue;
		internal ScaleType scaleType;
		internal List<double> labelValues;
		internal List<string> labelTexts;
		internal List<TextBlock> labelTextBlocks;
		/// <summary>
		/// Length of the axis in layout units. It stays 0 until set by chart code.
		/// </summary>
		internal double axisLength;

		/// <summary>
		/// Allows tracking changes to the properties of the axis.
		/// </summary>
		public event EventHandler InnerValueChanged;
	}
}
