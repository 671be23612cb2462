using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
#if XAMARIN
using Xamarin.Forms;
using IxvoTran.Common;
#endif

namespace IxvoTran.Charting.Controls
{
    /// <summary>
    /// Chart with polar plot and radar series.
    /// </summary>
    public class RadarChart : Chart
    {
        RadarRenderer radarRenderer;
        bool showScatter = false;
        bool showScatterLabels = true;
        ScatterRenderer scatterRenderer;
        RadarType type;

        /// <summary>
        /// Initializes a new instance of the RadarChart class.
        /// </summary>
        public RadarChart()
            : this(new RadarRenderer(new ObservableCollection<Series>()))
        {
        }

        RadarChart(RadarRenderer renderer)
            : base(renderer)
        {
            radarRenderer = renderer;
        }

        /// <summary>
        /// Creates a Plot instance to be used by the chart.
        /// </summary>
        protected override Plot CreatePlot()
        {
            return new RadarPlot();
        }

        internal override void BeginDataBind()
        {
            if (this.DataBoundSeries.Count > 0)
            {
                foreach (Series s in this.DataBoundSeries)
                    this.Series.Remove(s);
            }
        }

        internal override void EndDataBind()
        {
            if (this.DataBoundSeries.Count > 0)
            {
                foreach (Series s in this.DataBoundSeries)
                    this.Series.Add(s);
            }
        }

        /// <summary>
        /// Gets the renderer that draws the chart series.
        /// </summary>
        protected override SeriesRenderer SeriesRenderer
        {
            get
            {
                return radarRenderer;
            }
        }

        /// <summary>
        /// Gets or sets the collection of Series objects displayed in the plot.
        /// </summary>
        public virtual ObservableCollection<Series> Series
        {
            get
            {
                return radarRenderer.Series;
            }
            set
            {
                radarRenderer.Series = value;
            }
        }

        /// <summary>
        /// Determines whether the axis points of radar series are rendered.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowScatter
        {
            get
            {
                return showScatter;
            }
            set
            {
                if (showScatter != value)
                {
                    showScatter = value;

                    if (value)
                    {
                        if (scatterRenderer == null)
                        {
                            scatterRenderer = new RadarScatterRenderer(this.Series);
                            scatterRenderer.ShowScatterLabels = showScatterLabels;
                            this.Plot.SeriesRenderers.Add(scatterRenderer);
                        }
                    }
                    else
                    {
                        if (scatterRenderer != null)
                            this.Plot.SeriesRenderers.Remove(scatterRenderer);
                        scatterRenderer = null;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the scatter labels are visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowScatterLabels
        {
            get
            {
                return showScatterLabels;
            }
            set
            {
                if (showScatterLabels != value)
                {
                    showScatterLabels = value;
                    if (scatterRenderer != null)
                        scatterRenderer.ShowScatterLabels = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the radar type used to render the series.
        /// </summary>
        [DefaultValue(typeof(RadarType), "Polygon")]
        public RadarType RadarType
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    var source = this.Series;
                    if (radarRenderer != null)
                        this.Plot.SeriesRenderers.Remove(radarRenderer);

                    if (type == RadarType.Polygon)
                        radarRenderer = new RadarRenderer(source);
                    else
                        radarRenderer = new PieRadarRenderer(source);
                    this.Plot.SeriesRenderers.Add(radarRenderer);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the radar grid.
        /// </summary>
        [DefaultValue(typeof(RadarGridType), "Radar")]
        public RadarGridType GridType
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.GridType;
                return RadarGridType.Radar;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.GridType = value;
            }
        }

        /// <summary>
        /// Gets or sets the default axis.
        /// </summary>
        /// <remarks>
        /// You can add axis with the Axes collection.
        /// </remarks>
        public Axis DefaultAxis
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.DefaultAxis;
                return null;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.DefaultAxis = value;
            }
        }

        /// <summary>
        /// Gets collection of axis.
        /// </summary>
        public ObservableCollection<Axis> Axes
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.Axes;
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the number of divisions the axis line is divided into.
        /// </summary>
        [DefaultValue(10)]
        public int GridDivisions
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.GridDivisions;
                return 0;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.GridDivisions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axes are drawn with the
        /// same scale resulting in a perfectly circular representation of the plot.
        /// </summary>
        [DefaultValue(false)]
        public bool UniformScale
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.UniformScale;
                return false;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.UniformScale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axes are with coordinates drawn.
        /// </summary>
        [DefaultValue("true")]
        public bool ShowCoordinates
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.ShowCoordinates;
                return false;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.ShowCoordinates = value;
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the grid lines of the radar.
        /// </summary>
        [DefaultValue(typeof(Color?), null)]
        public Color? GridColor1
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.GridColor1;
                return null;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.GridColor1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the grid lines of the radar.
        /// </summary>
        [DefaultValue(typeof(Color?), null)]
        public Color? GridColor2
        {
            get
            {
                if (Plot is RadarPlot radarPlot)
                    return radarPlot.GridColor2;
                return null;
            }
            set
            {
                if (Plot is RadarPlot radarPlot)
                    radarPlot.GridColor2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the radar series fill area.
        /// </summary>
        /// <remarks>
        /// Not used in PieRadar mode.
        /// </remarks>
        [DefaultValue(0.0)]
        public double AreaOpacity
        {
            get
            {
                return radarRenderer?.AreaOpacity ?? 0;
            }
            set
            {
                if (radarRenderer != null)
                    radarRenderer.AreaOpacity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axes are aligned to the values.
        /// </summary>
        /// <remarks>
        /// Only used in PieRadar mode.
        /// </remarks>
        [DefaultValue(false)]
        public bool AlignToAxis
        {
            get
            {
                if (radarRenderer is PieRadarRenderer pieRadarRenderer)
                    return pieRadarRenderer.AlignToAxis;
                return false;
            }
            set
            {
                if (radarRenderer is PieRadarRenderer pieRadarRenderer)
                    pieRadarRenderer.AlignToAxis = value;
            }
        }

        /// <summary>
        /// Determines whether the chart can be rotated with the mouse.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowRotate
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.AllowRotate;
                return false;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.AllowRotate = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle of the first slice.
        /// </summary>
        [DefaultValue(0.0)]
        public double StartAngle
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.StartAngle;
                return 0;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.StartAngle = (float)value;
            }
        }

        /// <summary>
        /// Gets or sets the padding of the chart contents.
        /// </summary>
        [DefaultValue(0)]
        public int ChartPadding
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.Padding;
                return 0;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.Padding = value;
            }
        }
    }
}
