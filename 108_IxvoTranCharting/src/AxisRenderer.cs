using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Base class for all axis renderers.
	/// </summary>
	public abstract class AxisRenderer : Component
	{
		#region Properties

		internal SeriesRangeCalculator labelTextCache = new SeriesRangeCalculator();

		/// <summary>
		/// Gets the axis associated with this renderer.
		/// </summary>
		public Axis Axis
		{
			get;
			private set;
		}

		bool pin;
		/// <summary>
		/// Gets or sets whether to pin the axis origin to the origin point.
		/// </summary>
		public bool PinLabels
		{
			get { return pin; }
			set
			{
				if (pin != value)
				{
					pin = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Without PinLabels the given value is formatted. With PinLabels the value is ignored and
		/// rebuilt from the index as min + interval * index, for example 0 + 25 * 3 = 75.
		/// CustomFormat writes the number through the composite format "{0}".
		/// </summary>
		internal string FormatLabel(int index, double value, RenderContext context)
		{
			Axis axis = EffectiveAxis(context);

			if (!PinLabels)
			{
				return axis.CustomFormat == null
					? value.ToString(axis.NumberFormat)
					: String.Format(axis.CustomFormat, Strings.DefaultIFormatProvider, value);
			}

			double min = axis.EffectiveMinValue;
			double interval = axis.EffectiveInterval;

			double curValue = min + interval * index;
			return axis.CustomFormat == null
				? curValue.ToString(axis.NumberFormat)
				: String.Format(axis.CustomFormat, Strings.DefaultIFormatProvider, curValue);
		}

		/// <summary>
		/// Gets or sets the series container to label the axis with.
		/// </summary>
		public SeriesContainer LabelsSource { get; set; }

		bool showCoordinates = true;
		/// <summary>
		/// Gets or sets whether to show the numeric coordinates near the axis.
		/// </summary>
		public bool ShowCoordinates
		{
			get { return showCoordinates; }
			set
			{
				if (showCoordinates != value)
				{
					showCoordinates = value;
					InvalidateLayout();
				}
			}
		}

		bool showSeriesLabels;
		/// <summary>
		/// Gets or sets whether to show the labels of the series near the axis.
		/// </summary>
		public bool ShowSeriesLabels
		{
			get { return showSeriesLabels; }
			set
			{
				if (showSeriesLabels != value)
				{
					showSeriesLabels = value;
					InvalidateLayout();
				}
			}
		}

		bool showTicks;
		/// <summary>
		/// Gets or sets whether to show ticks on the axis.
		/// </summary>
		public bool ShowTicks
		{
			get { return showTicks; }
			set
			{
				if (showTicks != value)
				{
					showTicks = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Unlike the other setters, this one invalidates layout even when the value is unchanged.
		/// </summary>
		double tickLength = 5;
		/// <summary>
		/// Gets a value indicating the length of axis ticks.
		/// </summary>
		public double TickLength
		{
			get { return tickLength; }
			set
			{
				tickLength = value;
				InvalidateLayout();
			}
		}

		double labelRotAngle = 0.0;
		/// <summary>
		/// Gets or sets a value indicating the axis label rotation in radians.
		/// </summary>
		public double LabelRotationAngle
		{
			get { return labelRotAngle; }
			set
			{
				labelRotAngle = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets the axis renderer font, or the font of the current theme if not set.
		/// </summary>
		protected internal Font EffectiveLabelFont(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisLabels);
			// The fallback order is the renderer's own setting, then the theme, then a built-in
			// resource name.
			string fontName = LabelFontName ?? ts.FontName ?? StringResources.GetString(18588);
			// When LabelFontSize is unset, the theme's FontSize must have a value, or .Value
			// throws. The same holds for FontStyle.
			double fontSize = LabelFontSize.HasValue ? LabelFontSize.Value : ts.FontSize.Value;
			FontStyle fontStyle = LabelFontStyle.HasValue ? LabelFontStyle.Value : ts.FontStyle.Value;
			// A new Font is returned on every call, and the caller must dispose it.
#if XAMARIN
			return GdiNames.CreateFont(fontName, (float)fontSize, fontStyle);
#else
			return new Font(fontName, (float)fontSize, fontStyle);
#endif
		}

		/// <summary>
		/// Gets the axis renderer label brush, or the brush of the current theme if not set.
		/// </summary>
#if MAUI || XAMARIN
		protected internal Brush EffectiveLabelBrush(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisLabels);
			return LabelBrush ?? ts.TextBrush;
		}
#else
		protected internal System.Drawing.Brush EffectiveLabelBrush(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisLabels);
			// The GDI brush is created over an empty rectangle and belongs to the caller.
			return (LabelBrush ?? ts.TextBrush)
				.CreateGdiBrush(RectangleF.Empty);
		}
#endif

		/// <summary>
		/// Gets the axis renderer font, or the font of the current theme if not set.
		/// </summary>
		protected internal Font EffectiveTitleFont(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisTitle);
			// This follows the same fallback order as the label font, using the AxisTitle style.
			string fontName = TitleFontName ?? ts.FontName ?? StringResources.GetString(18580);
			double fontSize = TitleFontSize.HasValue ? TitleFontSize.Value : ts.FontSize.Value;
			FontStyle fontStyle = TitleFontStyle.HasValue ? TitleFontStyle.Value : ts.FontStyle.Value;
#if XAMARIN
			return GdiNames.CreateFont(fontName, (float)fontSize, fontStyle);
#else
			return new Font(fontName, (float)fontSize, fontStyle);
#endif
		}

		/// <summary>
		/// Gets the axis renderer title brush, or the brush of the current theme if not set.
		/// </summary>
#if MAUI || XAMARIN
		protected internal Brush EffectiveTitleBrush(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisTitle);
			return TitleBrush ?? ts.TextBrush;
		}
#else
		protected internal System.Drawing.Brush EffectiveTitleBrush(RenderContext context)
		{
			TextStyle ts = context.TextStyle(TextStyleHint.AxisTitle);
			return (TitleBrush ?? ts.TextBrush)
				.CreateGdiBrush(RectangleF.Empty);
		}
#endif

		IxvoTran.Drawing.Brush labelBrush;
		/// <summary>
		/// Gets or sets the brush used to render the labels.
		/// </summary>
		public IxvoTran.Drawing.Brush LabelBrush
		{
			get { return labelBrush; }
			set
			{
				if (labelBrush == value)
					return;
				labelBrush = value;
				// A brush change only repaints, because colour doesn't affect size. Font and
				// padding setters invalidate layout, because text size changes the layout.
				Invalidate();
			}
		}

		string labelFontName;
		/// <summary>
		/// Gets or sets the font name used to render the labels.
		/// </summary>
		public string LabelFontName
		{
			get { return labelFontName; }
			set
			{
				if (labelFontName == value)
					return;
				labelFontName = value;
				InvalidateLayout();
			}
		}

		double? labelFontSize;
		/// <summary>
		/// Gets or sets the font size used to render the labels.
		/// </summary>
		public double? LabelFontSize
		{
			get { return labelFontSize; }
			set
			{
				if (labelFontSize == value)
					return;
				labelFontSize = value;
				InvalidateLayout();
			}
		}

		FontStyle? labelFontStyle;
		/// <summary>
		/// Gets or sets the font style used to render the labels.
		/// </summary>
		public FontStyle? LabelFontStyle
		{
			get { return labelFontStyle; }
			set
			{
				if (labelFontStyle == value)
					return;
				labelFontStyle = value;
				InvalidateLayout();
			}
		}

		double labelPadding = 5;
		/// <summary>
		/// Gets or sets the padding between labels and axis.
		/// </summary>
		public double LabelPadding
		{
			get { return labelPadding; }
			set
			{
				if (labelPadding == value)
					return;
				labelPadding = value;
				InvalidateLayout();
			}
		}

		IxvoTran.Drawing.Brush titleBrush;
		/// <summary>
		/// Gets or sets the brush used to render the title.
		/// </summary>
		public IxvoTran.Drawing.Brush TitleBrush
		{
			get { return titleBrush; }
			set
			{
				if (titleBrush == value)
					return;
				titleBrush = value;
				Invalidate();
			}
		}

		string titleFontName;
		/// <summary>
		/// Gets or sets the font name used to render the title.
		/// </summary>
		public string TitleFontName
		{
			get { return titleFontName; }
			set
			{
				if (titleFontName == value)
					return;
				titleFontName = value;
				InvalidateLayout();
			}
		}

		double? titleFontSize;
		/// <summary>
		/// Gets or sets the font size used to render the title.
		/// </summary>
		public double? TitleFontSize
		{
			get { return titleFontSize; }
			set
			{
				if (titleFontSize == value)
					return;
				titleFontSize = value;
				InvalidateLayout();
			}
		}

		FontStyle? titleFontStyle;
		/// <summary>
		/// Gets or sets the font style used to render the title.
		/// </summary>
		public FontStyle? TitleFontStyle
		{
			get { return titleFontStyle; }
			set
			{
				if (titleFontStyle == value)
					return;
				titleFontStyle = value;
				InvalidateLayout();
			}
		}

		IxvoTran.Drawing.Brush axisStroke;
		/// <summary>
		/// Gets or sets the brush used to render the axis.
		/// </summary>
		public IxvoTran.Drawing.Brush AxisStroke
		{
			get { return axisStroke; }
			set
			{
				if (axisStroke != value)
				{
					axisStroke = value;
					Invalidate();
				}
			}
		}

		double? axisStrokeThickness;
		/// <summary>
		/// Gets or sets the thickness of the axis line.
		/// </summary>
		public double? AxisStrokeThickness
		{
			get { return axisStrokeThickness; }
			set
			{
				if (axisStrokeThickness != value)
				{
					axisStrokeThickness = value;
					Invalidate();
				}
			}
		}

		DashStyle? axisDashStyle;
		/// <summary>
		/// Gets or sets the dash style of the axis.
		/// </summary>
		public DashStyle? AxisStrokeDashStyle
		{
			get { return axisDashStyle; }
			set
			{
				if (axisDashStyle != value)
				{
					axisDashStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// This returns the component's full bounds, which serve as the brush area for the axis
		/// pen.
		/// </summary>
		RectangleF GetPen()
		{
			return new RectangleF(0, 0, (float)ActualWidth, (float)ActualHeight);
		}
        #endregion

        #region Performing custom effects
        /// <summary>
        /// Gets the pen used to render the axis.
        /// </summary>
#if MAUI || XAMARIN
        protected internal Pen EffectivePen(RenderContext context)
        {
            return new Pen(EffectiveAxisStroke(context), EffectiveAxisStrokeThickness(context))
            {
                DashStyle = EffectiveAxisDashStyle(context)
            };
        }
#else
        protected internal System.Drawing.Pen EffectivePen(RenderContext context)
        {
            // A new Pen is returned on every call, and the caller must dispose it.
            using (System.Drawing.Brush gdiBrush = EffectiveAxisStroke(context).CreateGdiBrush(GetPen()))
            {
                return new System.Drawing.Pen(gdiBrush,
				(float)EffectiveAxisStrokeThickness(context))
                { 
                    DashStyle = EffectiveAxisDashStyle(context)
                };
            }
        }
#endif

		/// <summary>
		/// Obtains axes brush in use by the renderer.
		/// </summary>
		/// <param name="context">Render context.</param>
		protected IxvoTran.Drawing.Brush EffectiveAxisStroke(RenderContext context)
		{
			return AxisStroke ?? context.Theme.AxisStroke;
		}

		/// <summary>
		/// Obtains axes stroke thickness in use by the renderer.
		/// </summary>
		/// <param name="context">Render context.</param>
		protected double EffectiveAxisStrokeThickness(RenderContext context)
		{
			if (AxisStrokeThickness == null)
				return context.Theme.AxisStrokeThickness;
			return AxisStrokeThickness.Value;
		}

		/// <summary>
		/// Obtains axes stroke dash style in use by the renderer.
		/// </summary>
		/// <param name="context">Render context.</param>
		protected DashStyle EffectiveAxisDashStyle(RenderContext context)
		{
			if (AxisStrokeDashStyle == null)
				return context.Theme.AxisStrokeDashStyle;
			return AxisStrokeDashStyle.Value;
		}
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisRenderer"/> class.
        /// </summary>
        /// <param name="axis">Axis object.</param>
        protected AxisRenderer(Axis axis)
        {
            Axis = axis;
			// Any property change on the axis re-lays out this renderer.
			axis.PropertyChanged += axis_PropertyChanged;

            // These are set through the properties, so the defaults also invalidate layout.
            // ShowCoordinates already defaults to true through its field.
            ShowSeriesLabels = true;
            ShowTicks = true;
        }

		void axis_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			InvalidateLayout();
		}

		/// <summary>
		/// Gets the effective axis for the renderer.
		/// </summary>
		/// <param name="context">Render context.</param>
		protected abstract Axis EffectiveAxis(RenderContext context);
    }
}
