using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Draws data that is presented on a radar plot.
	/// </summary>
	public class RadarRenderer : SeriesRenderer
	{
		/// <summary>
		/// Creates a new <i>RadarRenderer</i> instance.
		/// </summary>
		public RadarRenderer(
			ObservableCollection<Series> series)
		{
			this.series = series;

			// Subscribes to the collection and to every series already in it; the Series setter
			// unsubscribes from the old collection before subscribing to a new one.
			SubscribeToSeriesCollection(series);
		}

		/// <summary>
		/// Gets or sets the data series that the renderer draws.
		/// </summary>
		/// <remarks>This property is automatically updated when you set
		/// the <see cref="IxvoTran.Charting.RadarPlot.Series"/> property
		/// of a <see cref="IxvoTran.Charting.RadarPlot"/> instance.
		/// </remarks>
		public ObservableCollection<Series> Series
		{
			get { return series; }
			set
			{
				if (series != value)
				{
					UnsubscribeFromSeriesCollection(series);

					series = value;

					SubscribeToSeriesCollection(series);
				}
			}
		}

		private void SubscribeToSeriesCollection(
			ObservableCollection<Series> col)
		{
			col.CollectionChanged += SeriesCollection_CollectionChanged;

			foreach (Series s in col)
				Subscribe(s);
			hookedSeries = new List<Series>(col);
		}

		private void UnsubscribeFromSeriesCollection(
			ObservableCollection<Series> col)
		{
			col.CollectionChanged -= SeriesCollection_CollectionChanged;

			foreach (Series s in col)
				Unsubscribe(s);
		}

		private void SeriesCollection_CollectionChanged(
			object sender,
			NotifyCollectionChangedEventArgs e)
		{
			// A Reset (Clear) carries no old items, so the series hooked before it are unhooked.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				foreach (Series s in hookedSeries)
					Unsubscribe(s);
				foreach (Series s in series)
					Subscribe(s);
			}

			// A Replace action carries both old and new items, so both branches can run for one
			// event; old items are unsubscribed first.
			if (e.OldItems != null)
				foreach (Series s in e.OldItems)
					Unsubscribe(s);

			if (e.NewItems != null)
				foreach (Series s in e.NewItems)
					Subscribe(s);
			hookedSeries = new List<Series>(series);
		}

		/// <summary>
		/// Draws the data series.
		/// </summary>
		/// <param name="context">The <see cref="IxvoTran.Charting.RenderContext"/> in which to draw.</param>
		protected internal override void Draw(RenderContext context)
		{
			using (TextRenderer textRenderer = CreateTextRenderer(context))
				EnumVisibleRanges(context, (seriesIndex, points) =>
				{
					// A series with no values produces no points, so indexing points[0] below
					// would throw.
					if (points.Count <= 0)
						return;

#if MAUI || XAMARIN
					var outlinePen = EffectiveStrokePen(seriesIndex, 0, context);
#else
					using (System.Drawing.Pen outlinePen = 
						EffectiveStrokePen(seriesIndex, 0, context)
							.CreateGdiPen(context.Graphics))
#endif
					{
						// connect last point with first point:
						points.Add(points[0]);

						// draw axis-point-axis lines:
						context.Graphics.DrawLines(outlinePen, points.ToArray());

						// Zero or negative opacity skips the fill; the outline is still drawn.
						if (AreaOpacity > 0)
						{
#if MAUI || XAMARIN
							var areaBrush = ChartGeometry.ScaleBrushOpacity(EffectiveFill(seriesIndex, 0, context), AreaOpacity);
#else
							using (System.Drawing.Brush areaBrush = 
								ChartGeometry.ScaleBrushOpacity(EffectiveFill(seriesIndex, 0, context), AreaOpacity)
									.CreateGdiBrush(ChartGeometry.GetPointsBounds(points)))
#endif
							{
								// fill the inner region with opacity:
								context.Graphics.FillPolygon(areaBrush, points.ToArray());
							}
						}

						// label the points on the axis with data:
						for (int pointIndex = 0; pointIndex < points.Count - 1; pointIndex++)
						{
							PointF point = points[pointIndex];
							if (CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
								textRenderer.DrawLabelAtPoint(Series[seriesIndex],
									pointIndex,
									point,
									LabelKinds.InnerLabel);
							// The outer label is placed 14 pixels above the point.
							if (CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
								textRenderer.DrawLabelAtPoint(Series[seriesIndex],
									pointIndex,
									new PointF(point.X, point.Y - 14f),
									LabelKinds.OuterLabel);
						}
					}
				});
		}

		/// <summary>
		/// Enumerates visible series data.
		/// </summary>
		/// <param name="context">The <see cref="RenderContext"/> in which to draw.</param>
		/// <param name="process">Receives data about each visible range.</param>
		protected void EnumVisibleRanges(RenderContext context, ProcessRange process)
		{
			RadarPlot radarPlot = context.Component as RadarPlot;
			if (radarPlot == null)
				throw new InvalidOperationException("The component in context must be a radar plot.");

			PointF center = new PointF((float)radarPlot.ActualWidth / 2f, (float)radarPlot.ActualHeight / 2f);
			float scale = 0f;
			// ComputeScale returns the pixel radius that the largest axis range maps to, shared by
			// every spoke.
			float maxRadius = radarPlot.ComputeScale(ref scale);
			int columnsCount = radarPlot.spokeCount;
			// No spokes are measured yet, for example when there are no series, and 360 / 0 would
			// give an infinite angle.
			if (columnsCount == 0)
				return;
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
					// Shorter series stop early; the angle only advances for values that exist, so
					// a series never has more points than its Size.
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
					}
				}
				// Called once per series, even when the point list is empty.
				process(seriesIndex, points);
			}
		}

		/// <summary>
		/// Draws a highlight around a data item.
		/// </summary>
		/// <param name="context">The <see cref="RenderContext"/> instance in which to draw.</param>
		/// <param name="hitResult">A <see cref="HitResult"/> instance.</param>
		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			Series series = hitResult.Series;
			int pointIndex = hitResult.Index;
			if (series != null)
			{
				bool drawn = false;
				EnumVisibleRanges(context, (seriesIndex, points) =>
				{
					// Only the first matching series is highlighted, even if the same instance
					// appears twice in the collection.
					if (drawn)
						return;
					if (Series[seriesIndex] != series)
						return;
					drawn = true;

					if (ShowHighlight && points.Count > 0)
					{
						// Closes the outline for the highlight, like Draw; it changes only this
						// callback's own list.
						points.Add(points[0]);
#if MAUI || XAMARIN
						context.Graphics.DrawLines(context.CreateHighlightPen(), points.ToArray());
#else
						using (System.Drawing.Pen pen = context.CreateHighlightPen())
							context.Graphics.DrawLines(pen, points.ToArray());
#endif
					}

					if (CanShowLabel(Series[seriesIndex], LabelKinds.ToolTip))
						if (ShowToolTips)
						{
							string toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);

							if (!string.IsNullOrEmpty(toolTip))
							{
								// Point positions are local to the plot, so they are converted to
								// root coordinates for the tooltip.
								PointD pt = context.Component.LocalToRoot((PointD)points[pointIndex]);
								SetToolTip(toolTip, pt, context);
							}
						}
				});
			}
		}

		/// <summary>
		/// Calculates which element of the area chart is under the specified location.
		/// </summary>
		/// <param name="context">A <see cref="RenderContext"/> instance.</param>
		/// <param name="location">The current location.</param>
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult result = base.HitTest(context, location);
			if (result != null)
				return result;

			EnumVisibleRanges(context, (seriesIndex, points) =>
			{
				if (result != null)
					return;

				for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
				{
					// A point counts as hit within 4 pixels; a later point within range overwrites
					// an earlier one in the same series, but later series are skipped once a hit
					// exists.
					if (Utilities.Distance((PointF)location, points[pointIndex]) <= 4)
						result = new HitResult(this, pointIndex, Data(seriesIndex, pointIndex), Series[seriesIndex]);
				}
			});

			return result;
		}

		/// <summary>
		/// Finds the data item that is nearest to a given location.
		/// </summary>
		/// <param name="context">The <see cref="RenderContext"/> in which to draw.</param>
		/// <param name="location">The current location.</param>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			HitResult result = null;

			float distance = float.MaxValue;
			EnumVisibleRanges(context, (seriesIndex, points) =>
			{
				for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
				{
					float d = Utilities.Distance((PointF)location, points[pointIndex]);
					// With <=, on equal distances the last point enumerated wins.
					if (d <= distance)
					{
						distance = d;
						result = new HitResult(this, pointIndex, Data(seriesIndex, pointIndex), Series[seriesIndex]);
						result.Distance = d;
					}
				}
			});

			return result;
		}

		protected double Data(int seriesIndex, int dataIndex)
		{
			return this.Series[seriesIndex].GetValue(dataIndex, 0);
		}

		/// <summary>
		/// Determines the effective range of the data along the horizontal and vertical axis.
		/// </summary>
		/// <param name="context">A <see cref="RenderContext"/> instance.</param>
		protected internal override void MeasureDataRange(RenderContext context)
		{
			base.MeasureDataRange(context);

			if (this.Series.Count == 0)
				return;

			RadarPlot plot = context.Component as RadarPlot;
			if (plot == null)
				throw new InvalidOperationException("Context component should be a radar plot.");

			// The first series sets the spoke count; values beyond it in longer series are never
			// plotted, and shorter series leave spokes empty.
			plot.spokeCount = (int)Series[0].Size;

			// set axis values according to series:

			for (int i = 0; i < Series[0].Size; i++)
			{
				if (i >= plot.spokeCount)
					continue;

				Axis axis = plot.GetEffectiveAxis(i);

				// Only axes without an explicit MinValue or MaxValue take measured limits;
				// StartMeasureData reset these to infinities so the first Min/Max here takes the
				// data value.
				if (axis.MinValue == null)
					axis.MeasuredMinValue = Math.Min(axis.MeasuredMinValue, GetMinValue(i));
				if (axis.MaxValue == null)
					axis.MeasuredMaxValue = Math.Max(axis.MeasuredMaxValue, GetMaxValue(i));
			}

			if (plot.UniformScale)
			{
				// allow axis to overlap values when uniform scale is enabled:

				// set min/max across the entire plot:
				double min = plot.DefaultAxis.EffectiveMinValue;
				double max = plot.DefaultAxis.EffectiveMaxValue;

				// With no custom axes, the default axis keeps its own measured range and nothing
				// is merged.
				if (plot.Axes.Count > 0)
				{
					min = Math.Min(min, plot.Axes.Min(a => a.EffectiveMinValue));
					max = Math.Max(max, plot.Axes.Max(a => a.EffectiveMaxValue));
					plot.DefaultAxis.MeasuredMinValue = min;
					plot.DefaultAxis.MeasuredMaxValue = max;

					// Every axis gets the same range, so rings map to the same value on every
					// spoke.
					for (int i = 0; i < plot.Axes.Count; i++)
					{
						plot.Axes[i].MeasuredMinValue = min;
						plot.Axes[i].MeasuredMaxValue = max;
					}
				}
			}
		}

		/// <summary>
		/// Enumerates the renderer's data series.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Series> EnumSeries()
		{
			return Series;
		}

		protected double GetMinValue(int index)
		{
			// Returns positive infinity when no series has a value at this index.
			double min = double.PositiveInfinity;
			for (int i = 0; i < series.Count; i++)
			{
				if (index < series[i].Size)
				{
					min = Math.Min(min, series[i].GetValue(index, 0));
				}
			}
			return min;
		}

		protected double GetMaxValue(int index)
		{
			// Returns negative infinity when no series has a value at this index.
			double d = double.NegativeInfinity;
			for (int i = 0; i < series.Count; i++)
			{
				if (index < series[i].Size)
				{
					d = Math.Max(d, series[i].GetValue(index, 0));
				}
			}
			return d;
		}

		/// <summary>
		/// Gets or sets the opacity of the area that is bound by the lines.
		/// </summary>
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

		protected ObservableCollection<Series> series;
		private List<Series> hookedSeries = new List<Series>();
		private double areaOpacity;

		protected delegate void ProcessRange(int seriesIndex, List<PointF> points);
	}
}
