using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Settings of one level of ticks on a scale: how many there are, their shape, size and place,
	/// and the look of their labels. A change of any setting rebuilds the ticks of the scales
	/// that use it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class TickSettings
	{
		int? count;
		float step = float.NaN;
		Length? tickWidth;
		Length? tickHeight;
		Length tickOffset;
		Alignment tickAlignment = Alignment.InnerInside;
		TickShape? tickShape;
		string customTickShape;
		bool? showTicks;
		bool? showLabels;
		Length labelOffset = new Length(12, LengthType.Relative);
		Alignment labelAlignment = Alignment.InnerInside;
		LabelRotation labelRotation = LabelRotation.None;
		string labelFormat;
		string fontFamily = "Arial";
		Length? fontSize;
		FontStyle? fontStyle;
		Color labelForeground = Color.Black;
		IxvoTran.Drawing.Brush fill;
		IxvoTran.Drawing.Pen stroke;
		DisplayType showMaxValueTick = DisplayType.Auto;
		ObservableCollection<CustomInterval> customIntervals = new ObservableCollection<CustomInterval>();

		/// <summary>
		/// Gets the level of ticks these settings are for.
		/// </summary>
		public abstract TickType TickType { get; }

		#region Defaults

		internal abstract int DefaultCount { get; }

		internal abstract Length DefaultTickWidth { get; }

		internal abstract Length DefaultTickHeight { get; }

		internal abstract bool DefaultShowTicks { get; }

		internal abstract bool DefaultShowLabels { get; }

		internal abstract Length DefaultFontSize { get; }

		internal abstract FontStyle DefaultFontStyle { get; }

		internal abstract TickShape DefaultTickShape { get; }

		#endregion

		/// <summary>
		/// Gets or sets the number of ticks: on the whole scale for major ticks, between two ticks
		/// of the level above for the others. Used when <see cref="Step"/> is not set.
		/// </summary>
		[Description("The number of ticks on the scale or between two ticks of the level above.")]
		public int Count
		{
			get { return count ?? DefaultCount; }
			set { if (Count != value) { count = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the distance between two ticks, in scale values; NaN or 0 divides the
		/// range into <see cref="Count"/> parts instead.
		/// </summary>
		[DefaultValue(float.NaN), Description("The distance between two ticks in scale values.")]
		public float Step
		{
			get { return step; }
			set { if (!step.Equals(value)) { step = value; OnChanged(); } }
		}

		[Description("The width of the ticks.")]
		public Length TickWidth
		{
			get { return tickWidth ?? DefaultTickWidth; }
			set { if (TickWidth != value) { tickWidth = value; OnChanged(); } }
		}

		[Description("The height of the ticks.")]
		public Length TickHeight
		{
			get { return tickHeight ?? DefaultTickHeight; }
			set { if (TickHeight != value) { tickHeight = value; OnChanged(); } }
		}

		[DefaultValue(typeof(Length), "0"), Description("The offset of the ticks from the position their alignment gives.")]
		public Length TickOffset
		{
			get { return tickOffset; }
			set { if (tickOffset != value) { tickOffset = value; OnChanged(); } }
		}

		[DefaultValue(Alignment.InnerInside), Description("The alignment of the ticks relative to the scale.")]
		public Alignment TickAlignment
		{
			get { return tickAlignment; }
			set { if (tickAlignment != value) { tickAlignment = value; OnChanged(); } }
		}

		[Description("The shape of the ticks.")]
		public TickShape TickShape
		{
			get { return tickShape ?? DefaultTickShape; }
			set { if (TickShape != value) { tickShape = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the path data of the ticks when <see cref="TickShape"/> is Custom.
		/// </summary>
		[DefaultValue(null), Description("The path data of the ticks when TickShape is Custom.")]
		public string CustomTickShape
		{
			get { return customTickShape; }
			set { if (customTickShape != value) { customTickShape = value; OnChanged(); } }
		}

		[Description("Specifies whether the ticks are shown.")]
		public bool ShowTicks
		{
			get { return showTicks ?? DefaultShowTicks; }
			set { if (ShowTicks != value) { showTicks = value; OnChanged(); } }
		}

		[Description("Specifies whether the tick labels are shown.")]
		public bool ShowLabels
		{
			get { return showLabels ?? DefaultShowLabels; }
			set { if (ShowLabels != value) { showLabels = value; OnChanged(); } }
		}

		[DefaultValue(typeof(Length), "12%"), Description("The offset of the labels from the position their alignment gives.")]
		public Length LabelOffset
		{
			get { return labelOffset; }
			set { if (labelOffset != value) { labelOffset = value; OnChanged(); } }
		}

		[DefaultValue(Alignment.InnerInside), Description("The alignment of the labels relative to the scale.")]
		public Alignment LabelAlignment
		{
			get { return labelAlignment; }
			set { if (labelAlignment != value) { labelAlignment = value; OnChanged(); } }
		}

		[DefaultValue(LabelRotation.None), Description("How the labels are rotated.")]
		public LabelRotation LabelRotation
		{
			get { return labelRotation; }
			set { if (labelRotation != value) { labelRotation = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the format of the label values, as for <see cref="float.ToString(string)"/>.
		/// </summary>
		[DefaultValue(null), Description("The format of the label values.")]
		public string LabelFormat
		{
			get { return labelFormat; }
			set { if (labelFormat != value) { labelFormat = value; OnChanged(); } }
		}

		[DefaultValue("Arial"), Description("The font family of the labels.")]
		public string FontFamily
		{
			get { return fontFamily; }
			set { if (fontFamily != value) { fontFamily = value; OnChanged(); } }
		}

		[Description("The font size of the labels.")]
		public Length FontSize
		{
			get { return fontSize ?? DefaultFontSize; }
			set { if (FontSize != value) { fontSize = value; OnChanged(); } }
		}

		[Description("The font style of the labels.")]
		public FontStyle FontStyle
		{
			get { return fontStyle ?? DefaultFontStyle; }
			set { if (FontStyle != value) { fontStyle = value; OnChanged(); } }
		}

		[DefaultValue(typeof(Color), "Black"), Description("The color of the labels.")]
		public Color LabelForeground
		{
			get { return labelForeground; }
			set { if (labelForeground != value) { labelForeground = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the fill of the ticks; null lets them take the scale's.
		/// </summary>
		[DefaultValue(null), Description("The fill of the ticks.")]
		public IxvoTran.Drawing.Brush Fill
		{
			get { return fill; }
			set { if ((object)fill != (object)value) { fill = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the stroke of the ticks; null lets them take the scale's.
		/// </summary>
		[DefaultValue(null), Description("The stroke of the ticks.")]
		public IxvoTran.Drawing.Pen Stroke
		{
			get { return stroke; }
			set { if ((object)stroke != (object)value) { stroke = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets whether a tick stands at the scale's maximum value when the steps do not
		/// end there. Only the major settings are consulted.
		/// </summary>
		[DefaultValue(DisplayType.Auto), Description("Specifies whether a tick is shown at the maximum value of the scale.")]
		public DisplayType ShowMaxValueTick
		{
			get { return showMaxValueTick; }
			set { if (showMaxValueTick != value) { showMaxValueTick = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets the value ranges whose ticks take a fill, stroke and label color of their own.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The value ranges whose ticks take their own colors.")]
		public ObservableCollection<CustomInterval> CustomIntervals
		{
			get { return customIntervals; }
		}

		/// <summary>
		/// Occurs when a setting changes.
		/// </summary>
		internal event EventHandler Changed;

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return TickType.ToString();
		}
	}
}
