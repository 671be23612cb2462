using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Renders a set of (x,y) data points as a step area.
    /// </summary>
    /// <remarks>
    /// The renderer interpolates the data points horizontally and fills the area enclosed by the horizontal
    /// step lines and the x axis.
    /// </remarks>
    public class StepAreaRenderer : Renderer2D
    {
        private double areaOpacity = 1d;

        /// <summary>
        /// Initializes a new instance of the renderer and
        /// connects it to the specified collection of series.
        /// </summary>
        /// <param name="series">Series to be rendered by the renderer.</param>
        public StepAreaRenderer(ObservableCollection<Series> series)
            : base(series)
        {
        }

		/// <summary>
		/// Fills each series from its step line down to the bottom of the component, then strokes
		/// the step line alone.
		/// </summary>
		protected internal override void Draw(RenderContext context)
        {
            Component component = context.Component;

            EnumVisibleRanges(context, delegate(int s, List<PointF> points)
            {
                // Two points at the bottom edge, under the last and first x, close the polygon.
                points.Add(new PointF(points[points.Count - 1].X, (float)component.ActualHeight));
                points.Add(new PointF(points[0].X, (float)component.ActualHeight));

                // The bounds start at float.MaxValue so the first loop can take minimum x and y;
                // width and height are found in a second pass against that corner.
                RectangleF pointsBounds = new RectangleF(
                    new PointF(float.MaxValue, float.MaxValue), new SizeF());

                int i;
                for (i = 0; i < points.Count; i++)
                {
                    PointF point = points[i];
                    pointsBounds.X = Math.Min((float)point.X, pointsBounds.X);
                    pointsBounds.Y = Math.Min((float)point.Y, pointsBounds.Y);
                }

                for (i = 0; i < points.Count; i++)
                {
                    PointF point = points[i];
                    if (!pointsBounds.Contains(new PointF((float)point.X, (float)point.Y)))
                    {
                        pointsBounds.Width = Math.Max((float)(point.X - pointsBounds.X), pointsBounds.Width);
                        pointsBounds.Height = Math.Max((float)(point.Y - pointsBounds.Y), pointsBounds.Height);
                    }
                }

                // Inserting a corner at the next x and current y makes each pair of points a
                // horizontal then vertical step. The loop runs over the list as it grows, so index
                // steps of two land on the original points in turn.
                for (i = 0; i < points.Count - 1; i += 2)
                {
                    PointF extra = new PointF(points[i + 1].X, points[i].Y);
                    points.Insert(i + 1, extra);
                }

                // The fill brush is scaled only when opacity is below 1, leaving the opaque path
                // unchanged.
                if (AreaOpacity < 1)
                {
#if MAUI || XAMARIN
                    Brush areaBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(s, 0, context), AreaOpacity);
#else
                    using (Brush areaBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(s, 0, context), AreaOpacity).CreateGdiBrush(
                        pointsBounds))
#endif
                    {
                        context.Graphics.FillPolygon(areaBrush, points.ToArray());
                    }
                }
                else
                {
#if MAUI || XAMARIN
                    Brush areaBrush = EffectiveFill(s, 0, context);
#else
                    using (Brush areaBrush = EffectiveFill(s, 0, context).CreateGdiBrush(pointsBounds))
#endif
                    {
                        context.Graphics.FillPolygon(areaBrush, points.ToArray());
                    }
                }

                // The last three entries are the bottom corners added for the fill and the step corner
                // inserted between them; removing them leaves only the step line to stroke.
                points.RemoveAt(points.Count - 1); // remove |
                points.RemoveAt(points.Count - 1); // remove --
                points.RemoveAt(points.Count - 1);

#if MAUI || XAMARIN
                Pen p = EffectiveStrokePen(s, 0, context);
#else
                using (Pen p = EffectiveStrokePen(s, 0, context).CreateGdiPen(context.Graphics))
#endif
                {
                    context.Graphics.DrawLines(p, points.ToArray());
                }
            });

            using (TextRenderer textRenderer = CreateTextRenderer(context))
            {
                EnumVisiblePoints(context, delegate(int seriesIndex, int dataIndex, PointF point)
                {
                    if (CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
                    {
                        textRenderer.DrawLabelAtPoint(
                            Series[seriesIndex], dataIndex, point, LabelKinds.InnerLabel);
                    }

                    if (CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
                    {
                        textRenderer.DrawLabelAtPoint(
                            Series[seriesIndex], dataIndex, new PointF(point.X, point.Y - 14), LabelKinds.OuterLabel);
                    }
                });
            }
        }
        
        /// <summary>
        /// Gets or sets the opacity of the area that is filled by the render.
        /// </summary>
        /// <remarks>
        /// The value must be between 0.0 and 1.0 and indicates how opaque
        /// the area is. 1.0 means completely opaque, while 0.0 means completely
        /// transparent.
        /// </remarks>
        public double AreaOpacity
        {
            get { return areaOpacity; }
            set
            {
                if (areaOpacity != value)
                {
                    areaOpacity = value;
                    OnPropertyChanged("AreaOpacity");
                }
            }
        }
    }
}
