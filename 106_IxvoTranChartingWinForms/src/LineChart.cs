using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
    /// <summary>
    /// Represents a chart whose data series are drawn as 
    /// lines.
    /// </summary>
    public class LineChart : BiaxialChart
    {
        /// <summary>
        /// Holds whichever renderer matches LineType, and is replaced when LineType changes.
        /// </summary>
        private Renderer2D lineRenderer;

        /// <summary>
        /// Starts at the enum's zero value; the renderer created by the constructor is a
        /// LineRenderer, which matches Polyline.
        /// </summary>
        private LineType lineType;

        /// <summary>
        /// Initializes a new instance of the LineChart class.
        /// </summary>
        public LineChart() : this(new LineRenderer(new ObservableCollection<Series>()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the LineChart class.
        /// </summary>
        /// <param name="renderer"></param>
        private LineChart(LineRenderer renderer) : base(renderer) 
        {
            lineRenderer = renderer;
        }

        /// <summary>
        /// The list of series whose data is drawn in this chart.
        /// </summary>
        [Category("Data")]
        [Description("The list of series whose data is drawn in this chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ObservableCollection<Series> Series
        {
            get { return lineRenderer.Series; }
            set { lineRenderer.Series = value; }
        }

        [Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get { return lineRenderer; }
        }

        /// <summary>
        /// Gets or sets a value specifying what type of line segments to draw between
        /// data points.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(LineType), "Polyline")]
        [Description("Specifies what type of line segments to draw between data points.")]
        public LineType LineType
        {
            get { return lineType; }
            set
            {
                if (lineType != value)
                {
                    lineType = value;

                    // The series list is read before the old renderer is removed so the new
                    // renderer draws the same data.
                    var data = Series;
                    if (lineRenderer != null)
                        Plot.SeriesRenderers.Remove(lineRenderer);

                    // A LineType outside these three cases leaves lineRenderer as the renderer just removed,
                    // which is then added back.
                    switch (lineType)
                    {
                        case LineType.Polyline: lineRenderer = new LineRenderer(data); break;
                        case LineType.Step: lineRenderer = new StepRenderer(data); break;
                        case LineType.Curve: lineRenderer = new CurveRenderer(data); break;
                    }

                    // The new renderer must be added to the plot to be drawn, since the base class
                    // was constructed with the original renderer.
                    Plot.SeriesRenderers.Add(lineRenderer);
                    Invalidate();
                }
            }
        }
    }
}
