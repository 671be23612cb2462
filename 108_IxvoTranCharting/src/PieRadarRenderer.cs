using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	public class PieRadarRenderer : RadarRenderer
	{
		private bool alignToAxis;

		public PieRadarRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		protected delegate void ProcessSectors(int seriesIndex, List<PointF> points, List<GraphicsPath> paths);

		protected internal override void Draw(RenderContext context)
		{
			using (TextRenderer textRenderer = CreateTextRenderer(context))
			{
				EnumSectors(context, (seriesIndex, points, paths) =>
				{
					if (paths.Count > 0)
					{
						for (int i = 0; i < paths.Count; i++)
						{
							// All sectors of a series use element 0's stroke and fill.
#if MAUI || XAMARIN
							Pen strokePen = EffectiveStrokePen(seriesIndex, 0, context);
#else
							using (System.Drawing.Pen strokePen = EffectiveStrokePen(seriesIndex, 0, context).CreateGdiPen(context.Graphics))
#endif
							{
								if (AreaOpacity > 0)
								{
#if MAUI || XAMARIN
									Brush fillBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(seriesIndex, 0, context), AreaOpacity);
#else
									using (System.Drawing.Brush fillBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(seriesIndex, 0, context), AreaOpacity).CreateGdiBrush(paths[i].GetBounds()))
#endif
									{
										context.Graphics.FillPath(fillBrush, paths[i]);
									}
								}
								context.Graphics.DrawPath(strokePen, paths[i]);
							}

							var point = points[i];
							if (CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
							{
								textRenderer.DrawLabelAtPoint(Series[seriesIndex], i, point, LabelKinds.InnerLabel);
							}
							if (CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
							{
								// Outer labels sit 14 pixels above the inner label point.
								textRenderer.DrawLabelAtPoint(Series[seriesIndex], i, new PointF(point.X, point.Y - 14), LabelKinds.OuterLabel);
							}
						}
					}
				});
			}
		}

		protected void EnumSectors(RenderContext context, ProcessSectors process)
		{
			RadarPlot radarPlot;
			if ((radarPlot = context.Component as RadarPlot) == null)
				throw new InvalidOperationException ("Context.Component is not a radar plot");

			PointF center = new PointF((float)radarPlot.ActualWidth / 2, (float)radarPlot.ActualHeight / 2);

			float arg = 0f;
			float step = radarPlot.ComputeScale(ref arg);

			int N = radarPlot.spokeCount;
			// Each of the N spokes gets an equal sector; 6 spokes give 60 degrees each.
			float angleDelta = 360f / N;

			float radius = 0f;

			// Series
			for (int i = 0; i < Series.Count; i++)
			{
				List<PointF> points = new List<PointF>();
				List<GraphicsPath> paths = new List<GraphicsPath>();

				float angle = radarPlot.StartAngle;

				// Series values
				for (int j = 0; j < N; j++)
				{
					Axis axis = radarPlot.GetEffectiveAxis(j);

					// Each series may not have as many values as the plot
					if (j < Series[i].Size)
					{
						float value = (float)Series[i].GetValue(j, 0);

						radius = (float)axis.MapValueToPixelX(value, step);
						PointF point = ChartGeometry.RotatePoint(new PointF(center.X + radius, center.Y), center, angle);
						points.Add(point);

						float arcStart = radarPlot.StartAngle + angleDelta * j;

#if XAMARIN
						GraphicsPath gp = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
						GraphicsPath gp = new GraphicsPath();
#endif
						// A zero or negative radius yields an empty path, which is still added to
						// keep indices aligned.
						if (radius > 0)
						{
							PointF end = points[j];
							// Aligning to the axis rotates the sector back half a step so it is
							// centred on its spoke rather than starting at it.
							if (AlignToAxis)
							{
								end = ChartGeometry.RotatePoint(points[j], center, -angleDelta / 2);
								arcStart -= angleDelta / 2;
							}
							gp.AddLine(center, end);
							gp.AddArc(center.X - radius, center.Y - radius, 2 * radius, 2 * radius, arcStart, angleDelta);
							gp.CloseFigure();
						}
						paths.Add(gp);

						angle += angleDelta;
					}
				}

				try
				{
					process(i, points, paths);
				}
				finally
				{
					foreach (GraphicsPath path in paths)
						path.Dispose();
				}
			}
		}
		
		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			var series = hitResult.Series;
			int index = hitResult.Index;
			
			if (series != null)
			{
				bool firstMatchingSeries = false;

				EnumSectors(context, (seriesIndex, points, paths) =>
				{
					// Only the first series matching the hit is highlighted, even if the same
					// series appears twice.
					if (firstMatchingSeries)
						return;

					if (Series[seriesIndex] == series)
					{
						firstMatchingSeries = true;

						if (ShowHighlight)
						{
#if MAUI || XAMARIN
							var hl = context.CreateHighlightPen();
#else
							using (System.Drawing.Pen hl = context.CreateHighlightPen())
#endif
							{
								// The hit index must be below the series size, or the path lookup
								// throws.
								context.Graphics.DrawPath(hl, paths[index]);
							}
						}
						if (CanShowLabel(Series[seriesIndex], LabelKinds.ToolTip) && ShowToolTips)
						{
							var toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
							if (!string.IsNullOrEmpty(toolTip))
							{
								var labelAnchor = context.Component.LocalToRoot((PointD)points[index]);
								SetToolTip(toolTip, labelAnchor, context);
							}
						}
					}
				});
			}
		}

		public bool AlignToAxis
		{
			get { return alignToAxis; }
			set
			{
				if (alignToAxis != value)
				{
					alignToAxis = value;
					OnPropertyChanged("AlignToAxis");
				}
			}
		}
	}
}
