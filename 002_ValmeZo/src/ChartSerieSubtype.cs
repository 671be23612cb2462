/*
 * Lists chart series subtypes, each tagged with an Image attribute that names one icon from
 * Images16 and one from Images32. Both icons are named Chart followed by the member name: for
 * example, Bar uses Images16.ChartBar and Images32.ChartBar.
 */
using ValmeZo;

namespace ValmeZo
{
    public enum ChartSerieSubtype
    {
        /// <summary>
        /// Bar is value 0 and the members follow in declaration order, so Bubble is 17.
        /// </summary>
        [Image(Images16.ChartBar, Images32.ChartBar)]
        Bar,

        [Image(Images16.ChartStackedBar, Images32.ChartStackedBar)]
        StackedBar,

        [Image(Images16.ChartFullStackedBar, Images32.ChartFullStackedBar)]
        FullStackedBar,

        /// <summary>
        /// The horizontal members mirror the three bar kinds: plain, stacked and full stacked.
        /// </summary>
        [Image(Images16.ChartHorizontalBar, Images32.ChartHorizontalBar)]
        HorizontalBar,

        [Image(Images16.ChartStackedHorizontalBar, Images32.ChartStackedHorizontalBar)]
        StackedHorizontalBar,

        [Image(Images16.ChartFullStackedHorizontalBar, Images32.ChartFullStackedHorizontalBar)]
        FullStackedHorizontalBar,

        [Image(Images16.ChartLine, Images32.ChartLine)]
        Line,

        [Image(Images16.ChartSpline, Images32.ChartSpline)]
        Spline,

        /// <summary>
        /// Each area stacking mode comes in a plain form and a spline form.
        /// </summary>
        [Image(Images16.ChartArea, Images32.ChartArea)]
        Area,

        [Image(Images16.ChartSplineArea, Images32.ChartSplineArea)]
        SplineArea,

        [Image(Images16.ChartStackedArea, Images32.ChartStackedArea)]
        StackedArea,

        [Image(Images16.ChartStackedSplineArea, Images32.ChartStackedSplineArea)]
        StackedSplineArea,

        [Image(Images16.ChartFullStackedArea, Images32.ChartFullStackedArea)]
        FullStackedArea,

        [Image(Images16.ChartFullStackedSplineArea, Images32.ChartFullStackedSplineArea)]
        FullStackedSplineArea,

        [Image(Images16.ChartPie, Images32.ChartPie)]
        Pie,

        [Image(Images16.ChartDonut, Images32.ChartDonut)]
        Donut,

        [Image(Images16.ChartPointsXY, Images32.ChartPointsXY)]
        PointsXY,

        [Image(Images16.ChartBubble, Images32.ChartBubble)]
        Bubble
    }
}
