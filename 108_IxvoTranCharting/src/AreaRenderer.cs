using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders series of data as areas enclosed by line borders.
	/// </summary>
	public class AreaRenderer : Renderer2D
	{
        public AreaRenderer(ObservableCollection<Series> series)
            : base(series)
        {
        }

        /// <summary>
        /// Draw the contents of the component.
        /// </summary>
        /// <param name="context">Render context.</param>
        protected internal override void Draw(RenderContext context)
		{
			var component = context.Component;
			var axisY = context.GetYAxis(this);

			// The callback gets each visible range's screen points. It adds two baseline points
			// for the fill and removes them before stroking, so the list is left as it was given.
			EnumVisibleRanges(context, delegate(int index, List<PointF> points)
				{
					// The baseline is the bottom edge of the component. When the Y axis has an
					// Origin, it is that origin's pixel row instead.
					float clearH = (float)component.ActualHeight;
					if (axisY.Origin != null)
					{
						clearH = (float)axisY.MapValueToPixelY(axisY.Origin.Value, (float)context.Component.ActualHeight);
					}

					// This closes the polygon down to the baseline, below the last point and then
					// below the first. It needs at least one point in the range.
					points.Add(new PointF(points[points.Count - 1].X, clearH));
					points.Add(new PointF(points[0].X, clearH));

					// Determine polygon bounds
					RectangleF bounds = new RectangleF(new PointF(Single.MaxValue, Single.MaxValue), new SizeF());
					// Bounds start at Single.MaxValue, so the first point always sets the minimum
					// X and Y.
					for (int n = 0; n < points.Count; n++)
					{
						PointF p = points[n];
						bounds.X = Math.Min((float)p.X, bounds.X);
						bounds.Y = Math.Min((float)p.Y, bounds.Y);
					}
					// The second pass widens the bounds to the farthest point. For example, X
					// values from 10 to 90 give X=10 and Width=80.
					for (int n = 0; n < points.Count; n++)
					{
						PointF p = points[n];
						if (!bounds.Contains(new PointF((float)p.X, (float)p.Y)))
						{
							bounds.Width = Math.Max((float)(p.X - bounds.X), bounds.Width);
							bounds.Height = Math.Max((float)(p.Y - bounds.Y), bounds.Height);
						}
					}

                    // Below 1.0 the fill brush is scaled by AreaOpacity. At 1.0 or above the fill
                    // is used unchanged.
                    if (AreaOpacity < 1.0)
                    {
#if MAUI || XAMARIN
                        Brush brush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(index, 0, context), AreaOpacity);
#else
                        using (System.Drawing.Brush brush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(index, 0, context), AreaOpacity).CreateGdiBrush(bounds))
#endif
                        {
                            context.Graphics.FillPolygon(brush, points.ToArray());
                        }
                    }
                    else
                    {
#if MAUI || XAMARIN
                        Brush brush = EffectiveFill(index, 0, context);
#else
                        using (System.Drawing.Brush brush = EffectiveFill(index, 0, context).CreateGdiBrush(bounds))
#endif
                        {
                            context.Graphics.FillPolygon(brush, points.ToArray());
                        }
                    }
                    // The two baseline points are dropped, so the border traces only the data line
                    // and not the bottom edge.
                    points.RemoveAt(points.Count - 1);
					points.RemoveAt(points.Count - 1);

#if MAUI || XAMARIN
                    Pen pen = EffectiveStrokePen(index, 0, context);
#else
                    using (System.Drawing.Pen pen = EffectiveStrokePen(index, 0, context).CreateGdiPen(context.Graphics))
#endif
                    {
                        context.Graphics.DrawLines(pen, points.ToArray());
                    }
                });

			TextRenderer textRenderer = CreateTextRenderer(context);
            try
            {
                // Labels are drawn in a second pass after all areas, so a later area cannot cover
                // an earlier series' labels.
                EnumVisiblePoints(context, delegate(int series, int dataPoint, PointF screenPoint)
                {
                    if (CanShowLabel(Series[series], LabelKinds.InnerLabel))
                    {
                        textRenderer.DrawLabelAtPoint(Series[series], dataPoint, screenPoint, LabelKinds.InnerLabel);
                    }

                    if (CanShowLabel(Series[series], LabelKinds.OuterLabel))
                    {
                        // The outer label sits 14 pixels above the point.
                        textRenderer.DrawLabelAtPoint(Series[series], dataPoint, new PointF(screenPoint.X, screenPoint.Y - 14), LabelKinds.OuterLabel);
                    }
                });
            }
            finally
            {
                if (textRenderer != null)
				{
					textRenderer.Dispose();
				}
            }
        }

        double opacity = 1.0f;
        /// <summary>
        /// Opacity of the area.
        /// </summary>
		public double AreaOpacity
		{
            get { return opacity; }
            set 
			{
                if (opacity != value)
                {
                    opacity = value;
                    OnPropertyChanged("AreaOpacity");
                }
            }
        }
    }
}
