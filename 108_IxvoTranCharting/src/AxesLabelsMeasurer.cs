/*
 * Computes where an axes chart's tick labels and axis titles sit around the plot area, and
 * enlarges the chart's plotAreaWLabelsRect to cover them. calcLabelsSpace is the only entry point:
 * it runs the x and y placers, then unions their rectangles into the chart. It does the same for
 * the secondary y axis only when chart.drawY2Axis is set. Each placer reads axis start points,
 * axis lengths and measured label and title sizes from the chart, so those must be computed before
 * calcLabelsSpace runs. Results are kept per axis in two fields: a band for the tick labels and a
 * rectangle for the title.
 */
namespace IxvoTran.Charting
{
    using System.Drawing;
    using IxvoTran.Drawing;
    
    /// <summary>
    /// Represents class responsible for the positioning all titles and labels on each of the axes.
    /// </summary>
    internal class AxesLabelsMeasurer
    {
        /// <summary>
        /// Title rectangle for the x axis. Its Size is copied from chart.xExplLabelsSize, and its
        /// Location depends on the title alignment and position.
        /// </summary>
        private RectangleF xExplLabelsRect;
        /// <summary>
        /// Band holding all x tick labels. It covers the axis length plus half a label width beyond
        /// each end.
        /// </summary>
        private RectangleF xLabelsSpace;

        /// <summary>
        /// Y-axis title rectangle and tick label band, built like the x pair but running
        /// vertically.
        /// </summary>
        private RectangleF yExplLabelsRect;
        private RectangleF yLabelsSpace;

        /// <summary>
        /// Secondary y-axis title and label band. They are recomputed and merged only when
        /// chart.drawY2Axis is true; otherwise they keep their earlier values, Empty from the
        /// constructor.
        /// </summary>
        private RectangleF y2ExplLabelsRect;
        private RectangleF y2LabelsSpace;
        private AxesChart chart;

        /// <summary>
        /// Keeps the chart whose layout fields are read and whose plotAreaWLabelsRect is written.
        /// Every rectangle starts Empty until calcLabelsSpace fills it.
        /// </summary>
        protected internal AxesLabelsMeasurer(AxesChart theChart)
        {
            this.chart = theChart;

            this.xExplLabelsRect = RectangleF.Empty;
            this.xLabelsSpace = RectangleF.Empty;
            this.yExplLabelsRect = RectangleF.Empty;
            this.yLabelsSpace = RectangleF.Empty;
            this.y2ExplLabelsRect = RectangleF.Empty;
            this.y2LabelsSpace = RectangleF.Empty;
        }

