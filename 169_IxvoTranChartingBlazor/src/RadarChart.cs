using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTran.Charting;
using Microsoft.AspNetCore.Components;

namespace IxvoTran.Charting.Blazor
{
    using Color = Microsoft.Maui.Graphics.Color;

    /// <summary>
    /// Represents a chart that draws its data as radar.
    /// </summary>
    public class RadarChart : Chart
    {
        /// <summary>
        /// Holds the renderer currently registered with the plot; RadarType replaces it, so it must
        /// be read through this field rather than cached elsewhere.
        /// </summary>
        private RadarRenderer radarRenderer;

        /// <summary>
        /// Tracks the requested state separately from scatterRenderer so repeated sets with the
        /// same value do nothing.
        /// </summary>
        private bool showScatter;
        /// <summary>
        /// Null whenever ShowScatter is false; created on demand and shares the same series
        /// collection as the radar renderer.
        /// </summary>
        private ScatterRenderer scatterRenderer;

        private RadarType radarType;

        /// <summary>
        /// Creates a new RadarChart instance.
        /// </summary>
        public RadarChart()
            : this(new RadarRenderer(new System.Collections.ObjectModel.ObservableCollection<Series>()))
        {
        }

        /// <summary>
        /// Kept here so the value survives while no scatter renderer exists.
        /// </summary>
        private bool showScatterLabels = true;

        /// <summary>
        /// Takes the renderer so the same instance is both passed to the base chart and stored in
        /// the field.
        /// </summary>
        private RadarChart(RadarRenderer radarRenderer)
            : base(radarRenderer)
        {
            this.radarRenderer = radarRenderer;
        }

        /// <summary>
        /// Creates the plot that draws this chart.
        /// </summary>
        protected override Plot CreatePlot()
        {
            return new RadarPlot();
        }

        internal override void ClearChartBinding()
        {
            // Each data-bound series is removed from the displayed collection; restoring adds them
            // back at the end of the collection.
            if (DataBoundSeries.Count > 0)
            {
                foreach (Series series in DataBoundSeries)
                    Series.Remove(series);
            }
        }

        internal override void RestoreChartBinding()
        {
            if (DataBoundSeries.Count > 0)
            {
                foreach (Series series in DataBoundSeries)
                    Series.Add(series);
            }
        }

        /// <summary>
        /// Gets the renderer for series displayed in this chart.
        /// </summary>
        protected override SeriesRenderer SeriesRenderer
        {
            get { return radarRenderer; }
        }

