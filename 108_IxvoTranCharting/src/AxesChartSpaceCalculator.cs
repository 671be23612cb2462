/*
 * Lays out an axes chart by changing the chart object in place. It moves the axis start points,
 * the axes cross point, the rectangle for the plot area with its labels, the axis data coordinates
 * and the legend by the space that titles, labels, 3D depth, margins and the legend take, and
 * grows the chart size to match. SpaceCalculator holds the shared legend offsetting and label
 * border sizing. AxesChartSpaceCalculator runs the main pass in AddLabelsAndAxesSize: labels are
 * measured first, then the legend is placed, then chart margins are applied, and TopLeftPosition
 * comes last. Each step moves the axes, cross point and plot rectangle by the same amounts so they
 * stay aligned. correctSettings adds space on any side once coordinates exist, and
 * prepareY2DataAndLabels rebuilds the secondary Y series and labels.
 */
using System;
using System.Drawing;
using System.Collections;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Summary description for SpaceCalculator.
    /// </summary>
    /// 
    abstract internal class SpaceCalculator
    {
        /// <summary>
        /// The chart whose legend geometry these helpers move; AxesChartSpaceCalculator keeps its
        /// own AxesChart-typed reference to the same object.
        /// </summary>
        private Chart chart;

        #region Constructor
        protected internal SpaceCalculator(Chart theChart)
        {
            this.chart = theChart;
        }
        #endregion

        /// <summary>
        /// Moves the legend only for the Right and Bottom positions. A right legend shifts
        /// horizontally by leftSpace + rightSpace, and a bottom legend shifts vertically by
        /// topSpace + bottomSpace; for any other position it stays put. Example: left 10 and right
        /// 20 move a right legend 30 to the right.
        /// </summary>
        protected void CorrectLegendCoords(float leftSpace, float rightSpace, float topSpace, float bottomSpace)
        {
            if (chart.legend.Position == Position.Right)
            {
                //add right space to the legend position
                CorrectLegendCoordsWithOffset(leftSpace + rightSpace, 0);
            }
            else if (chart.legend.Position == Position.Bottom)
            {
                //add top space to legend position
                CorrectLegendCoordsWithOffset(0, bottomSpace + topSpace);
            }
        }

        /// <summary>
        /// Adds the offset to every legend label top-left point, to each Y grid line (yOffset
        /// only), to each X grid line (xOffset only) and to the legend layout rectangle, so all
        /// legend geometry moves as one. It is called after each layout step that moves the plot
        /// area, so successive offsets add up.
        /// </summary>
        internal void CorrectLegendCoordsWithOffset(float xOffset, float yOffset)
        {
            for (int i = 0; i < chart.legend.LabelsTopLeftPoints.Count; i++)
            {
                // PointF is a struct, so the cast yields a copy; the changed copy has to be stored
                // back into the list or the move is lost.
                PointF p = (PointF)chart.legend.LabelsTopLeftPoints[i];
                p.X += xOffset;
                p.Y += yOffset;
                chart.legend.LabelsTopLeftPoints[i] = p;
            }
            for (int i = 0; i < chart.legend.YGridCoords.Count; i++)
            {
                float coord = (float)chart.legend.YGridCoords[i];
                coord += yOffset;
                chart.legend.YGridCoords[i] = coord;
            }
            for (int i = 0; i < chart.legend.XGridCoords.Count; i++)
            {
                float coord = (float)chart.legend.XGridCoords[i];
                coord += xOffset;
                chart.legend.XGridCoords[i] = coord;
            }

            chart.legend.legendLayoutRect.Offset(xOffset, yOffset);
        }

        /// <summary>
        /// Returns the size a label needs once its border is drawn. Circle gives a square whose
        /// side is the larger of width and height plus the margin on both sides: 40x10 with margin
        /// 3 gives 46x46. Rectangle and RoundedRect grow each dimension by twice the margin, giving
        /// 46x16. Any other border returns the size unchanged.
        /// </summary>
        internal SizeF AddLabelBorder(SizeF labelSize, Border labelBorder, float margin)
        {
            SizeF newLabelSize = labelSize;
            float averageWidth = 0;
            switch (labelBorder)
            {
                case Border.Circle:
                    averageWidth = (labelSize.Width > labelSize.Height) ? labelSize.Width : labelSize.Height;
                    averageWidth += 2 * margin;
                    newLabelSize = new SizeF(averageWidth, averageWidth);
                    break;
                case Border.RoundedRect:
                case Border.Rectangle:
                    newLabelSize = new SizeF(labelSize.Width + 2 * margin, labelSize.Height + 2 * margin);
                    break;
             }
             return newLabelSize;
        }


    }

    #region AxesChartSpaceCalculator Class
    /// <summary>
    /// Summary description for AxesChartSpaceCalculator.
    /// </summary>
    internal class AxesChartSpaceCalculator : SpaceCalculator
    {
        /// <summary>
        /// Same chart as the base field, typed as AxesChart to reach axis coordinates, data lists
        /// and the grid, legend and measuring helpers.
        /// </summary>
        private AxesChart chart;
        protected internal AxesChartSpaceCalculator(AxesChart theChart)
            : base(theChart)
        {
            this.chart = theChart;
        }

        #region calculateDivMarkerLength
        /// <summary>
        /// calculateDivMarkerLength
        /// </summary>
        internal void calculateDivMarkerLength()
        {
            //X
            if (chart.XAxisSettings.DivMarkerLength > 0)
            {
                // Center alignment stores half the configured marker length and Far stores the
                // full length, so 8 gives 4 or 8. Any other alignment, or a length of zero or
                // less, leaves the stored value as it was. Y and Y2 follow the same rule.
                if (chart.XAxisSettings.DivMarkerAlignment == StringAlignment.Center)
                {
                    chart.xDivMarkerLength = chart.XAxisSettings.DivMarkerLength / 2;
                }
                if (chart.XAxisSettings.DivMarkerAlignment == StringAlignment.Far)
                {
                    chart.xDivMarkerLength = chart.XAxisSettings.DivMarkerLength;
                }
            }

            //Y
            if (chart.YAxisSettings.DivMarkerLength > 0)
            {
                if (chart.YAxisSettings.DivMarkerAlignment == StringAlignment.Center)
                {
                    chart.yDivMarkerLength = chart.YAxisSettings.DivMarkerLength / 2;
                }
                if (chart.YAxisSettings.DivMarkerAlignment == StringAlignment.Far)
                {
                    chart.yDivMarkerLength = chart.YAxisSettings.DivMarkerLength;
                }
            }
            //Y2
            if (chart.Y2AxisSettings.DivMarkerLength > 0)
            {
                if (chart.Y2AxisSettings.DivMarkerAlignment == StringAlignment.Center)
                {
                    chart.y2DivMarkerLength = chart.Y2AxisSettings.DivMarkerLength / 2;
                }
                if (chart.Y2AxisSettings.DivMarkerAlignment == StringAlignment.Far)
                {
                    chart.y2DivMarkerLength = chart.Y2AxisSettings.DivMarkerLength;
                }
            }
        }
        #endregion

        #region AddLabelsAndAxesSize
        /// <summary>
        /// AddLabelsAndAxesSize
        /// </summary>
        internal void AddLabelsAndAxesSize()
        {
            // The title block sits above everything. The chart takes its width and gains its
            // height, and each axis start and the cross point move down by that height. Width is
            // assigned here, not added, and is widened later only if the plot rectangle is wider.
            if (chart.titleAndSubtitleSize.Height > 0)
            {
                chart.size.Width = chart.titleAndSubtitleSize.Width;
                chart.size.Height += chart.titleAndSubtitleSize.Height;

                chart.XAxis_StartCoord.Y += chart.titleAndSubtitleSize.Height;
                chart.YAxis_StartCoord.Y += chart.titleAndSubtitleSize.Height;
                chart.Y2Axis_StartCoord.Y += chart.titleAndSubtitleSize.Height;

                chart.axesCrossPoint.Y += chart.titleAndSubtitleSize.Height;
            }
            // The plot rectangle starts as the bare axes area. Its top-left is the X axis start's
            // X and the Y axis start's Y, and its size is the two calculated axis lengths; later
            // steps grow and move it.
            chart.plotAreaWLabelsRect = new RectangleF(chart.XAxis_StartCoord.X, chart.YAxis_StartCoord.Y, chart.xAxisLengthCalc, chart.yAxisLengthCalc);

            float plotAreaLeftOffset = 0, plotAreaTopOffset = 0;
            float plotAreaRightOffset = 0, plotAreaBottomOffset = 0;
            // With no fixed margins the space is measured: label measuring, 3D depth and custom
            // grid labels may push the rectangle past its old edges. The left and top growth (old
            // edge minus new edge) becomes the offset. Moving the rectangle by that offset returns
            // its top-left to where it was, and the axes below move right and down by the same
            // amount. Example: if Left goes from 50 to 20, the offset is 30, the rectangle returns
            // to 50 and each axis X grows by 30.
            if (chart.PlotAreaMargins.IsEmpty())
            {
                RectangleF oldRect = chart.plotAreaWLabelsRect;
                AxesLabelsMeasurer alMeasurer = new AxesLabelsMeasurer(chart);
                alMeasurer.calcLabelsSpace();

                chart.AxesChartMeasurer.AddDepth3DSpace();
                if (chart.GridType == GridType.Custom)
                {
                    chart.gridCalculator.calculateCustomGridCoords();
                    chart.gridSpaceCalculator.calculateGridLabelsSpace();
                }
                plotAreaLeftOffset = oldRect.Left - chart.plotAreaWLabelsRect.Left;
                plotAreaTopOffset = oldRect.Top - chart.plotAreaWLabelsRect.Top;
                RectangleF rect = chart.PlotAreaWLabelsRect;
                plotAreaRightOffset = rect.Right - oldRect.Right;
                plotAreaBottomOffset = chart.PlotAreaWLabelsRect.Bottom - oldRect.Bottom;

                chart.plotAreaWLabelsRect.Offset(plotAreaLeftOffset, plotAreaTopOffset);
            }
            else
            {
                // Fixed margins replace measuring. The rectangle grows by left+right and by
                // top+bottom, and, like the axes below, it moves by the left and top margins.
                // Custom grid coordinates are still computed, but grid label space is not measured
                // in this branch.
                chart.AxesChartMeasurer.AddDepth3DSpace();
                if (chart.GridType == GridType.Custom)
                {
                    chart.gridCalculator.calculateCustomGridCoords();
                }
                plotAreaLeftOffset = chart.PlotAreaMargins.Left;
                plotAreaRightOffset = chart.PlotAreaMargins.Right;
                plotAreaTopOffset = chart.PlotAreaMargins.Top;
                plotAreaBottomOffset = chart.PlotAreaMargins.Bottom;

                chart.plotAreaWLabelsRect.Width += plotAreaLeftOffset + plotAreaRightOffset;
                chart.plotAreaWLabelsRect.Height += plotAreaTopOffset + plotAreaBottomOffset;

                chart.plotAreaWLabelsRect.Offset(plotAreaLeftOffset, plotAreaTopOffset);
            }
            // Applies the left and top offset from whichever branch ran to every axis start and to
            // the cross point.
            chart.XAxis_StartCoord.X += plotAreaLeftOffset;
            chart.YAxis_StartCoord.X += plotAreaLeftOffset;
            chart.Y2Axis_StartCoord.X += plotAreaLeftOffset;
            chart.axesCrossPoint.X += plotAreaLeftOffset;
            chart.XAxis_StartCoord.Y += plotAreaTopOffset;
            chart.YAxis_StartCoord.Y += plotAreaTopOffset;
            chart.Y2Axis_StartCoord.Y += plotAreaTopOffset;
            chart.axesCrossPoint.Y += plotAreaTopOffset;

            // The legend is placed only when there are legend labels; AddLegend may shift
            // everything again before the size is settled.
            if (chart.LegendLabels.Count > 0)
            {
                AddLegend();
            }
            // Final width is the wider of the title block and the plot rectangle; final height is
            // the title height plus the rectangle height.
            if (chart.size.Width < chart.plotAreaWLabelsRect.Width)
            {
                chart.size.Width = chart.plotAreaWLabelsRect.Width;
            }
            chart.size.Height += chart.plotAreaWLabelsRect.Height;


            // Chart margins come next. The size grows by the total horizontal and vertical
            // margins, and every coordinate, the legend included, moves by the left and top
            // margins.
            chart.size.Width += chart.ChartMargins.HorizontalMargin;
            chart.size.Height += chart.ChartMargins.VerticalMargin;

            chart.XAxis_StartCoord.X += chart.ChartMargins.Left;
            chart.YAxis_StartCoord.X += chart.ChartMargins.Left;
            chart.Y2Axis_StartCoord.X += chart.ChartMargins.Left;
            chart.axesCrossPoint.X += chart.ChartMargins.Left;

            chart.XAxis_StartCoord.Y += chart.ChartMargins.Top;
            chart.YAxis_StartCoord.Y += chart.ChartMargins.Top;
            chart.Y2Axis_StartCoord.Y += chart.ChartMargins.Top;
            chart.axesCrossPoint.Y += chart.ChartMargins.Top;

            chart.plotAreaWLabelsRect.Offset(chart.ChartMargins.Left, chart.ChartMargins.Top);
            if (chart.LegendLabels.Count > 0)
            {
                CorrectLegendCoordsWithOffset(
                    chart.ChartMargins.Left, chart.ChartMargins.Top);
            }

            // An empty point means no extra placement offset. Any other value moves the axes,
            // plot rect and legend coordinates.
            if (!chart.TopLeftPosition.Equals(PointF.Empty))
            {
                // Applied after the margins, so TopLeftPosition moves the whole chart, margin area
                // included.
                chart.XAxis_StartCoord.X += chart.TopLeftPosition.X;
                chart.YAxis_StartCoord.X += chart.TopLeftPosition.X;
                chart.Y2Axis_StartCoord.X += chart.TopLeftPosition.X;
                chart.axesCrossPoint.X += chart.TopLeftPosition.X;

                chart.XAxis_StartCoord.Y += chart.TopLeftPosition.Y;
                chart.YAxis_StartCoord.Y += chart.TopLeftPosition.Y;
                chart.Y2Axis_StartCoord.Y += chart.TopLeftPosition.Y;
                chart.axesCrossPoint.Y += chart.TopLeftPosition.Y;

                chart.plotAreaWLabelsRect.Offset(chart.TopLeftPosition);
                if (chart.LegendLabels.Count > 0)
                {
                    CorrectLegendCoordsWithOffset(
                        chart.TopLeftPosition.X, chart.TopLeftPosition.Y);
                }
            }
        }
        #endregion

        #region AddLegend
        /// <summary>
        /// AddLegend
        /// </summary>
        private void AddLegend()
        {
            // The legend is laid out first, then calcPlotAreaWLegend refits the plot rectangle
            // around it; the change in the rectangle's top-left shows how far the legend pushed
            // the plot area.
            chart.legendCalculator.PrepareAndCalculateLegend();
            RectangleF oldRect = chart.plotAreaWLabelsRect;
            chart.legendSpaceCalculator.calcPlotAreaWLegend();
            float plotAreaLeftOffset = oldRect.Left - chart.plotAreaWLabelsRect.Left;
            float plotAreaTopOffset = oldRect.Top - chart.plotAreaWLabelsRect.Top;

            // Axes, rectangle and legend move only when the rectangle moved left or up; both
            // offsets are then applied together. Example: Left going from 60 to 20 with Top
            // unchanged shifts everything 40 right and 0 down.
            if (plotAreaLeftOffset > 0 || plotAreaTopOffset > 0)
            {
                chart.XAxis_StartCoord.X += plotAreaLeftOffset;
                chart.YAxis_StartCoord.X += plotAreaLeftOffset;
                chart.Y2Axis_StartCoord.X += plotAreaLeftOffset;
                chart.axesCrossPoint.X += plotAreaLeftOffset;
                chart.XAxis_StartCoord.Y += plotAreaTopOffset;
                chart.YAxis_StartCoord.Y += plotAreaTopOffset;
                chart.Y2Axis_StartCoord.Y += plotAreaTopOffset;
                chart.axesCrossPoint.Y += plotAreaTopOffset;

                chart.plotAreaWLabelsRect.Offset(plotAreaLeftOffset, plotAreaTopOffset);
                CorrectLegendCoordsWithOffset(plotAreaLeftOffset, plotAreaTopOffset);
            }
        }
        #endregion

        #region SortData
        /// <summary>
        /// SortData sorts chart data by X axis
        /// </summary>
        protected internal virtual void SortData() { }
        #endregion

        #region correctSettings
        /// <summary>
        /// correctSettings
        /// </summary>
        /// <param name="leftAddLength"></param>
        /// <param name="rightAddLength"></param>
        /// <param name="topAddLength"></param>
        /// <param name="bottomAddLength"></param>
        protected void correctSettings(float leftAddLength, float rightAddLength,
            float topAddLength, float bottomAddLength)
        {
            // Grows the chart by the extra length on each side. The X and Y axis starts and the
            // cross point move by the left and top lengths; the right and bottom lengths only add
            // size here.
            chart.size.Height += bottomAddLength;
            chart.size.Height += topAddLength;

            chart.axesCrossPoint.Y += topAddLength;

            chart.XAxis_StartCoord.Y += topAddLength;
            chart.YAxis_StartCoord.Y += topAddLength;

            chart.size.Width += rightAddLength;
            chart.size.Width += leftAddLength;

            chart.axesCrossPoint.X += leftAddLength;

            chart.XAxis_StartCoord.X += leftAddLength;
            chart.YAxis_StartCoord.X += leftAddLength;

            // With a Y2 axis, the right length lengthens the X axis, and the Y2 start moves by
            // left+right so it stays at the far end. Example: left 10 and right 25 move Y2 by 35,
            // while the X axis start moves by 10.
            if (chart.drawY2Axis)
            {
                chart.xAxisLengthCalc += rightAddLength;
                chart.Y2Axis_StartCoord.Y += topAddLength;
                chart.Y2Axis_StartCoord.X += leftAddLength + rightAddLength;
            }
            // The legend moves by the position rules in CorrectLegendCoords, not by the plain left
            // and top shift used for the data.
            if (chart.LegendLabels.Count > 0)
            {
                CorrectLegendCoords(leftAddLength, rightAddLength, topAddLength, bottomAddLength);
            }
            // Axis data, summary values and primary series points move only when top or left is
            // positive. With both at zero there is nothing to shift, and negative values are not
            // applied to these lists.
            if ((topAddLength > 0) || (leftAddLength > 0))
            {
                AxisData ad;
                for (int i = 0; i < chart.YAxis_AxisData.Count; i++)
                {
                    ad = chart.YAxis_AxisData[i] as AxisData;
                    ad.Coordinate.X += leftAddLength;
                    ad.Coordinate.Y += topAddLength;
                }
                for (int i = 0; i < chart.XAxis_AxisData.Count; i++)
                {
                    ad = chart.XAxis_AxisData[i] as AxisData;
                    ad.Coordinate.X += leftAddLength;
                    ad.Coordinate.Y += topAddLength;
                }
                for (int i = 0; i < chart.YAxisData.Count; i++)
                {
                    ad = chart.YAxisData[i] as AxisData;
                    ad.Coordinate.X += leftAddLength;
                    ad.Coordinate.Y += topAddLength;
                }
                for (int i = 0; i < chart.XAxisData.Count; i++)
                {
                    ad = chart.XAxisData[i] as AxisData;
                    ad.Coordinate.X += leftAddLength;
                    ad.Coordinate.Y += topAddLength;
                }
                for (int i = 0; i < chart.summaryValuesHolder.Count; i++)
                {
                    ad = chart.summaryValuesHolder[i] as AxisData;
                    ad.Coordinate.Y += topAddLength;
                    ad.Coordinate.X += leftAddLength;
                }

                for (int j = 0; j < chart.Coordinates.Count; j++)
                {
                    // Elements of a PointF array are changed in place, since array indexing
                    // reaches the stored struct directly.
                    PointF[] bpf = (PointF[])chart.Coordinates[j];
                    for (int i = 0; i < bpf.Length; i++)
                    {
                        bpf[i].X += leftAddLength;
                        bpf[i].Y += topAddLength;
                    }
                    chart.Coordinates[j] = bpf;
                }
            }
            // Secondary-axis data shifts even when top and left are zero. Its X moves by
            // left+right to follow the Y2 axis, while Coordinates2 points move by left and top
            // only.
            for (int j = 0; j < chart.Y2Axis_AxisData.Count; j++)
            {
                AxisData ad = chart.Y2Axis_AxisData[j] as AxisData;
                ad.Coordinate.X += leftAddLength + rightAddLength;
                ad.Coordinate.Y += topAddLength;
            }
            for (int j = 0; j < chart.Coordinates2.Count; j++)
            {
                PointF[] bpf = (PointF[])chart.Coordinates2[j];
                for (int i = 0; i < bpf.Length; i++)
                {
                    bpf[i].X += leftAddLength;
                    bpf[i].Y += topAddLength;
                }
                chart.Coordinates2[j] = bpf;
            }
            for (int i = 0; i < chart.Y2AxisData.Count; i++)
            {
                AxisData ad = chart.Y2AxisData[i] as AxisData;
                ad.Coordinate.X += leftAddLength + rightAddLength;
                ad.Coordinate.Y += topAddLength;
            }
        }
        #endregion

        /// <summary>
        /// Empty virtual hook; the base class does nothing for any axis type.
        /// </summary>
        internal virtual void AddAxisLength(AxisType axisType)
        {
        }

        #region prepareY2DataAndLabels
        /// <summary>
        /// prepareY2DataAndLabels
        /// </summary>
        internal void prepareY2DataAndLabels()
        {
            // Rebuilds every secondary Y series as a new list holding the double that
            // chart.getData returns for each index. The count per series stays the same, and the
            // old lists are replaced rather than edited.
            ArrayList temp = new ArrayList();
            for (int i = 0; i < chart.y2DataCalc.Count; i++)
            {
                ArrayList ar1 = chart.y2DataCalc[i] as ArrayList;
                ArrayList ar2 = new ArrayList();
                for (int j = 0; j < ar1.Count; j++)
                {
                    double data = chart.getData(ar1, j);
                    ar2.Add(data);
                }
                temp.Add(ar2);
            }
            chart.y2DataCalc = temp;

            // Labels are rebuilt only when some exist, and only for series that have a label list;
            // series past the last label list get none.
            if (chart.y2LabelsCalc.Count > 0)
            {
                ArrayList newLabels = new ArrayList();
                for (int i = 0; i < chart.y2DataCalc.Count; i++)
                {
                    if (chart.y2LabelsCalc.Count <= i)
                        break;

                    ArrayList ar1 = chart.y2LabelsCalc[i] as ArrayList;
                    ArrayList ar2 = new ArrayList(ar1.Count);

                    ArrayList dataValues = new ArrayList();
                    if (i < chart.y2DataCalc.Count)
                        dataValues = (ArrayList)chart.y2DataCalc[i];
                    else if (chart.y2DataCalc.Count > 0)
                        dataValues = (ArrayList)chart.y2DataCalc[chart.y2DataCalc.Count - 1];

                    // Each series gets exactly as many labels as it has data values, each fetched
                    // by index through chart.getLabel.
                    for (int j = 0; j < dataValues.Count; j++)
                    {
                        string label = chart.getLabel(ar1, j);
                        ar2.Add(label);
                    }
                    newLabels.Add(ar2);
                }
                chart.y2LabelsCalc = newLabels;
            }
            prepareChartSpecificY2Labels();
        }

        /// <summary>
        /// Empty hook that runs after the Y2 data and labels are rebuilt, for chart types to adjust
        /// further.
        /// </summary>
        internal virtual void prepareChartSpecificY2Labels() { }
        #endregion
    }
    #endregion

}
