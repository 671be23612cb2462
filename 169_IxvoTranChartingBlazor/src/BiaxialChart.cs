/*
 * Base for charts with an X and a Y axis; it holds one main series renderer plus optional
 * annotation and scatter renderers in Plot.SeriesRenderers. It lays out ChartPanel as a grid. A
 * horizontal stack in column 0 holds the Y axis renderer and, when shown, the Y range selector. A
 * vertical stack in row 1, column 1 (the plot panel's column) holds the X range selector ahead of
 * the X axis renderer. Axes and their renderers sit in parallel lists whose first entries the
 * XAxis and YAxis properties read and replace, and scroll-range values are kept in fields so range
 * selectors built later start with them.
 */
namespace IxvoTran.Charting.Blazor;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Components;
using Drawing;
using Licensing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using HorizontalAlignment = Microsoft.Maui.Graphics.HorizontalAlignment;
using Orientation = IxvoTran.Charting.Components.Orientation;

public abstract class BiaxialChart : Chart
{
    /// <summary>
    /// The renderer passed at construction; derived charts that swap renderers keep their own field
    /// and override Series and SeriesRenderer.
    /// </summary>
    private Renderer2D renderer;
    private AnnotationRenderer annotationsRenderer;

    private bool showScatter;
    private ScatterRenderer scatterRenderer;
    private bool showXRangeSelector;

    private double? xScrollRangeMin;
    private double? xScrollRangeMax;

    private bool showYRangeSelector;
    private double? yScrollRangeMin;
    private double? yScrollRangeMax;

    private RangeSelector xRangeSelector;
    private RangeSelector yRangeSelector;

    /// <summary>
    /// For subclasses that need only a plain Renderer2D over an empty series collection.
    /// </summary>
    protected BiaxialChart()
        : this(new Renderer2D(new ObservableCollection<Series>()))
    {
    }

    private readonly StackPanel topPanel =
        new() { Orientation = Orientation.Horizontal };

    private readonly StackPanel bottomPanel =
        new() { Orientation = Orientation.Vertical };

    /// <summary>
    /// Each of these four lists gets one entry in InitChartPanel; index 0 is the entry the axis
    /// properties read and replace.
    /// </summary>
    private readonly List<Axis> xAxes = new();

    private readonly List<Axis> yAxes = new();

    private readonly List<XAxisRenderer> xAxisRenderers = new();

    private readonly List<YAxisRenderer> yAxisRenderers = new();

    private bool showScatterLabels = true;

    protected BiaxialChart(Renderer2D seriesRenderer)
        : base(seriesRenderer)
    {
        renderer = seriesRenderer;
        // Runs in the constructor so the axes, renderers and panels exist before any parameter
        // getter reads xAxisRenderers[0] or yAxisRenderers[0].
        InitChartPanel();
    }

    private void InitChartPanel()
    {
        // Adds one row and one column to the grid; the panels below are then placed by row and
        // column index.
        ChartPanel.Rows.Add(new GridRow());
        ChartPanel.Columns.Add(new GridColumn());
            
        ChartPanel.Children.Add(topPanel);
        ChartPanel.Children.Add(bottomPanel);
            
        // topPanel goes in row 0, column 0 and bottomPanel in row 1, column 1; PlotPanel is moved
        // to column 1 so it shares a column with bottomPanel and its X axis.
        topPanel.GridRow = 0;
        topPanel.GridColumn = 0;
        bottomPanel.GridRow = 1;
        bottomPanel.GridColumn = 1;
        PlotPanel.GridColumn = 1;

        var xAxis = new Axis();
        xAxes.Add(xAxis);
        // Both axis renderers take the plot as their labels source.
        var xAxisRenderer = new XAxisRenderer(xAxis)
        {
            LabelsSource = Plot
        };
        xAxisRenderers.Add(xAxisRenderer);

        var yAxis = new Axis();
        yAxes.Add(yAxis);
        var yAxisRenderer = new YAxisRenderer(yAxis)
        {
            LabelsSource = Plot
        };
        yAxisRenderers.Add(yAxisRenderer);
            
        // The X axis renderer becomes the first child of the vertical stack, and the Y axis
        // renderer the first child of the horizontal one.
        bottomPanel.Children.Add(xAxisRenderers[0]);
        topPanel.Children.Add(yAxisRenderers[0]);
    }

