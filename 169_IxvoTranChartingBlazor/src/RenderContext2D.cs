/*
 * Rendering context for a two-axis chart, built from the chart's bounds and theme.
 */
using Microsoft.Maui.Graphics;

namespace IxvoTran.Charting.Blazor
{
    internal class RenderContext2D : RenderContext
    {
        private BiaxialChart Chart2d { get; set; }

        public RenderContext2D(BiaxialChart chart, Rect bounds)
            : base(bounds, chart.Theme)
        {
            Chart2d = chart;
        }

        /// <summary>
        /// Both axes are read from the chart on every access, not stored here.
        /// </summary>
        public override Axis XAxis 
        {
            get { return Chart2d.XAxis; }
        }

        public override Axis YAxis
        {
            get { return Chart2d.YAxis; }
        }
    }
}
