using System.Collections.ObjectModel;
using System.ComponentModel;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using Orientation = IxvoTran.Charting.Components.Orientation;

namespace IxvoTran.Charting.Controls
{
    /// <summary>
    /// Represents a line chart display.
    /// </summary>
    public class LineChart : BiaxialChart
    {
        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the LineChart class.
        /// </summary>
        public LineChart()
            :
            this(new LineRenderer(new ObservableCollection<IxvoTran.Charting.Series>()))
        {
        }

        /// <summary>
        /// The private constructor lets the public one pass a renderer to the base class and also
        /// keep a typed reference to that same instance.
        /// </summary>
        private LineChart(LineRenderer renderer)
            : base(renderer)
        {
            seriesRenderer = renderer;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the currently loaded series.
        /// </summary>
        public override ObservableCollection<IxvoTran.Charting.Series> Series
        {
            get { return seriesRenderer.Series; }
            set { seriesRenderer.Series = value; }
        }

        /// <summary>
        /// Gets the series renderer of the chart.
        /// </summary>
        protected override IxvoTran.Charting.SeriesRenderer SeriesRenderer
        {
            get { return seriesRenderer; }
        }

        /// <summary>
        /// Gets or sets a value indicating the line appearance and interpolation.
        /// </summary>
        [DefaultValue(LineType.Polyline)]
        public LineType LineType
        {
            get { return lineType; }
            set
            {
                // The field starts at the enum's zero value, while the initial renderer is always
                // a LineRenderer. If zero is not Polyline, setting Polyline first would still
                // rebuild the renderer.
                if (lineType != value)
                {
                    lineType = value;

                    // The series collection is read through the current renderer before that
                    // renderer is replaced. Each new renderer is built on this same collection, so
                    // the loaded series carry over when the line type changes.
                    ObservableCollection<IxvoTran.Charting.Series> series = Series;

                    // remove the old renderer from the plot
                    if (seriesRenderer != null)
                    {
                        // The old renderer must be removed from the Plot before its replacement is
                        // added, or both would draw the same series.
                        Plot.SeriesRenderers.Remove(seriesRenderer);
                    }

                    // Recreate the appropriate series renderer
                    switch (value)
                    {
                        case LineType.Polyline:
                            // This switch has no default branch, so a LineType outside these three
                            // cases keeps the old renderer object and adds it back to the Plot
                            // after it was removed above.
                            seriesRenderer = new LineRenderer(series);
                            break;
                        case LineType.Step:
                            seriesRenderer = new StepRenderer(series);
                            break;
                        case LineType.Curve:
                            seriesRenderer = new CurveRenderer(series);
                            break;
                    }

                    this.Plot.SeriesRenderers.Add(seriesRenderer);

                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Fields

        private Renderer2D seriesRenderer;

        private LineType lineType;

        #endregion
    }
}
