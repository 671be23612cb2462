using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
#endif
using System.Drawing.Design;
#if !MAUI && !XAMARIN
using System.Windows.Forms.Design;
using System.Windows.Forms;
#endif
using System.ComponentModel.Design;
#if !MAUI && !XAMARIN
using System.Windows.Forms.VisualStyles;
#endif
using IxvoTran.Charting.Components;
using IxvoTran.Charting;
using IxvoTran.Charting.Design;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a base class for plots.
    /// </summary>
    public class Plot : IxvoTran.Charting.Components.Component, SeriesContainer
    {
        private SeriesStyle seriesStyle;

        /// <summary>
        /// Gets or sets the plot's series style.
        /// </summary>
        public SeriesStyle SeriesStyle
        {
            get { return seriesStyle; }
            set
            {
                if (seriesStyle != value)
                {
                    seriesStyle = value;
                    Invalidate();
                }
            }
        }

        private HitResult highlightedItem;

        /// <summary>
        /// Gets or sets the plot item that should be highlighted.
        /// </summary>
        public HitResult HighlightedItem
        {
            get { return highlightedItem; }
            set
            {
                if (highlightedItem != value)
                {
                    highlightedItem = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Called before MeasureDataRanges for each series renderer.
        /// </summary>
        /// <param name="context">
        /// Rendering context that can be used in the recalculation.
        /// </param>
        public virtual void StartMeasureData(RenderContext context) 
        {
            // Each pass sets the context component to this plot first, because renderers read the
            // plot from it; the pie renderer, for one, requires a PolarPlot.
            context.Component = this;

            foreach (SeriesRenderer renderer in SeriesRenderers)
                renderer.StartMeasureData(context);
        }

        /// <summary>
        /// Instructs each series renderer to calculate its data ranges.
        /// </summary>
        /// <param name="context">
        /// Rendering context that can be used in the recalculation.
        /// </param>
        public void MeasureDataRanges(RenderContext context)
        {
            context.Component = this;

            foreach (SeriesRenderer renderer in SeriesRenderers)
                renderer.MeasureDataRange(context);
        }

        /// <summary>
        /// Instructs each series renderer to adjust its data ranges.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        public void AdjustDataRanges(RenderContext context)
        {
            context.Component = this;

            foreach (SeriesRenderer renderer in SeriesRenderers)
                renderer.AdjustDataRange(context);
        }

        /// <summary>
        /// Called by the layout system to retrieve the preferred size of an element.
        /// </summary>
        /// <param name="maxWidth">Maximum width available for layout.</param>
        /// <param name="maxHeight">Maximum height available for layout.</param>
        /// <param name="context">Rendering context.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
            // Clearing the desired sizes leaves the plot's size entirely to the layout system.
            DesiredHeight = DesiredWidth = null;
        }

        /// <summary>
        /// Called when the layout updates itself.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        public override void Draw(RenderContext context)
        {
            context.Component = this;

            // The saved graphics state is restored at the end, so the clip set here does not leak
            // into other components.
            GraphicsState gstate = context.Graphics.Save();

            RectangleF plotBounds = new RectangleF(
                0, 0, (float)ActualWidth, (float)ActualHeight);
            // Intersecting keeps any outer clip and also confines series drawing, such as detached
            // slices, to the plot bounds.
            context.Graphics.SetClip(plotBounds, CombineMode.Intersect);

            DrawPlot(context);
            DrawGrid(context);

            foreach (SeriesRenderer renderer in SeriesRenderers)
            {
                renderer.Draw(context);

                // A highlight is drawn right after its own renderer, so renderers drawn later may
                // paint over it.
                if (HighlightedItem != null && HighlightedItem.Renderer == renderer)
                {
                    if (renderer.ShowHighlight || renderer.ShowToolTips)
                        renderer.DrawHighlight(context, HighlightedItem);
                }
            }

            DrawOrigins(context);

            context.Graphics.Restore(gstate);
        }

        /// <summary>
        /// Implements plot drawing.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected virtual void DrawPlot(RenderContext context)
        {
            RectangleF plotBounds = new RectangleF(
                0, 0, (float)ActualWidth, (float)ActualHeight);

            // A fill or border set on the plot takes priority over the theme's plot style.
            Brush bgndBrush = EffectiveFill(context);
            if (bgndBrush != null)
            {
#if MAUI || XAMARIN
                context.Graphics.FillRectangle(bgndBrush, plotBounds);
#else
                using (var gdiBrush = bgndBrush.CreateGdiBrush(plotBounds))
                    context.Graphics.FillRectangle(
                        gdiBrush,
                        plotBounds);
#endif
            }

            Pen borderPen = EffectiveBorder(context);
            if (borderPen != null)
            {
#if MAUI || XAMARIN
                context.Graphics.DrawRectangle(borderPen, plotBounds);
#else
                using (var gdiPen = borderPen.CreateGdiPen(context.Graphics))
                    context.Graphics.DrawRectangle(
                        gdiPen,
                        plotBounds);
#endif
            }
        }

        /// <summary>
        /// Implements grid drawing.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected virtual void DrawGrid(RenderContext context)
        {
        }

        /// <summary>
        /// Implements origins drawing.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected virtual void DrawOrigins(RenderContext context)
        {
        }

        private ObservableCollection<SeriesRenderer> seriesRenderers;

        /// <summary>
        /// Gets the plot's series renderers.
        /// </summary>
        public ObservableCollection<SeriesRenderer> SeriesRenderers
        {
            get { return seriesRenderers; }
            set
            {
                if (seriesRenderers != value)
                {
                    // Handlers move from the old collection to the new one, so replaced renderers
                    // stop invalidating this plot.
                    UnsubscribeSeriesRenderers(seriesRenderers);

                    seriesRenderers = value;

                    SubscribeSeriesRenderers(seriesRenderers);

                    Invalidate();
                }
            }
        }

        private void SubscribeSeriesRenderers(
            ObservableCollection<SeriesRenderer> renderers)
        {
            if (renderers != null)
            {
                renderers.CollectionChanged +=
                    new NotifyCollectionChangedEventHandler(OnSeriesRendererCollectionChanged);

                foreach (SeriesRenderer renderer in renderers)
                    SubscribeSeriesRenderer(renderer);
            }
        }

        private void UnsubscribeSeriesRenderers(
            ObservableCollection<SeriesRenderer> renderers)
        {
            if (renderers != null)
            {
                renderers.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(OnSeriesRendererCollectionChanged);

                foreach (SeriesRenderer renderer in renderers)
                    UnsubscribeSeriesRenderer(renderer);
            }
        }

        private readonly List<SeriesRenderer> subscribedRenderers = new List<SeriesRenderer>();

        private void SubscribeSeriesRenderer(SeriesRenderer renderer)
        {
            subscribedRenderers.Add(renderer);
            renderer.DataChanged += OnRendererDataChanged;
            renderer.PropertyChanged += OnRendererPropertyChanged;
        }

        private void UnsubscribeSeriesRenderer(SeriesRenderer renderer)
        {
            subscribedRenderers.Remove(renderer);
            renderer.DataChanged -= OnRendererDataChanged;
            renderer.PropertyChanged -= OnRendererPropertyChanged;
        }

        private void OnSeriesRendererCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // For a Reset change the old items are null, so every tracked renderer is unsubscribed
            // and the current items are subscribed again.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (SeriesRenderer renderer in subscribedRenderers.ToList())
                    UnsubscribeSeriesRenderer(renderer);

                if (seriesRenderers != null)
                {
                    foreach (SeriesRenderer renderer in seriesRenderers)
                        SubscribeSeriesRenderer(renderer);
                }
            }

            if (e.OldItems != null)
            {
                foreach (SeriesRenderer renderer in e.OldItems)
                    UnsubscribeSeriesRenderer(renderer);
            }

            if (e.NewItems != null)
            {
                foreach (SeriesRenderer renderer in e.NewItems)
                    SubscribeSeriesRenderer(renderer);
            }
        }

        /// <summary>
        /// A data or property change in any renderer marks the layout as outdated, not just the
        /// visual.
        /// </summary>
        protected void OnRendererDataChanged(object sender, EventArgs e)
        {
            InvalidateLayout();
        }

        void OnRendererPropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            InvalidateLayout();
        }

        /// <summary>
        /// Enumerates all series rendered by the plot.
        /// </summary>
        public IEnumerable<Series> EnumSeries()
        {
            // Distinct keeps a series that is shared by several renderers from being listed more
            // than once.
            return SeriesRenderers
                .SelectMany(sr => sr.EnumSeries())
                .Distinct();
        }

        /// <summary>
        /// Uses the first renderer that draws the series; it returns 0 when none does.
        /// </summary>
        public int DomainDimension(Series series)
        {
            foreach (var renderer in seriesRenderers)
            {
                foreach (var s in renderer.EnumSeries())
                {
                    if (s == series)
                        return renderer.RangeCalculator.DomainDimension;
                }
            }

            return 0;
        }

        public Brush EffectiveFill(RenderContext context)
        {
            if (background != null)
                return background;

            return context.Theme.PlotBackground;
        }

        protected Pen EffectiveBorder(RenderContext context)
        {
            if (EffectiveBorderStroke(context) == null)
                return null;

            return new Pen(
                EffectiveBorderStroke(context),
                (float)EffectiveBorderStrokeThickness(context))
            {
                DashStyle = EffectiveStrokeDashStyle(context)
            };
        }

        public Brush EffectiveBorderStroke(RenderContext context)
        {
            if (borderStroke != null)
                return borderStroke;
            return context.Theme.PlotBorderStroke;
        }

        protected double EffectiveBorderStrokeThickness(RenderContext context)
        {
            if (borderStrokeThickness != null)
                return borderStrokeThickness.Value;
            return context.Theme.PlotBorderStrokeThickness;
        }

        protected DashStyle EffectiveStrokeDashStyle(RenderContext context)
        {
            if (borderStrokeDashStyle != null)
                return borderStrokeDashStyle.Value;
            return context.Theme.PlotBorderStrokeDashStyle;
        }

        private Brush background;

        /// <summary>
        /// Gets or sets the background of the plot.
        /// </summary>
        public Brush Background
        {
            get { return background; }
            set
            {
                if (background != value)
                {
                    background = value;
                    Invalidate();
                }
            }
        }

        private Brush borderStroke;

        /// <summary>
        /// Gets or sets the stroke used to render the borders of the plot.
        /// </summary>
        public Brush BorderStroke
        {
            get
            {
                return borderStroke;
            }
            set
            {
                if (borderStroke != value)
                {
                    borderStroke = value;
                    Invalidate();
                }
            }
        }

        double? borderStrokeThickness;

        public double? BorderStrokeThickness
        {
            get 
            {
                return borderStrokeThickness;
            }
            set
            {
                if (borderStrokeThickness != value)
                {
                    borderStrokeThickness = value;
                    Invalidate();
                }
            }
        }

        DashStyle? borderStrokeDashStyle;

        public DashStyle? BorderStrokeDashStyle
        {
            get 
            {
                return borderStrokeDashStyle;
            }
            set
            {
                if (borderStrokeDashStyle != value)
                {
                    borderStrokeDashStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the stroke used to highlight data elements.
        /// </summary>
        Brush highlightStroke;

        public Brush HighlightStroke
        {
            get { return highlightStroke; }
            set
            {
                if (highlightStroke != value)
                {
                    highlightStroke = value;
                    Invalidate();
                }
            }
        }

        private double? highlightStrokeThickness;

        /// <summary>
        /// Gets or sets the stroke thickness for highlighted data elements.
        /// </summary>
        public double? HighlightStrokeThickness
        {
            get { return highlightStrokeThickness; }
            set
            {
                if (highlightStrokeThickness != value)
                {
                    highlightStrokeThickness = value;
                    Invalidate();
                }
            }
        }

        private DashStyle? highlightStrokeDashStyle;

        /// <summary>
        /// Gets or sets the dash style of the stroke used to highlight data elements.
        /// </summary>
        public DashStyle? HighlightStrokeDashStyle
        {
            get
            {
                return highlightStrokeDashStyle;
            }
            set
            {
                if (highlightStrokeDashStyle != value)
                {
                    highlightStrokeDashStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns null when neither the plot nor the theme provides a highlight brush; the plot's
        /// own values take priority over the theme's.
        /// </summary>
        internal Pen CreateHighlightPen(RenderContext context)
        {
            if (GetHighlightBrush(context) == null)
                return null;

            return new Pen(
                GetHighlightBrush(context),
                (float)GetHighlightThickness(context))
            {
                DashStyle = GetHighlightDashStyle(context)
            };
        }

        internal Brush GetHighlightBrush(RenderContext context)
        {
            return highlightStroke ?? context.Theme.HighlightStroke;
        }

        internal double GetHighlightThickness(RenderContext context)
        {
            return highlightStrokeThickness ?? context.Theme.HighlightStrokeThickness;
        }

        internal DashStyle GetHighlightDashStyle(RenderContext context)
        {
            return highlightStrokeDashStyle ?? context.Theme.HighlightStrokeDashStyle;
        }
    }
}

//eof