    /// <summary>
    /// Gives drawing a ChartRenderContext bound to this chart, with the supplied graphics attached.
    /// </summary>
    protected override RenderContext CreateRenderContext(
        Drawing.IGraphics graphics, Microsoft.Maui.Graphics.Rect clipRect)
        => new ChartRenderContext(this, clipRect)
        {
            Graphics = graphics
        };

    /// <summary>
    /// Removes each data-bound series from Series; PasteDataBoundSeries adds them back at the end,
    /// so after a cut and paste they follow any other series.
    /// </summary>
    internal override void CutDataBoundSeries()
    {
        if (DataBoundSeries.Count > 0)
        {
            foreach (var series in DataBoundSeries)
            {
                Series.Remove(series);
            }
        }
    }

    internal override void PasteDataBoundSeries()
    {
        if (DataBoundSeries.Count > 0)
        {
            foreach (var series in DataBoundSeries)
            {
                Series.Add(series);
            }
        }
    }

    /// <summary>
    /// Passes the X axes list to the plot's ZoomOut; a plot that is not a Plot2D is left alone, as
    /// in ResetZoom.
    /// </summary>
    public override void ZoomOut()
    {
        if (Plot is Plot2D plot2d)
        {
            plot2d.ZoomOut(xAxes);
        }
    }

    public override void ResetZoom()
    {
        if (Plot is Plot2D plot2d)
        {
            plot2d.ResetZoom();
        }
    }

    [DefaultValue(typeof(GridType), "None")]
    [Parameter]
    public GridType GridType
    {
        get => ((Plot2D)Plot).GridType;
        set => ((Plot2D)Plot).GridType = value;
    }

    [DefaultValue(false)]
    [Parameter]
    public bool PinGrid
    {
        get => ((Plot2D)Plot).PinGrid;
        set => ((Plot2D)Plot).PinGrid = value;
    }
    
    [Parameter]
    public Axis XAxis
    {
        get => xAxes[0];
        set
        {
            // An equal axis returns early, so assigning the current axis again rebuilds nothing.
            if (xAxes[0] == value)
            {
                return;
            }

            // Replaces the axis in the list and rebuilds its renderer, since a renderer keeps the
            // Axis instance it was constructed with; so is any open range selector.
            xAxes[0] = value;
            var oldXRenderer = xAxisRenderers[0];
            var newXRenderer = new XAxisRenderer(value)
            {
                LabelsSource = Plot,
                ShowCoordinates = oldXRenderer.ShowCoordinates,
                ShowTicks = oldXRenderer.ShowTicks,
                TickLength = oldXRenderer.TickLength,
                LabelRotationAngle = oldXRenderer.LabelRotationAngle
            };
            // The new renderer takes the old one's index in bottomPanel, so it stays after a
            // showing range selector.
            var xIndex = bottomPanel.Children.IndexOf(oldXRenderer);
            bottomPanel.Children.Remove(oldXRenderer);
            bottomPanel.Children.Insert(xIndex, newXRenderer);
            xAxisRenderers[0] = newXRenderer;
            if (xRangeSelector != null)
            {
                bottomPanel.Children.Remove(xRangeSelector);
                xRangeSelector = new RangeSelector(value, xScrollRangeMin, xScrollRangeMax)
                {
                    Orientation = Orientation.Horizontal
                };
                bottomPanel.Children.Insert(0, xRangeSelector);
            }
            InvalidateChart();
        }
    }

