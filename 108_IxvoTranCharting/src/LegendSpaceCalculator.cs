/*
 * Places the chart legend next to the plot area (the rectangle that includes labels), using the
 * legend's position and alignment, and then grows that rectangle so it also covers the legend. The
 * one method reads the legend's layout size and the current rectangle and computes a new legend
 * origin. It then unions the rectangle with the legend box plus a 5-unit gap and passes the origin
 * to the chart's space calculator. Everything it reads and writes is a field on the shared Chart,
 * so the plot-area rectangle and the legend layout rectangle must be set before it runs.
 */
using System.Drawing;

namespace IxvoTran.Charting
{
    internal class LegendSpaceCalculator
    {
        /// <summary>
        /// Chart whose legend and plot-area rectangle this class reads and then overwrites; it is
        /// set once, in the constructor.
        /// </summary>
        Chart chart;

        public LegendSpaceCalculator(Chart theChart)
        {
            this.chart = theChart;
        }

        /// <summary>
        /// Every branch measures from chart.plotAreaWLabelsRect as it was on entry. That field is
        /// only replaced after the origin is known, so the legend is placed against the plot area
        /// without the legend space.
        /// </summary>
        internal void calcPlotAreaWLegend()
        {
            // Legend can be alinged to plot area only for now
            Position pos = chart.legend.Position;
            Alignment align = chart.legend.Alignment;
            RectangleF lRect = chart.legend.LegendLayoutRect;
            PointF newLegendOrigin = PointF.Empty;


            // Width and height are copied so the 5-unit gap can be added to them without changing
            // the legend's own rectangle.
            float width = chart.legend.legendLayoutRect.Width;
            float height = chart.legend.legendLayoutRect.Height;

            // Bottom and Top move the legend along Y and align it along X. Left and Right do the
            // reverse: there, Alignment.Left means the top edge, and any value other than Left or
            // Center means the bottom edge.
            if (pos == Position.Bottom)
            {
                newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Bottom;
                newLegendOrigin.Y += this.chart.LegendOffset;

                // The gap is added after the origin is set, so it only enlarges the box that is
                // unioned into the plot area; the legend itself does not move.
                height += 5; // add more space between the legend and plot area

                if (align == Alignment.Left)
                {
                    newLegendOrigin.X = this.chart.plotAreaWLabelsRect.Left + 5;
                }
                else if (align == Alignment.Center)
                {
                    // Example: with a plot area at Left 0 and Width 400 and a legend 120 wide,
                    // centerX is 200 and the legend starts at X 140.
                    float centerX = this.chart.plotAreaWLabelsRect.Left + (this.chart.plotAreaWLabelsRect.Width / 2);
                    newLegendOrigin.X = centerX - (width / 2);
                }
                else
                {
                    newLegendOrigin.X = this.chart.plotAreaWLabelsRect.Right;
                    newLegendOrigin.X -= width;
                }
            }
            else if (pos == Position.Left)
            {
                // The legend's right edge stops LegendOffset before the plot area's left edge.
                // Example: with Left 100, width 80 and offset 10, the origin X is 10; after the
                // width becomes 85, the union moves the plot area's left edge out to 10.
                newLegendOrigin.X = this.chart.plotAreaWLabelsRect.Left - width;
                newLegendOrigin.X -= this.chart.LegendOffset;

                width += 5;

                if (align == Alignment.Left)
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Top;
                }
                else if (align == Alignment.Center)
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Top + (this.chart.plotAreaWLabelsRect.Height / 2);
                    newLegendOrigin.Y -= (height / 2);
                }
                else
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Bottom - height;
                }
            }
            else if (pos == Position.Right)
            {
                newLegendOrigin.X = this.chart.plotAreaWLabelsRect.Right;
                newLegendOrigin.X += this.chart.LegendOffset;

                width += 5;

                if (align == Alignment.Left)
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Top;
                }
                else if (align == Alignment.Center)
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Top + (this.chart.plotAreaWLabelsRect.Height / 2);
                    newLegendOrigin.Y -= (height / 2);
                }
                else
                {
                    newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Bottom;
                    newLegendOrigin.Y -= height;
                }
            }
            else // Position.Top
            {
                // This mirrors Left: the legend's bottom edge sits LegendOffset above the plot
                // area's top, and the extra 5 of height reaches back toward the plot area.
                newLegendOrigin.Y = this.chart.plotAreaWLabelsRect.Top - height;
                newLegendOrigin.Y -= this.chart.LegendOffset;

                height += 5;

                if (align == Alignment.Left)
                {
                    newLegendOrigin.X = this.chart.plotAreaWLabelsRect.X;
                }
                else if (align == Alignment.Center)
                {
                    newLegendOrigin.X = this.chart.plotAreaWLabelsRect.X + (this.chart.plotAreaWLabelsRect.Width / 2);
                    newLegendOrigin.X -= (width / 2);
                }
                else
                {
                    newLegendOrigin.X = this.chart.plotAreaWLabelsRect.Right - width;
                }
            }


            // update plot area size with the legend space
            RectangleF legendSpace = chart.legend.LegendLayoutRect;
            // Only the location of this copy is used; the union below takes the padded width and
            // height instead of the copy's own size.
            legendSpace.Location = newLegendOrigin;

            // RectangleF.Union returns the bounding box of both rectangles, so the LegendOffset
            // gap between them also becomes part of the plot area.
            chart.plotAreaWLabelsRect = RectangleF.Union(chart.PlotAreaWLabelsRect,
                new RectangleF(legendSpace.Location, new SizeF(width, height)));

            // The origin is passed without the 5-unit padding.
            chart.SpaceCalculator.CorrectLegendCoordsWithOffset(newLegendOrigin.X, newLegendOrigin.Y);

        }
    }
}
