using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace IxvoTran.Charting
{
    public class FunnelRenderer : SeriesRenderer
    {
        float m_stemWidth;
        int m_segmentSpacing;
        Series m_series;
        int m_dimension;

        public FunnelRenderer(Series series) : this(series, 0)
        {
        }

        public FunnelRenderer(Series series, int dimension)
        {
            m_series = series;
            Subscribe(series);
            Dimension = dimension;
        }

        public Series Series
        {
            get
            {
                return m_series;
            }
            set
            {
                // The subscription moves from the old series to the new one only when the value
                // actually changes, so assigning the same series does not subscribe to it twice.
                if (m_series != value)
                {
                    Unsubscribe(m_series);
                    m_series = value;
                    Subscribe(m_series);
                }
            }
        }

        protected void EnumSegments(RenderContext context, ProcessSegment process)
        {
            if (Series == null)
                return;

            // The segment geometry needs the plot's actual width and height, so any other
            // component type throws instead of drawing.
            Plot2D plt = context.Component as Plot2D;
            if (plt == null)
                throw new InvalidOperationException("FunnelRenderer series can only be rendered in Plot2D components.");

            double width, height;
            width = plt.ActualWidth;
            height = plt.ActualHeight;
            double size = Math.Min(width, height);
            // The first value is the divisor in GetPoints, so a zero there, an empty series or a
            // plot with no area means nothing is drawn and nothing can be hit.
            if (size <= 0.0 || 
                Series.Size == 0 || 
                Series.GetValue(0, Dimension) == 0)
                return;

            for (int i = 0; i < m_series.Size; ++i)
            {
                var pts = GetPoints(i, width, height);

                process(i, pts);
            }
        }

        List<PointF> GetPoints(int i, double width, double height)
        {
            var pts = new List<PointF>();
            // Vertical space left after reserving SegmentSpacing between each pair of adjacent
            // segments.
            double h = height - (Series.Size - 1) * SegmentSpacing;
            var sw = StemWidth * width;
            // Each segment's top edge is placed by how far its value falls short of the first
            // value, so the first value acts as 100% and values should not increase. With h 300
            // and values 100, 50, 25, segment 1 starts at y = 0.5 * 300 + SegmentSpacing.
            double y1 = (1.0 - Series.GetValue(i, Dimension) / Series.GetValue(0, Dimension)) * h + i * SegmentSpacing;
            // The inset grows linearly with y, so the outline narrows from the full width at the
            // top to a width of sw at y = height. With width 200, StemWidth 0.2 and y = height, x
            // is 80 and the half-width xS is 20.
            double x1 = (width - sw) * y1 / 2.0 / height;
            double xS1 = (width - 2 * x1) / 2;
            // The last segment always extends down to the full height h, whatever its own value.
            double y2 = (i < Series.Size - 1 ? 1.0 - Series.GetValue(i + 1, Dimension) / Series.GetValue(0, Dimension) : 1.0) * h + i * SegmentSpacing;
            double x2 = (width - sw) * y2 / 2.0 / height;
            double xS2 = (width - 2 * x2) / 2;
            // Five points, with the first repeated at the end to close the polygon, so the shape
            // is top-left, top-right, bottom-right, bottom-left.
            pts.Add(new PointF((float)(width / 2 - xS1), (float)y1));
            pts.Add(new PointF((float)(width / 2 + xS1), (float)y1));
            pts.Add(new PointF((float)(width / 2 + xS2), (float)y2));
            pts.Add(new PointF((float)(width / 2 - xS2), (float)y2));
            pts.Add(new PointF((float)(width / 2 - xS1), (float)y1));
            return pts;
        }

        protected override internal void Draw(RenderContext context)
        {
            TextRenderer textRenderer = CreateTextRenderer(context);
            try
            {
                EnumSegments(context, delegate (int i, List<PointF> pts)
                {
                    RectangleF bb = ChartGeometry.GetPointsBounds(pts);
#if MAUI || XAMARIN
                    Brush fill = EffectiveFill(0, i, context);
#else
                    using (Brush fill = EffectiveFill(0, i, context).CreateGdiBrush(bb))
#endif
                    {
                        context.Graphics.FillPolygon(
                            fill, pts.ToArray());
                    }
#if MAUI || XAMARIN
                    Pen pen = EffectiveStrokePen(0, i, context);
#else
                    using (Pen pen = EffectiveStrokePen(0, i, context).CreateGdiPen(context.Graphics))
#endif
                    {
                        context.Graphics.DrawPolygon(
                            pen, pts.ToArray());
                    }
                    if (CanShowLabel(m_series, LabelKinds.InnerLabel))
                    {
                        textRenderer.DrawLabelAtPoint(m_series,
                            i, ChartGeometry.GetCenter(bb),
                            LabelKinds.InnerLabel);
                    }
                });
            }
            finally { if (textRenderer != null) textRenderer.Dispose(); }
            
        }

        protected override internal void DrawHighlight(RenderContext context, HitResult hitResult)
        {
            base.DrawHighlight(context, hitResult);

            Series hitSeries = hitResult.Series;
            int hitIndex = hitResult.Index;
            if (hitSeries != null)
            {
                bool found = false;
                EnumSegments(context, delegate(int i, List<PointF> pts)
                {
                    // Only the first segment matching the hit index is handled, and later calls
                    // return at once.
                    if (found)
                        return;

                    if (i == hitIndex)
                    {
                        found = true;
                        if (ShowHighlight)
                        {
#if MAUI || XAMARIN
                            Pen customPen = context.CreateHighlightPen();
#else
                            using (Pen customPen = context.CreateHighlightPen())
#endif
                            {
                                context.Graphics.DrawPolygon(
                                    customPen, pts.ToArray());
                            }
                        }

                        if (CanShowLabel(Series, LabelKinds.ToolTip) && ShowToolTips)
                        {
                            string label = hitSeries.GetLabel(
                                hitResult.Index, LabelKinds.ToolTip);
                            if (!string.IsNullOrEmpty(label))
                            {
                                RectangleF bb = ChartGeometry.GetPointsBounds(pts);
                                // The tooltip is anchored at the top-left corner of the segment's
                                // bounds, converted to root coordinates.
                                PointD pos = context.Component.
                                    LocalToRoot((PointD)bb.Location);
                                SetToolTip(label, pos, context);
                            }
                        }
                    }
                });
            }
        }
        public override HitResult HitTest(RenderContext context, PointD location)
        {
            HitResult result = null;
            EnumSegments(context, delegate (int i, List<PointF> pts)
            {
                // Segments do not overlap, so the first polygon that contains the point is the
                // result.
                if (result != null)
                    return;

                if (ChartGeometry.IsPointInPolygon((PointF)location, pts))
                {
                    result = new HitResult(this, i, (float)Series.GetValue(i, Dimension), Series);
                }
            });
            return result;
        }

        public override HitResult NearestElement(RenderContext context, PointD location)
        {
            
            // Funnel segments fill their area, so the nearest element is the one under the point,
            // or null when no segment contains it.
            return HitTest(context, location);
        }

        public override IEnumerable<Series> EnumSeries()
        {
            if (Series != null)
                yield return Series;
        }

        public float StemWidth
        {
            get
            {
                return m_stemWidth;
            }
            set
            {
                if (m_stemWidth != value)
                {
                    m_stemWidth = value;
                    OnPropertyChanged("StemWidth");
                }
            }
        }

        public int SegmentSpacing
        {
            get
            {
                return m_segmentSpacing;
            }
            set
            {
                if (m_segmentSpacing != value)
                {
                    m_segmentSpacing = value;
                    OnPropertyChanged("SegmentSpacing");
                }
            }
        }

        public int Dimension 
        {
            get { return m_dimension; }
            set 
            {
                if (m_dimension != value)
                {
                    m_dimension = value;
                    OnPropertyChanged("Dimension");
                }
            }
        }
        /// <summary>
        /// Called once per segment, in index order, with the closed outline produced by GetPoints.
        /// </summary>
        protected delegate void ProcessSegment(int dataIndex, List<PointF> poly);
    }
}
