/*
 * Bar chart component that draws its series with one of three bar renderers, picked by BarLayout,
 * and passes bar options down to it. Each option setter stores its value in a field and pushes it
 * to the live renderer when that renderer is a BarContainer, then invalidates layout. When
 * BarLayout changes, the renderer is rebuilt over the same series collection and the stored fields
 * are copied onto it, so settings made earlier survive the swap. HorizontalBars also switches the
 * plot's vertical scrolling.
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

public class BarChart : BiaxialChart
{
    private Renderer2D renderer;
    private bool horizontalBars;
    /// <summary>
    /// Kept in a field, like the other bar options below, so a renderer made by a later BarLayout
    /// change can be given the values set before it.
    /// </summary>
    private double barSpacingRatio = 2;
    private BarLayout barLayout;
    private bool stackOuterLabels;

    private double? outerLabelRotation;
    private double? innerLabelRotation;

    // The constructor that the framework's component activator uses for <BarChart />: it takes
    // a component's services through its constructor and needs one to be marked among several.
    [Microsoft.Extensions.DependencyInjection.ActivatorUtilitiesConstructor]
    public BarChart()
        : this(BarLayout.SideBySide)
    {
    }

    /// <summary>
    /// The field is set after the base is built so the BarLayout getter matches the renderer that
    /// was created, and setting the same layout again returns early instead of rebuilding.
    /// </summary>
    public BarChart(BarLayout barLayout)
        : this(
            CreateRenderer(
                new ObservableCollection<Series>(), barLayout, 
                false, false))
    {
        this.barLayout = barLayout;
    }

    /// <summary>
    /// Builds a fresh renderer over the given collection; any layout outside the three known values
    /// yields null.
    /// </summary>
    private static Renderer2D CreateRenderer(
        ObservableCollection<Series> series, BarLayout barLayout,
        bool horizontalBars, bool stackOuterLabels)
    {
        // Only HorizontalBars is applied here; stackOuterLabels is accepted but never assigned.
        // The BarLayout setter carries spacing, label rotations and stacking over to the new
        // renderer.
        return barLayout switch
        {
            BarLayout.SideBySide => new BarRenderer(series)
            {
                HorizontalBars = horizontalBars
            },
            BarLayout.Stack => new BarStackRenderer(series)
            {
                HorizontalBars = horizontalBars
            },
            BarLayout.Overlay => new BarOverlayRenderer(series)
            {
                HorizontalBars = horizontalBars
            },
            _ => null
        };
    }

    private BarChart(Renderer2D renderer)
        : base(renderer)
        => this.renderer = renderer;

    /// <summary>
    /// Plot2D vertical scrolling is set from horizontalBars, so horizontal bars get a vertically
    /// scrolling plot; later changes go through the HorizontalBars setter.
    /// </summary>
    protected override Plot CreatePlot()
    {
        Plot plot = base.CreatePlot();
        
        if (plot is Plot2D bPlot)
        {
            bPlot.VerticalScroll = horizontalBars;
        }

        return plot;
    }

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

            // Rebuilt from the stored fields rather than read from the old renderer, so values set
            // while the previous renderer was live carry over.
            renderer = CreateRenderer(
                oldSeries, barLayout, horizontalBars,
                    stackOuterLabels);

            if (renderer is BarContainer newBarRenderer)
            {
                newBarRenderer.BarSpacingRatio = barSpacingRatio;
                newBarRenderer.StackOuterLabels = stackOuterLabels;
                newBarRenderer.OuterLabelRotation = outerLabelRotation;
                newBarRenderer.InnerLabelRotation = innerLabelRotation;
            }

            // Index 0 puts the bar renderer ahead of any renderers already in the list, such as
            // the scatter or annotation renderers.
            Plot.SeriesRenderers.Insert(0, renderer);

            PlotPanel.Invalidate();
        }
    }

    [DefaultValue(false)]
    [Parameter]
    public bool HorizontalBars
    {
        get => horizontalBars;

        set
        {
            // No equality check: every set updates the renderer, lays the root panel out again and
            // resets plot scrolling.
            horizontalBars = value;

            if (renderer is BarContainer barRenderer)
            {
                barRenderer.HorizontalBars = value;
                InvalidateLayout(RootPanel);
            }

            if (Plot is Plot2D plot2D)
            {
                plot2D.VerticalScroll = value;
            }
        }
    }

    [DefaultValue(2.0)]
    [Parameter]
    public double BarSpacingRatio
    {
        get => barSpacingRatio;

        set
        {
            barSpacingRatio = value;

            // The ratio is stored even when the renderer is not a BarContainer, so the next
            // BarLayout swap still applies it.
            if (renderer is BarContainer barRenderer)
            {
                barRenderer.BarSpacingRatio = value;
                InvalidateLayout(RootPanel);
            }
        }
    }

    [DefaultValue(false)]
    [Parameter]
    public bool StackOuterLabels
    {
        get => stackOuterLabels;

        set
        {
            stackOuterLabels = value;

            if (renderer is BarContainer barRenderer)
            {
                barRenderer.StackOuterLabels = value;
                InvalidateLayout(RootPanel);
            }
        }
    }

    [DefaultValue(null)]
    [Parameter]
    public double? OuterLabelRotation
    {
        get => outerLabelRotation;

        set
        {
            outerLabelRotation = value;

            if (renderer is BarContainer barRenderer)
            {
                barRenderer.OuterLabelRotation = value;
                InvalidateLayout(RootPanel);
            }
        }
    }

    [DefaultValue(null)]
    [Parameter]
    public double? InnerLabelRotation
    {
        get => innerLabelRotation;

        set
        {
            innerLabelRotation = value;

            if (renderer is BarContainer barRenderer)
            {
                barRenderer.InnerLabelRotation = value;
                InvalidateLayout(RootPanel);
            }
        }
    }
}
