using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Implements rendering of line/marker series in 2D Plot.
	/// </summary>
	public class LineRenderer : Renderer2D
	{
		/// <summary>
		/// Initialzies a new instance of the LineRenderer class.
		/// </summary>
		public LineRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		/// <summary>
		/// Renders the specified series, using the default current rendering quality.
		/// </summary>
		protected internal override void Draw(RenderContext context)
		{
			// Line segments are drawn before labels so the labels paint on top of the lines.
			EnumVisiblePointPairs(context, (seriesIndex, dataIndex, start, end) =>
			{
#if MAUI || XAMARIN
				var pen = EffectiveStrokePen(seriesIndex, dataIndex, context);
				{
					// Round caps fill the joints where consecutive segments meet at an angle.
#if MAUI
					pen.StartCap = Microsoft.Maui.Graphics.LineCap.Round;
#endif
					context.Graphics.DrawLine(pen, start, end);
				}
#else
				using (var pen = EffectiveStrokePen(seriesIndex, dataIndex, context)
					.CreateGdiPen(context.Graphics))
				{
					// Round caps fill the joints where consecutive segments meet at an angle.
					pen.StartCap = pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
					context.Graphics.DrawLine(pen, start, end);
				}
#endif
			});

			// The finally block disposes the text renderer even if drawing a label throws.
			TextRenderer renderer = CreateTextRenderer(context);
			try
			{
				EnumVisiblePoints(context, (seriesIndex, dataIndex, point) =>
				{
					if (CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
						renderer.DrawLabelAtPoint(
							Series[seriesIndex], dataIndex, point,
							LabelKinds.InnerLabel);

					if (CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
						renderer.DrawLabelAtPoint(
							Series[seriesIndex], dataIndex,
							new PointF(point.X, point.Y - 14), LabelKinds.OuterLabel);
				});
			}
			finally
			{
				if (renderer != null)
					((IDisposable)renderer).Dispose();
			}
		}
	}
}
