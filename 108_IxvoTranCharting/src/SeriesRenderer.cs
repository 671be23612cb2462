using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Threading;

using IxvoTran.Common;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renderer for charts.
	/// </summary>
	public abstract class SeriesRenderer : SeriesContainer, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared fallbacks for every renderer, returned when no style in the chain supplies a
		/// brush.
		/// </summary>
		private static IxvoTran.Drawing.Brush seriesFill = new IxvoTran.Drawing.SolidBrush(Color.White);
		private static IxvoTran.Drawing.Brush seriesStroke = new IxvoTran.Drawing.SolidBrush(Color.White);

		private SeriesStyle seriesStyle;
		private LabelKinds dataLabels = LabelKinds.All;
		private PropertyChangedEventHandler propertyChanged;

		private string labelFontName;
		private Nullable<double> labelFontSize;
		private Nullable<FontStyle> labelFontStyle;
		private IxvoTran.Drawing.Brush labelBrush;

		private bool showHighlight;
		private bool showToolTips;

		private EventHandler dataChanged;

		/// <summary>
		/// Reads the series' values along the domain dimension and finds their ranges.
		/// </summary>
		internal SeriesRangeCalculator RangeCalculator = new SeriesRangeCalculator();

		/// <summary>
		/// Creates a new renderer with default properties.
		/// </summary>
		public SeriesRenderer()
		{
			this.showHighlight = true;
			this.showToolTips = true;
		}

		/// <summary>
		/// Returns the fill brush assigned to the series.
		/// </summary>
		public IxvoTran.Drawing.Brush EffectiveFill(int seriesIndex, int dataIndex, RenderContext context)
		{
			// The search stops at the first style whose Fill is non-null, so a style defining only
			// Stroke does not hide a theme fill.
			var style = this.SearchStyle(
				style => style.Fill(seriesIndex, dataIndex) != null, context);

			return style != null ? style.Fill(seriesIndex, dataIndex) : seriesFill;
		}

		/// <summary>
		/// Returns the stroke (line) brush assigned to the series.
		/// </summary>
		public IxvoTran.Drawing.Brush EffectiveStroke(int seriesIndex, int dataIndex, RenderContext context)
		{
			var style = this.SearchStyle(
				style => style.Stroke(seriesIndex, dataIndex) != null, context);

			return style != null ? style.Stroke(seriesIndex, dataIndex) : seriesStroke;
		}

		/// <summary>
		/// Returns the thickness used to draw the line (stroke) of the series.
		/// </summary>
		public double EffectiveStrokeThickness(int seriesIndex, int dataIndex, RenderContext context)
		{
			var style = this.SearchStyle(
				style => style.StrokeThickness(seriesIndex, dataIndex).HasValue, context);

			// Falls back to 1 pixel; AdjustDataRange adds this value to the padding.
			return style != null ? style.StrokeThickness(seriesIndex, dataIndex).Value : 1;
		}

		/// <summary>
		/// Returns the <see cref="System.Drawing.Drawing2D.DashStyle"/> used to draw the line of the series.
		/// </summary>
#if MAUI || XAMARIN
		protected DashStyle EffectiveStrokeDashStyle(int seriesIndex, int dataIndex, RenderContext context)
#else
		protected System.Drawing.Drawing2D.DashStyle EffectiveStrokeDashStyle(int seriesIndex, int dataIndex, RenderContext context)
