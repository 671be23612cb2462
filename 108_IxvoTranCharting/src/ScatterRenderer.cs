using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

#if !MAUI && !XAMARIN
using Color = System.Drawing.Color;
#endif

namespace IxvoTran.Charting
{
	/// <summary>
	/// The ScatterRenderer class draws points using various marker shapes.
	/// </summary>
	/// <remarks>
	/// Shape used to represent the data points may be specified in the Shape property.
	/// </remarks>
	public class ScatterRenderer : Renderer2D
	{
		/// <summary>
		/// Width and height of every marker in pixels; AdjustDataRange widens the axis range by
		/// half of this plus the stroke thickness.
		/// </summary>
		private double shapeSize = 10;
		private ScatterType shape = ScatterType.Circle;

		/// <summary>
		/// Creates a new ScatterRenderer instance.
		/// </summary>
		/// <param name="series">Collection with two-dimensional series.</param>
		public ScatterRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		/// <summary>
		/// Visit all points in all Renderer2D.Visible series.
		/// </summary>
		protected virtual void EnumPoints(RenderContext context, Renderer2D.ProcessPoint process)
		{
			EnumVisiblePoints(context, process);
		}

		/// <summary>
		/// Handles drawing of ScatterRenderer.
		/// </summary>
		protected internal override void Draw(RenderContext context)
		{
			// Disposed in the finally block, so the label font and brushes are released even if
			// drawing a point throws.
			var textRenderer = CreateTextRenderer(context);
			try
			{
				// Labels are drawn inside the same callback as markers, so each label is painted
				// over its own marker but may be covered by later markers.
				this.EnumPoints(context, (seriesIndex, dataIndex, it) =>
				{
					if (this.Shape != ScatterType.None)
					{
						// With the default size of 10, a point at (100, 50) gets a circle or
						// square bounded by (95, 45) and (105, 55).
						var s = (float)ShapeSize;

						// The gradient bounds start at the point itself rather than at the
						// marker's top-left corner.
#if MAUI || XAMARIN
						var fill = this.EffectiveFill(seriesIndex, dataIndex, context);
#else
						using (var fill = this.EffectiveFill(seriesIndex, dataIndex, context).CreateGdiBrush(
							new RectangleF(it.X, it.Y, s, s)))
#endif
						{
#if MAUI || XAMARIN
							var stroke = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
#else
							using (var stroke = this.EffectiveStrokePen(seriesIndex, dataIndex, context)
								.CreateGdiPen(context.Graphics))
#endif
							{
								PointF[] arr;
								switch (this.Shape)
								{
									case ScatterType.Circle:
										context.Graphics.FillEllipse(fill, it.X - s / 2, it.Y - s / 2, s, s);
										context.Graphics.DrawEllipse(stroke, it.X - s / 2, it.Y - s / 2, s, s);
										break;
									case ScatterType.Diamond:
										arr = ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Diamond, ShapeSize);
										context.Graphics.FillPolygon(fill, arr);
										context.Graphics.DrawPolygon(stroke, arr);
										break;
									case ScatterType.Square:
										context.Graphics.FillRectangle(fill, it.X - s / 2, it.Y - s / 2, s, s);
										context.Graphics.DrawRectangle(stroke, it.X - s / 2, it.Y - s / 2, s, s);
										break;
									case ScatterType.Triangle:
										arr = ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Triangle, ShapeSize);
										context.Graphics.FillPolygon(fill, arr);
										context.Graphics.DrawPolygon(stroke, arr);
										break;
								}
							}
						}
					}

					// Runs even when Shape is None, so labels still show for points that have no
					// marker.
					if (ShowScatterLabels)
						textRenderer.DrawLabelAtPoint(
							this.Series[seriesIndex], dataIndex, it, LabelKinds.InnerLabel);
				});
			}
			finally
			{
				if (textRenderer != null)
					textRenderer.Dispose();
			}
		}


		/// <summary>
		/// Expands measured range so that the markers are all visible.
		/// </summary>
		protected internal override void AdjustDataRange(RenderContext context)
		{
			// The base measurement runs first; the loop below only widens the measured values it
			// leaves behind.
			base.AdjustDataRange(context);

			if (Series == null || Series.Count == 0)
				return;

			var ax = context.GetXAxis(this);
			var ay = context.GetYAxis(this);
			var width = context.Component.ActualWidth;
			var height = context.Component.ActualHeight;
			// Without a laid-out size there is no pixel-to-data scale, so the range is left as
			// measured.
			if (width <= 0 || height <= 0)
				return;

			double dx = Math.Abs(ax.EffectiveMaxValue - ax.EffectiveMinValue);
			double dy = Math.Abs(ay.EffectiveMaxValue - ay.EffectiveMinValue);
			// A zero span would make the scale zero and add no padding; 1 keeps a usable scale for
			// flat data.
			if (dx == 0) dx = 1;
			if (dy == 0) dy = 1;
			// Data units per pixel. For example, a span of 200 over 400 pixels gives 0.5, so a
			// 6-pixel half-size pads by 3 units.
			double scaleX = dx / width;
			double scaleY = dy / height;

			double minX = ax.MeasuredMinValue;
			double maxX = ax.MeasuredMaxValue;
			double minY = ay.MeasuredMinValue;
			double maxY = ay.MeasuredMaxValue;

			// This uses the field directly, which holds the same value as ShapeSize.
			double shape = shapeSize / 2;
			for (int s = 0; s < Series.Count; s++)
			{
				var series = Series[s];
				for (int i = 0; i < series.Size; i++)
				{
					double x = series.GetValue(i, 0);
					double y = series.GetValue(i, 1);

					double strokeThickness = EffectiveStrokeThickness(s, i, context);
					// Half the marker plus the full stroke thickness, so the outline also stays
					// inside the range.
					double shapeHalfSize = shape + strokeThickness;

					minX = Math.Min(minX, x - shapeHalfSize * scaleX);
					maxX = Math.Max(maxX, x + shapeHalfSize * scaleX);
					minY = Math.Min(minY, y - shapeHalfSize * scaleY);
					maxY = Math.Max(maxY, y + shapeHalfSize * scaleY);
				}
			}

			// Explicit axis limits set by the user take priority; only unset ends receive the
			// padded value.
			if (ax.MinValue == null)
				ax.MeasuredMinValue = minX;
			if (ax.MaxValue == null)
				ax.MeasuredMaxValue = maxX;
			if (ay.MinValue == null)
				ay.MeasuredMinValue = minY;
			if (ay.MaxValue == null)
				ay.MeasuredMaxValue = maxY;
		}

		/// <summary>
		/// Measures the point closest to the location.
		/// </summary>
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult result = null;
			if (this.Shape != ScatterType.None)
				this.EnumPoints(context, (s, i, it) =>
					{
						// The first match in enumeration order wins, and later points are skipped
						// even if they overlap the pointer.
						if (result != null)
							return;

						var origin = (PointF)it;
						var r = new RectangleF(origin.X - (float)this.ShapeSize / 2,
							origin.Y - (float)this.ShapeSize / 2, (float)this.ShapeSize, (float)this.ShapeSize);

						switch (this.Shape)
						{
							case ScatterType.Circle:
								if (Utilities.PointInEllipse((PointF)location, r))
									result = new HitResult(this, i, this.YData(s, i), Series[s]);
								break;
							case ScatterType.Diamond:
								if (Utilities.PointInPolygon(
									ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Diamond, ShapeSize), (PointF)location))
									result = new HitResult(this, i, this.YData(s, i), Series[s]);
								break;
							case ScatterType.Square:
								if (Utilities.PointInRect((PointF)location, r))
									result = new HitResult(this, i, this.YData(s, i), Series[s]);
								break;
							case ScatterType.Triangle:
								if (Utilities.PointInPolygon(
									ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Triangle, ShapeSize), (PointF)location))
									result = new HitResult(this, i, this.YData(s, i), Series[s]);
								break;
						}
					});
			return result;
		}

		/// <summary>
		/// Calculates the distance between the hit result and the point.
		/// </summary>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			HitResult result = null;
			float minDist = float.MaxValue;
			// With Shape None no markers are drawn, so nothing can be nearest and null is
			// returned.
			if (this.Shape != ScatterType.None)
				this.EnumPoints(context, (s, i, it) =>
				{
					// Each case sets this value; float.MaxValue for an unknown shape means that
					// point can never be chosen.
					float temp = float.MaxValue;
					var origin = (PointF)it;
					var r = new RectangleF(origin.X - (float)this.ShapeSize / 2,
						origin.Y - (float)this.ShapeSize / 2, (float)this.ShapeSize, (float)this.ShapeSize);
					switch (this.Shape)
					{
						case ScatterType.Circle:
							temp = DistanceToRoundShape((PointF)location, r, origin, (float)this.ShapeSize / 2);
							break;
						case ScatterType.Diamond:
							// Diamonds and triangles are measured as the inscribed circle, so
							// distance can be zero just outside the drawn polygon.
							temp = DistanceToRoundShape((PointF)location, r, origin, (float)this.ShapeSize / 2);
							break;
						case ScatterType.Square:
							temp = DistanceToRectangle((PointF)location, r);
							break;
						case ScatterType.Triangle:
							temp = DistanceToRoundShape((PointF)location, r, origin, (float)this.ShapeSize / 2);
							break;
					}
					// A strict comparison keeps the first point when two distances tie.
					if (temp < minDist)
					{
						minDist = temp;
						result = new HitResult(this, i, this.YData(s, i), Series[s]);
						result.Distance = temp;
					}
				});
			return result;

		}

		/// <summary>
		/// Handles drawing of HitResult, usually a selection mark and/or tool tips.
		/// </summary>
		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			// The base clears drawTooltip, so a tooltip only appears when SetToolTip is reached
			// below.
			base.DrawHighlight(context, hitResult);

			if (this.Shape != ScatterType.None)
			{
				var series = hitResult.Series;
				var index = hitResult.Index;
				var s = (float)ShapeSize;

				if (series != null)
				{
					// we assume that there may be only one instance of an object in a series
					bool found = false;
					this.EnumPoints(context, (seriesIndex, dataIndex, it) =>
					{
						if (found)
							return;

						// Series are matched by reference, and the first matching point stops the
						// search.
						if (this.Series[seriesIndex] == series && dataIndex == index)
						{
							found = true;

							if (this.ShowHighlight)
							{
								var pen = context.CreateHighlightPen();
								switch (this.Shape)
								{
									case ScatterType.Circle:
										context.Graphics.DrawEllipse(
											pen, it.X - s / 2, it.Y - s / 2, s, s);
										break;
									case ScatterType.Diamond:
										context.Graphics.DrawPolygon(
											pen, ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Diamond, ShapeSize));
										break;
									case ScatterType.Square:
										context.Graphics.DrawRectangle(
											pen, it.X - s / 2, it.Y - s / 2, s, s);
										break;
									case ScatterType.Triangle:
										context.Graphics.DrawPolygon(
											pen, ChartGeometry.GetScatterMarkerPoints(it, ScatterType.Triangle, ShapeSize));
										break;
								}
								// The pen is disposed by hand, not by a using block, so an
								// exception while drawing would skip this.
								pen.Dispose();
							}

							if (this.CanShowLabel(this.Series[seriesIndex], LabelKinds.ToolTip) &&
								this.ShowToolTips)
							{
								// An empty or missing label sets no tooltip, so drawTooltip stays
								// false from the base call.
								var label = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
								if (!string.IsNullOrEmpty(label))
								{
									// The tooltip is placed at the marker centre in root
									// coordinates, not at the pointer.
									var loc = context.Component.LocalToRoot((PointD)it);
									this.SetToolTip(label, loc, context);
								}
							}
						}
					});
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the markers.
		/// </summary>
		public double ShapeSize
		{
			get 
			{ 
				return shapeSize; 
			}
			set 
			{ 
				// Assigning the same value raises no PropertyChanged.
				if (shapeSize != value)
				{
					shapeSize = value;
					this.OnPropertyChanged("ShapeSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the markers' inner labels are drawn.
		/// </summary>
		public bool ShowScatterLabels
		{
			get
			{
				return showScatterLabels;
			}
			set
			{
				if (showScatterLabels != value)
				{
					showScatterLabels = value;
					this.OnPropertyChanged("ShowScatterLabels");
				}
			}
		}

		bool showScatterLabels = true;

		/// <summary>
		/// Gets or sets the marker shape used by the scater renderer.
		/// </summary>
		public ScatterType Shape
		{
			get 
			{ 
				return shape; 
			}
			set 
			{ 
				if (shape != value)
				{
					shape = value;
					this.OnPropertyChanged("Shape");
				}
			}
		}

		/// <summary>
		/// Tells the base class that this renderer draws from series values.
		/// </summary>
		internal override bool IsDataDriven()
		{
			return true;
		}
	}
}