        /// <summary>
        /// Placement must run before each Union, because the unions read the rectangles the placers
        /// just wrote. Each Union returns the smallest rectangle holding both inputs, so a label
        /// band that sticks out past the plot area widens the chart's rectangle.
        /// </summary>
        internal void calcLabelsSpace()
        {
            this.setXLabelsRects();
            this.setYLabelsRects();

            this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.xLabelsSpace);
            this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.xExplLabelsRect);
            this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.yLabelsSpace);
            this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.yExplLabelsRect);
            
            // The y2 rectangles are computed and merged only under this flag, so with no secondary
            // axis nothing on that side reserves space.
            if (chart.drawY2Axis)
            {
                this.setY2LabelsRects();
                this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.y2LabelsSpace);
                this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, this.y2ExplLabelsRect);
            }   
        }

        /// <summary>
        /// Sets the x label band before the title, because the Center and End title cases read
        /// xLabelsSpace.Height.
        /// </summary>
        private void setXLabelsRects()
        {
            // calculating labels space
            if (chart.XAxisSettings.LabelAtTheAxis)
            {
                // With LabelAtTheAxis the labels follow the x axis line itself. Otherwise they are
                // pinned to the bottom of the y range, YAxis_StartCoord.Y + yAxisLengthCalc.
                this.xLabelsSpace.Y = chart.XAxis_StartCoord.Y;
            }
            else
            {
                this.xLabelsSpace.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
            }

            // calculate the position for the xLabels
            switch (chart.XAxisSettings.LabelAlignment)
            {
                // Near lifts the band above the reference line by one label height. Center and Far
                // leave its top on the line, so the labels hang below it.
                case StringAlignment.Near:
                    this.xLabelsSpace.Y -= chart.XDataSize.Height;
                    break;
                case StringAlignment.Center: break;
                case StringAlignment.Far: break;
            }
            // Example: axis start X 50, label width 20 and axis length 300 give X 40 and Width
            // 320. The band overhangs each end by half a label, leaving room for the first and
            // last centered labels.
            this.xLabelsSpace.X = chart.XAxis_StartCoord.X - chart.XDataSize.Width / 2F;
            this.xLabelsSpace.Width = chart.xAxisLengthCalc + chart.XDataSize.Width;
            this.xLabelsSpace.Height = chart.XDataSize.Height;

            //calculate the position for the xTitle
            this.xExplLabelsRect.Size = chart.xExplLabelsSize;
            // Each alignment first picks a base point on the axis, then the title position moves
            // the title off that point so it clears the label band.
            switch (chart.XAxisSettings.TitleLabelAlignment)
            {
                case Alignment.Start:
                    // calculating x-coordinate
                    if (this.chart.XAxisSettings.LabelAtTheAxis)
                        this.xExplLabelsRect.Location = this.chart.XAxis_StartCoord;
                    else
                        this.xExplLabelsRect.Location = new PointF(chart.XAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
                    // calculating y-coordinate
                    switch (this.chart.XAxisSettings.TitleLabelPosition)
                    {
                        // With Far labels the band lies below the line, so the title drops by one
                        // label height to sit under it.
                        case Position.Bottom:
                            if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
                                this.xExplLabelsRect.Y += this.chart.XDataSize.Height;
                            break;
                        // With Near labels above the line, the title first rises past them. It
                        // then rises by its own height, so its bottom edge meets the labels or the
                        // line.
                        case Position.Top:
                            if (this.chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.xExplLabelsRect.Y -= this.chart.XDataSize.Height;
                            this.xExplLabelsRect.Y -= this.chart.xExplLabelsSize.Height;
                            break;
                        // Any other position puts the title left of the axis start, past the
                        // half-label overhang. Example: start X 150, label width 20 and title
                        // width 100 give X 150 - 10 - 100 = 40, so the title spans 40 to 140 and
                        // ends where the label band begins.
                        default:
                            this.xExplLabelsRect.X -= this.chart.XDataSize.Width / 2F;
                            this.xExplLabelsRect.X -= this.chart.xExplLabelsSize.Width;
                            break;
                    }
                    break;
                case Alignment.Center:
                    // calculating x-coordinate
                    if (this.chart.XAxisSettings.LabelAtTheAxis)
                    {
                        this.xExplLabelsRect.Y = chart.XAxis_StartCoord.Y;
                    }
                    else
                    {
                        this.xExplLabelsRect.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
                    }
                    // Uses the same base line as Start, but X centers the title on the axis.
                    // Example: start X 50, length 300 and title width 100 give X 50 + 200 / 2 =
                    // 150, so the title spans 150 to 250 around the axis midpoint 200.
                    this.xExplLabelsRect.X = chart.XAxis_StartCoord.X + (chart.xAxisLengthCalc - chart.xExplLabelsSize.Width) / 2;
                    // calculating y-coordinate
                    switch (this.chart.XAxisSettings.TitleLabelPosition)
                    {
                        // xLabelsSpace.Height was set to XDataSize.Height above, so this drops the
                        // title by the same amount as the Start case.
                        case Position.Bottom:
                            if (this.chart.XAxisSettings.LabelAlignment== StringAlignment.Far)
                                this.xExplLabelsRect.Y += xLabelsSpace.Height;
                            break;
                        // Every position other than Bottom puts a centered title above the axis,
                        // using the same lift as the Start case's Top.
                        default:
                            if (this.chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.xExplLabelsRect.Y -= this.chart.XDataSize.Height;
                            this.xExplLabelsRect.Y -= this.chart.xExplLabelsSize.Height;
                            break;
                    }
                    break;
                case Alignment.End:
                    // calculating x-coordinate
                    if (chart.XAxisSettings.LabelAtTheAxis)
                    {
                        this.xExplLabelsRect.Y = chart.XAxis_StartCoord.Y;
                    }
                    else
                    {
                        this.xExplLabelsRect.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
                    }
                    // Starts at the axis end. Bottom and Top then subtract the title width, so the
                    // title ends at the axis end.
                    this.xExplLabelsRect.X = chart.XAxis_StartCoord.X + chart.xAxisLengthCalc;
                    // calculating y-coordinate
                    switch (this.chart.XAxisSettings.TitleLabelPosition)
                    {
                        case Position.Bottom:
                            if (this.chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
                                this.xExplLabelsRect.Y += xLabelsSpace.Height;
                            this.xExplLabelsRect.X -= this.chart.xExplLabelsSize.Width;
                            break;
                        case Position.Top:
                            if (this.chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.xExplLabelsRect.Y -= this.chart.XDataSize.Height;
                            this.xExplLabelsRect.Y -= this.chart.xExplLabelsSize.Height;
                            this.xExplLabelsRect.X -= this.chart.xExplLabelsSize.Width;
                            break;
                        // Any other position places the title right of the axis end, past the
                        // half-label overhang of the last label. Example: start X 50, length 300
                        // and label width 20 give X 360.
                        default:
                            this.xExplLabelsRect.X = chart.XAxis_StartCoord.X + chart.xAxisLengthCalc;
                            this.xExplLabelsRect.X += chart.XDataSize.Width / 2F;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the band first, then rebuilds it from the y axis, or from the x axis start when
        /// labels are not at the axis, so no value from an earlier layout survives.
        /// </summary>
        private void setYLabelsRects()
        {
            this.yLabelsSpace = RectangleF.Empty;
            //calculating labels space
            if (this.chart.YAxisSettings.LabelAtTheAxis)
            {
                yLabelsSpace.X = chart.YAxis_StartCoord.X;
            }
            else
            {
                yLabelsSpace.X = chart.XAxis_StartCoord.X;
            }
            switch (chart.YAxisSettings.LabelAlignment)
            {
                case StringAlignment.Near: break;
                case StringAlignment.Center: break;
                // Far moves the band left of the base line by one label width. Near and Center
                // leave it extending to the right.
                case StringAlignment.Far:
                    yLabelsSpace.X -= chart.YDataSize.Width;
                    break;
            }
            // Example: start Y 30, label height 10 and length 200 give Y 25 and Height 210. The
            // band runs from 25 to 235, so the top and bottom labels centered on the axis ends fit
            // inside.
            yLabelsSpace.Y = chart.YAxis_StartCoord.Y - chart.YDataSize.Height / 2F;
            yLabelsSpace.Width = chart.YDataSize.Width;
            yLabelsSpace.Height = chart.yAxisLengthCalc + chart.YDataSize.Height;

            //calculate the position for the yTitle
            this.yExplLabelsRect = new RectangleF(chart.YAxis_StartCoord, chart.yExplLabelsSize);
            if (!this.chart.YAxisSettings.LabelAtTheAxis)
            {
                this.yExplLabelsRect.X = this.chart.XAxis_StartCoord.X;
            }

            switch (this.chart.YAxisSettings.TitleLabelAlignment)
            {
                case Alignment.Start:
                    switch (this.chart.YAxisSettings.TitleLabelPosition)
                    {
                        // Top puts the title above the axis start, clear of the top label's
                        // half-height overhang, with its right edge on the base line.
                        case Position.Top:
                            this.yExplLabelsRect.Y -= this.chart.yExplLabelsSize.Height;
                            this.yExplLabelsRect.Y -= this.chart.YDataSize.Height / 2F;
                            this.yExplLabelsRect.X -= this.chart.yExplLabelsSize.Width;
                            break;
                        // Near labels extend to the right, so a right-side title steps past their
                        // width. Otherwise it starts on the line.
                        case Position.Right:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.yExplLabelsRect.X += yLabelsSpace.Width;
                            break;
                        // Any other position puts the title left of the line. It first steps past
                        // Far labels, then moves left by its own width so its right edge meets
                        // them.
                        default:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
                                this.yExplLabelsRect.X -= yLabelsSpace.Width;
                            this.yExplLabelsRect.X -= this.chart.yExplLabelsSize.Width;
                            break;
                    }
                    break;
                case Alignment.Center:
                    // Centers the title vertically on the axis. Example: start Y 30, length 200
                    // and title height 50 give Y 30 + 75 = 105, so the title spans 105 to 155
                    // around the midpoint 130.
                    this.yExplLabelsRect.Y = this.chart.YAxis_StartCoord.Y + (this.chart.yAxisLengthCalc - this.yExplLabelsRect.Height) / 2F;
                    switch (this.chart.YAxisSettings.TitleLabelPosition)
                    {
                        case Position.Right:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.yExplLabelsRect.X += yLabelsSpace.Width;
                            break;
                        default:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
                                this.yExplLabelsRect.X -= yLabelsSpace.Width;
                            this.yExplLabelsRect.X -= this.chart.yExplLabelsSize.Width;
                            break;
                    }
                    break;
                case Alignment.End:
                    // The base point is the bottom end of the y axis.
                    this.yExplLabelsRect.Y = this.chart.YAxis_StartCoord.Y + this.chart.yAxisLengthCalc;
                    switch (this.chart.YAxisSettings.TitleLabelPosition)
                    {
                        // Left and Right lift the title by its height so its bottom edge lines up
                        // with the axis end. They shift sideways past the labels as in the Start
                        // cases.
                        case Position.Left:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
                                this.yExplLabelsRect.X -= yLabelsSpace.Width;
                            this.yExplLabelsRect.X -= this.chart.yExplLabelsSize.Width;
                            this.yExplLabelsRect.Y -= this.chart.yExplLabelsSize.Height;
                            break;
                        case Position.Right:
                            if (this.chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
                                this.yExplLabelsRect.X += yLabelsSpace.Width;
                            this.yExplLabelsRect.Y -= this.chart.yExplLabelsSize.Height;
                            break;
                        // Any other position puts the title below the axis end, past the bottom
                        // label's half-height overhang, and left of the base line.
                        default:
                            this.yExplLabelsRect.Y += this.chart.YDataSize.Height / 2F;
                            this.yExplLabelsRect.X -= this.chart.yExplLabelsSize.Width;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Unlike the y band, the y2 band always starts at Y2Axis_StartCoord.X and extends right,
        /// whatever the label alignment. Its height uses the shared yAxisLengthCalc.
        /// </summary>
        private void setY2LabelsRects()
        {
            //calculating labels space
            this.y2LabelsSpace = new RectangleF(this.chart.Y2Axis_StartCoord, new SizeF(this.chart.Y2DataSize.Width, this.chart.yAxisLengthCalc + this.chart.Y2DataSize.Height));
            // Shifts the band up by half a label height, so labels centered on the axis ends fit,
            // as for the y band.
            this.y2LabelsSpace.Y -= this.chart.Y2DataSize.Height / 2F;
            //calculate the position for the y2Title
            this.y2ExplLabelsRect = new RectangleF(this.chart.Y2Axis_StartCoord, this.chart.y2ExplLabelsSize);

            // Titles start on the y2 axis line. Left placements subtract the title width, and
            // Right placements step past the label band only when the labels are Far.
            switch (this.chart.Y2AxisSettings.TitleLabelAlignment)
            {
                case Alignment.Start:
                    switch (this.chart.Y2AxisSettings.TitleLabelPosition)
                    {
                        // With Near labels, the title also steps left by the band width before
                        // stepping left by its own width.
                        case Position.Left:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
                                this.y2ExplLabelsRect.X -= this.y2LabelsSpace.Width;
                            this.y2ExplLabelsRect.X -= this.chart.y2ExplLabelsSize.Width;
                            break;
                        case Position.Right:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
                                this.y2ExplLabelsRect.X += y2LabelsSpace.Width;
                            break;
                        // Any other position lifts the title above the axis start, clear of the
                        // top label's overhang. X stays on the axis line.
                        default:
                            this.y2ExplLabelsRect.Y -= this.chart.y2ExplLabelsSize.Height;
                            this.y2ExplLabelsRect.Y -= this.chart.Y2DataSize.Height / 2F;
                            break;
                    }
                    break;
                case Alignment.Center:
                    // Vertical centering uses the same formula as the y title, with
                    // Y2Axis_StartCoord.Y as the start.
                    this.y2ExplLabelsRect.Y = this.chart.Y2Axis_StartCoord.Y + (this.chart.yAxisLengthCalc - this.y2ExplLabelsRect.Height) / 2F;
                    switch (this.chart.Y2AxisSettings.TitleLabelPosition)
                    {
                        case Position.Left:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
                                this.y2ExplLabelsRect.X -= y2LabelsSpace.Width;
                            this.y2ExplLabelsRect.X -= this.chart.y2ExplLabelsSize.Width;
                            break;
                        // Every position other than Left keeps the title right of the axis line.
                        // It moves past the labels only when they are Far.
                        default:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
                                this.y2ExplLabelsRect.X += this.y2LabelsSpace.Width;
                            break;
                    }
                    break;
                case Alignment.End:
                    // The base point is the bottom end of the y2 axis; yAxisLengthCalc is shared
                    // with the y axis.
                    this.y2ExplLabelsRect.Y = this.chart.Y2Axis_StartCoord.Y + this.chart.yAxisLengthCalc;
                    switch (this.chart.Y2AxisSettings.TitleLabelPosition)
                    {
                        case Position.Left:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
                                this.y2ExplLabelsRect.X -= y2LabelsSpace.Width;
                            this.y2ExplLabelsRect.X -= this.chart.y2ExplLabelsSize.Width;
                            this.y2ExplLabelsRect.Y -= this.chart.y2ExplLabelsSize.Height;
                            break;
                        case Position.Right:
                            if (this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
                                this.y2ExplLabelsRect.X += y2LabelsSpace.Width;
                            this.y2ExplLabelsRect.Y -= this.chart.y2ExplLabelsSize.Height;
                            break;
                        // Any other position drops the title below the axis end by half a label
                        // height, leaving X on the axis line.
                        default:
                            this.y2ExplLabelsRect.Y += this.chart.Y2DataSize.Height / 2F;
                            break;
                    }
                    break;
            }
        }
    }
}
