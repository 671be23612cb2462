/*
 * Bubble chart component that draws its series with a single BubbleRenderer created in the
 * constructor and never replaced. Series and SeriesRenderer both point at that renderer, and
 * LabelAlignment reads and writes its label placement, redrawing only on a real change.
 */
namespace IxvoTran.Charting.Blazor;

using System.Collections.ObjectModel;
using System.ComponentModel;
using Components;
using Drawing;
using Microsoft.AspNetCore.Components;

public class BubbleChart : BiaxialChart
{
    private readonly BubbleRenderer renderer;

    public BubbleChart()
        : this(new BubbleRenderer(new ObservableCollection<Series>()))
    {
    }

    private BubbleChart(BubbleRenderer seriesRenderer)
        : base(seriesRenderer)
            => renderer = seriesRenderer;

    public override ObservableCollection<Series> Series
    {
        get => renderer.Series;

        set => renderer.Series = value;
    }

    protected override SeriesRenderer SeriesRenderer => renderer;

    [DefaultValue(typeof(BubbleLabelAlignment), "Center")]
    [Parameter]
    public BubbleLabelAlignment LabelAlignment
    {
        // Falls back to Center, the declared default, if no renderer is present.
        get
        {
            if (renderer != null)
            {
                return renderer.LabelAlignment;
            }

            return BubbleLabelAlignment.Center;
        }

        set
        {
            // Writes are dropped when there is no renderer, and an unchanged value skips the
            // redraw.
            if (renderer != null)
            {
                if (renderer.LabelAlignment != value)
                {
                    // Invalidate so the new alignment is drawn at once.
                    renderer.LabelAlignment = value;
                    InvalidateChart();
                }
            }
        }
    }
}
