/*
 * 3D bar chart component that draws on a Plot3D with one of three 3D bar renderers chosen by
 * BarLayout. Changing BarLayout removes the current renderer from the plot, builds a new one over
 * the same series collection and inserts it first in the renderer list. It then invalidates the
 * plot panel. Unlike BarChart, no bar options are stored, so nothing but the series carries over a
 * swap.
 */
namespace IxvoTran.Charting.Blazor;

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Components;
using Drawing;
using Licensing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

public class BarChart3D : BiaxialChart
{
    private Renderer2D renderer;
    private BarLayout barLayout;

    // The constructor that the framework's component activator uses (see BarChart).
    [Microsoft.Extensions.DependencyInjection.ActivatorUtilitiesConstructor]
    public BarChart3D()
        : this(BarLayout.SideBySide)
    {
    }

    /// <summary>
    /// Stores the layout after the renderer is built so the getter reports it and setting the same
    /// layout again does nothing.
    /// </summary>
    public BarChart3D(BarLayout barLayout)
        : this(CreateRenderer(new ObservableCollection<Series>(), barLayout))
    {
        this.barLayout = barLayout;
    }

    /// <summary>
    /// Supplies a Plot3D as the chart's plot in place of the base plot.
    /// </summary>
    protected override Plot CreatePlot() => new Plot3D();

    private static Renderer2D CreateRenderer(
        ObservableCollection<Series> series, BarLayout barLayout)
    {
        // Any layout outside the three known values yields null.
        return barLayout switch
        {
            BarLayout.SideBySide => new BarRenderer3D(series),
            BarLayout.Stack => new BarStackRenderer3D(series),
            BarLayout.Overlay => new BarOverlayRenderer3D(series),
            _ => null
        };
    }

    private BarChart3D(Renderer2D renderer)
        : base(renderer) => this.renderer = renderer;
    
    public override ObservableCollection<Series> Series
    {
        get => renderer.Series;

        set => renderer.Series = value;
    }

    protected override SeriesRenderer SeriesRenderer => renderer;

    [DefaultValue(typeof(BarLayout), "SideBySide")]
    [Parameter]
    public BarLayout BarLayout
    {
        get => barLayout;

        set
        {
            if (value == barLayout)
            {
                return;
            }

            barLayout = value;
            
            // The replacement renderer shares the existing series collection.
            var oldSeries = Series;

            if (null != renderer)
            {
                Plot.SeriesRenderers.Remove(renderer);
            }

            renderer = CreateRenderer(
                oldSeries, barLayout);
            Plot.SeriesRenderers.Insert(0, renderer);

            PlotPanel.Invalidate();
        }
    }
}
