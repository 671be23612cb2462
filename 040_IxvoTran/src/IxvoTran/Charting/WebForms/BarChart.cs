using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using IxvoTran.Common;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using IxvoTran.Licensing;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
    /// Represents a chart control that draws series as a collection of vertical or horizontal bars sized proportionally to the values of the data points. Such charts are typically used to compare values.
    /// </summary>
    [ToolboxData("<{0}:BarChart runat=server Width=\"300px\" Height=\"300px\"></{0}:BarChart>")]
    [Designer(typeof(Design.ChartDesigner))]
    public class BarChart : BiaxialChart
    {
        /// <summary>
        /// Initializes a new instance of the BarChart class with the side-by-side bar layout.
        /// </summary>
		public BarChart()
            : this(BarLayout.SideBySide)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BarChart class with the specified bar layout.
        /// </summary>
        public BarChart(BarLayout barLayout)
            : this(CreateRenderer(new ObservableCollection<Series>(), barLayout, false))
        {
            // The field is assigned after construction, so it matches the renderer that
            // CreateRenderer built for this layout.
            this.barLayout = barLayout;
            // The converter is added after the delegated constructors finish, so it exists before
            // FromJson registers the list.
            Converters.Add(new BarChartConverter());
        }

		/// <summary>
		/// 2 matches the DefaultValue on BarSpacingRatio. It is pushed to a renderer when the
		/// property or BarLayout is set.
		/// </summary>
		private double spacingRatio = 2;
        private bool horizontalBars;

        private Renderer2D barRenderer;
        private BarLayout barLayout;

        private BarChart(Renderer2D barRenderer)
            : base(barRenderer)
		{
			
            this.barRenderer = barRenderer;

            
		}

        /// <summary>
        /// Creates a renderere of the specified layout.
        /// </summary>
        private static Renderer2D CreateRenderer(ObservableCollection<Series> series, BarLayout barLayout, bool horizontalBars)
        {
            // A layout with no case gives null. Code that uses barRenderer, such as the Series
            // property, then fails.
            switch (barLayout)
            {
                case BarLayout.SideBySide:
                    // Every layout gets the same HorizontalBars value, so bar direction survives a
                    // layout change.
                    return new BarRenderer(series)
                               {
                                   HorizontalBars = horizontalBars
                               };
                case BarLayout.Stack:
                    return new BarStackRenderer(series)
                               {
                                   HorizontalBars = horizontalBars
                               };
                case BarLayout.Overlay:
                    return new BarOverlayRenderer(series)
                               {
                                   HorizontalBars = horizontalBars
                               };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a new instance of the Plot class.
        /// </summary>
        protected override Plot CreatePlot()
        {
            var plot = base.CreatePlot();
            var plot2D = plot as Plot2D;
            if (plot2D != null)
            {
                // CreatePlot can run before horizontalBars is ever assigned, which is why the
                // HorizontalBars setter also updates the plot.
                plot2D.VerticalScroll = horizontalBars;
            }
            return plot;
        }

        /// <summary>
        /// Gets or sets the series of data that is drawn by this chart.
        /// </summary>
        [Category("Data"),
        Description("The list of series whose data is drawn in this chart."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ObservableCollection<Series> Series
		{
            get
            {
                
                return barRenderer.Series;
            }
            set
            {
                barRenderer.Series = value;

            }
		}

		/// <summary>
		/// Gets the real bar renderer of this chart.
		/// </summary>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer { get { return barRenderer; } }

        /// <summary>
        /// Gets or sets the streategy for layout of the bars for each category on the chart. 
        /// </summary>
        [Category("Appearance"),
        Description("Specifies how to arrange bars when rendering multiple series."),
            DefaultValue(typeof(BarLayout), "SideBySide")]
        public BarLayout BarLayout
        {
            get
            {
                return barLayout;
            }
            set
            {                
                
                // Only a real change rebuilds the renderer, so setting the current layout keeps
                // the existing renderer.
                if (value != barLayout)
                {
                    barLayout = value;
                // The series are read from the current renderer before it is removed. The new
                // renderer shares that collection.
                ObservableCollection<Series> source = Series;

                if (barRenderer != null)
                    Plot.SeriesRenderers.Remove(barRenderer);

                // Direction and spacingRatio carry over to the new renderer.
                barRenderer = CreateRenderer(source, barLayout, horizontalBars);
                BarSpacingRatio = spacingRatio;
                // Index 0 keeps the bar renderer first, which FromJson relies on when it reads
                // index 0.
                Plot.SeriesRenderers.Insert(0, barRenderer);

                // The renderer was swapped directly on the plot, so the panel is invalidated to
                // redraw with the new layout.
                PlotPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to draw the bars as horizontal rectangles.
        /// </summary>
        [Category("Appearance"),
        Description("Specifies whether bars should be horizontal."),
            DefaultValue(false)]
        public bool HorizontalBars
        {
            
            get 
            {
                return horizontalBars;
            }
            set 
            {
                // The field is stored even when the renderer is not a BarContainer, so
                // CreateRenderer and CreatePlot still see the value later.
                horizontalBars = value;

                var barContainer = barRenderer as BarContainer;
                if (barContainer != null)
                    barContainer.HorizontalBars = value;

                // Horizontal bars turn on vertical scrolling, and vertical bars turn it off.
                var plot = Plot as Plot2D;
                if (plot != null)
                    plot.VerticalScroll = value;
            }
        }

        /// <summary>
        /// Gets or sets the ratio of empty space between two adjacent bars.
        /// </summary>
        [Category("Appearance"),
        Description("Specifies the ratio of empty space between bars to space occupied by bars."),
            DefaultValue(2.0)]
        public double BarSpacingRatio
        {
            get
            {
                return spacingRatio;
            }
            set
            {
                // The field is kept so the getter returns the value even when the renderer is not
                // a BarContainer.
                spacingRatio = value;

                var barContainer = barRenderer as BarContainer;
                if (barContainer != null)
                    barContainer.BarSpacingRatio = value;
            }
        }

        /// <summary>
        /// Populates the chart propertes from their JSON representations.
        /// </summary>
        public override Dictionary<string, object> FromJson(string json)
        {
            serializer.RegisterConverters(ConvertersInOrder());

            var parameters = base.FromJson(json);

            // The base parse rebuilds the plot's renderers, so the field is re-read from index 0,
            // the slot BarLayout uses.
            barRenderer = (Renderer2D)Plot.SeriesRenderers[0];

            // The field is set directly, because going through the BarLayout setter would replace
            // the renderer that was just restored.
            if (parameters.ContainsKey(BrushSerialization.ResourceStrings.ReadString(18)))
                barLayout = (BarLayout)((IConvertible)parameters[BrushSerialization.ResourceStrings.ReadString(18)]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);

            return parameters;
        }
    }
}