    [Parameter]
    public Axis YAxis
    {
        get => yAxes[0];
        set
        {
            if (yAxes[0] == value)
            {
                return;
            }

            // Mirrors XAxis, but it also copies LabelAlignment, and a showing Y range selector is
            // rebuilt and appended to the end of topPanel.
            yAxes[0] = value;
            var oldYRenderer = yAxisRenderers[0];
            var newYRenderer = new YAxisRenderer(value)
            {
                LabelsSource = Plot,
                ShowCoordinates = oldYRenderer.ShowCoordinates,
                ShowTicks = oldYRenderer.ShowTicks,
                TickLength = oldYRenderer.TickLength,
                LabelRotationAngle = oldYRenderer.LabelRotationAngle,
                LabelAlignment = oldYRenderer.LabelAlignment
            };
            var yIndex = topPanel.Children.IndexOf(oldYRenderer);
            topPanel.Children.Remove(oldYRenderer);
            topPanel.Children.Insert(yIndex, newYRenderer);
            yAxisRenderers[0] = newYRenderer;
            if (yRangeSelector != null)
            {
                topPanel.Children.Remove(yRangeSelector);
                yRangeSelector = new RangeSelector(value, yScrollRangeMin, yScrollRangeMax)
                {
                    Orientation = Orientation.Vertical
                };
                topPanel.Children.Add(yRangeSelector);
            }
            InvalidateChart();
        }
    }

    /// <summary>
    /// Returns the field set by the constructor; subclasses override this with their own renderer.
    /// </summary>
    protected override SeriesRenderer SeriesRenderer => renderer;
    
    /// <summary>
    /// Virtual so derived charts route Series to their own renderer; the scatter renderer is built
    /// over whatever this returns when it is enabled.
    /// </summary>
    public virtual ObservableCollection<Series> Series
    {
        get => renderer.Series;

        set => renderer.Series = value;
    }

    /// <summary>
    /// Gets or sets the bound annotations.
    /// If null, no annotations are bound.
    /// </summary>
    [DefaultValue(null)]
    public ObservableCollection<Series> Annotations
    {
        // Null while no annotation renderer exists.
        get => annotationsRenderer == null
            ? null
            : annotationsRenderer.Series;

        set
        {
            // Null removes and drops the annotation renderer; the first non-null value creates one
            // and appends it to the plot's renderers; later values only swap its collection. Every
            // set invalidates the chart, including null over null.
            if (null == value)
            {
                if (annotationsRenderer != null)
                {
                    Plot.SeriesRenderers.Remove(annotationsRenderer);
                    annotationsRenderer = null;
                }
            }
            else if (annotationsRenderer == null)
            {
                annotationsRenderer = new AnnotationRenderer(value);
                Plot.SeriesRenderers.Add(annotationsRenderer);
            }
            else
            {
                annotationsRenderer.Series = value;
            }

            InvalidateChart();
        }
    }

    /// <summary>
    /// Determines whether scatter points are drawn for the chart series.
    /// </summary>
    [DefaultValue(false)]
    [Parameter]
    public bool ShowScatter
    {
        get => showScatter;

        set
        {
            // Equal values return early, so repeated sets neither add a second scatter renderer
            // nor invalidate.
            if (showScatter != value)
            {
                showScatter = value;

                // Built over the current Series collection, given the current label setting and
                // appended after the main renderer; turning it off removes the renderer and drops
                // the reference, so the next enable builds a new one.
                if (showScatter)
                {
                    if (scatterRenderer == null)
                    {
                        scatterRenderer = new ScatterRenderer(Series);
                        scatterRenderer.ShowScatterLabels = ShowScatterLabels;

                        Plot.SeriesRenderers.Add(scatterRenderer);
                    }
                }
                else
                {
                    if (scatterRenderer != null)
                    {
                        Plot.SeriesRenderers.Remove(scatterRenderer);
                    }

                    scatterRenderer = null;
                }

                InvalidateChart();
            }
        }
    }

    /// <summary>
    /// Gets or sets whether the value of each scatter point
    /// should be displayed together with the corresponding point.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public virtual bool ShowScatterLabels
    {
        get => showScatterLabels;

        set
        {
            if (showScatterLabels != value)
            {
                showScatterLabels = value;
                // The value is stored even with scatter off, so a scatter renderer created later
                // picks it up.
                if (scatterRenderer != null)
                {
                    scatterRenderer.ShowScatterLabels = value;
                }

                InvalidateChart();
            }
        }
    }
    
