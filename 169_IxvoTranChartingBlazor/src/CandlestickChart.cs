/*
 * Candlestick chart component that draws its series with one CandlestickRenderer fixed at
 * construction and exposes that renderer's candle width as a parameter.
 */
namespace IxvoTran.Charting.Blazor;

using System.Collections.ObjectModel;
using System.ComponentModel;
using Components;
using Drawing;
using Microsoft.AspNetCore.Components;

public class CandlestickChart : BiaxialChart
{
    private readonly CandlestickRenderer renderer;

    public CandlestickChart()
        : this(new CandlestickRenderer(new ObservableCollection<Series>()))
    {
    }

    private CandlestickChart(CandlestickRenderer seriesRenderer)
        : base(seriesRenderer)
        => renderer = seriesRenderer;

    public override ObservableCollection<Series> Series
    {
        get => renderer.Series;

        set => renderer.Series = value;
    }

    protected override SeriesRenderer SeriesRenderer => renderer;

    [DefaultValue(8.0)]
    [Parameter]
    public double CandlestickWidth
    {
        get => renderer.CandlestickWidth;

        set
        {
            // Uses a closeness test rather than ==, so a width that differs only by floating-point
            // noise neither writes nor invalidates the chart.
            if (DoubleUtils.AreClose(
                    renderer.CandlestickWidth, value))
            {
                return;
            }

            {
                renderer.CandlestickWidth = value;
                InvalidateChart();
            }
        }
    }
}
