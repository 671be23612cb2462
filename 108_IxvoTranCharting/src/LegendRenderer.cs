using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

using graph = IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders legend for the 2D Plot.
	/// </summary>
	/// <remarks>The LegendRenderer is not much resizeable, one of the ways to enalrge it, is to add a Title, 
	/// or use big enough font for the labels of the items.
	/// </remarks>
	public class LegendRenderer : Components.Component
	{
		private ObservableCollection<SeriesRenderer> subscribers;
		private graph.Brush background;
		private graph.Brush borderStroke;
		private bool allowMove = true;
		private double? borderStrokeThickness;
		private DashStyle? borderStrokeDashStyle;
        private Boolean showDuplicates = false;
		
		private string title;
		private graph.Brush titleBrush;
		private string titleFontName;
		private double? titleFontSize;
		private FontStyle? titleFontStyle;
		private bool showTitle;

		private double padding;
		private double spacing;

		private int maxItemsPerColumn;

		private bool showSeriesElements;
		private LabelKinds elementLabelKind;

		/// <summary>
		/// Holds the series already listed in the current pass. ClearDuplicates resets it at the
		/// start of both Measure and Draw. It is used only while ShowDuplicates is false.
		/// </summary>
		private Dictionary<Series, bool> duplicates;

		/// <summary>
		/// Initializes a new instance of the LegendRenderer class.
		/// </summary>
		public LegendRenderer()
			: base()
		{
            this.subscribers = new ObservableCollection<SeriesRenderer>();
			this.subscribers.CollectionChanged += 
				new NotifyCollectionChangedEventHandler(SubscriberCollectionChanged);

			this.showTitle = true;
            this.title = "Title";
			this.padding = 10;
			this.spacing = 5;
			this.maxItemsPerColumn = 0;
			this.showSeriesElements = false;
			this.elementLabelKind = LabelKinds.InnerLabel;
		}

        /// <summary>
        /// Creates an instance of the controller class associated with this Renderer.
        /// </summary>
        public override IxvoTran.Charting.Components.ComponentController CreateController(RenderContext context)
        {
            // When moving is disallowed, no LegendController is created for this legend.
            if (AllowMove)
                return new LegendController(context);

            return null;
        }

		private void SubscriberCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			InvalidateLayout();
		}

		/// <summary>
		/// Renders the legend.
		/// </summary>
		public override void Draw(RenderContext context)
        {
            double x = Padding;
            double y = Padding;
            double prevX = x;
            double prevY = y;

            int seriesCount = 0;
            int ittCount = 0;

            var titleFont = EffectiveTitleFont(context);
            
            // The box comes from the DesiredWidth and DesiredHeight computed in Measure, so Draw
            // depends on Measure having run first. The background and border cover exactly that
            // box.
            var bounds = new RectangleF(0, 0, (float)DesiredWidth, (float)DesiredHeight);
            
#if MAUI || XAMARIN
            context.Graphics.FillRectangle(EffectiveFill(context), bounds);

            var pen = EffectiveBorderPen(context);
            if (pen != null)
                context.Graphics.DrawRectangle(pen, bounds);
#else
            using (var bgBrush = EffectiveFill(context).CreateGdiBrush(bounds))
                context.Graphics.FillRectangle(bgBrush, bounds);
            
            var pen = EffectiveBorderPen(context);
            if (pen != null)
                using(var gdiPen = pen.CreateGdiPen(context.Graphics))
                    context.Graphics.DrawRectangle(gdiPen, bounds);
#endif
            
            // This centred, no-wrap, no-clip format is used only for the title. Items are drawn
            // with GenericTypographic.
            var fmt = new StringFormat(StringFormat.GenericTypographic);
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;
#if MAUI || XAMARIN
            fmt.WrapText = false;
            fmt.ClipText = false;
#else
            fmt.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
#endif

            if (ShowTitle)
            {
                SizeF titleSize = context.Graphics.MeasureString(
                    Title, titleFont, (int)DesiredWidth, 
                    StringFormat.GenericTypographic);

#if MAUI || XAMARIN
                var brush = EffectiveTitleBrush(context);
#else
                using (var brush = EffectiveTitleBrush(context))
#endif
                    context.Graphics.DrawString(
                        Title, titleFont, brush, 
                        new RectangleF(
                            0, 
                            (float)y, 
                            (float)DesiredWidth, 
                            titleSize.Height),
                        fmt);

                // Items start below the title plus one Padding gap.
                y += titleSize.Height + this.padding;
            }

            // This must run before the loop, otherwise series recorded in a previous pass would be
            // skipped now.
            ClearDuplicates();

            foreach (SeriesRenderer renderer in subscribers)
            {
                var font = renderer.EffectiveLabelFont(context);
                var brush = renderer.EffectiveLabelBrush(context);

                foreach (Series s in renderer.EnumSeries())
                {
                    // A series reached through several renderers is listed only once. The first
                    // renderer to enumerate it supplies its font and colours.
                    if (!this.ShowDuplicates)
                    {
                        if (duplicates.ContainsKey(s))
                            continue;
                        else
                            duplicates[s] = true;
                    }

                    int itt = 0;
                    string label = this.ShowSeriesElements ?
                        s.GetLabel(itt, ElementLabelKind) : s.Title;

                    while (label != null)
                    {
                        // No gap is added before the first item, or before the first item of a new
                        // column when MaxItemsPerColumn is positive.
                        var interspacing = (seriesCount == 0 ||
                                (MaxItemsPerColumn > 0 && 
                                 (ittCount % MaxItemsPerColumn == 0)) ? 
                            0 : Spacing);

                        var labelSize = context.Graphics.MeasureString(
                            label, font, int.MaxValue);

                        // The swatch is a square whose side equals the label's text height.
                        var rectangle = new RectangleF(
                            (float)x, (float)(y + interspacing), 
                            labelSize.Height, labelSize.Height);

                        var labelPos = new RectangleF(
                            (float)(x + labelSize.Height + this.Spacing), 
                            (float)(y + interspacing), 
                            labelSize.Width, labelSize.Height);

                        IxvoTran.Drawing.Brush fillBrush = 
                            renderer.EffectiveFill(seriesCount, itt, context);

                        IxvoTran.Drawing.Brush strokeBrush = 
                            renderer.EffectiveStroke(seriesCount, itt, context);

                        // The swatch stroke is capped at a quarter of the swatch side so the
                        // border cannot cover the fill. A 16-unit swatch caps the stroke at 4.
                        double strokeThickness = Math.Min(
                            renderer.EffectiveStrokeThickness(seriesCount, itt, context),
                            rectangle.Width / 4 );
                        
#if MAUI || XAMARIN
                        context.Graphics.FillRectangle(fillBrush, rectangle);
                        context.Graphics.DrawRectangle(new Pen(strokeBrush, strokeThickness), rectangle);
#else
                        using (var gdiFill = fillBrush.CreateGdiBrush(rectangle))
                            context.Graphics.FillRectangle(gdiFill, rectangle);

                        using (var gdiStroke = new System.Drawing.Pen(strokeBrush.CreateGdiBrush(rectangle), (float)strokeThickness)) 
                            context.Graphics.DrawRectangle(gdiStroke, rectangle);
#endif

                        context.Graphics.DrawString(
                            label, font, brush, labelPos, StringFormat.GenericTypographic);

                        // A new column starts after every MaxItemsPerColumn items and, when points
                        // are listed, after the last point of each series. The next column begins
                        // at the widest right edge so far plus Padding.
                        if ( (MaxItemsPerColumn > 0 && 
                              ittCount % MaxItemsPerColumn == MaxItemsPerColumn - 1) ||
                             (ShowSeriesElements && itt == s.Size - 1) )
                        {
                            y = prevY;
                            prevX = Math.Max(prevX, labelPos.X + labelPos.Width);
                            x = prevX + Padding;
                        }
                        else
                        {
                            y += labelSize.Height + interspacing;
                            prevX = Math.Max(prevX, labelPos.X + labelPos.Width);
                        }

                        ittCount++;

                        if (ShowSeriesElements)
                        {
                            itt++;
                            label = itt < s.Size ? s.GetLabel(itt, ElementLabelKind) : null;
                        }
                        else
                            label = null;
                    }

                    seriesCount++;
                }

#if !MAUI && !XAMARIN
                // The label font and brush are created once per renderer and disposed after all of
                // its series are drawn.
                font.Dispose();
                brush.Dispose();
#endif
            }

#if !MAUI && !XAMARIN
            fmt.Dispose();
            titleFont.Dispose();
#endif
        }

        /// <summary>
        /// The dictionary is allocated only when duplicates are suppressed. When ShowDuplicates is
        /// true it is never consulted.
        /// </summary>
        void ClearDuplicates()
        {
            if (!this.ShowDuplicates)
            {
                if (this.duplicates == null)
                    this.duplicates = new Dictionary<Series, bool>();
                else
                    this.duplicates.Clear();
            }
        }

        /// <summary>
        /// Calculates the total space necessary to render the legend using the specified rendering context.
        /// </summary>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
		{
			// Uses the same column rules as Draw to compute DesiredWidth and DesiredHeight, which
			// Draw then uses as the legend box.
			double x = Padding;
            double y = Padding;
			double prevX = 0;
			double prevY = y;
            int seriesCount = 0;
			int ittCount = 0;

			ClearDuplicates();

			foreach (SeriesRenderer renderer in subscribers)
			{
				var labelFont = renderer.EffectiveLabelFont(context);
				foreach (Series s in renderer.EnumSeries())
                {
					if (!this.ShowDuplicates)
					{
						if (duplicates.ContainsKey(s))
							continue;
						else
							duplicates[s] = true;
					}

                    int itt = 0;
                    string label = this.ShowSeriesElements ?
                        s.GetLabel(itt, ElementLabelKind) : s.Title;

                    while (label != null)
                    {
                        double interspacing = (ittCount == 0 ? 0 : Spacing);
					    var itemSize = context.Graphics.MeasureString(
						    label, labelFont, (int)maxWidth, StringFormat.GenericTypographic);

					    var textRect = new RectangleF(
						    (float)(Padding + itemSize.Height + Spacing), 
						    (float)(y + interspacing), itemSize.Width, itemSize.Height);
					    
						// At a column break, prevX accumulates the finished column's extent, prevY
						// keeps the tallest column so far, and x and y restart at Padding.
						if ((MaxItemsPerColumn > 0 && ittCount % MaxItemsPerColumn == 0 && ittCount != 0) ||
                            (ShowSeriesElements && itt == 0 && ittCount != 0))
					    {
						    prevX += x;
						    prevY = Math.Max(y, prevY);
						    x = Padding;
						    y = Padding;
					    }
					    y += itemSize.Height + interspacing;
					    // x tracks the right edge of the widest swatch-plus-label in the current
					    // column.
					    x = Math.Max(x, textRect.X + textRect.Width);
					    ittCount++;

                        if (ShowSeriesElements)
                        {
                            itt++;
                            label = itt < s.Size ? s.GetLabel(itt, ElementLabelKind) : null;
                        }
                        else
                            label = null;
                    }

					x += prevX;
					y = Math.Max(y, prevY);
				}
#if !MAUI && !XAMARIN
				labelFont.Dispose();
#endif
			}

			if (ShowTitle)
			{
				Font titleFont = EffectiveTitleFont(context);
				SizeF titleSize = context.Graphics.MeasureString(
					this.title, titleFont, (int)maxWidth, StringFormat.GenericTypographic);
#if !MAUI && !XAMARIN
				titleFont.Dispose();
#endif

				// The title height and one Padding gap are added to the height. The width is at
				// least the title width.
				y += titleSize.Height + this.Padding;
				x = Math.Max((float)x, titleSize.Width);
			}

			// Padding is added again for the far edges. With Padding 10, Spacing 5 and one label
			// 50 wide by 16 high, x is 10+16+5+50=81, giving DesiredWidth 91.
			this.DesiredHeight = (float)y + (float)Padding;
			this.DesiredWidth = x + (float)Padding;
		}
		
		/// <summary>
		/// Gets or sets a collection of SeriesRenderers whoose Series are drawn by the LegendRenderer.
		/// </summary>
		public ObservableCollection<SeriesRenderer> Content
		{
			get { return subscribers; }
			set
			{
				// Assigning the same instance is ignored so the handler is not attached twice. The
				// value must not be null, because the handler is attached to it.
				if (subscribers == value)
					return;

				subscribers.CollectionChanged -= SubscriberCollectionChanged;
				subscribers = value;
				subscribers.CollectionChanged += SubscriberCollectionChanged;
			}
		}

		/// <summary>
		/// Gets or sets the title of the LegendRenderer.
		/// </summary>
		public String Title
		{
			get { return title; }
			set
			{
				if (title == value)
					return;
				title = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets the effective font of the title, from which it will be drawn.
		/// </summary>
		protected Font EffectiveTitleFont(RenderContext context)
		{
			var defatul = context.TextStyle(TextStyleHint.LegendTitle);

			// Each title font setting falls back to the theme's legend-title style, and the font
			// name finally falls back to Arial. Size and style have no last fallback, so the theme
			// must supply them when they are unset.
			string fontName = this.TitleFontName ?? defatul.FontName ?? "Arial";
			double fontSize = this.TitleFontSize != null ?
				this.TitleFontSize.Value : defatul.FontSize.Value;
			FontStyle fontStyle = this.TitleFontStyle != null ?
				this.TitleFontStyle.Value : defatul.FontStyle.Value;

#if XAMARIN
			return GdiNames.CreateFont(fontName, (float)fontSize, fontStyle);
#else
			return new Font(fontName, (float)fontSize, fontStyle);
#endif
		}


		/// <summary>
		/// Gets the effective brush, with which the title shall be
		/// drawn (this is either the defined  title brush or the default one).
		/// </summary>
#if MAUI || XAMARIN
		protected Brush EffectiveTitleBrush(RenderContext context)
		{
            TextStyle defatul = context.TextStyle(TextStyleHint.LegendTitle);
			return this.TitleBrush ?? defatul.TextBrush;
		}
#else
#if MAUI || XAMARIN
		protected Brush EffectiveTitleBrush(RenderContext context)
		{
            TextStyle defatul = context.TextStyle(TextStyleHint.LegendTitle);
			return this.TitleBrush ?? defatul.TextBrush;
		}
#else
		protected System.Drawing.Brush EffectiveTitleBrush(RenderContext context)
		{
            TextStyle defatul = context.TextStyle(TextStyleHint.LegendTitle);
			var mbrush = this.TitleBrush ?? defatul.TextBrush;
			// The title brush has no drawing rectangle here, so empty bounds are passed. The
			// caller disposes the returned brush.
			return mbrush.CreateGdiBrush(RectangleF.Empty);
		}
#endif
#endif

		/// <summary>
		/// Gets or sets the brush for the Title of the LegendRenderer.
		/// </summary>
		public graph.Brush TitleBrush
		{
			get { return titleBrush; }
			set
			{
				if (titleBrush == value)
					return;
				titleBrush = value;
				// A brush change alters only appearance, so a repaint is enough. Setters that
				// affect text size call InvalidateLayout instead.
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the font name of Title.
		/// </summary>
		public String TitleFontName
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

		/// <summary>
		/// Gets or sets the size of the title's font.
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

		/// <summary>
		/// Gets or sets the styles of the title font.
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

		/// <summary>
		/// Gets or sets whether the legend will draw its title.
		/// </summary>
		public bool ShowTitle
		{
			get { return showTitle; }
			set
			{
				if (showTitle == value)
					return;
				showTitle = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the padding between the edge of the legend and the rectangle in which title and items are placed.
		/// </summary>
		public double Padding
		{
			get { return padding; }
			set
			{
				if (padding == value)
					return;
				padding = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the interspacings between the items of legend.
		/// </summary>
		public double Spacing
		{
			get { return spacing; }
			set
			{
				if (spacing == value)
					return;
				spacing = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets whether to allow the legend to be repositioned.
		/// </summary>
		public bool AllowMove
		{
			get { return allowMove; }
			set
			{
				if (allowMove == value)
					return;
				// No invalidation is needed here, because the flag is read only when
				// CreateController runs.
				allowMove = value;
			}
		}

		/// <summary>
		/// Gets the effective brush, with which the LegendRenderer is filled.
		/// </summary>
		public IxvoTran.Drawing.Brush EffectiveFill(RenderContext context)
		{
			return this.Background ?? context.Theme.LegendBackground;
		}

		/// <summary>
		/// Gets the effective brush, with which the borders of LegendRenderer are filled.
		/// </summary>
		protected graph.Pen EffectiveBorderPen(RenderContext context)
		{
			// A null stroke means no border pen, and Draw then skips the border rectangle.
			var brush = this.EffectiveBorderStroke(context);
			if (brush == null)
				return null;

#if MAUI || XAMARIN
			var pen = new graph.Pen(brush, EffectiveBorderStrokeThickness(context));
#else
			var pen = new graph.Pen(brush);
			pen.Width = (float)EffectiveBorderStrokeThickness(context);
#endif
			pen.DashStyle = EffectiveStrokeDashStyle(context);

			return pen;
		}

		/// <summary>
		/// Gets the effective Brush, with which the stroke of borders should be drawn.
		/// </summary>
		public IxvoTran.Drawing.Brush EffectiveBorderStroke(RenderContext context)
		{
			return this.BorderStroke ?? context.Theme.LegendBorderStroke;
		}

		/// <summary>
		/// Gets the effective thickness of the stroke of the borders.
		/// </summary>
		protected double EffectiveBorderStrokeThickness(RenderContext context)
		{
			return (this.BorderStrokeThickness.HasValue ?
				this.BorderStrokeThickness.Value : context.Theme.LegendBorderStrokeThickness);
		}


		/// <summary>
		/// Gets the effective DashStyle with which the stroke of the border will be defined.
		/// </summary>
		protected DashStyle EffectiveStrokeDashStyle(RenderContext context)
		{
			return (this.BorderStrokeDashStyle.HasValue ?
				this.BorderStrokeDashStyle.Value : context.Theme.LegendBorderStrokeDashStyle);
		}

		/// <summary>
		/// Gets or sets the brush with which the LegendRenderer is filled.
		/// </summary>
		public graph.Brush Background
		{
			get { return this.background; }
			set
			{
				if (this.background != value)
				{
					this.background = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the brush with which the borders of LegendRenderer are filled.
		/// </summary>
		public graph.Brush BorderStroke
		{
			get { return this.borderStroke; }
			set
			{
				if (this.borderStroke != value)
				{
					this.borderStroke = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the stroke of the borders.
		/// </summary>
		public double? BorderStrokeThickness
		{
			get { return this.borderStrokeThickness; }
			set
			{
				if (this.borderStrokeThickness != value)
				{
					this.borderStrokeThickness = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the DashStyle of the stroke of the borders.
		/// </summary>
		public DashStyle? BorderStrokeDashStyle
		{
			get { return this.borderStrokeDashStyle; }
			set
			{
				if (this.borderStrokeDashStyle != value)
				{
					this.borderStrokeDashStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items per column for the LegendRenderer.
		/// </summary>
		/// <remarks>If the value is set to 0, the LegendRenderer will wrap columns with a respect to its Width, 
		/// which is not defined by its content</remarks>
		public int MaxItemsPerColumn
		{
			// A value of 0 or less turns off count-based column breaks, because every check
			// requires a positive value.
			get { return maxItemsPerColumn; }
			set
			{
				if (maxItemsPerColumn != value)
				{
					maxItemsPerColumn = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not to show labels for collections of points of Series.
		/// </summary>
		/// <remarks>If this property is set to true, the the LegendRenderer will render a legend item for each point in each series.</remarks>
		public bool ShowSeriesElements
        {
            get { return showSeriesElements; }
            set
            {
                if (showSeriesElements != value)
                {
                    showSeriesElements = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the kind of labels to be used for collections of points of Series.
		/// </summary>
		/// <remarks>This property is in effect if ShowSeriesElements property is set to true.</remarks>
		public LabelKinds ElementLabelKind
		{
			get { return elementLabelKind; }
			set
			{
				if (elementLabelKind != value)
				{
					elementLabelKind = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The property is private and showDuplicates starts false, so callers outside this class
		/// always get suppressed duplicates.
		/// </summary>
		bool ShowDuplicates
        {
            get { return showDuplicates; }
            set { showDuplicates = value; }
        }
	}
}
