using System.Collections.ObjectModel;
using System.Drawing;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders a set of (x,y) data points with horizontal step lines.
	/// </summary>
	/// <remarks>
	/// The renderer interpolates the data points using a sequence of horizontal and vertical
	/// lines.
	/// </remarks>
	public class StepRenderer : Renderer2D
	{
		/// <summary>
		/// Initializes a new instance of the renderer and
		/// connects it to the specified collection of series.
		/// </summary>
		/// <param name="series">Series to be rendered by the renderer.</param>
		public StepRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		protected internal override void Draw(RenderContext context)
		{
			// Each pair draws a horizontal line at the first point's height, then a vertical line
			// to the second point.
			EnumVisiblePointPairs(context, delegate(int s, int i, PointF pointA, PointF pointB)
			{
				PointF middlePoint = new PointF(pointB.X, pointA.Y);

#if MAUI || XAMARIN
				Pen pen = EffectiveStrokePen(s, i, context);
#else
				using (Pen pen = EffectiveStrokePen(s, i, context).CreateGdiPen(context.Graphics))
#endif
				{
					context.Graphics.DrawLine(pen, pointA, middlePoint);
					context.Graphics.DrawLine(pen, middlePoint, pointB);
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
	}
}