#endif
		{
			var style = this.SearchStyle(
				style => style.StrokeDashStyle(seriesIndex, dataIndex).HasValue, context);

			// Solid (0 in both flavours' DashStyle) when no style sets one.
			return style != null ? style.StrokeDashStyle(seriesIndex, dataIndex).Value : default;
		}

		/// <summary>
		/// Creates a <see cref="System.Drawing.Pen"/> which may be used to draw the line of the series.
		/// </summary>
		protected IxvoTran.Drawing.Pen EffectiveStrokePen(int seriesIndex, int dataIndex, RenderContext context)
		{
			// A new pen is made on each call, and each call searches styles three times.
			return new IxvoTran.Drawing.Pen(
				EffectiveStroke(seriesIndex, dataIndex, context),
				(float)EffectiveStrokeThickness(seriesIndex, dataIndex, context))
				{
					DashStyle = EffectiveStrokeDashStyle(seriesIndex, dataIndex, context)
				};
		}

		/// <summary>
		/// Gets or sets the style used to format the rendering of the series.
		/// </summary>
		public SeriesStyle SeriesStyle
		{
			get { return seriesStyle; }
			set { seriesStyle = value; }
		}

		/// <summary>
		/// Searches for style up the control tree until the provided style delegate returns true, 
		/// and finally returns the default style assigned to the chart.
		/// </summary>
		/// <param name="check">Provides the checking method for the style.</param>
		/// <remarks>The returned value could be null in two cases: if the provided style check 
		/// does not succeed for any styles, as well as when there is no chart with default style.
		/// </remarks>
		public SeriesStyle SearchStyle(StyleCheck check, RenderContext context)
		{
			// Search order is renderer style, then the plot's style when the component is a Plot,
			// then the theme; the first style that passes the check wins.
			if (this.SeriesStyle != null)
				if (check(seriesStyle))
					return this.SeriesStyle;

			var plot = context.Component as Plot;
			if (plot != null && plot.SeriesStyle != null)
				if (check(plot.SeriesStyle))
					return plot.SeriesStyle;

			// Unlike the earlier steps, this passes the theme's SeriesStyle to the check without a
			// null test.
			if (context.Theme != null && check(context.Theme.SeriesStyle))
				return context.Theme.SeriesStyle;

			return null;
		}

		/// <summary>
		/// Handles the rendering of the series.
		/// </summary>
		protected internal virtual void Draw(RenderContext context)
		{
		}

		/// <summary>
		/// Handles drawing of HitResult, usually a selection mark and/or tool tips.
		/// </summary>
		protected internal virtual void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			// Resets tooltip state for each highlight pass; overrides call this first and then set
			// it again through SetToolTip.
			context.drawTooltip = false;
		}

		/// <summary>
		/// Sets the ToolTip data of the control.
		/// </summary>
		protected internal virtual void SetToolTip(string text, PointD location, RenderContext context)
		{
			ToolTip.Text = text;
			ToolTip.Position = location;

			context.drawTooltip = true;
		}

		/// <summary>
		/// Return HitResult if the object is clicked.
		/// </summary>
		public virtual HitResult HitTest(RenderContext context, PointD location)
		{
			return null;
		}

		/// <summary>
		/// The object closest to the given point.
		/// </summary>
		public virtual HitResult NearestElement(RenderContext context, PointD location)
		{
			return null;
		}

		/// <summary>
		/// Zero inside or on the rectangle; otherwise the distance to its edge from Utilities.
		/// </summary>
		internal float DistanceToRectangle(PointF p, RectangleF r)
		{
			if (r.Contains(p))
				return 0;
			return Utilities.DistToRect(p, r);
		}

		internal float DistanceToRoundShape(PointF p, RectangleF r, PointF center, float radius)
		{
			if (Utilities.PointInEllipse(p, r))
				return 0;
			// Distance to the circle's edge: a pointer 8 px from the centre with radius 5 gives 3.
			return Utilities.Distance(p, center) - radius;
		}

		/// <summary>
		/// Measures the range of all visible series in the renderer.
		/// </summary>
		protected internal virtual void MeasureDataRange(RenderContext context)
		{
		}

		/// <summary>
		/// Override this if your renderer can adjust the data bindings of the axes. Do not call this if hit testing
		/// only because it tampers with the axes.
		/// </summary>
		protected internal virtual void AdjustDataRange(RenderContext context)
		{
		}

		/// <summary>
		/// Prepares the renderer for internal measuments.
		/// </summary>
		public virtual void StartMeasureData(RenderContext context)
		{
		}

		/// <summary>
		/// Gets or set the name of the font used to draw data labels.
		/// </summary>
		public string LabelFontName
		{
			get { return this.labelFontName; }
			set
			{
				if (labelFontName != value)
				{
					this.labelFontName = value;

					this.OnPropertyChanged("LabelFontName");
				}
			}
		}

		/// <summary>
		/// Gets or set the size of the font used to draw data labels.
		/// </summary>
		public Nullable<double> LabelFontSize
		{
			get
			{
				return this.labelFontSize;
			}
			set
			{
				if (this.labelFontSize != value)
				{
					this.labelFontSize = value;
					this.OnPropertyChanged("LabelFontSize");
				}
			}
		}

		/// <summary>
		/// Gets or set the style of the font used to draw data labels.
		/// </summary>
		public Nullable<FontStyle> LabelFontStyle
		{
			get { return this.labelFontStyle; }
			set
			{
				if (labelFontStyle != value)
				{
					this.labelFontStyle = value;
					this.OnPropertyChanged("LabelFontStyle");
				}
			}
		}

		/// <summary>
		/// Gets or set the brush used to draw data labels.
		/// </summary>
		public IxvoTran.Drawing.Brush LabelBrush
		{
			get { return labelBrush; }
			set
			{
				if (labelBrush != value)
				{
					labelBrush = value;
					this.OnPropertyChanged("LabelBrush");
				}
			}
		}

		/// <summary>
		/// Gets or sets the kinds of data labels the renderer will display.
		/// </summary>
		/// <remarks>
		/// All kinds of data labels are enabled by default.
		/// </remarks>
		public LabelKinds ShowDataLabels
		{
			get { return this.dataLabels; }
			set
			{
				if (dataLabels != value)
				{
					dataLabels = value;
					this.OnPropertyChanged("ShowDataLabels");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether highlights will be rendered.
		/// </summary>
		public bool ShowHighlight
		{
			get { return this.showHighlight; }
			set
			{
				if (this.showHighlight != value)
				{
					this.showHighlight = value;
					this.OnPropertyChanged("ShowHighlight");
				}
			}
		}

		/// <summary>
		/// Gets of sets whether tool tips will be displayed for the series.
		/// </summary>
		public bool ShowToolTips
		{
			get { return this.showToolTips; }
			set
			{
				if (this.showToolTips != value)
				{
					this.showToolTips = value;
					this.OnPropertyChanged("ShowToolTips");
				}
			}
		}

		internal bool CanShowLabel(Series series, LabelKinds kind)
		{
			// Both the series and the renderer must allow the kind; either one alone hides the
			// label.
			return (series.SupportedLabels & kind) != 0 && (this.ShowDataLabels & kind) != 0;
		}

		/// <summary>
		/// Returns a <see cref="System.Drawing.Font"/> which may be used to draw the data labels of the series.
		/// </summary>
		protected internal Font EffectiveLabelFont(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			// Fallback chain: renderer value, then text style, then Verdana.
			string fontName = this.LabelFontName ?? style.FontName ?? "Verdana";
			// When the renderer leaves size or style unset, the text style must supply them, or
			// .Value throws.
			double fontSize = this.LabelFontSize.HasValue ?
				this.LabelFontSize.Value : style.FontSize.Value;
			FontStyle fontStyle = this.LabelFontStyle.HasValue ?
				this.LabelFontStyle.Value : style.FontStyle.Value;

#if XAMARIN
			return GdiNames.CreateFont(fontName, (float)fontSize, fontStyle);
#else
			return new Font(fontName, (float)fontSize, fontStyle);
#endif
		}

		/// <summary>
		/// Returns a <see cref="System.Drawing.Brush"/> which is used to draw the data labels of the series.
		/// </summary>
#if MAUI || XAMARIN
		protected internal Brush EffectiveLabelBrush(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			return this.labelBrush ?? style.TextBrush;
		}

		protected internal Brush EffectiveLabelBackground(RenderContext context)
		{
			return context.TextStyle(TextStyleHint.DataLabels).Background;
		}

		protected internal Pen EffectiveLabelBorderPen(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			if (style.BorderStroke != null)
			{
				var pen = new Pen(style.BorderStroke, 1);

				if (style.BorderStrokeThickness != null)
					pen.Width = style.BorderStrokeThickness.Value;

				if (style.BorderStrokeDashStyle != null)
					pen.DashStyle = style.BorderStrokeDashStyle.Value;

				return pen;
			}
			return null;
		}
#else
		protected internal System.Drawing.Brush EffectiveLabelBrush(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			// Empty bounds are passed, so gradient brushes get no real size here.
			return ((this.labelBrush != null) ? this.labelBrush : style.TextBrush).CreateGdiBrush(RectangleF.Empty);
		}

		/// <summary>
		/// Returns a <see cref="System.Drawing.Brush"/> which is used to draw the data labels background of the series.
		/// </summary>
		protected internal System.Drawing.Brush EffectiveLabelBackground(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			if (style.Background != null)
				return style.Background.CreateGdiBrush(RectangleF.Empty);
			return null;
		}

		/// <summary>
		/// Returns a <see cref="System.Drawing.Pen"/> which is used to draw the data labels of the series.
		/// </summary>
		protected internal System.Drawing.Pen EffectiveLabelBorderPen(RenderContext context)
		{
			var style = context.TextStyle(TextStyleHint.DataLabels);
			if (style.BorderStroke != null)
			{
				// Width and dash style are applied only when the style sets them; otherwise the
				// Pen defaults remain.
				var pen = new System.Drawing.Pen(style.BorderStroke.CreateGdiBrush(RectangleF.Empty));

				if (style.BorderStrokeThickness != null)
					pen.Width = (float)style.BorderStrokeThickness.Value;

				if (style.BorderStrokeDashStyle != null)
					pen.DashStyle = style.BorderStrokeDashStyle.Value;

				return pen;
			}
			return null;
		}
#endif

		/// <summary>
		/// Creates a new TextRenderer object.
		/// </summary>
		protected internal TextRenderer CreateTextRenderer(RenderContext context)
		{
			// The font and brushes made here go to the TextRenderer, which the caller disposes.
			return new TextRenderer(context,
				this.EffectiveLabelFont(context),
				this.EffectiveLabelBrush(context),
				this.EffectiveLabelBackground(context),
				this.EffectiveLabelBorderPen(context));
		}

		internal virtual bool IsDataDriven()
		{
			return false;
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChanged != null)
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Occurs when the value of a property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler initial, computed;
				// A lock-free add: retry until no other thread changed the delegate between
				// reading and swapping.
				do
				{
					initial = this.propertyChanged;
					computed = (PropertyChangedEventHandler)Delegate.Combine(initial, value);
				}
				while (Interlocked.CompareExchange(ref this.propertyChanged, computed, initial) != initial);
			}
			remove
			{
				PropertyChangedEventHandler initial, computed;
				do
				{
					initial = this.propertyChanged;
					computed = (PropertyChangedEventHandler)Delegate.Remove(initial, value);
				}
				while (Interlocked.CompareExchange(ref this.propertyChanged, computed, initial) != initial);
			}
		}

		/// <summary>
		/// Returns the number of dimensions the plot needs to use for scaling.
		/// </summary>
		public int DomainDimension(Series series)
		{
			// The series argument is ignored, so every series gets the same value.
			return RangeCalculator.DomainDimension;
		}

		/// <summary>
		/// Returns an enumerator with all series instance in the renderer.
		/// </summary>
		/// <remarks>
		/// This may be a nested renderer with its own series container.
		/// </remarks>
		public abstract IEnumerable<Series> EnumSeries();

		/// <summary>
		/// Subscribes for series data changes.
		/// </summary>
		protected void Subscribe(Series series)
		{
			// Calling Subscribe twice adds the handler twice, and one Unsubscribe removes only one
			// copy.
			if (series != null)
				series.DataChanged += new EventHandler(OnSeriesDataChanged);
		}

		/// <summary>
		/// Unsubscribes from series data changes.
		/// </summary>
		protected void Unsubscribe(Series series)
		{
			if (series != null)
				series.DataChanged -= new EventHandler(OnSeriesDataChanged);
		}

		/// <summary>
		/// Required to invalidate chart when series data changed and vice versa.
		/// </summary>
		protected void OnSeriesDataChanged(object sender, EventArgs e)
		{
			// Forwards any series change as raised by this renderer, so listeners see the renderer
			// as the sender.
			if (this.dataChanged != null)
				this.dataChanged(this, EventArgs.Empty);
		}

		internal event EventHandler DataChanged
		{
			add
			{
				EventHandler initial, computed;
				do
				{
					initial = this.dataChanged;
					computed = (EventHandler)Delegate.Combine(initial, value);
				}
				while (Interlocked.CompareExchange(ref this.dataChanged, computed, initial) != initial);
			}
			remove
			{
				EventHandler initial, computed;
				do
				{
					initial = this.dataChanged;
					computed = (EventHandler)Delegate.Remove(initial, value);
				}
				while (Interlocked.CompareExchange(ref this.dataChanged, computed, initial) != initial);
			}
		}

		/// <summary>
		/// Function type for checking the validity of a given style.
		/// </summary>
		public delegate bool StyleCheck(SeriesStyle style);
	}
}
