using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting.WinForms
{
    /// <summary>
    /// Represents a 2D chart that renders data according to specified color ramp.
    /// </summary>
    public class HeatmapChart : BiaxialChart
    {
        /// <summary>
        /// Created once by the public constructor and never reassigned, so the null checks in the
        /// property accessors below never fail after construction; the fallback values they return
        /// are the ones a maintainer would see only if that changes.
        /// </summary>
        private HeatmapRenderer renderer;

        /// <summary>
        /// Initializes a new instance of the HeatmapChart class.
        /// </summary>
        public HeatmapChart() : this(new HeatmapRenderer(new ObservableCollection<Series>()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the HeatmapChart class.
        /// </summary>
        /// <param name="renderer"></param>
        private HeatmapChart(HeatmapRenderer renderer) : base(renderer)
        {
            // The same renderer instance is passed to the base class and kept here, so settings
            // applied through this control reach the renderer the base chart draws with.
            this.renderer = renderer;
        }

        /// <summary>
        /// The list of series whose data is drawn in this chart.
        /// </summary>
        [Category("Data")]
        [Description("The list of series whose data is drawn in this chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ObservableCollection<Series> Series
        {
            // The series list lives on the renderer; replacing it here swaps what the renderer
            // draws.
            get { return renderer.Series; }
            set { renderer.Series = value; }
        }

        [Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// Replaces the radius of data points (in pixels) that has no radius specified.
        /// </summary>
        /// <remarks>This member is applicable only to HeatmapChart controls.</remarks>
        public double? DefaultRadius
        {
            // Returns null when there is no renderer, which is indistinguishable from a renderer
            // with no default radius set.
            get { return renderer != null ? renderer.DefaultRadius : null; }
            set
            {
                if (renderer != null)
                {
                    // Comparing before assigning skips the repaint when the same value is set
                    // again.
                    if (renderer.DefaultRadius != value)
                    {
                        renderer.DefaultRadius = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The highest possible intensity value in the series.
        /// </summary>
        public double MaxIntensity
        {
            // Reports 100 when there is no renderer; a setter call in that state is dropped.
            get { return renderer != null ? renderer.MaxIntensity : 100; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.MaxIntensity != value)
                    {
                        renderer.MaxIntensity = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The colors used to color the indivudual data points.
        /// </summary>
        public ColorBlend Colors
        {
            get { return renderer != null ? renderer.Colors : null; }
            set
            {
                if (renderer != null)
                {
                    // Reference comparison: assigning the same ColorBlend object after editing its
                    // arrays is treated as no change and does not repaint.
                    if (renderer.Colors != value)
                    {
                        renderer.Colors = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Controls the opacity of the chart's data points.
        /// </summary>
        /// <remarks>Lower opacity values allow seeing the
        /// data points underneath the current one. As a result
        /// more colors are blended together, which allows for
        /// smoother transitions from one intensity to another.</remarks>
        public double Opacity
        {
            // The fallback .5f is a float literal widened to double.
            get { return renderer != null ? renderer.Opacity : .5f; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.Opacity != value)
                    {
                        renderer.Opacity = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Controls the arrangement of data points in the heatmap.
        /// </summary>
        public HeatmapLayout HeatmapLayout
        {
            get { return renderer != null ? renderer.HeatmapLayout : HeatmapLayout.Grid; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.HeatmapLayout != value)
                    {
                        renderer.HeatmapLayout = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Controls the rendering of the heatmap.
        /// </summary>
        public HeatmapInterpolation Interpolation
        {
            get { return renderer != null ? renderer.Interpolation : HeatmapInterpolation.Accumulative; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.Interpolation != value)
                    {
                        renderer.Interpolation = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the number of columns in the data grid.
        /// </summary>
        /// <remarks>This property works in oposite to RadiusScale in that it allows to control how many data
        /// points are placed in the heatmap, instead of controlling the area that a data points covers.</remarks>
        public int GridColumns
        {
            // Reports 20 columns when there is no renderer.
            get { return renderer != null ? renderer.GridColumns : 20; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.GridColumns != value)
                    {
                        renderer.GridColumns = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the number of rows in the data grid.
        /// </summary>
        /// <remarks>This property works in oposite to RadiusScale in that it allows to control how many data
        /// points are placed in the heatmap, instead of controlling the area that a data points covers.</remarks>
        public int GridRows
        {
            get { return renderer != null ? renderer.GridRows : 20; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.GridRows != value)
                    {
                        renderer.GridRows = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Controls whether to show the grid lines between cells.
        /// </summary>
        public bool ShowGridLines
        {
            // Reports false when there is no renderer.
            get { return renderer != null && renderer.ShowGridLines; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.ShowGridLines != value)
                    {
                        renderer.ShowGridLines = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the color of grid lines drawn when ShowGridLines is true.
        /// </summary>
        public Color GridLineColor
        {
            get { return renderer != null ? renderer.GridLineColor : Color.LightGray; }
            set
            {
                if (renderer != null)
                {
                    if (renderer.GridLineColor != value)
                    {
                        renderer.GridLineColor = value;
                        Invalidate();
                    }
                }
            }
        }
    }
}
