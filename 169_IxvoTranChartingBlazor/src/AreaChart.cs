/*
 * Area chart component that draws its series through one swappable area renderer, chosen by
 * LineType. The Series property and the base chart both reach that renderer. LineType removes the
 * renderer from Plot.SeriesRenderers and hands the same series collection to its replacement, so
 * bound series survive a change of line shape.
 */
namespace IxvoTran.Charting.Blazor;

using System.Collections.ObjectModel;
using System.ComponentModel;
using Components;
using Drawing;
using Licensing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

public class AreaChart : BiaxialChart
{
    private Renderer2D renderer;
    private LineType lineType;

    public AreaChart()
        : this(new AreaRenderer(new ObservableCollection<Series>()))
    {
    }

    /// <summary>
    /// Keeps the renderer that was passed to the base, so Series and SeriesRenderer read the same
    /// instance the base received.
    /// </summary>
    private AreaChart(AreaRenderer seriesRenderer)
        : base(seriesRenderer)
    {
        renderer = seriesRenderer;
    }

    public override ObservableCollection<Series> Series
    {
        get => renderer.Series;

        set => renderer.Series = value;
    }

    protected override SeriesRenderer SeriesRenderer => renderer;

    [DefaultValue(typeof(LineType), "Polyline")]
    [Parameter]
    public LineType LineType
    {
        get => lineType;

        set
        {
            if (lineType != value)
            {
                lineType = value;

                // Read before the swap so the new renderer is built over the same collection.
                ObservableCollection<Series> oldSeries = Series;

                if (null != renderer)
                {
                    Plot.SeriesRenderers.Remove(renderer);
                }

                // Any other enum value keeps the current renderer, which was just removed and is
                // added back below.
                renderer = lineType switch
                {
                    LineType.Polyline => new AreaRenderer(oldSeries),
                    LineType.Step => new StepAreaRenderer(oldSeries),
                    LineType.Curve => new CurveAreaRenderer(oldSeries),
                    _ => renderer
                };

                Plot.SeriesRenderers.Add(renderer);
                InvalidateChart();
            }
        }
    }

    [DefaultValue(1.0)]
    [Parameter]
    public double AreaOpacity
    {
        // A renderer that is not an AreaRenderer reports full opacity and ignores writes.
        get => renderer is AreaRenderer areaRenderer
            ? areaRenderer.AreaOpacity
            : 1.0;
        set
        {
            if (renderer is AreaRenderer areaRenderer)
            {
                areaRenderer.AreaOpacity = value;
            }
        }
    }
}
