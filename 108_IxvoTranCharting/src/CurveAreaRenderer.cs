using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxvoTran.Charting.Components;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders a series of filled curves.
	/// </summary>
    /// <remarks>
	/// The last point of each curve is connected to the first one 
	/// and the so defined area is filled.
	/// The class provides properties for specifying the area 
	/// filling and the borders of the area rendered for each curve.
	/// </remarks>
	public class CurveAreaRenderer : AreaRenderer
	{
		#region Constructors

		public CurveAreaRenderer(ObservableCollection<Series> series)
			:
			base(series)
		{
		}

		#endregion

		#region Drawing

		protected internal override void Draw(RenderContext context)
		{
			Component area = context.Component;

			// Each visible range is closed by dropping vertical lines from its last and first
			// points down to the bottom of the component, which forms the filled region.
			EnumVisibleRanges(context, delegate(int i, List<PointF> list)
			{
				PointF lastPoint = (PointF) list[list.Count - 1];
				PointF lastPointRight = new PointF(
					(float)(list[list.Count - 1].X),
                    (float)area.ActualHeight);
				PointF firstPointLeft  = new PointF(
                    (float)(list[0].X),
					(float)area.ActualHeight);

#if XAMARIN
				var path = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
				var path = new GraphicsPath();
#endif
				path.AddCurve(list.ToArray());
				path.AddLine(lastPoint, lastPointRight);
				path.AddLine(lastPointRight, firstPointLeft);
				path.CloseFigure();
				RectangleF bounds = path.GetBounds();

				// When AreaOpacity is below 1, the fill brush is scaled by the opacity. Otherwise
				// it is used as is.
				if (AreaOpacity < 1)
				{
#if MAUI || XAMARIN
					var fillBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(i, 0, context), AreaOpacity);
#else
					using (var fillBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(i, 0, context), AreaOpacity).CreateGdiBrush(bounds))
#endif
					{
						context.Graphics.FillPath(fillBrush, path);
					}
				}
				else
				{
#if MAUI || XAMARIN
					var fillBrush = EffectiveFill(i, 0, context);
#else
					using (var fillBrush = EffectiveFill(i, 0, context).CreateGdiBrush(bounds))
#endif
					{
						context.Graphics.FillPath(fillBrush, path);
					}
				}

				// Only the curve itself is outlined. The vertical sides and the bottom edge get no
				// border.
#if MAUI || XAMARIN
				var borderPen = EffectiveStrokePen(i, 0, context);
#else
				using (var borderPen = EffectiveStrokePen(i, 0, context).CreateGdiPen(context.Graphics))
#endif
				{
					context.Graphics.DrawCurve(borderPen, list.ToArray());
				}

				path.Dispose();
			});

			using (var textRenderer = CreateTextRenderer(context))
			{
				EnumVisiblePoints(context,
					delegate (int i, int j, PointF pt)
					{
						if (this.CanShowLabel(this.Series[i], LabelKinds.InnerLabel))
							textRenderer.DrawLabelAtPoint(this.Series[i], j, pt, LabelKinds.InnerLabel);

						if (this.CanShowLabel(this.Series[i], LabelKinds.OuterLabel))
							textRenderer.DrawLabelAtPoint(this.Series[i], j, new PointF(pt.X, pt.Y - 14), LabelKinds.OuterLabel);
					});
			}
		}

		#endregion
	}
}
