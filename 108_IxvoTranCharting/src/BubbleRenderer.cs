using IxvoTran.Charting.Components;
#if !MAUI && !XAMARIN
using IxvoTran.Common.WinForms;
#endif
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
    // BubbleLabelAlignment stands in BubbleLabelAlignment.cs (Center, as the controls name it).

    /// <summary>
    /// Renders bubbles.
    /// </summary>
    public class BubbleRenderer : Renderer2D
    {
        BubbleLabelAlignment innerLabelAlignment;

        /// <summary>
        /// Initailizes the renderer with the specified collection of series.
        /// </summary>
        public BubbleRenderer(ObservableCollection<Series> series)
            : base(series)
        {
            // Every series must carry x, y and a radius (dimension 2). Checking in the constructor
            // lets the drawing code read index 2 without further checks.
            foreach (var ser in series)
            {
                if (ser.Dimensions < 3)
                    throw new ArgumentException(ZenbetecMessageBank.SeriesMustHaveThreeDimensions);
            }
        }

        protected internal override void Draw(RenderContext context)
        {
            IxvoTran.Drawing.IGraphics graphics = context.Graphics;
            
            TextRenderer renderer = this.CreateTextRenderer(context);
            try
            {
                this.EnumVisiblePoints(context,
                    (seriesIndex, dataIndex, point) =>
                    {
                        // Draw bubbles
                        float size = (float)(this.Series[seriesIndex].GetValue(dataIndex, 2) * 2);
#if MAUI || XAMARIN
                        graphics.FillEllipse(this.EffectiveFill(seriesIndex, dataIndex, context), point.X - size / 2, point.Y - size / 2, size, size);
#else
                        using (Brush brush = this.EffectiveFill(seriesIndex, dataIndex, context).CreateGdiBrush(new RectangleF(
                        point.X - size / 2, point.Y - size / 2, size, size)))
                            graphics.FillEllipse(brush, point.X - size / 2, point.Y - size / 2, size, size);
#endif
#if MAUI || XAMARIN
                        Pen pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
#else
                        using (Pen pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context).CreateGdiPen(graphics))
#endif
                            graphics.DrawEllipse(pen, point.X - size / 2, point.Y - size / 2, size, size);

                        // Draw labels
                        if (this.CanShowLabel(this.Series[seriesIndex], LabelKinds.InnerLabel))
                        {
                            if (this.innerLabelAlignment == BubbleLabelAlignment.Center)
                            {
                                renderer.DrawLabelAtPoint(this.Series[seriesIndex], dataIndex, point,
                                    LabelKinds.InnerLabel);
                            }
                            else
                            {
                                // Each label gets its own StringFormat, which is disposed after
                                // use. The offset by size/2 puts the text just outside the bubble
                                // on the chosen side.
                                StringFormat format = new StringFormat();
                                PointF labelLocation = point;
                                switch (this.innerLabelAlignment)
                                {
                                    case BubbleLabelAlignment.Left:
                                        labelLocation.X -= size / 2;
                                        format.Alignment = StringAlignment.Far;
                                        format.LineAlignment = StringAlignment.Center;
                                        break;
                                    case BubbleLabelAlignment.Right:
                                        labelLocation.X += size / 2;
                                        format.Alignment = StringAlignment.Near;
                                        format.LineAlignment = StringAlignment.Center;
                                        break;
                                    case BubbleLabelAlignment.Above:
                                        labelLocation.Y -= size / 2;
                                        format.Alignment = StringAlignment.Center;
                                        format.LineAlignment = StringAlignment.Far;
                                        break;
                                    case BubbleLabelAlignment.Below:
                                        labelLocation.Y += size / 2;
                                        format.Alignment = StringAlignment.Center;
                                        format.LineAlignment = StringAlignment.Near;
                                        break;
                                }
                                renderer.DrawLabel(this.Series[seriesIndex], dataIndex, labelLocation,
                                    LabelKinds.InnerLabel, format);
                                format.Dispose();
                            }
                        }
                    }
                );
            }
            finally
            {
                if (renderer != null)
                    renderer.Dispose();
            }
        }

        /// <summary>
        /// Grows each unfixed axis so that bubbles, including their stroke, stay inside the plot.
        /// The pixel radius is turned into axis units using the current units-per-pixel.
        /// </summary>
        protected internal override void AdjustDataRange(RenderContext context)
        {
            base.AdjustDataRange(context);

            if (this.Series == null || this.Series.Count == 0)
                return;

            Axis xAxis = context.GetXAxis(this);
            Axis yAxis = context.GetYAxis(this);

            double canvasWidth = context.Component.ActualWidth;
            double canvasHeight = context.Component.ActualHeight;

            if (canvasWidth <= 0 || canvasHeight <= 0)
                return;

            double domainWidth = Math.Abs(xAxis.EffectiveMaxValue - xAxis.EffectiveMinValue);
            double domainHeight = Math.Abs(yAxis.EffectiveMaxValue - yAxis.EffectiveMinValue);

            // A zero span would make the conversion factor zero and add no margin, so a span of 1
            // is used instead.
            if (domainWidth == 0)
                domainWidth = 1;
            if (domainHeight == 0)
                domainHeight = 1;

            // Coeficient for conversion logical to pixel size
            double coefWidth = domainWidth / canvasWidth;
            double coefHeight = domainHeight / canvasHeight;

            // Initial values for data ranges
            double rangeXMin = xAxis.MeasuredMinValue;
            double rangeXMax = xAxis.MeasuredMaxValue;
            double rangeYMin = yAxis.MeasuredMinValue;
            double rangeYMax = yAxis.MeasuredMaxValue;

            // Loop data points
            for (int seriesIndex = 0; seriesIndex < this.Series.Count; ++seriesIndex)
            {
                Series ser = this.Series[seriesIndex];
                for (int pointIndex = 0; pointIndex < ser.Size; ++pointIndex)
                {
                    double x = ser.GetValue(pointIndex, 0);
                    double y = ser.GetValue(pointIndex, 1);
                    double radius = ser.GetValue(pointIndex, 2);

                    double strokeThick = this.EffectiveStrokeThickness(seriesIndex, pointIndex, context);
                    double radiusWithStroke = radius + strokeThick;

                    // The factor comes from the range before padding. Widening the axis shrinks
                    // the real units-per-pixel, so the margin comes out slightly larger than
                    // needed, never smaller.
                    rangeXMin = Math.Min(rangeXMin, x - radiusWithStroke * coefWidth);
                    rangeXMax = Math.Max(rangeXMax, x + radiusWithStroke * coefWidth);
                    rangeYMin = Math.Min(rangeYMin, y - radiusWithStroke * coefHeight);
                    rangeYMax = Math.Max(rangeYMax, y + radiusWithStroke * coefHeight);
                }
            }

            if (!xAxis.MinValue.HasValue)
                xAxis.MeasuredMinValue = rangeXMin;
            if (!xAxis.MaxValue.HasValue)
                xAxis.MeasuredMaxValue = rangeXMax;
            if (!yAxis.MinValue.HasValue)
                yAxis.MeasuredMinValue = rangeYMin;
            if (!yAxis.MaxValue.HasValue)
                yAxis.MeasuredMaxValue = rangeYMax;
        }

        /// <summary>
        /// Finds the bubble under the specified location.
        /// </summary>
        public override HitResult HitTest(RenderContext context, PointD location)
        {
            HitResult hit = null;
            this.EnumVisiblePoints(context,
                (seriesIndex, dataIndex, point) =>
                {
                    if (hit != null)
                        return;

                    float size = (float)(this.Series[seriesIndex].GetValue(dataIndex, 2) * 2);
                    RectangleF rect = new RectangleF(point.X - size / 2, point.Y - size / 2, size, size);
                    // Hit test uses the true ellipse, not its bounding box. The first bubble in
                    // enumeration order that contains the point wins.
                    if (Utilities.PointInEllipse((PointF)location, rect))
                        hit = new HitResult(this, dataIndex, this.YData(seriesIndex, dataIndex), this.Series[seriesIndex]);
                }
            );
            return hit;
        }

        /// <summary>
        /// Finds the bubble closest to the specified location.
        /// </summary>
        public override HitResult NearestElement(RenderContext context, PointD location)
        {
            HitResult hr = null;
            float minDist = float.MaxValue;
            PointF locationF = new PointF((float)location.X, (float)location.Y);

            this.EnumVisiblePoints(context,
                (seriesIndex, dataIndex, point) =>
                {
                    float size = (float)(this.Series[seriesIndex].GetValue(dataIndex, 2) * 2);
                    RectangleF ellipRect = new RectangleF(point.X - size / 2, point.Y - size / 2, size, size);
                    float dist = this.DistanceToRoundShape(locationF, ellipRect, point, size / 2);
                    // On equal distance, the bubble enumerated last wins.
                    if (dist <= minDist)
                    {
                        minDist = dist;
                        hr = new HitResult(this, dataIndex, YData(seriesIndex, dataIndex), Series[seriesIndex]);
                        hr.Distance = dist;
                    }
                }
            );
            return hr;
        }

        /// <summary>
        /// Highlights the specified bubble and displays a tooltip.
        /// </summary>
        protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
        {
            base.DrawHighlight(context, hitResult);

            Series series = hitResult.Series;
            int pointIndex = hitResult.Index;

            if (series != null)
            {
                bool highlighted = false;

                this.EnumVisiblePoints(context,
                    (seriesIndex, dataIndex, point) =>
                    {
                        if (highlighted)
                            return;

                        if (this.Series[seriesIndex] == series)
                        {
                            if (dataIndex == pointIndex)
                            {
                                highlighted = true;

                                float size = (float)(this.Series[seriesIndex].GetValue(dataIndex, 2) * 2);

                                if (this.ShowHighlight)
                                {
#if MAUI || XAMARIN
                                    Pen pen = context.CreateHighlightPen();
#else
                                    using (Pen pen = context.CreateHighlightPen())
#endif
                                        context.Graphics.DrawEllipse(pen, point.X - size / 2,
                                            point.Y - size / 2, size, size);
                                }

                                if (this.CanShowLabel(this.Series[seriesIndex], LabelKinds.ToolTip)
                                && this.ShowToolTips)
                                {
                                    string toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
                                    if (!string.IsNullOrEmpty(toolTip))
                                    {
                                        // The tooltip is anchored at the bubble's center.
                                        PointD location = context.Component.LocalToRoot((PointD)point);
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
        /// Gets or sets a value indicating where data labels
        /// are displayed relative to the bubbles.
        /// </summary>
        public BubbleLabelAlignment LabelAlignment
        {
            get { return innerLabelAlignment; }
            set
            {
                if (innerLabelAlignment == value)
                    return;

                innerLabelAlignment = value;
                OnPropertyChanged("LabelAlignment");
            }
        }
    }
}
