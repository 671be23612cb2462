/*
 * Places scatter markers on a radar plot. Measurement goes to an inner RadarRenderer over the same
 * series, which sets the plot's spoke count and axis ranges. EnumPoints then turns each series
 * value into a point on its spoke and passes it, with its series and column index, to the scatter
 * drawing callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
	public class RadarScatterRenderer : ScatterRenderer
	{
		public RadarScatterRenderer(ObservableCollection<Series> series)
			: base(series)
		{
			radarRenderer = new RadarRenderer(series);
		}

		private RadarRenderer radarRenderer;

		protected internal override void MeasureDataRange(RenderContext context)
		{
			// Replaces the scatter measurement. The spoke count and axis ranges set here are what
			// EnumPoints reads, so this must run first.
			radarRenderer.MeasureDataRange(context);
		}

		protected override void EnumPoints(RenderContext context, ProcessPoint process)
		{
			RadarPlot radarPlot = context.Component as RadarPlot;
			if (radarPlot == null)
				throw new InvalidOperationException("The component in context must be a radar plot.");

			PointF center = new PointF((float)radarPlot.ActualWidth / 2f, (float)radarPlot.ActualHeight / 2f);
			float scale = 0f;
			float maxRadius = radarPlot.ComputeScale(ref scale);
			int columnsCount = radarPlot.spokeCount;
			float angle = 360f / columnsCount;

			float radius = 0f;
			for (int seriesIndex = 0; seriesIndex < Series.Count; seriesIndex++)
			{
				List<PointF> points = new List<PointF>();
				float startAngle = radarPlot.StartAngle;

				for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
				{
					// calculate point:
					Axis groupAxis = radarPlot.GetEffectiveAxis(columnIndex);
					// Values past a series' Size are skipped, so shorter series leave later spokes
					// without markers.
					if (columnIndex < Series[seriesIndex].Size)
					{
						float point = (float)Series[seriesIndex].GetValue(columnIndex, 0);
						radius = (float)groupAxis.MapValueToPixelX(
							point,
								maxRadius);

						PointF location = new PointF(center.X + radius, center.Y);
						location = ChartGeometry.RotatePoint(location, center, startAngle);

						points.Add(location);
						startAngle += angle;

						process(seriesIndex, columnIndex, location);
					}
				}
			}
		}
	}
}
