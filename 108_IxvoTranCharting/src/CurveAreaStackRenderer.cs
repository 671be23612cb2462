using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxvoTran.Charting.Components;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders a stack of areas between two curves.
	/// </summary>
	public class CurveAreaStackRenderer : StackRenderer
	{
		#region Constructors

		public CurveAreaStackRenderer(ObservableCollection<Series> series)
			:
			base(series)
		{
		}

		#endregion

		#region Drawing

		protected internal override void Draw(RenderContext context)
		{
			Component area = context.Component;

			EnumVisibleStackRanges(context, delegate (int i, List<PointF> lower, List<PointF> upper)
			{
#if XAMARIN
				var path = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
				var path = new GraphicsPath();
#endif
				path.AddCurve(lower.ToArray());

				// The first series in the stack fills down to the bottom of the component. Each
				// later series fills only the band between its own curve and the one below it.
				if (i == 0)
				{
					PointF lastPoint = (PointF)lower[lower.Count - 1];
					PointF lastPointRight = new PointF(
						(float)(lower[lower.Count - 1].X),
						(float)area.ActualHeight);
					PointF firstPointLeft = new PointF(
						(float)(lower[0].X),
						(float)area.ActualHeight);

					path.AddLine(lastPoint, lastPointRight);
					path.AddLine(lastPointRight, firstPointLeft);
				}
				else
				{
					// The upper curve is reversed so the path runs along the lower curve and back
					// along the upper one. This keeps the outline from crossing itself. The
					// reversal changes the passed list in place.
					upper.Reverse();

					path.AddLine(lower[lower.Count - 1], upper[0]);
					path.AddCurve(upper.ToArray());
					path.AddLine(lower[0], upper[upper.Count - 1]);
				}

				path.CloseFigure();
#if MAUI || XAMARIN
				var brush = EffectiveFill(i, 0, context);
#else
				using (var brush = EffectiveFill(i, 0, context).CreateGdiBrush(path.GetBounds()))
#endif
					context.Graphics.FillPath(brush, path);
				// Only the lower curve of each band is stroked.
#if MAUI || XAMARIN
				var pen = EffectiveStrokePen(i, 0, context);
#else
				using (var pen = EffectiveStrokePen(i, 0, context).CreateGdiPen(context.Graphics))
#endif
					context.Graphics.DrawCurve(pen, lower.ToArray());
				path.Dispose();
			});

			using (var textRenderer = CreateTextRenderer(context))
			{
				EnumVisibleStackPoints(context, delegate(int i, int j, PointF pt, PointF? upper)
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
