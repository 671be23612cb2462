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
    /// Represents a chart control that draws series as a collection of 3D vertical or horizontal bars sized proportionally to the values of the data points. Such charts are typically used to compare values.
    /// </summary>
    [Designer(typeof(Design.ChartDesigner))]
    [ToolboxData("<{0}:BarChart3D runat=server Width=\"300px\" Height=\"300px\"></{0}:BarChart3D>")]
    public class BarChart3D : BiaxialChart
    {
        /// <summary>
        /// Initializes a new instance of the BarChart3D class with the side-by-side bar layout.
        /// </summary>
		public BarChart3D()
            : this(BarLayout.SideBySide)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BarChart3D class with the specified bar layout.
        /// </summary>
        public BarChart3D(BarLayout barLayout)
            : this(CreateRenderer(new ObservableCollection<Series>(), barLayout))
        {
            this.barLayout = barLayout;
            // The converter is added after the other constructors finish, so it is present when
            // FromJson registers the list.
            Converters.Add(new BarChart3DConverter());
        }

        private Renderer2D barRenderer;
        private BarLayout barLayout;

        private BarChart3D(Renderer2D barRenderer)
            : base(barRenderer)
		{
			
            this.barRenderer = barRenderer;

            
		}

        /// <summary>
        /// Creates a new instance of the Plot3D class.
        /// </summary>
        protected override Plot CreatePlot()
        {
            // Base plot creation is skipped in favour of a Plot3D, which is needed for the 3D bar
            // renderers.
            return new Plot3D();
        }

        /// <summary>
        /// Creates a renderer for 3D bar chart with the specified bar layout.
        /// </summary>
        private static Renderer2D CreateRenderer(ObservableCollection<Series> series, BarLayout barLayout)
        {
            // Unlike the flat chart, no direction is passed here. A layout with no case gives
            // null, and Series then fails.
            switch (barLayout)
            {
                case BarLayout.SideBySide:
                    return new BarRenderer3D(series);
                case BarLayout.Stack:
                    return new BarStackRenderer3D(series);
                case BarLayout.Overlay:
                    return new BarOverlayRenderer3D(series);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the collection of series shown in the chart.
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
        /// Returns the instance of the actual renderer associated with this chart.
        /// </summary>
		[Browsable(false)] 
		protected override SeriesRenderer SeriesRenderer { get { return barRenderer; } }

        /// <summary>
        /// Gets or sets the streategy for layout of the bars when multiple series are rendered on the chart. 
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
                // Setting the same layout returns early, so the renderer and its state stay as
                // they are.
                if (value == barLayout) return;

                barLayout = value;

                // The series are read before the old renderer is removed and shared with the new
                // one, so the data carries over.
                ObservableCollection<Series> series = Series;

                if (barRenderer != null)
                    Plot.SeriesRenderers.Remove(barRenderer);

                barRenderer = CreateRenderer(series, barLayout);
                // Index 0 keeps the bar renderer first, which FromJson relies on when it reads
                // index 0.
                Plot.SeriesRenderers.Insert(0, barRenderer);

                // The panel is invalidated so the swapped renderer is drawn.
                PlotPanel.Invalidate();
            }
        }

        /// <summary>
        /// Populates the chart propertes from their JSON representations.
        /// </summary>
        public override Dictionary<string, object> FromJson(string json)
        {
            serializer.RegisterConverters(ConvertersInOrder());

            var parameters = base.FromJson(json);

            // After the base parse the renderer is taken from index 0 of the rebuilt plot, so the
            // restored JSON must place the bar renderer first.
            barRenderer = (Renderer2D)Plot.SeriesRenderers[0];

            // The field is assigned directly, because the BarLayout setter would replace the
            // restored renderer.
            if (parameters.ContainsKey(BrushSerialization.ResourceStrings.ReadString(18)))
                barLayout = (BarLayout)((IConvertible)parameters[BrushSerialization.ResourceStrings.ReadString(18)]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);

            return parameters;
        }
    }
}
