/*
 * Draws the text labels of a line chart onto the chart's graphics surface after the points are
 * placed. It takes one of two paths: if the chart holds any scatter groups, each scatter shape
 * supplies its own label and layout rectangle; otherwise each line pairs its labels by position
 * with its coordinates and stored layout rectangles. In both paths a label is skipped when its
 * point falls outside the rectangle spanned by the X and Y axes. One brush is created up front,
 * shared by every label, and disposed at the end.
 */
using System.Collections;
using System.Drawing;
using IxvoTran.Drawing;
using Brush = System.Drawing.Brush;


namespace IxvoTran.Charting
{
    // axes labels implementation
    internal class LineLabelsPainter : AxesLabelsPainter
    {
        /// <summary>
        /// Same object given to the base constructor, kept as a LineChart so the line-specific
        /// members (Scatters, Lines, axis lengths) can be reached without casts.
        /// </summary>
        private LineChart chart;

        public LineLabelsPainter(LineChart theChart)
            : base(theChart)
        {
            chart = theChart;
        }

        internal void drawLabels()
        {
            // The brush is built once against a fixed 1×1 rectangle rather than each label's
            // rectangle, so every label is painted with the same brush instance.
            Brush labelBrush = chart.LabelBrush.CreateGdiBrush(
                new RectangleF(0, 0, 1, 1));
                        

            // Scatter data takes precedence: when any scatter group exists, line labels are not
            // drawn at all.
            if (chart.Scatters.Count > 0)
            {
                // Each element of Scatters must be an ArrayList of Scatter objects; the foreach
                // casts throw InvalidCastException on anything else.
                foreach (ArrayList list in chart.Scatters)
                {
                    foreach (Scatter shape in list)
                    {
                        // Bounds are inclusive at both ends; with an X axis starting at 50 and
                        // xAxisLengthCalc 400, centers from 50 to 450 are drawn and 451 is
                        // skipped.
                        if ((shape.center.X < chart.XAxis_StartCoord.X)
                            || (shape.center.X > chart.XAxis_StartCoord.X + chart.xAxisLengthCalc))
                            continue;
                        if ((shape.center.Y < chart.YAxis_StartCoord.Y)
                            || (shape.center.Y > chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc))
                            continue;

                        if (chart.LabelBorder != Charting.Border.None)
                            chart.DrawLabelBorder(chart.LabelBorder, shape.LabelLayoutRect, chart.LabelBorderOutline, chart.LabelBorderBackground);

                        StringFormat sf = new StringFormat();
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Alignment = StringAlignment.Center;

                        chart.g.DrawString(
                            shape.label,
                            chart.LabelFont,
                            labelBrush,
                            shape.LabelLayoutRect,
                            sf);
                        sf.Dispose();
                    }
                }
            }
            else
            {
                foreach (Line line in chart.Lines)
                {
                    // index pairs the n-th label with the n-th coordinate and layout rectangle, so
                    // it is advanced on every path, including the skipped ones, to keep the three
                    // sequences aligned.
                    int index = 0;
                    // drawing all the labels of the given series
                    foreach (string label in line.labels)
                    {
                        RectangleF labelRect = new RectangleF();

                        // Labels beyond the coordinate count are dropped: with 5 labels and 3
                        // coordinates, labels 0 to 2 are considered and the loop stops at index 3.
                        if (line.Coords.Length <= index)
                            break;
                        
                        PointF point = line.Coords[index];

                        if ((point.X < chart.XAxis_StartCoord.X)
                            || (point.X > chart.XAxis_StartCoord.X + chart.xAxisLengthCalc))
                        {
                            index++;
                            continue;
                        }
                        if ((point.Y < chart.YAxis_StartCoord.Y)
                            || (point.Y > chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc))
                        {
                            index++;
                            continue;
                        }

                        // When no stored rectangle exists for this index, labelRect keeps its
                        // zero-sized default from above and the border and text are drawn into it.
                        if( line.labelLayoutRects.Count > index )
                            labelRect = (RectangleF)line.labelLayoutRects[index];

                        if (chart.LabelBorder != Charting.Border.None)
                            chart.DrawLabelBorder(chart.LabelBorder, labelRect, chart.LabelBorderOutline, chart.LabelBorderBackground);

                        StringFormat sf = new StringFormat();
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Alignment = StringAlignment.Center;

                        chart.g.DrawString(label, chart.LabelFont, labelBrush, labelRect, sf);
                        sf.Dispose();
                        index++;
                    }
                }
            }

            // Released only after both loops, since the same brush serves every label.
            labelBrush.Dispose();
        }
    }
}