    /// <summary>
    /// Determines whether the chart can be panned.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public bool AllowPan
    {
        // Reads false and ignores writes when Plot is not a Plot2D.
        get => Plot is Plot2D plot2d && plot2d.AllowPan;
        set
        {
            if (Plot is Plot2D plot2d)
            {
                plot2d.AllowPan = value;
            }
        }
    }
    
    /// <summary>
    /// Determines if the chart should show coordinates for the X axis.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public bool ShowXCoordinates
    {
        // Getters here and below read the first renderer only, while setters write every renderer
        // in the list; the XAxis and YAxis setters copy these values onto a replacement renderer.
        get => xAxisRenderers[0].ShowCoordinates;
        
        set
        {
            foreach (var axisRenderer in xAxisRenderers)
            {
                axisRenderer.ShowCoordinates = value;
            }
        }
    }

    /// <summary>
    /// Determines if the chart should show coordinates for the Y axis.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public bool ShowYCoordinates
    {
        get => yAxisRenderers[0].ShowCoordinates;
        
        set
        {
            foreach (var axisRenderer in yAxisRenderers)
            {
                axisRenderer.ShowCoordinates = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value that indicates
    /// whether to show ticks for the X axis.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public bool ShowXTicks
    {
        get => xAxisRenderers[0].ShowTicks;
        
        set
        {
            foreach (var axisRenderer in xAxisRenderers)
            {
                axisRenderer.ShowTicks = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value that indicates
    /// whether to show ticks for the Y axis.
    /// </summary>
    [DefaultValue(true)]
    [Parameter]
    public bool ShowYTicks
    {
        get => yAxisRenderers[0].ShowTicks;
        
        set
        {
            foreach (var axisRenderer in yAxisRenderers)
            {
                axisRenderer.ShowTicks = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the length of the axis ticks.
    /// </summary>
    [DefaultValue(5.0)]
    [Parameter]
    public double XAxisTickLength
    {
        get => xAxisRenderers[0].TickLength;
        
        set
        {
            foreach (var axisRenderer in xAxisRenderers)
            {
                axisRenderer.TickLength = value;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets a value specifying the length of the axis ticks.
    /// </summary>
    [DefaultValue(5.0)]
    [Parameter]
    public double YAxisTickLength
    {
        get => yAxisRenderers[0].TickLength;
        
        set
        {
            foreach (var axisRenderer in yAxisRenderers)
            {
                axisRenderer.TickLength = value;
            }
        }
    }

    /// <summary>
    /// Sets or gets a value indicating the 
    /// angle at which the labels are rotated.
    /// </summary>
    [DefaultValue(0.0)]
    [Parameter]
    public double XAxisLabelRotationAngle
    {
        get => xAxisRenderers[0].LabelRotationAngle;
        
        set
        {
            foreach (var axisRenderer in xAxisRenderers)
            {
                axisRenderer.LabelRotationAngle = value;
            }
        }
    }
    
    /// <summary>
    /// Sets or gets a value indicating the 
    /// angle at which the labels are rotated.
    /// </summary>
    [DefaultValue(0.0)]
    [Parameter]
    public double YAxisLabelRotationAngle
    {
        get => yAxisRenderers[0].LabelRotationAngle;
        
        set
        {
            foreach (var axisRenderer in yAxisRenderers)
            {
                axisRenderer.LabelRotationAngle = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets horizontal component of the alignment of the 
    /// labels withing the vertical axis layout slot.
    /// </summary>
    [DefaultValue(typeof(HorizontalAlignment), "Left")]
    [Parameter]
    public HorizontalAlignment YLabelAlignment
    {
        // HorizontalAlignment and StringAlignment share their values (Left/Near, Center, Right/Far).
        get => (HorizontalAlignment)yAxisRenderers[0].LabelAlignment;
        
        set
        {
            foreach (var axisRenderer in yAxisRenderers)
            {
                axisRenderer.LabelAlignment = (StringAlignment)value;
            }
        }
    }

    /// <summary>
    /// Determines if the chart shows a range selector for the X axis.
    /// </summary>
    [DefaultValue(false)]
    [Parameter]
    public bool ShowXRangeSelector
    {
        get => showXRangeSelector;

        set
        {
            // Showing builds the selector against the current XAxis and the stored scroll limits
            // and puts it first in bottomPanel, ahead of the X axis renderer. Hiding removes the
            // selector and drops it, so the XAxis setter only rebuilds a selector that is showing.
            if (showXRangeSelector != value)
            {
                showXRangeSelector = value;

                if (!showXRangeSelector)
                {
                    bottomPanel.Children.Remove(xRangeSelector);
                    xRangeSelector = null;
                }
                else
                {
                    xRangeSelector = new RangeSelector(
                        XAxis, xScrollRangeMin, xScrollRangeMax)
                    {
                        Orientation = Orientation.Horizontal
                    };
                    bottomPanel.Children.Insert(0, xRangeSelector);
                }

                InvalidateChart();
            }
        }
    }

    /// <summary>
    /// Gets or sets minimum value for the X axis scroll range.
    /// </summary>
    [DefaultValue(null)]
    [Parameter]
    public double? XScrollRangeMin
    {
        get => xScrollRangeMin;

        set
        {
            // The limit is always stored and only forwarded to a selector that is showing; a
            // selector created later starts from the stored value. This setter does not invalidate
            // the chart.
            if (xScrollRangeMin != value)
            {
                xScrollRangeMin = value;

                if (xRangeSelector != null)
                {
                    xRangeSelector.MinValue = xScrollRangeMin;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets maximum value for the X axis scroll range.
    /// </summary>
    [DefaultValue(null)]
    [Parameter]
    public double? XScrollRangeMax
    {
        get => xScrollRangeMax;

        set
        {
            if (xScrollRangeMax != value)
            {
                xScrollRangeMax = value;

                if (xRangeSelector != null)
                {
                    xRangeSelector.MaxValue = xScrollRangeMax;
                }
            }
        }
    }

    /// <summary>
    /// Determines if the chart shows a range selector for the Y axis.
    /// </summary>
    [DefaultValue(false)]
    [Parameter]
    public bool ShowYRangeSelector
    {
        get => showYRangeSelector;

        set
        {
            if (showYRangeSelector != value)
            {
                showYRangeSelector = value;

                if (!showYRangeSelector)
                {
                    topPanel.Children.Remove(yRangeSelector);
                    yRangeSelector = null;
                }
                else
                {
                    // Mirrors the X selector, but it is appended to topPanel, after the Y axis
                    // renderer.
                    yRangeSelector = new RangeSelector(
                        YAxis, yScrollRangeMin, yScrollRangeMax)
                    {
                        Orientation = Orientation.Vertical
                    };
                    topPanel.Children.Add(yRangeSelector);
                }

                InvalidateChart();
            }
        }
    }

    /// <summary>
    /// Gets or sets minimum value for the Y axis scroll range.
    /// </summary>
    [DefaultValue(null)]
    [Parameter]
    public double? YScrollRangeMin
    {
        get => yScrollRangeMin;

        set
        {
            // As with the X limits, the value is stored first and forwarded only when the Y
            // selector exists.
            if (yScrollRangeMin != value)
            {
                yScrollRangeMin = value;

                if (yRangeSelector != null)
                {
                    yRangeSelector.MinValue = yScrollRangeMin;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets maximum value for the Y axis scroll range.
    /// </summary>
    [DefaultValue(null)]
    [Parameter]
    public double? YScrollRangeMax
    {
        get => yScrollRangeMax;

        set
        {
            if (yScrollRangeMax != value)
            {
                yScrollRangeMax = value;

                if (yRangeSelector != null)
                {
                    yRangeSelector.MaxValue = yScrollRangeMax;
                }
            }
        }
    }
}
