using IxvoTran.Charting.Components;
#if !MAUI && !XAMARIN
using IxvoTran.Common.WinForms;
#endif
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Renders stacked bars.
    /// </summary>
    public class BarStackRenderer : StackRenderer, BarContainer
    {
        double barSpacingRatio;
        bool stackOuterLabels;
        double? outerLabelRotation;
        double? innerLabelRotation;
        double stackMin;
        double stackMax;

        /// <summary>
        /// Sets the default bar spacing ratio to 2.
        /// </summary>
        public BarStackRenderer(ObservableCollection<Series> series)
            : base(series)
        {
            this.BarSpacingRatio = 2;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the stack bars are rendered horizontally.
        /// </summary>
        public bool HorizontalBars
        {
            get { return this.YDomain; }
            set { this.YDomain = value; }
        }

        /// <summary>
        /// Builds the bar geometry from the measured stack span. A zero or negative span (all
        /// stacks equal, or nothing measured) becomes 1, so the layout never divides by zero.
        /// </summary>
        BarMetrics GetRenderInfo(RenderContext context)
        {
            double barsRange = this.stackMax - this.stackMin;
            if (barsRange <= 0)
                barsRange = 1;
            // The bar count comes from the first series only, so every series is expected to hold
            // as many points as the first. With no series the layout still gets one bar.
            int bars = this.Series.Count > 0 ? this.Series[0].Size : 1;
            return new BarMetrics(
                  this.GetPrimaryAxis(context)
                , 1
                , bars
                , barsRange
                , this.GetDomainExtent(context)
                , 1
                , this.BarSpacingRatio
            ); 
        }

        /// <summary>
        /// Enumerates the stacked bars.
        /// </summary>
        protected void EnumVisibleStackBars(
            RenderContext context,
            ProcessStackBars process)
        {
            var renderInfo = GetRenderInfo(context);

            var component = context.Component;

            var xAxis = context.GetXAxis(this);
            var yAxis = context.GetYAxis(this);

            // Bars grow away from the origin of the value axis: the X axis for horizontal bars,
            // the Y axis for vertical ones. With no origin, each part is measured from the next
            // stacked point, or from the plot edge for the innermost part.
            double? origin = this.HorizontalBars ? xAxis.Origin : yAxis.Origin;

            this.EnumVisibleStackPointsRelativeTo(context, origin, 
                (seriesIndex, dataIndex, curr, next) =>
                    {
                        if (!origin.HasValue)
                        {
                            if (this.YDomain)
                            {
                                // Horizontal bar with no origin: the part runs left from curr to
                                // the next stacked point. The innermost part runs all the way to x
                                // = 0 of the component.
                                var currPartLen = next.HasValue ? curr.X - next.Value.X : curr.X;
                                RectangleF bounds = new RectangleF(curr.X - currPartLen, curr.Y - renderInfo.barWidth / 2, currPartLen, renderInfo.barWidth);
                                process(seriesIndex, dataIndex, bounds, false);
                            }
                            else
                            {
                                // Vertical bar with no origin: the part runs down from curr to the
                                // next stacked point. The innermost part runs to the bottom edge
                                // of the component.
                                var currPartLen = next.HasValue ? next.Value.Y - curr.Y : (float)component.ActualHeight - curr.Y;
                                RectangleF bounds = new RectangleF(curr.X - renderInfo.barWidth / 2, curr.Y, renderInfo.barWidth, currPartLen);
                                process(seriesIndex, dataIndex, bounds, false);
                            }
                        }
                        else
                        {
                            if (this.YDomain)
                            {
                                // The innermost part starts at the origin's pixel. A part whose
                                // value lies on the other side of the origin ends up left of it,
                                // so the min and max below keep the width positive.
                                double right = next.HasValue ?
                                    next.Value.X :
                                    this.GetPixel(origin.Value, xAxis, 0, yAxis, component).X;       
                            
                                // Left mark is the min x of the invariant and the current mark
                                float leftBarMark = (float)Math.Min(curr.X, right);
                                // Right mark is the max x of the invariant and the current mark
                                float rightBarMark = (float)Math.Max(curr.X, right);

                                float width = rightBarMark - leftBarMark;

                                RectangleF bounds = new RectangleF(
                                    rightBarMark - width, 
                                    curr.Y - renderInfo.barWidth / 2,
                                    width,
                                    renderInfo.barWidth );
                                // Passes true when the part extends left of its base, meaning a
                                // negative direction. Inner labels then align to the far edge.
                                process(seriesIndex, dataIndex, bounds, curr.X <right);
                            }
                            else
                            {
                                // Same as the horizontal case, but along Y. Pixel Y grows
                                // downward, so curr.Y > bottom means the part extends below its
                                // base.
                                double bottom = next.HasValue ?
                                    next.Value.Y :
                                    this.GetPixel(0, xAxis, origin.Value, yAxis, component).Y;

                                // Top mark is the min y of the invariant and the current mark
                                float topBarMark = (float)Math.Min(curr.Y, bottom);
                                // Bottom mark is the max y of the invariant and the current mark
                                float bottomBarMark = (float)Math.Max(curr.Y, bottom);

                                float height = bottomBarMark - topBarMark;

                                RectangleF bounds = new RectangleF(
                                    curr.X - renderInfo.barWidth / 2,
                                    topBarMark,
                                    renderInfo.barWidth,
                                    height);

                                process(seriesIndex, dataIndex, bounds, curr.Y > bottom);
                            }
                        }
                    });
        }

        /// <summary>
        /// Gets or sets the spacing ration between adjacent bar stacks.
        /// </summary>
        public double BarSpacingRatio
        {
            get { return this.barSpacingRatio; }
            set
            {
                if (this.barSpacingRatio != value)
                {
                    this.barSpacingRatio = value;
                    OnPropertyChanged("BarSpacingRatio");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the outer labels of all series
        /// are stacked next to the last bar of each stack.
        /// </summary>
        public bool StackOuterLabels
        {
            get { return this.stackOuterLabels; }
            set
            {
                if (this.stackOuterLabels != value)
                {
                    this.stackOuterLabels = value;
                    OnPropertyChanged("StackOuterLabels");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="BarChart.OuterLabelRotation"/> value.
        /// </summary>
        public double? OuterLabelRotation
        {
            get { return this.outerLabelRotation; }
            set
            {
                if (this.outerLabelRotation != value)
                {
                    this.outerLabelRotation = value;
                    OnPropertyChanged("OuterLabelRotation");
                }
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of the inner labels.
        /// </summary>
        public double? InnerLabelRotation
        {
            get { return this.innerLabelRotation; }
            set
            {
                if (this.innerLabelRotation != value)
                {
                    this.innerLabelRotation = value;
                    OnPropertyChanged("InnerLabelRotation");
                }
            }
        }

        /// <summary>
        /// Measures the value range relative to the origin when one is set. It then pads the
        /// category axis by one slot on each side so the first and last stacks are not cut in half.
        /// </summary>
        protected internal override void MeasureDataRange(RenderContext context)
        {
            var xAxis = context.GetXAxis(this);
            var yAxis = context.GetYAxis(this);

            double? origin = this.HorizontalBars ? xAxis.Origin : yAxis.Origin;           

            if (origin.HasValue)
            {
                this.MeasureDataRangeRelativeTo(context, origin.Value);
            }
            else
            {
                base.MeasureDataRange(context);
            }

            if (this.Series.Count == 0)
                return;

            var series = this.Series[0];
            if (series.Size == 0)
                return;

            var copyAxis = this.GetPrimaryAxis(context);
            // Remembers the unpadded category span for GetRenderInfo before the padding below
            // changes the measured values. Infinite measurements (no data) fall back to the domain
            // bounds.
            this.stackMin = double.IsInfinity(copyAxis.MeasuredMinValue) ? this.GetDomainMinimum() : copyAxis.MeasuredMinValue;
            this.stackMax = double.IsInfinity(copyAxis.MeasuredMaxValue) ? this.GetDomainMaximum() : copyAxis.MeasuredMaxValue;

            if (series.Size > 1)
            {
                // Pads by one category step. For example, 5 points over the range 0..8 give a step
                // of 8/4 = 2, so the axis becomes -2..10. An explicitly set MinValue or MaxValue
                // is never changed.
                var range = copyAxis.EffectiveMaxValue - copyAxis.EffectiveMinValue;

                if (!copyAxis.MinValue.HasValue)
                    copyAxis.MeasuredMinValue -= range / (series.Size - 1);
                if (!copyAxis.MaxValue.HasValue)
                    copyAxis.MeasuredMaxValue += range / (series.Size - 1);
            }
            else
            {
                // A single point has no step to measure, so one unit is added on each side.
                if (!copyAxis.MinValue.HasValue)
                    copyAxis.MeasuredMinValue -= 1;
                if (!copyAxis.MaxValue.HasValue)
                    copyAxis.MeasuredMaxValue += 1;
            }

            this.ExpandMeasuredMinimum(context);
        }

        /// <summary>
        /// When outer labels are stacked past the last bar, this grows the value axis maximum so
        /// the labels fit. It only applies while the user has not fixed MaxValue.
        /// </summary>
        protected internal override void AdjustDataRange(RenderContext context)
        {
            base.AdjustDataRange(context);

            if (!this.stackOuterLabels)
                return;

            // Check for presence of outer lanels
            if ((this.ShowDataLabels & LabelKinds.OuterLabel) != 0)
            {
                bool outerLabelFound = false;
                float maxOuterLabelWidth = 0;

                var renderer = new TextRenderer(context, EffectiveLabelFont(context), Brushes.Black);

                this.EnumVisibleStackBars(context,
                        (seriesIndex, dataIndex, bounds, oppositeDirection) =>
                        {
                            string label = this.Series[seriesIndex].GetLabel(dataIndex, LabelKinds.OuterLabel);
                            if (!string.IsNullOrEmpty(label))
                            {
                                outerLabelFound = true;
                                if (outerLabelRotation.HasValue)
                                {
                                    // accumulate the outer label widths, so we can compensate for them later if needed
                                    var measuredWidth = renderer.MeasureRotatedText(label, outerLabelRotation.Value);
                                    // With rotation, label widths plus 4 px gaps are summed across
                                    // all bars, not taken as a maximum. The sum can therefore grow
                                    // with the number of points.
                                    maxOuterLabelWidth += (float)(measuredWidth.Width + 4);
                                }
                            }
                        }
                );

                if (!outerLabelFound)
                    return;

                // Add enough space to display the labels
                if (this.HorizontalBars)
                {
                    var axis = context.GetXAxis(this);
                    if (!axis.MaxValue.HasValue)
                    {
                        double width = context.Component.ActualWidth;
                        // increase max value so that data labels fit in
                        if (outerLabelRotation.HasValue)
                        {
                            // Converts pixels to axis units using MeasuredMaxValue/width. This
                            // assumes the axis starts near 0. For example, 100 px of labels on a
                            // 500 px width with max 50 adds 10.
                            axis.MeasuredMaxValue += maxOuterLabelWidth * (axis.MeasuredMaxValue / width);
                        }
                        else
                        {
                            int fontHeight = EffectiveLabelFont(context).Height * this.Series.Count;
                            // Without rotation, each series gets two font heights of room, one
                            // label per series being stacked side by side.
                            axis.MeasuredMaxValue += (fontHeight * 2) * (axis.MeasuredMaxValue / width);
                        }
                    }
                }
                else
                {
                    var axis = context.GetYAxis(this);
                    if (!axis.MaxValue.HasValue)
                    {
                        double height = context.Component.ActualHeight;
                        int fontHeight = EffectiveLabelFont(context).Height * this.Series.Count;
                        // increase max value so that data labels fit in
                        axis.MeasuredMaxValue += (fontHeight * 2) * (axis.MeasuredMaxValue / height);
                    }
                }
            }
        }

        protected internal override void Draw(RenderContext context)
        {
            IxvoTran.Drawing.IGraphics graphics = context.Graphics;

            TextRenderer renderer = this.CreateTextRenderer(context);
            try
            {
                this.EnumVisibleStackBars(context,
                    (seriesIndex, dataIndex, bounds, oppositeDirection) =>
                    {
#if MAUI || XAMARIN
                        Brush brush = this.EffectiveFill(seriesIndex, dataIndex, context);
#else
                        using (Brush brush = this.EffectiveFill(seriesIndex, dataIndex, context).CreateGdiBrush(bounds))
#endif
                            graphics.FillRectangle(brush, bounds);
#if MAUI || XAMARIN
                        Pen pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
#else
                        using (Pen pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context).CreateGdiPen(graphics))
#endif
                            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);

                        // Labels are drawn inside the same callback as the bars. A later part can
                        // therefore paint over labels that stick out of an earlier part.
                        this.DrawStackLabels(context, seriesIndex, dataIndex, bounds, renderer, oppositeDirection);
                    }
                );
            }
            finally
            {
                if (renderer != null)
                    renderer.Dispose();
            }
        }

        internal void DrawStackLabels(RenderContext context, int seriesIndex, int dataIndex,
            RectangleF bounds, TextRenderer renderer, bool oppositeDirection)
        {
            // Inner labels with no rotation hug the bar's base end, or the far end for parts
            // pointing the opposite way. With a rotation they are placed by their measured size at
            // that same end.
            if (this.CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
            {
                if (!this.InnerLabelRotation.HasValue)
                {
                    if (this.HorizontalBars)
                    {
                        renderer.DrawLabelInRectAligned(this.Series[seriesIndex], 
                                    dataIndex, bounds, LabelKinds.InnerLabel,
                                    oppositeDirection ? StringAlignment.Far : StringAlignment.Near,
                                    StringAlignment.Center);
                    }
                    else
                    {
                        renderer.DrawRotatedLabelAligned(this.Series[seriesIndex],
                                    dataIndex, bounds, LabelKinds.InnerLabel,
                            oppositeDirection ? StringAlignment.Far : StringAlignment.Near,
                            StringAlignment.Center);
                    }
                }
                else
                {
                    string texto = this.Series[seriesIndex].GetLabel(dataIndex, LabelKinds.InnerLabel);
                    SizeF textSize = renderer.MeasureRotatedText(texto, this.InnerLabelRotation.Value);

                    PointF center = ChartGeometry.GetCenter(bounds);

                    if (this.HorizontalBars)
                    {
                        var textPosition = oppositeDirection ?
                            new PointF(bounds.Right - textSize.Width / 2, center.Y) :
                            new PointF(bounds.Left + textSize.Width / 2, center.Y);
                        renderer.DrawRotatedText(
                            texto,
                            textPosition,
                            this.InnerLabelRotation.Value);
                    }
                    else
                    {
                        var textPosition = oppositeDirection ?
                            new PointF(center.X, bounds.Top + textSize.Height / 2) :
                            new PointF(center.X, bounds.Bottom - textSize.Height / 2);
                        renderer.DrawRotatedText(
                            texto,
                            textPosition,
                            this.InnerLabelRotation.Value);
                    }
                }
            }

            if (!this.stackOuterLabels && 
                    this.CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
            {
                if (this.HorizontalBars)
                {
                    // Per-part outer labels sit beside the part: above it for horizontal bars, to
                    // its right for vertical bars.
                    var boundsCopy = Offset(bounds, 0, (float)-bounds.Height);

                    if (!this.OuterLabelRotation.HasValue)
                    {
                        renderer.DrawLabelInRect(this.Series[seriesIndex],
                            dataIndex, boundsCopy, LabelKinds.OuterLabel);
                    }
                    else
                    {
                        string label = this.Series[seriesIndex].GetLabel(dataIndex, LabelKinds.OuterLabel);
                        renderer.DrawRotatedText(label, ChartGeometry.GetCenter(boundsCopy),
                                this.OuterLabelRotation.Value);
                    }
                }
                else
                {
                    var boundsCopy = Offset(bounds, (float)bounds.Width, 0);

                    if (!this.OuterLabelRotation.HasValue)
                    {
                        renderer.DrawRotatedLabelInRect(this.Series[seriesIndex], 
                                dataIndex, boundsCopy, LabelKinds.OuterLabel);
                    }
                    else
                    {
                        string label = this.Series[seriesIndex].GetLabel(dataIndex, LabelKinds.OuterLabel);
                        renderer.DrawRotatedText(label, ChartGeometry.GetCenter(boundsCopy),
                                this.OuterLabelRotation.Value);
                    }
                }
            }

            // Stacked outer labels are drawn once per stack, when its last series is processed.
            // The labels of all series are laid out in a row beyond that last part's bounds.
            if (this.stackOuterLabels && seriesIndex == this.Series.Count - 1) // last series
            {
                var textSize = renderer.LabelFont.Size;

                if (this.HorizontalBars)
                {
                    // Labels advance rightward. Each rotated label is centered at half its
                    // measured width, followed by a 4 px gap. Unrotated labels use font size + 4
                    // per step.
                    var left = bounds.Right + 4;

                    for (int i = 0; i < this.Series.Count; i++)
                    {
                        if (this.OuterLabelRotation.HasValue)
                        {
                            var str = this.Series[i].GetLabel(dataIndex, LabelKinds.OuterLabel);
                            var bound = renderer.MeasureRotatedText(str, this.OuterLabelRotation.Value);

                            left += bound.Width / 2;
                            renderer.DrawRotatedText(str,
                                new PointF(left, bounds.Y + bounds.Height / 2),
                                this.OuterLabelRotation.Value);

                            left += bound.Width / 2 + 4;
                        }
                        else
                        {
                            renderer.DrawRotatedLabelInRect(this.Series[i], dataIndex,
                                new RectangleF(left, bounds.Y, textSize + 6, bounds.Height),
                                LabelKinds.OuterLabel);

                            left += textSize + 4;
                        }
                    }
                }
                else
                {
                    // Labels advance upward from above the bar top. Unrotated labels start half a
                    // font size higher because DrawLabelAtPoint centers the text on the point.
                    var top = OuterLabelRotation.HasValue ?
                        bounds.Top - 4 :
                        bounds.Top - textSize / 2 - 4;

                    for (int i = 0; i < this.Series.Count; i++)
                    {
                        if (this.OuterLabelRotation.HasValue)
                        {
                            var str = this.Series[i].GetLabel(dataIndex, LabelKinds.OuterLabel);
                            var bound = renderer.MeasureRotatedText(str, this.OuterLabelRotation.Value);

                            top -= bound.Height / 2;
                            renderer.DrawRotatedText(str, new PointF(GetCenterX(bounds), top), 
                                this.OuterLabelRotation.Value);

                            top -= bound.Height / 2 + 2;
                        }
                        else
                        {
                            renderer.DrawLabelAtPoint(this.Series[i], dataIndex,
                                new PointF(GetCenterX(bounds), top),
                                LabelKinds.OuterLabel);

                            top -= textSize + 2;
                        }
                    }
                }
            }
        }

        static RectangleF Offset(RectangleF rect, float dx, float dy)
        {
            rect.Offset(dx, dy);
            return rect;
        }

        /// <summary>
        /// Finds the bar stack rectangle under the specified location.
        /// </summary>
        public override HitResult HitTest(RenderContext context, PointD location)
        {
            HitResult hr = null;

            this.EnumVisibleStackBars(context,
                (seriesIndex, dataIndex, bounds, oppositeDirection) =>
                {
                    // Only the first part in enumeration order that contains the point is
                    // reported, even if parts overlap.
                    if (hr != null)
                        return;

                    if (bounds.Contains((float)location.X, (float)location.Y))
                        hr = new HitResult(this, dataIndex, this.YData(seriesIndex, dataIndex), this.Series[seriesIndex]);
                });

            return hr;
        }

        /// <summary>
        /// Finds the bar stack rectangle closest to the specified location.
        /// </summary>
        public override HitResult NearestElement(RenderContext context, PointD location)
        {
            HitResult hr = null;
            float minDist = float.MaxValue;
            PointF locationF = new PointF((float)location.X, (float)location.Y);

            EnumVisibleStackBars(context,
                (seriesIndex, dataIndex, rect, oppositeDirection) =>
                {
                    float dist = this.DistanceToRectangle(locationF, rect);
                    // Uses <= so that, on equal distance, the part enumerated last wins.
                    if (dist <= minDist)
                    {
                        minDist = dist;
                        hr = new HitResult(this, dataIndex, this.YData(seriesIndex, dataIndex), this.Series[seriesIndex]);
                        hr.Distance = dist;
                    }
                });

            return hr;
        }

        /// <summary>
        /// Highlights the specified bar and displays a tooltip.
        /// </summary>
        protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
        {
            base.DrawHighlight(context, hitResult);

            Series series = hitResult.Series;
            int pointIndex = hitResult.Index;

            if (series != null)
            {
                bool highlighted = false;

                this.EnumVisibleStackBars(context,
                    (seriesIndex, dataIndex, bounds, oppositeDirection) =>
                    {
                        // Stops at the first part matching both the series and the index. Later
                        // matches are ignored.
                        if (highlighted)
                            return;

                        if (this.Series[seriesIndex] == series)
                        {
                            if (dataIndex == pointIndex)
                            {
                                highlighted = true;

                                if (this.ShowHighlight)
                                {
#if MAUI || XAMARIN
                                    Pen pen = context.CreateHighlightPen();
#else
                                    using (Pen pen = context.CreateHighlightPen())
#endif
                                        context.Graphics.DrawRectangle(pen, bounds);
                                }

                                if (this.CanShowLabel(this.Series[seriesIndex], LabelKinds.ToolTip)
                                && this.ShowToolTips)
                                {
                                    string toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
                                    if (!string.IsNullOrEmpty(toolTip))
                                    {
                                        // The tooltip is anchored at the bar's top-left corner,
                                        // converted to root coordinates.
                                        PointD location = context.Component.LocalToRoot(new PointD(
                                            bounds.Left, bounds.Top));
                                        this.SetToolTip(toolTip, location, context);
                                    }
                                }
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Processes a single stacked bar.
        /// </summary>
        protected delegate void ProcessStackBars(int seriesIndex, int dataIndex, RectangleF bounds, bool oppositeDirection);
    }
}
