using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders annotations (e.g. data inner labels).
	/// </summary>
	public class AnnotationRenderer : Renderer2D
	{
        public AnnotationRenderer(ObservableCollection<Series> series)
            : base(series)
        {
        }

        /// <summary>
        /// Render the component.
        /// </summary>
        protected internal override void Draw(RenderContext context)
		{
			// One text renderer serves every point in this pass, and the finally block disposes it
			// even if a point callback throws.
			TextRenderer textRenderer = CreateTextRenderer(context);
            try
            {
                EnumVisiblePoints(context, delegate(int series, int dataPoint, PointF screenPoint)
                {
                    if (CanShowLabel(Series[series], LabelKinds.InnerLabel))
                    {
                        string s = Series[series].GetLabel(dataPoint, LabelKinds.InnerLabel);

                        // The width is unbounded and the format is GenericTypographic, so the
                        // label stays on one line and the box fits the text with no extra padding.
                        SizeF size = context.Graphics.MeasureString(s, textRenderer.LabelFont, Int32.MaxValue, StringFormat.GenericTypographic);

                        // The box is centred on the data point. For example, a 40x12 label at
                        // (100,50) gives a box at (80,44).
                        RectangleF rectangle = new RectangleF(screenPoint.X - size.Width / 2, screenPoint.Y - size.Height / 2, size.Width, size.Height);

                        // The order is fill, then border, then text, so the label is drawn on top
                        // of its box.
#if MAUI || XAMARIN
                        var brush = EffectiveFill(series, dataPoint, context);
#else
                        using (var brush = EffectiveFill(series, dataPoint, context).CreateGdiBrush(rectangle))
#endif
                        {
                            context.Graphics.FillRectangle(brush, rectangle);
                        }
#if MAUI || XAMARIN
                        Pen pen = EffectiveStrokePen(series, dataPoint, context);
#else
                        using (System.Drawing.Pen pen = EffectiveStrokePen(series, dataPoint, context).CreateGdiPen(context.Graphics))
#endif
                        {
                            context.Graphics.DrawRectangle(pen, screenPoint.X - size.Width / 2, screenPoint.Y - size.Height / 2, size.Width, size.Height);
                        }

                        textRenderer.DrawLabelAtPoint(Series[series], dataPoint, screenPoint, LabelKinds.InnerLabel);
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

        internal override bool IsDataDriven() => true;
    }
}
