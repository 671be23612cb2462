using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
#if !MAUI && !XAMARIN
using IxvoTran.Geometry;
#endif
using IxvoTran.Charting.Components;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Implements a renderer that draws stacked area lines.
	/// </summary>
	public class AreaStackRenderer : StackRenderer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AreaStackRenderer"/> class with a source of <see cref="Series"/> objects.
		/// </summary>
		/// <param name="series">An observable collection of <see cref="Series"/> objects.</param>
		public AreaStackRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		/// <summary>
		/// Draws the renderer's series.
		/// </summary>
		/// <param name="context">Rendering context information.</param>
		protected internal override void Draw(RenderContext context)
		{
			var _component = context.Component;
			var _xAxis = context.GetXAxis(this);
			var _yAxis = context.GetYAxis(this);

			var marker = _yAxis.Origin;

			EnumVisibleStackRangesRelativeTo(context, marker, (int range, List<PointF> prevStack, List<PointF> currStack) =>
			{
				PointF[] polygon;
				if (range > 0)
				{
					polygon = new PointF[prevStack.Count + currStack.Count];
					Array.Copy(prevStack.ToArray(), polygon, prevStack.Count);
					// Reversing the current layer makes the outline run along the previous layer
					// and then back along the current one, so together they form one closed ring.
					// This reverses the caller's list in place.
					currStack.Reverse();
					Array.Copy(currStack.ToArray(), 0, polygon, prevStack.Count, currStack.Count);
				}
				else
				{
					// The first layer has no layer below it, so it is closed with two extra points
					// at a baseline. prevStack must hold at least one point.
					polygon = new PointF[prevStack.Count + 2];
					Array.Copy(prevStack.ToArray(), polygon, prevStack.Count);
					// Without an axis origin, the baseline is the component's bottom edge;
					// otherwise it is the origin's pixel Y.
					if (marker == null)
					{
						polygon[prevStack.Count] = new PointF(
							polygon[prevStack.Count - 1].X, (float)_component.ActualHeight);
						polygon[prevStack.Count + 1] = new PointF(
							polygon[0].X, (float)_component.ActualHeight);
					}
					else
					{
						var m = this.GetPixel(0, _xAxis, marker.Value, _yAxis, _component);
						polygon[prevStack.Count] = new PointF(
							polygon[prevStack.Count - 1].X, m.Y);
						polygon[prevStack.Count + 1] = new PointF(
							polygon[0].X, m.Y);
					}
				}

				// Bounds start at the largest float corner with zero size. The first pass finds
				// the minimum X and Y, and the second grows the width and height to reach the
				// furthest point. For example, points (10,20) and (30,5) give X 10, Y 5, width 20,
				// height 15.
				var bounds = new RectangleF(new PointF(float.MaxValue, float.MaxValue), new SizeF());

				foreach (var point in polygon)
				{
					bounds.X = Math.Min(point.X, bounds.X);
					bounds.Y = Math.Min(point.Y, bounds.Y);
				}

				foreach (PointF point in polygon)
				{
					if (!bounds.Contains(new PointF((float)point.X, (float)point.Y)))
					{
						bounds.Width = Math.Max((float)(point.X - bounds.X), bounds.Width);
						bounds.Height = Math.Max((float)(point.Y - bounds.Y), bounds.Height);
					}
				}

#if MAUI || XAMARIN
				var brush = this.EffectiveFill(range, 0, context);
#else
				using (var brush = this.EffectiveFill(range, 0, context).CreateGdiBrush(bounds))
#endif
					context.Graphics.FillPolygon(brush, polygon);

#if MAUI || XAMARIN
				var gdiPen = this.EffectiveStrokePen(range, 0, context);
#else
				using (var gdiPen = this.EffectiveStrokePen(range, 0, context).CreateGdiPen(context.Graphics))
#endif
					context.Graphics.DrawPolygon(gdiPen, polygon);
			});

			// draw labels
			using (var TextRenderer = CreateTextRenderer(context))
			{
				EnumVisibleStackPointsRelativeTo(context, marker, (int range, int index, PointF point, PointF? relpoint) =>
				{
					if (CanShowLabel(Series[range], LabelKinds.InnerLabel))
					{
						TextRenderer.DrawLabelAtPoint(Series[range], index,
							point, LabelKinds.InnerLabel);
					}
	
					if (CanShowLabel(Series[range], LabelKinds.OuterLabel))
					{
						// Screen Y grows downward, so the outer label sits 14 pixels above the
						// point.
						TextRenderer.DrawLabelAtPoint(Series[range], index,
							new PointF(point.X, point.Y - 14), LabelKinds.OuterLabel);
					}
				});
			}
		}

	}
}