        /// <summary>
        /// Gets or sets the collection of series displayed within this chart.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<Series> Series
        {
            get { return radarRenderer.Series; }
            set { radarRenderer.Series = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether points shall be drawn in addition to lines.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool ShowScatter
        {
            get { return showScatter; }
            set
            {
                if (showScatter != value)
                {
                    showScatter = value;
                    // The renderer is added only once; turning the option on again while one
                    // exists does not add a duplicate.
                    if (value)
                    {
                        if (scatterRenderer == null)
                        {
                            // Created over the current Series collection, so later changes to that
                            // collection show up in the points too.
                            scatterRenderer = new RadarScatterRenderer(Series);
                            scatterRenderer.ShowScatterLabels = showScatterLabels;
                            Plot.SeriesRenderers.Add(scatterRenderer);
                        }
                    }
                    else
                    {
                        // The null check keeps removal safe when the flag was never turned on
                        // before.
                        if (scatterRenderer != null)
                            Plot.SeriesRenderers.Remove(scatterRenderer);
                        scatterRenderer = null;
                    }

                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether scatter labels shall be drawn if <see cref="ShowScatter"/> is enabled.
        /// </summary>
        [DefaultValue(true)]
        [Parameter]
        public bool ShowScatterLabels
        {
            get { return showScatterLabels; }
            set
            {
                if (showScatterLabels != value)
                {
                    showScatterLabels = value;
                    // A new scatter renderer created later receives the stored
                    // ShowScatterLabels value in ShowScatter.
                    if (scatterRenderer != null)
                        scatterRenderer.ShowScatterLabels = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that controls how multiple series will be rendered.
        /// </summary>
        [DefaultValue(typeof(RadarType), "Polygon")]
        [Parameter]
        public RadarType RadarType
        {
            get { return radarType; }
            set
            {
                if (radarType != value)
                {
                    radarType = value;
                    // Captured before the old renderer is dropped, because Series reads through
                    // radarRenderer.
                    System.Collections.ObjectModel.ObservableCollection<Series> series = Series;
                    // The old renderer is removed before the new one is added, so the plot never
                    // draws both.
                    if (radarRenderer != null)
                        Plot.SeriesRenderers.Remove(radarRenderer);

                    // Any value other than Polygon selects the pie renderer.
                    if (radarType == RadarType.Polygon)
                    {
                        radarRenderer = new RadarRenderer(series);
                    }
                    else
                    {
                        radarRenderer = new PieRadarRenderer(series);
                    }

                    // Settings held by the old renderer, such as AreaOpacity, are not copied to
                    // the new one.
                    Plot.SeriesRenderers.Add(radarRenderer);

                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that controls how grid will be rendered.
        /// </summary>
        [DefaultValue(typeof(RadarGridType), "Radar")]
        [Parameter]
        public RadarGridType GridType
        {
            // Every plot-backed property returns a fixed default when the plot is not a RadarPlot
            // and ignores sets in that case.
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).GridType : RadarGridType.Radar; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).GridType = value;
            }
        }

        /// <summary>
        /// Gets or sets the default axis for all series drawn in this chart.
        /// </summary>
        public Axis DefaultAxis
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).DefaultAxis : null; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).DefaultAxis = value;
            }
        }

        /// <summary>
        /// Gets a collection of plot axes.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Axis> Axes
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).Axes : null; }
        }

        /// <summary>
        /// Gets or sets the number of grid divisions drawn in addition to the outer circle/polygon.
        /// </summary>
        [DefaultValue(10)]
        [Parameter]
        public int GridDivisions
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).GridDivisions : 0; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).GridDivisions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all axes drawn on radar will have the same scale.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public Boolean UniformScale
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).UniformScale : false; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).UniformScale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dash boards shall display coordinate numbers.
        /// </summary>
        [DefaultValue("true")]
        [Parameter]
        public bool ShowCoordinates
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).ShowCoordinates : false; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).ShowCoordinates = value;
            }
        }

        /// <summary>
        /// Gets or sets the colors used for two grid levels
        /// </summary>
        [DefaultValue(typeof(Color), null)]
        [Parameter]
        public Color GridColor1
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).GridColor1 : null; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).GridColor1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the colors used for two grid levels
        /// </summary>
        [DefaultValue(typeof(Color), null)]
        [Parameter]
        public Color GridColor2
        {
            get { return (Plot is RadarPlot) ? ((RadarPlot)Plot).GridColor2 : null; }
            set
            {
                if (Plot is RadarPlot)
                    ((RadarPlot)Plot).GridColor2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the opacity of polygon/circle filling.
        /// </summary>
        [DefaultValue(0d)]
        [Parameter]
        public double AreaOpacity
        {
            get { return (radarRenderer != null) ? radarRenderer.AreaOpacity : 0d; }
            set
            {
                if (radarRenderer != null)
                    radarRenderer.AreaOpacity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether circles/polygons representing each series shall be 
        /// aligned to axis or each data point shall have its own circle/polygon
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool AlignToAxis
        {
            // AlignToAxis only applies to the pie renderer; with the polygon renderer it reads
            // false and sets are ignored.
            get { return (radarRenderer != null && radarRenderer is PieRadarRenderer) ? ((PieRadarRenderer)radarRenderer).AlignToAxis : false; }
            set
            {
                if (radarRenderer != null && radarRenderer is PieRadarRenderer)
                    ((PieRadarRenderer)radarRenderer).AlignToAxis = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether user may rotate the chart by using mouse.
        /// </summary>
        [DefaultValue(true)]
        [Parameter]
        public bool AllowRotate
        {
            // Rotation, start angle and padding live on PolarPlot, so they use a broader type
            // check than the radar grid settings.
            get { return (Plot is PolarPlot) ? ((PolarPlot)Plot).AllowRotate : false; }
            set
            {
                if (Plot is PolarPlot)
                    ((PolarPlot)Plot).AllowRotate = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle at which first point in radar series will be drawn. 
        /// Values from 0.0 to 360.0 are valid. Default is 0.0
        /// </summary>
        [DefaultValue(0d)]
        [Parameter]
        public double StartAngle
        {
            get { return (Plot is PolarPlot) ? ((PolarPlot)Plot).StartAngle : 0; }
            set
            {
                if (Plot is PolarPlot)
                    ((PolarPlot)Plot).StartAngle = (float)value;

                // Redraws on every set, even when the value is unchanged or the plot is not a
                // PolarPlot.
                Update();
            }
        }

        /// <summary>
        /// Gets or sets a number of pixels by which the dash board area will be shrunk.
        /// </summary>
        [DefaultValue(0)]
        [Parameter]
        public int ChartPadding
        {
            get { return (Plot is PolarPlot) ? ((PolarPlot)Plot).Padding : 0; }
            set
            {
                if (Plot is PolarPlot)
                    ((PolarPlot)Plot).Padding = value;

                Update();
            }
        }
    }
}
