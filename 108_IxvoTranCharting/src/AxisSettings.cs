using IxvoTran.Drawing;
using IxvoTran.Charting;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Defines settings for the axes of the chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AxisSettings : ICloneable
	{
		/// <summary>
		/// Stores DrawZero property value applied when the object is a singleton.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DefaultDrawZero;
		
        /// <summary>
        /// Stores LabelType property value applied when the object is a singleton.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public AxisLabelType DefaultAxisLabelType;
		
		private EventHandler innerValueChanged;
		private float majorTickLength;
		private bool drawZero;
		private AxisLabelType labelType;
		private double axisDelta;
		private string title;
		private float axisLength;
		private NumberFormat numberFormat;
		private string axisFormat;
		private float minorTickLength;
		private string labelSuffix;
		private float labelSpan;
		private string labelPrefix;
		private double maxValue;
		private double minValue;
		private float axisRotation;
		private DateTime startDateTime;
		private DateTime endDateTime;
		private TimeSpan timeSpan;
		private string dateTimeFormat;
		private DataFormat dataFormat;
		private DateTimeFormat dateTimeType;
		private double divisionCoef;
		private string divisionLabel;
		internal double maxInternalValue;
		internal double minInternalValue;
		private Position titlePosition;
		private Alignment titleAlignment;
		private LabelOrientation titleOrientation;
		private StringAlignment labelAlignment;
		private bool outerLabels;
		private float titleOffset;
		private float labelOffset;
		internal Pen majorTickPenValue;
		internal Pen minorTickPenValue;
		private int minorTickCount;
		private bool drawTicksUniformly;
		private StringAlignment tickAlignment;
		internal Brush titleLabelBrushValue;
		internal Brush labelBrushValue;
		internal Font labelFontValue;
		internal Font titleLabelFontValue;
		private int labelSeriesIndex;
		private bool drawAllSeriesLabels;
		/// <summary>
		/// Stores TitleLabelOrientation property value applied when the object is a singleton.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LabelOrientation DefaultTitleLabelOrientation = LabelOrientation.InRow;

		internal MajorTickPenProvider GetMajorTickPen;
		internal MinorTickPenProvider GetMinorTickPen;
		internal LabelBrushProvider GetLabelBrush;
		internal LabelFontProvider GetLabelFont;
		internal TitleLabelFontProvider GetTitleLabelFont;
		internal TitleLabelBrushProvider GetTitleLabelBrush;

		/// <summary>
		/// Creates an instance of the AxisSettings class.
		/// </summary>
		public AxisSettings()
		{
			// DateTime.MinValue and TimeSpan.Zero act as "not set" markers. The ShouldSerialize
			// and Reset methods rely on these exact values.
			startDateTime = DateTime.MinValue;
			endDateTime = DateTime.MinValue;
			timeSpan = TimeSpan.Zero;
			// NaN marks the scale delta, limits and division coefficient as not set. It also
			// matches their DefaultValue(double.NaN) attributes.
			axisDelta = double.NaN;
			title = "";
			axisLength = 0;
			labelPrefix = "";
			labelSuffix = "";
			labelSpan = 5;
			// Comparisons with NaN are always false, so NaN != NaN is true. Assigning NaN to a
			// property that already holds NaN therefore still raises InnerValueChanged.
			maxValue = double.NaN;
			minValue = double.NaN;
			axisRotation = 0.0f;
			dateTimeFormat = "";
			divisionCoef = double.NaN;
			divisionLabel = "";
			numberFormat = NumberFormat.Fixed_point;
			// Matches the [DefaultValue("0")] on NumberCustomFormat and the fallback its setter
			// uses for empty input.
			axisFormat = "0";
			dataFormat = DataFormat.Auto;
			dateTimeType = DateTimeFormat.FullDateTime;
			labelAlignment = StringAlignment.Far;
			labelType = AxisLabelType.AutoScale;
			titlePosition = Position.Bottom;
			titleAlignment = Alignment.Center;
			titleOrientation = LabelOrientation.InRow;
			outerLabels = true;
			majorTickLength = 0;
			minorTickLength = 0;
			// The empty pens and brushes are the unset markers that the ShouldSerialize methods
			// test with Chart.PenIsEmpty and Chart.BrushIsEmpty.
			majorTickPenValue = Chart.EmptyPen;
			minorTickPenValue = Chart.EmptyPen;
			minorTickCount = 4;
			tickAlignment = StringAlignment.Far;
			titleLabelBrushValue = Chart.EmptyBrush;

			// The public defaults are set alongside the fields they mirror. Both must start equal,
			// or ShouldSerialize reports a change on a fresh object.
			DefaultAxisLabelType = AxisLabelType.AutoScale;
			titleOffset = 5;
			labelOffset = 5;
			// The internal range starts at 0 to 1, independent of MinValue and MaxValue, which
			// start as NaN.
			maxInternalValue = 1;
			minInternalValue = 0;
			drawZero = false;
			DefaultDrawZero = false;
			labelBrushValue = Chart.EmptyBrush;
			// A null font means no local font. The getters defer to the font providers.
			labelFontValue = null;
			titleLabelFontValue = null;
			drawTicksUniformly = false;
			labelSeriesIndex = 0;
			drawAllSeriesLabels = true;
		}

		/// <summary>
		/// Every property setter funnels through here. Setters call it only when the value really
		/// changed.
		/// </summary>
		void InvokeValueChanged()
		{
			OnValueChanged(EventArgs.Empty);
		}
		void OnValueChanged(EventArgs args)
		{
			// The null check covers the case where no handler is attached. The delegate is read
			// from the field at call time.
			if (innerValueChanged != null)
				innerValueChanged(this, args);
		}

		/// <summary>
		/// Gets or sets whether the zero label is drawn.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets whether the zero label is drawn.")]
		public bool DrawZero
		{
			get { return drawZero; }
			set 
			{
				if (drawZero != value)
				{
					drawZero = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// The comparison is with DefaultDrawZero, not a fixed constant. An owner that changes that
		/// default changes what the designer treats as "not default", and what Reset restores.
		/// </summary>
		private bool ShouldSerializeDrawZero()
		{
			return drawZero != DefaultDrawZero;
		}

		/// <summary>
		/// Reset writes the field directly, so the designer reset raises no InnerValueChanged.
		/// </summary>
		private void ResetDrawZero()
		{
			drawZero = DefaultDrawZero;
		}

		/// <summary>
		/// Gets or sets whether ticks are drawn at equal intervals.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gets or sets whether ticks are drawn at equal intervals.")]
		[DefaultValue(false)]
		[NotifyParentProperty(false)]
		public bool DrawTicksUniformly
		{
			get { return drawTicksUniformly; }
			set
			{
				if (drawTicksUniformly != value)
				{
					drawTicksUniformly = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether labels are drawn at the chart axis or outside the plot area.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gets or sets whether labels are drawn at the chart axis or outside the plot area.")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool LabelAtTheAxis
		{
			// Reads and writes the outerLabels field. The public name differs from the field name,
			// but both refer to the same value.
			get { return outerLabels; }
			set 
			{
				if (outerLabels != value)
				{
					outerLabels = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the rotation angle of labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Specifies the rotation angle of labels.")]
		[DefaultValue(0f)]
		public float RotationAngle
		{
			get { return axisRotation; }
			set 
			{
				if (axisRotation != value)
				{
					axisRotation = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the offset of the axis label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the offset of the axis label.")]
		[DefaultValue(5f)]
		public float TitleLabelOffset
		{
			get { return titleOffset; }
			set 
			{
				if (titleOffset != value)
				{
					titleOffset = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the labels from a single series are drawn.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[Description("Gets or sets whether the labels from a single series are drawn.")]
		public bool SingleSeriesLabels
		{
			// Backed by drawAllSeriesLabels, which defaults to true, matching DefaultValue(true).
			get { return drawAllSeriesLabels; }
			set
			{
				if (drawAllSeriesLabels != value)
				{
					drawAllSeriesLabels = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the index of the series from which the labels are drawn.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		[Description("Gets or sets the index of the series from which the labels are drawn.")]
		public int LabelSeriesIndex
		{
			// The index is stored as given, with no range check, and can be negative.
			get { return labelSeriesIndex; }
			set
			{
				if (labelSeriesIndex != value)
				{
					labelSeriesIndex = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the offset of the labels to the axis.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(5f)]
		[Description("Gets or sets the offset of the labels to the axis.")]
		public float LabelOffset
		{
			get { return labelOffset; }
			set 
			{
				if (labelOffset != value)
				{
					labelOffset = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the count of minor ticks per one axis interval.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(4)]
		[Description("Gets or sets the count of minor ticks per one axis interval.")]
		public int MinorTicksPerInterval
		{
			// The count is stored as given. Zero or negative values are accepted.
			get { return minorTickCount; }
			set
			{
				if (minorTickCount != value)
				{
					minorTickCount = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the length of major axis ticks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(0f)]
		[Description("Gets or sets the length of major axis ticks.")]
		public float MajorTickLength
		{
			get { return majorTickLength; }
			set 
			{
				if (majorTickLength != value)
				{
					majorTickLength = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the length of minor axis ticks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(0f)]
		[Description("Gets or sets the length of minor axis ticks.")]
		public float MinorTickLength
		{
			get { return minorTickLength; }
			set 
			{
				if (minorTickLength != value)
				{
					minorTickLength = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the pen for drawing major axis ticks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
        [Description("Gets or sets the brush for drawing the axis labels.")]
		public Pen MajorTickPen
		{
			// Reads the provider's pen, not the stored field. The comparison below is therefore
			// against the provider's pen.
			get { return majorTickPen; }
			set
			{
				if (majorTickPen != value)
				{
					majorTickPen = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Restores the empty pen marker directly, without raising InnerValueChanged.
		/// </summary>
		private void ResetMajorTickPen()
		{
			majorTickPenValue = Chart.EmptyPen;
		}

		/// <summary>
		/// Serializes only when the locally stored pen is not the empty one. A pen that comes from
		/// the provider is not written out.
		/// </summary>
		private bool ShouldSerializeMajorTickPen()
		{
			return !Chart.PenIsEmpty(majorTickPenValue);
		}

		/// <summary>
		/// The getter always goes through the provider delegate and never reads majorTickPenValue.
		/// What callers see is whatever the owner supplies, for example the stored pen or an
		/// inherited one. The setter only stores the local value. The public property compares the
		/// provider's result against the new value, so assigning the pen the provider already
		/// returns raises no change.
		/// </summary>
		internal Pen majorTickPen
		{
			get { return GetMajorTickPen(); }
			set { majorTickPenValue = value; }
		}
		/// <summary>
		/// Gets or sets the pen for drawing minor axis ticks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the pen for drawing minor axis ticks.")]
		public Pen MinorTickPen
		{
			get { return minorTickPen; }
			set
			{
				if (minorTickPen != value)
				{
					minorTickPen = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetMinorTickPen()
		{
			minorTickPenValue = Chart.EmptyPen;
		}

		private bool ShouldSerializeMinorTickPen()
		{
			return !Chart.PenIsEmpty(minorTickPenValue);
		}

		internal Pen minorTickPen
		{
			get { return GetMinorTickPen(); }
			set { minorTickPenValue = value; }
		}
		/// <summary>
		/// Gets or sets the alignment of scale division markers.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(StringAlignment.Far)]
		[Description("Gets or sets the alignment of scale division markers.")]
		public StringAlignment TickAlignment
		{
			get { return tickAlignment; }
			set
			{
				if (tickAlignment != value)
				{
					tickAlignment = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the axis label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(Alignment.Center)]
		[Description("Gets or sets the alignment of the axis label.")]
		public Alignment TitleLabelAlignment
		{
			get { return titleAlignment; }
			set 
			{
				if (titleAlignment != value)
				{
					titleAlignment = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the position of the axis label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(Position.Bottom)]
		[Description("Gets or sets the position of the axis label.")]
		public Position TitleLabelPosition
		{
			get { return titlePosition; }
			set 
			{
				if (titlePosition != value)
				{
					titlePosition = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gets or sets the alignment of the labels.")]
		[NotifyParentProperty(true)]
		[DefaultValue(StringAlignment.Far)]
		public StringAlignment LabelAlignment
		{
			get { return labelAlignment; }
			set 
			{
				if (labelAlignment != value)
				{
					labelAlignment = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the orientation of the axis label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gets or sets the orientation of the axis label.")]
		[NotifyParentProperty(true)]
		[DefaultValue(LabelOrientation.InRow)]
		public LabelOrientation TitleLabelOrientation
		{
			get { return titleOrientation; }
			set 
			{
				if (titleOrientation != value)
				{
					titleOrientation = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Compares with DefaultTitleLabelOrientation, whose initial value is
		/// LabelOrientation.InRow. This matches the constructor's titleOrientation until an owner
		/// changes the default.
		/// </summary>
		private bool ShouldSerializeTitleLabelOrientation()
		{
			return titleOrientation != DefaultTitleLabelOrientation;
		}

		private void ResetTitleLabelOrientation()
		{
			titleOrientation = DefaultTitleLabelOrientation;
		}
		/// <summary>
		/// Gets or sets the type of labels drawn at the axis.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the type of labels drawn at the axis.")]
		public AxisLabelType LabelType
		{
			get { return labelType; }
			set 
			{
				if (labelType != value)
				{
					labelType = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// LabelType has no DefaultValue attribute because its default is the per-instance
		/// DefaultAxisLabelType. This method and ResetLabelType stand in for that attribute.
		/// </summary>
		private bool ShouldSerializeLabelType()
		{
			return labelType != DefaultAxisLabelType;
		}

		private void ResetLabelType()
		{
			labelType = DefaultAxisLabelType;
		}
		/// <summary>
		/// Gets or sets the distance between rows / columns of labels in multi-series charts.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(5f)]
		[Description("Gets or sets the distance between rows / columns of labels in multi-series charts.")]
		public float LabelSpan
		{
			get { return labelSpan; }
			set 
			{
				if (labelSpan != value)
				{
					labelSpan = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the length of the axis in pixels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(0f)]
		[Description("Gets or sets the length of the axis in pixels.")]
		public float AxisLength
		{
			get { return axisLength; }
			set 
			{
				if (axisLength != value)
				{
					axisLength = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the numerical difference between adjacent axis intervals.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(double.NaN)]
		[Description("Gets or sets the numerical difference between adjacent axis intervals.")]
		public double AxisDelta
		{
			get { return axisDelta; }
			set 
			{
				// Unlike most setters here, this one uses double comparison, so NaN never equals
				// the stored NaN. Reassigning NaN raises a change each time. The same applies to
				// DivisionCoef, MinValue and MaxValue.
				if (axisDelta != value)
				{
					axisDelta = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the division coefficient applied to numbers drawn as labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(double.NaN)]
		[Description("Gets or sets the division coefficient applied to numbers drawn as labels.")]
		public double DivisionCoef
		{
			get { return divisionCoef; }
			set
			{
				if (divisionCoef != value)
				{
					divisionCoef = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the label that indicates the unit of measure for chart data.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the label that indicates the unit of measure for chart data.")]
		public string DivisionLabel
		{
			get { return divisionLabel; }
			set
			{
				if (divisionLabel != value)
				{
					divisionLabel = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the start value of the axis scale.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(double.NaN)]
		[Description("Gets or sets the start value of the axis scale.")]
		public double MinValue
		{
			get { return minValue; }
			set 
			{
				if (minValue != value)
				{
					minValue = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the end value of the axis scale.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(double.NaN)]
		[Description("Gets or sets the end value of the axis scale.")]
		public double MaxValue
		{
			get { return maxValue; }
			set 
			{
				if (maxValue != value)
				{
					maxValue = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the title label for the axis.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the title label for the axis.")]
		public string TitleLabel
		{
			get { return title; }
			set 
			{
				if (title != value)
				{
					title = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a string prefix drawn before each label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets a string prefix drawn before each label.")]
		public string LabelPrefix
		{
			get { return labelPrefix; }
			set 
			{
				if (labelPrefix != value)
				{
					labelPrefix = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a string suffix drawn after each label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets a string suffix drawn after each label.")]
		public string LabelSuffix
		{
			get { return labelSuffix; }
			set 
			{
				if (labelSuffix != value)
				{
					labelSuffix = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the format of numbers.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(NumberFormat.Fixed_point)]
		[Description("Gets or sets the format of numbers.")]
		public NumberFormat NumberFormat
		{
			get { return numberFormat; }
			set 
			{
				if (numberFormat != value)
				{
					numberFormat = value;
					InvokeValueChanged();
				}
			}
		}

        /// <summary>
        /// The number format to use when <see cref="NumberFormat"/> is set to Custom.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [NotifyParentProperty(true)]
        [DefaultValue("0")]
        [Description("The number format to use when NumberFormat is set to Custom.")]
        public string NumberCustomFormat
		{
			get { return axisFormat; }
            set
            {
                // An early return keeps an unchanged value from raising InnerValueChanged, which
                // would trigger a redraw.
                if (axisFormat == value)
                {
                    return;
                }

                // Null or empty custom formats fall back to "0", so the stored format is never
                // empty after a change. The equality check runs first, so assigning null compares
                // the raw null against the stored value before it is replaced.
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                }
                axisFormat = value;
                InvokeValueChanged();
            }
		}
		/// <summary>
		/// Gets or sets the format of DateTime data.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(DateTimeFormat.FullDateTime)]
		[Description("Gets or sets the format of DateTime data.")]
		public DateTimeFormat DateTimeFormat
		{
			get { return dateTimeType; }
			set 
			{
				if (dateTimeType != value)
				{
					dateTimeType = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets custom DateTime format.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets custom DateTime format.")]
		public string CustomDateTimeFormat
		{
			get { return dateTimeFormat; }
			set 
			{
				if (dateTimeFormat != value)
				{
					dateTimeFormat = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the format of data.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(DataFormat.Auto)]
		[Description("Gets or sets the format of data.")]
		public DataFormat DataFormat
		{
			get { return dataFormat; }
			set 
			{
				if (dataFormat != value)
				{
					dataFormat = value;
					InvokeValueChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the brush for drawing the axis labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
        [Description("Gets or sets the brush for drawing the axis labels.")]
		public Brush LabelBrush
		{
			// Same pattern as MajorTickPen. The getter returns the provider's brush, and the
			// setter stores a local one.
			get { return labelBrush; }
			set
			{
				if (labelBrush != value)
				{
					labelBrush = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetLabelBrush()
		{
			labelBrushValue = Chart.EmptyBrush;
		}

		private bool ShouldSerializeLabelBrush()
		{
			return !Chart.BrushIsEmpty(labelBrushValue);
		}

		/// <summary>
		/// Reads go through the label brush provider, while writes store into labelBrushValue. See
		/// majorTickPen for the same split between read and write.
		/// </summary>
		internal Brush labelBrush
		{
			get { return GetLabelBrush(); }
			set { labelBrushValue = value; }
		}
		/// <summary>
		/// Gets or sets the brush for drawing the title label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the brush for drawing the title label.")]
		public Brush TitleLabelBrush
		{
			get { return titleLabelBrush; }
			set 
			{
				if (titleLabelBrush != value)
				{
					titleLabelBrush = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetTitleLabelBrush()
		{
			titleLabelBrushValue = Chart.EmptyBrush;
		}

		private bool ShouldSerializeTitleLabelBrush()
		{
			return !Chart.BrushIsEmpty(titleLabelBrushValue);
		}

		/// <summary>
		/// Same split as labelBrush. The read comes from the provider, and the write goes to
		/// titleLabelBrushValue.
		/// </summary>
		internal Brush titleLabelBrush
		{
			get { return GetTitleLabelBrush(); }
			set { titleLabelBrushValue = value; }
		}
		/// <summary>
		/// Gets or sets the font for the title label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the font for the title label.")]
		public Font TitleLabelFont
		{
			// Equality here is Font's value equality. A font equal in family, size and style to
			// the current one raises no change.
			get { return titleLabelFont; }
			set
			{
				if (titleLabelFont != value)
				{
					titleLabelFont = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetTitleLabelFont()
		{
			titleLabelFontValue = null;
		}

		/// <summary>
		/// Only a locally assigned font is serialized. Fonts supplied by the provider stay out of
		/// the designer output.
		/// </summary>
		private bool ShouldSerializeTitleLabelFont()
		{
			return titleLabelFontValue != null;
		}

		/// <summary>
		/// A null titleLabelFontValue means no local font has been set. The getter still asks the
		/// provider, which may supply a font from elsewhere.
		/// </summary>
		private Font titleLabelFont
		{
			get { return GetTitleLabelFont(); }
			set { titleLabelFontValue = value; }
		}
		/// <summary>
		/// Gets or sets the font for the axis labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the font for the axis labels.")]
		public Font LabelFont
		{
			get { return labelFont; }
			set 
			{
				if (labelFont != value)
				{
					labelFont = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetLabelFont()
		{
			labelFontValue = null;
		}

		private bool ShouldSerializeLabelFont()
		{
			return labelFontValue != null;
		}

		/// <summary>
		/// Reads come from the label font provider. A null labelFontValue marks the font as unset
		/// for serialization and reset.
		/// </summary>
		private Font labelFont
		{
			get { return GetLabelFont(); }
			set { labelFontValue = value; }
		}
		/// <summary>
		/// Gets or sets the start DateTime value for the axis scale.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the start DateTime value for the axis scale.")]
		public DateTime StartDateTime
		{
			get { return startDateTime; }
			set 
			{
				// DateTime equality compares ticks only, so values that differ only in Kind count
				// as equal and raise no change.
				if (startDateTime != value)
				{
					startDateTime = value;
					InvokeValueChanged();
				}
			}
		}

		/// <summary>
		/// DateTime.MinValue is the "not set" marker for the start date. Only other values are
		/// serialized.
		/// </summary>
		private void ResetStartDateTime()
		{
			startDateTime = DateTime.MinValue;
		}

		private bool ShouldSerializeStartDateTime()
		{
			return startDateTime != DateTime.MinValue;
		}
		/// <summary>
		/// Gets or sets the last DateTime value for the axis scale.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the last DateTime value for the axis scale.")]
		public DateTime EndDateTime
		{
			get { return endDateTime; }
			set 
			{
				if (endDateTime != value)
				{
					endDateTime = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetEndDateTime()
		{
			endDateTime = DateTime.MinValue;
		}

		/// <summary>
		/// The end date follows the same rule, where DateTime.MinValue means unset and is not
		/// written out.
		/// </summary>
		private bool ShouldSerializeEndDateTime()
		{
			return endDateTime != DateTime.MinValue;
		}
		/// <summary>
		/// Gets or sets the time span between adjacent DateTime intervals.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[Description("Gets or sets the time span between adjacent DateTime intervals.")]
		public TimeSpan TimeSpan
		{
			get { return timeSpan; }
			set 
			{
				if (timeSpan != value)
				{
					timeSpan = value;
					InvokeValueChanged();
				}
			}
		}

		private void ResetTimeSpan()
		{
			timeSpan = TimeSpan.Zero;
		}

		/// <summary>
		/// TimeSpan.Zero means no interval is set. The designer omits it and Reset restores it.
		/// </summary>
		private bool ShouldSerializeTimeSpan()
		{
			return timeSpan != TimeSpan.Zero;
		}

		/// <summary>
		/// These delegates let the owner supply inherited pens, brushes and fonts on demand. The
		/// internal properties call them without a null check, so they must be assigned before the
		/// public getters run.
		/// </summary>
		internal delegate Pen MajorTickPenProvider();
		internal delegate Pen MinorTickPenProvider();
		internal delegate Brush LabelBrushProvider();
		internal delegate Font LabelFontProvider();
		internal delegate Font TitleLabelFontProvider();
		internal delegate Font FontProvider();
		internal delegate Brush TitleLabelBrushProvider();

		/// <summary>
		/// Event handler for the InnerValueChanged event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler InnerValueChanged
		{
			// The accessors forward to the private delegate field, so OnValueChanged can invoke it
			// directly.
			add { innerValueChanged += value; }
			remove { innerValueChanged -= value; }
		}

		/// <summary>
		/// Duplicates the object.
		/// </summary>
		/// <returns>Reference to the clone.</returns>
		public object Clone()
		{
			// Starts from a freshly constructed instance, so any field not assigned below keeps
			// its constructor default rather than this object's value. The clone gets no
			// InnerValueChanged subscribers. The assignments write fields directly, so building
			// the clone raises no change notification.
			AxisSettings clone = new AxisSettings();

			clone.axisDelta = axisDelta;
			clone.title = title;
			clone.titleAlignment = titleAlignment;
			// The provider delegates are shared with the clone, not copied. Its public pens,
			// brushes and fonts therefore resolve through the same owner as this instance. A null
			// provider leaves the clone's provider null.
			if (GetMinorTickPen != null)
				clone.GetMinorTickPen = GetMinorTickPen;
			if (GetMajorTickPen != null)
				clone.GetMajorTickPen = GetMajorTickPen;
			if (GetLabelBrush != null)
				clone.GetLabelBrush = GetLabelBrush;
			if (GetTitleLabelBrush != null)
				clone.GetTitleLabelBrush = GetTitleLabelBrush;
			if (GetLabelFont != null)
				clone.GetLabelFont = GetLabelFont;
			if (GetTitleLabelFont != null)
				clone.GetTitleLabelFont = GetTitleLabelFont;
			// Brushes count as set unless they are a SolidBrush with an empty colour. Only set
			// brushes are cloned, so the clone's brush can be changed without touching this one.
			// Empty brushes keep the shared Chart.EmptyBrush that the constructor assigned.
			if (!BrushIsEmpty(titleLabelBrushValue))
				clone.titleLabelBrushValue = titleLabelBrushValue == null ? null : titleLabelBrushValue.Clone() as Brush;
			// Fonts are assigned by reference, not cloned, so the clone and this object hold the
			// same Font instance.
			if (titleLabelFontValue != null)
				clone.titleLabelFontValue = titleLabelFontValue;
			clone.titleOffset = titleOffset;
			clone.titleOrientation = titleOrientation;
			clone.titlePosition = titlePosition;
			clone.labelType = labelType;
			clone.axisLength = axisLength;
			clone.numberFormat = numberFormat;
			clone.axisFormat = axisFormat;
			clone.dataFormat = dataFormat;
			clone.dateTimeType = dateTimeType;
			clone.divisionCoef = divisionCoef;
			clone.divisionLabel = divisionLabel;
			clone.tickAlignment = tickAlignment;
			clone.majorTickLength = majorTickLength;
			clone.minorTickLength = minorTickLength;
			clone.minorTickCount = minorTickCount;
			clone.drawZero = drawZero;
			clone.endDateTime = endDateTime;
			// Pens are cloned only when set. Empty ones stay on the shared Chart.EmptyPen from the
			// constructor.
			if (!PenIsEmpty(majorTickPenValue))
				clone.majorTickPenValue = majorTickPenValue == null ? null : majorTickPenValue.Clone() as Pen;
			if (!PenIsEmpty(minorTickPenValue))
				clone.minorTickPenValue = minorTickPenValue == null ? null : minorTickPenValue.Clone() as Pen;
			// Label brushes follow the same rule as the title brush. They are cloned only when
			// BrushIsEmpty is false.
			if (!BrushIsEmpty(labelBrushValue))
				clone.labelBrushValue = labelBrushValue == null ? null : labelBrushValue.Clone() as Brush;
			if (labelFontValue != null)
				clone.labelFontValue = labelFontValue;
			clone.labelPrefix = labelPrefix;
			clone.labelAlignment = labelAlignment;
			clone.outerLabels = outerLabels;
			clone.labelOffset = labelOffset;
			clone.labelSpan = labelSpan;
			clone.labelSuffix = labelSuffix;
			clone.maxValue = maxValue;
			clone.minValue = minValue;
			clone.axisRotation = axisRotation;
			clone.startDateTime = startDateTime;
			clone.timeSpan = timeSpan;
			clone.drawTicksUniformly = drawTicksUniformly;
			clone.labelSeriesIndex = labelSeriesIndex;
			clone.drawAllSeriesLabels = drawAllSeriesLabels;
			clone.DefaultDrawZero = DefaultDrawZero;
			clone.DefaultAxisLabelType = DefaultAxisLabelType;
			clone.DefaultTitleLabelOrientation = DefaultTitleLabelOrientation;

			return clone;
		}

		/// <summary>
		/// Returns true only for a SolidBrush whose colour is Color.Empty. Null brushes and brushes
		/// of any other type count as non-empty. So a null brush is treated as set, and the caller
		/// copies it as null.
		/// </summary>
		private bool BrushIsEmpty(Brush brush)
		{
			if (brush != null)
			{
				if (brush as SolidBrush == null)
					return false;
				else if ((brush as SolidBrush).Color.IsEmpty)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Emptiness is judged only by colour. A pen with an empty colour is the unset marker,
		/// whatever its width or style.
		/// </summary>
		private bool PenIsEmpty(Pen pen)
		{
			if (pen != null && pen.Color.IsEmpty)
				return true;

			return false;
		}
	}
}
