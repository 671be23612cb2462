using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Draws a Y axis: its line on the plot area's side, a tick and a label for each interval of
    /// the visible range (the zoom viewport's part of the axis when one is set), and no more
    /// labels than fit one to every 50 pixels when no interval is given. The labels are on the
    /// left of the line unless LabelHorizontalAlignment is RIGHT.
    /// </summary>
    public class AxisRenderer : FrameworkElement
    {
        private const double TICK_LENGTH = 4;

        public static readonly DependencyProperty YAxisProperty =
            DependencyProperty.Register("YAxis", typeof(Axis), typeof(AxisRenderer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        public Axis YAxis
        {
            get { return (Axis)GetValue(YAxisProperty); }
            set { SetValue(YAxisProperty, value); }
        }

        protected virtual Axis RenderedAxis
        {
            get { return YAxis; }
        }

        protected virtual bool IsHorizontal
        {
            get { return false; }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Axis axis = RenderedAxis;
            if (axis == null || !axis.DrawLabels)
                return new Size(0, 0);

            double dPixelLength = IsHorizontal ? availableSize.Width : availableSize.Height;
            if (double.IsInfinity(dPixelLength))
                dPixelLength = 500;
            List<string> labels = new List<string>();
            foreach (KeyValuePair<double, string> label in Labels(axis, dPixelLength))
                labels.Add(label.Value);

            Size labelSize = Utilities.MeasureText(Utilities.GetLongestLabel(labels), axis.LabelFontFamily, axis.LabelFontSize);
            return IsHorizontal
                ? new Size(0, labelSize.Height + TICK_LENGTH + axis.LabelOffset)
                : new Size(labelSize.Width + TICK_LENGTH + axis.LabelOffset, 0);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Axis axis = RenderedAxis;
            double dPixelLength = IsHorizontal ? ActualWidth : ActualHeight;
            if (axis == null || dPixelLength <= 0)
                return;

            Pen pen = new Pen(axis.ForegroundColor, 1);
            bool bLabelsLeft = axis.LabelHorizontalAlignment != AxisLabelAlignment.RIGHT;
            // The line runs along the plot area: the top edge of an X axis, the right edge of a Y
            // axis labelled on the left, the left edge of one labelled on the right.
            double dLine = IsHorizontal ? 0 : (bLabelsLeft ? ActualWidth : 0);
            if (IsHorizontal)
                drawingContext.DrawLine(pen, new Point(0, dLine), new Point(ActualWidth, dLine));
            else
                drawingContext.DrawLine(pen, new Point(dLine, 0), new Point(dLine, ActualHeight));

            if (!axis.DrawLabels)
                return;

            double dOrigin, dLength;
            VisibleRange(axis, out dOrigin, out dLength);
            foreach (KeyValuePair<double, string> label in Labels(axis, dPixelLength))
            {
                double dPos = dPixelLength * (label.Key - dOrigin) / dLength;
                FormattedText text = new FormattedText(label.Value, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface(axis.LabelFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                    axis.LabelFontSize, axis.ForegroundColor);
                if (IsHorizontal)
                {
                    drawingContext.DrawLine(pen, new Point(dPos, 0), new Point(dPos, TICK_LENGTH));
                    drawingContext.DrawText(text, new Point(dPos - text.Width / 2, TICK_LENGTH + axis.LabelOffset));
                }
                else
                {
                    // Y grows upward, so the origin is at the bottom.
                    double dY = ActualHeight - dPos;
                    double dTickEnd = bLabelsLeft ? dLine - TICK_LENGTH : dLine + TICK_LENGTH;
                    drawingContext.DrawLine(pen, new Point(dLine, dY), new Point(dTickEnd, dY));
                    double dX = bLabelsLeft ? dTickEnd - axis.LabelOffset - text.Width : dTickEnd + axis.LabelOffset;
                    drawingContext.DrawText(text, new Point(dX, dY - text.Height / 2));
                }
            }
        }

        private void VisibleRange(Axis axis, out double dOrigin, out double dLength)
        {
            dOrigin = axis.Origin;
            dLength = axis.Length;
            Rect zoom = axis.ZoomViewport;
            if (zoom.Width > 0 && zoom.Height > 0)
            {
                // A viewport's Y is measured from the top, while values grow upward.
                dLength = axis.Length * (IsHorizontal ? zoom.Width : zoom.Height);
                dOrigin += IsHorizontal ? axis.Length * zoom.X : axis.Length * (1 - zoom.Y) - dLength;
            }
        }

        /// <summary>
        /// The labelled values of the visible range, with their text.
        /// </summary>
        private IEnumerable<KeyValuePair<double, string>> Labels(Axis axis, double dPixelLength)
        {
            double dOrigin, dLength;
            VisibleRange(axis, out dOrigin, out dLength);
            double dInterval = double.IsNaN(axis.Interval)
                ? Utilities.DetermineAxisInterval((float)dOrigin, (float)(dOrigin + dLength), (uint)Math.Max(dPixelLength, 0))
                : axis.Interval;
            if (dInterval <= 0)
                yield break;

            string format = axis.LabelFormat ?? Utilities.DetermineAxisLabelFormat(dOrigin, dOrigin + dLength, (uint)Math.Round(dLength / dInterval));
            double dLabelOrigin = double.IsNaN(axis.LabelOrigin) ? 0 : axis.LabelOrigin;
            double dFirst = dLabelOrigin + dInterval * Math.Ceiling((dOrigin - dLabelOrigin) / dInterval);
            for (double dValue = dFirst; dValue <= dOrigin + dLength + dInterval * 1e-9; dValue += dInterval)
                yield return new KeyValuePair<double, string>(dValue, dValue.ToString(format, axis.LabelFormatProvider));
        }
    }
}
