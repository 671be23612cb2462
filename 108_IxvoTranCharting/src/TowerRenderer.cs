using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using IxvoTran.Common;


namespace IxvoTran.Charting
{
	public class TowerRenderer : SeriesRenderer
	{
		/// <summary>
		/// Initializes a new instance of the <b>TowerRenderer</b> class.
		/// </summary>
		/// <param name="leftSeries">Series to be rendered on the left side of the chart.</param>
		/// <param name="rightSeries">Series to be rendered on the right side of the chart.</param>
		public TowerRenderer(Series leftSeries, Series rightSeries)
		{
			leftSeries_ = leftSeries;
			Subscribe(leftSeries);
			
			rightSeries_ = rightSeries;
			Subscribe(rightSeries);

			// Each series must have at least three dimensions, because the layouts read values 0,
			// 1 and 2.
			foreach (Series ser in EnumSeries())
				if (ser.Dimensions < 3)
					throw new ArgumentException(StringResources.GetString(19784));
		}

		private delegate void DrawTowerSegment(TowerSeg segment);

		private delegate void DrawTowerSegmentAt(TowerSeg segment, TowerPoints points);

		private class TowerSeg
		{
			internal Series Series { get; set; }
			internal int DataIndex { get; set; }
			internal bool Left { get; set; }
			internal List<PointF> Polygon { get; set; }
		}

		private class TowerPoints
		{
			internal float MidX;
			internal float HorzFactor;
			internal float VertFactor;
			internal float LeftBottom;
			internal float RightBottom;
			internal float Bottom;
		}

		/// <summary>
		/// Gets or sets the <see cref="Series"/> which will be rendered on the left side of the chart.
		/// </summary>
		public Series LeftSeries
		{
			get { return leftSeries_; }
			set
			{
				if (leftSeries_ != value)
				{
					// The new series is validated before the old one is unsubscribed and the new
					// one subscribed, so an invalid series is never assigned.
					if (value != null && value.Dimensions < 3)
						throw new ArgumentException(StringResources.GetString(19701));

					Unsubscribe(leftSeries_);
					leftSeries_ = value;
					Subscribe(leftSeries_);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Series"/> which will be rendered on the right side of the chart.
		/// </summary>
		public Series RightSeries
		{
			get { return rightSeries_; }
			set
			{
				if (rightSeries_ != value)
				{
					if (value != null && value.Dimensions < 3)
						throw new ArgumentException(StringResources.GetString(19654));

					Unsubscribe(rightSeries_);
					rightSeries_ = value;
					Subscribe(rightSeries_);
				}
			}
		}

		#region Drawing series
		
		/// <summary>
		/// This method runs a layout and calls drawAction once per segment, with the polygon
		/// already filled in. Drawing, highlighting and hit testing all go through it, so they
		/// share identical geometry. Nothing happens if either series is null.
		/// </summary>
		private void DrawSeries(RenderContext context, DrawTowerSegment drawAction)
		{
			if (leftSeries_ == null || rightSeries_ == null)
				return;
			
			Plot2D plot = context.Component as Plot2D;
			if (plot == null)
				throw new InvalidOperationException(StringResources.GetString(19605));
			// A negative size means the plot has not been laid out yet. Each layout also returns
			// when the size after margins is not positive.
			if (Math.Min(plot.ActualWidth, plot.ActualHeight) < 0)
				return;
			
			switch (Layout)
			{
				case TowerLayout.Interleave:
					switch (SegmentShape)
					{
						case TowerSegmentShape.Triangle:
							DrawTowerTrapezoids(context, drawAction);
							break;
						case TowerSegmentShape.Rectangle:
							DrawTowerRectangles(context, drawAction);
							break;
					}
					break;
				case TowerLayout.Stack:
					switch (SegmentShape)
					{
						case TowerSegmentShape.Triangle:
							DrawStackTrapezoids(context, drawAction);
							break;
						case TowerSegmentShape.Rectangle:
							DrawStackRectangles(context, drawAction);
							break;
					}
					break;
				case TowerLayout.Timeline:
					switch (SegmentShape)
					{
						case TowerSegmentShape.Triangle:
							DrawTimelineTrapezoids(context, drawAction);
							break;
						case TowerSegmentShape.Rectangle:
							DrawTimelineRectangles(context, drawAction);
							break;
					}
					break;
			}
		}

		private void DrawTowerTrapezoids(RenderContext context, DrawTowerSegment drawAction)
		{
			Plot2D plot = (Plot2D)context.Component;
			double w = plot.ActualWidth;
			double h = plot.ActualHeight;
			double plotWidth = plot.ActualWidth - margins_.Left - margins_.Right;
			double plotHeight = plot.ActualHeight - margins_.Top - margins_.Bottom;
			if (plotWidth <= 0 || plotHeight <= 0)
				return;

			// calculate the range
			double sum = 0;
			
			List<TowerSeg> segments = new List<TowerSeg>();
			for (int i = 0; i < leftSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = leftSeries_,
					DataIndex = i,
					Left = true,
				};
				segments.Add(seg);

				sum += leftSeries_.GetValue(i, 1);
			}

			double rightSum = 0;
			for (int i = 0; i < rightSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = rightSeries_,
					DataIndex = i,
					Left = false,
				};
				segments.Add(seg);

				rightSum += rightSeries_.GetValue(i , 1);
			}

			// Segments from both series are interleaved in ascending order of value 0 before
			// drawing. Every layout relies on this, because each segment starts where the previous
			// one on its side ended. Hit testing and highlighting also walk this order, so the
			// first match returned is the lowest-ordered segment.
			segments.Sort((a , b) => a.Series.GetValue(a.DataIndex, 0)
                .CompareTo(b.Series.GetValue(b.DataIndex, 0)));

			// By default the vertical scale is the larger of the two side totals, so the taller
			// side exactly fills the plot height. A non-null Range replaces this value, and a
			// range of zero draws nothing.
			double range = Math.Max(sum, rightSum);
			if (this.Range != null)
				range = this.Range.Value;
			if (range == 0)
				return;

			// The left edge is named centerX, but this layout uses the left margin as one base
			// line and the right margin as the other.
			float centerX = (float)margins_.Left;
			float right = (float)w - (float)margins_.Right;
			float bottom = (float)h - (float)margins_.Bottom;

			float sliceHeight = (float)(plotHeight / range);
			float leftH = bottom;
			float rightH = bottom;

			foreach (var seg in segments)
			{
				// Each segment rises by its value 1 times the height of one unit. For example,
				// with a 200 pixel plot and a range of 50, a value of 10 is 40 pixels tall.
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * sliceHeight;
				if(seg.Left)
				{
					float lh = leftH;
					// The apex of a left triangle points to the right edge at the current right
					// running height. That height comes from the right segments placed before this
					// one in sort order, so the shapes depend on the interleaving.
					seg.Polygon = new List<PointF>()
					{
						new PointF(centerX, lh),
						new PointF(centerX, lh - height),
						new PointF(right, rightH),
					};
					leftH -= height;
				}
				else
				{
					float rh = rightH;
					// The apex of a right triangle points back to the left edge at the current
					// left running height. Here too, changing the sort order changes the geometry.
					seg.Polygon = new List<PointF>()
					{
						new PointF(right, rh),
						new PointF(right, rh - height),
						new PointF(centerX, leftH),
					};
					rightH -= height;
				}

				drawAction(seg);
			}
		}

		private void DrawTowerRectangles(RenderContext context, DrawTowerSegment drawAction)
		{
			Plot2D plot = (Plot2D)context.Component;
			double w = plot.ActualWidth;
			double h = plot.ActualHeight;
			double plotWidth = plot.ActualWidth - margins_.Left - margins_.Right;
			double plotHeight = plot.ActualHeight - margins_.Top - margins_.Bottom;
			if (plotWidth <= 0 || plotHeight <= 0)
				return;

			double sum = 0;
			double maxValue = 0;

			List<TowerSeg> segments = new List<TowerSeg>();
			for (int i = 0; i < leftSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = leftSeries_,
					DataIndex = i,
					Left = true,
				};
				segments.Add(seg);

				sum += leftSeries_.GetValue(i, 1);
				maxValue = Math.Max(maxValue, leftSeries_.GetValue(i, 2));
			}

			for (int i = 0; i < rightSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = rightSeries_,
					DataIndex = i,
					Left = false,
				};
				segments.Add(seg);

				sum += rightSeries_.GetValue(i, 1);
				maxValue = Math.Max(maxValue, rightSeries_.GetValue(i, 2));
			}

			segments.Sort((a , b) => a.Series.GetValue(a.DataIndex, 0)
                .CompareTo(b.Series.GetValue(b.DataIndex, 0)));

			// The rectangle layout stacks both series in one column, so the range is the combined
			// total of both sides rather than the larger one.
			double range = sum;
			if (this.Range != null)
				range = this.Range.Value;
			if (range == 0)
				return;

			float centerX = (float)margins_.Left;
			float right = (float)w - (float)margins_.Right;
			float bottom = (float)h - (float)margins_.Bottom;

			// Widths are scaled so that the largest value 2 spans the full plot width. If every
			// value 2 is zero, this divides by zero and yields a non-finite factor.
			float horzFactor = (float)(plotWidth / maxValue);
			float sliceHeight = (float)(plotHeight / range);
			float accumHeight = bottom;

			foreach (var seg in segments)
			{
				float fromBottom = accumHeight;
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * sliceHeight;
				float width = (float)seg.Series.GetValue(seg.DataIndex, 2) * horzFactor;
				if (seg.Left)
				{
					float x = centerX;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, fromBottom),
						new PointF(x, fromBottom - height),
						new PointF(x + width, fromBottom - height),
						new PointF(x + width, fromBottom),
					};
				}
				else
				{
					float x = right;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, fromBottom),
						new PointF(x, fromBottom - height),
						new PointF(x - width, fromBottom - height),
						new PointF(x - width, fromBottom),
					};
				}
				// The running height is shared by both sides, so left and right rectangles
				// alternate up one column in sort order.
				accumHeight -= height;

				drawAction(seg);
			}
		}

		private void ArrangeStack(RenderContext context, DrawTowerSegmentAt drawAction)
		{
			Plot2D plot = (Plot2D)context.Component;
			double w = plot.ActualWidth;
			double h = plot.ActualHeight;
			// Series padding is taken out of the usable width here, because the two sides are
			// separated by that gap around the middle.
			double plotWidth = plot.ActualWidth - margins_.Left - margins_.Right - seriesPadding_;
			double plotHeight = plot.ActualHeight - margins_.Top - margins_.Bottom;
			if (plotWidth <= 0 || plotHeight <= 0)
				return;

			double maxValue = 0;
			List<TowerSeg> segments = new List<TowerSeg>();

			double sum = 0;
			for (int i = 0; i < leftSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = leftSeries_,
					DataIndex = i,
					Left = true,
				};
				segments.Add(seg);

				sum += leftSeries_.GetValue(i, 1);
				maxValue = Math.Max(maxValue, leftSeries_.GetValue(i, 2));
			}

			double rightSum = 0;
			for (int i = 0; i < rightSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = rightSeries_,
					DataIndex = i,
					Left = false,
				};
				segments.Add(seg);

				rightSum += rightSeries_.GetValue(i, 1);
				maxValue = Math.Max(maxValue, rightSeries_.GetValue(i, 2));
			}

			segments.Sort((a , b) => a.Series.GetValue(a.DataIndex, 0)
                .CompareTo(b.Series.GetValue(b.DataIndex, 0)));

			double range = Math.Max(sum, rightSum);
			if (this.Range != null)
				range = this.Range.Value;
			if (range == 0)
				return;

			float left = (float)margins_.Left;
			float right = (float)w - (float)margins_.Right;
			float bottom = (float)h - (float)margins_.Bottom;

			// The widest segment fills half of the remaining width, so each side can grow from the
			// middle to its own edge. For example, with a 300 pixel width and a maximum of 60, the
			// factor is 2.5 pixels per unit.
			float horzFactor = (float)(plotWidth / maxValue / 2);
			float vertFactor = (float)(plotHeight / range);
			float midX = (left + right) / 2;

			// This one instance is passed to every segment. The draw callbacks change LeftBottom
			// and RightBottom in place, so each side stacks on top of its own earlier segments.
			TowerPoints towerPoints = new TowerPoints()
			{
				MidX = midX,
				HorzFactor = horzFactor,
				VertFactor = vertFactor,
				LeftBottom = bottom,
				RightBottom = bottom,
			};

			foreach (var seg in segments)
				drawAction(seg, towerPoints);
		}

		private void DrawStackTrapezoids(RenderContext context, DrawTowerSegment drawAction)
		{
			// The third point sits half way up the segment, which turns each segment into a
			// triangle pointing outward from the middle gap.
			ArrangeStack(context, (seg, points) =>
			{
				float width = (float)seg.Series.GetValue(seg.DataIndex, 2) * points.HorzFactor;
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * points.VertFactor;
				if (seg.Left)
				{
					// Left segments start half the padding left of the middle, and right segments
					// start half the padding to the right. Together this leaves a gap of
					// SeriesPadding between them.
					float x = points.MidX - seriesPadding_ / 2;
					float y = points.LeftBottom;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x - width, y - height / 2),
					};
					points.LeftBottom -= height;
				}
				else
				{
					float x = points.MidX + seriesPadding_ / 2;
					float y = points.RightBottom;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x + width, y - height / 2),
					};
					points.RightBottom -= height;
				}

				drawAction(seg);
			});
		}

		private void DrawStackRectangles(RenderContext context, DrawTowerSegment drawAction)
		{
			ArrangeStack(context, (seg, points) =>
			{
				float width = (float)seg.Series.GetValue(seg.DataIndex, 2) * points.HorzFactor;
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * points.VertFactor;
				if (seg.Left)
				{
					float x = points.MidX - seriesPadding_ / 2;
					float y = points.LeftBottom;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x - width, y - height),
						new PointF(x - width, y),
					};
					points.LeftBottom -= height;
				}
				else
				{
					float x = points.MidX + seriesPadding_ / 2;
					float y = points.RightBottom;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x + width, y - height),
						new PointF(x + width, y),
					};
					points.RightBottom -= height;
				}

				drawAction(seg);
			});
		}

		private void ArrangeTimeline(RenderContext context, DrawTowerSegmentAt drawAction)
		{
			Plot2D plot = (Plot2D)context.Component;
			double w = plot.ActualWidth;
			double h = plot.ActualHeight;
			double plotWidth = plot.ActualWidth - margins_.Left - margins_.Right - seriesPadding_;
			double plotHeight = plot.ActualHeight - margins_.Top - margins_.Bottom;
			if (plotWidth <= 0 || plotHeight <= 0)
				return;

			double maxEnd = 0;
			double maxValue = 0;
			List<TowerSeg> segments = new List<TowerSeg>();

			for (int i = 0; i < leftSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = leftSeries_,
					DataIndex = i,
					Left = true,
				};
				segments.Add(seg);

				// In the timeline layout, value 0 is a start position and value 1 is a length. The
				// default range is therefore the furthest end point, not a sum.
				maxEnd = Math.Max(maxEnd , leftSeries_.GetValue(i, 0) + leftSeries_.GetValue(i, 1));
				maxValue = Math.Max(maxValue , leftSeries_.GetValue(i, 2));
			}

			for (int i = 0; i < rightSeries_.Size; i++)
			{
				var seg = new TowerSeg()
				{
					Series = rightSeries_,
					DataIndex = i,
					Left = false,
				};
				segments.Add(seg);

				maxEnd = Math.Max(maxEnd , rightSeries_.GetValue(i, 0) + rightSeries_.GetValue(i, 1));
				maxValue = Math.Max(maxValue , rightSeries_.GetValue(i, 2));
			}

			segments.Sort((a , b) => a.Series.GetValue(a.DataIndex, 0)
                .CompareTo(b.Series.GetValue(b.DataIndex, 0)));

			// A non-null Range overrides the end-based range. Segments that end past it are drawn
			// above the plot top.
			double range = maxEnd;
			if (this.Range != null)
				range = this.Range.Value;
			if (range == 0)
				return;

			float left = (float)margins_.Left;
			float right = (float)w - (float)margins_.Right;
			float bottom = (float)h - (float)margins_.Bottom;

			float horzFactor = (float)(plotWidth / maxValue / 2);
			float vertFactor = (float)(plotHeight / range);
			float midX = (left + right) / 2;

			TowerPoints towerPoints = new TowerPoints()
			{
				MidX = midX,
				HorzFactor = horzFactor,
				VertFactor = vertFactor,
				Bottom = bottom,
			};

			foreach (var seg in segments)
				drawAction(seg, towerPoints);
		}

		private void DrawTimelineTrapezoids(RenderContext context, DrawTowerSegment drawAction)
		{
			ArrangeTimeline(context, (seg, points) =>
			{
				// A timeline segment is placed by its own start value, measured up from the
				// bottom. It does not depend on earlier segments, so segments may overlap or leave
				// gaps.
				float y = (float)seg.Series.GetValue(seg.DataIndex, 0) * points.VertFactor;
				y = points.Bottom - y;
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * points.VertFactor;
				float width = (float)seg.Series.GetValue(seg.DataIndex, 2) * points.HorzFactor;
				if (seg.Left)
				{
					float x = points.MidX - seriesPadding_ / 2;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x - width, y - height / 2),
					};
				}
				else
				{
					float x = points.MidX + seriesPadding_ / 2;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x + width, y - height / 2),
					};
				}

				drawAction(seg);
			});
		}

		private void DrawTimelineRectangles(RenderContext context, DrawTowerSegment drawAction)
		{
			ArrangeTimeline(context, (seg, points) =>
			{
				float y = (float)seg.Series.GetValue(seg.DataIndex, 0) * points.VertFactor;
				y = points.Bottom - y;
				float height = (float)seg.Series.GetValue(seg.DataIndex, 1) * points.VertFactor;
				float width = (float)seg.Series.GetValue(seg.DataIndex, 2) * points.HorzFactor;
				if (seg.Left)
				{
					float x = points.MidX - seriesPadding_ / 2;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x - width, y - height),
						new PointF(x - width, y),
					};
				}
				else
				{
					float x = points.MidX + seriesPadding_ / 2;
					seg.Polygon = new List<PointF>
					{
						new PointF(x, y),
						new PointF(x, y - height),
						new PointF(x + width, y - height),
						new PointF(x + width, y),
					};
				}

				drawAction(seg);
			});
		}

		#endregion Drawing series

		protected internal override void Draw(RenderContext context)
		{
			using (TextRenderer textRenderer = CreateTextRenderer(context))
			{
				DrawSeries(context, (seg) =>
				{
					List<PointF> points = seg.Polygon;
					// The fill and stroke are chosen by series position, 0 for left and 1 for
					// right.
					int leftSeries = seg.Left ? 0 : 1;
					int i = seg.DataIndex;
					RectangleF box = ChartGeometry.GetPointsBounds(points);

#if MAUI || XAMARIN
					Brush brush = EffectiveFill(leftSeries, i, context);
#else
					using (Brush brush = EffectiveFill(leftSeries, i, context).CreateGdiBrush(box))
#endif
						context.Graphics.FillPolygon(brush, points.ToArray());

#if MAUI || XAMARIN
					Pen pen = EffectiveStrokePen(leftSeries, i, context);
#else
					using (Pen pen = EffectiveStrokePen(leftSeries, i, context).CreateGdiPen(context.Graphics))
#endif
						context.Graphics.DrawPolygon(pen, points.ToArray());

					// Every polygon starts with its base point and then the point straight above
					// it, so this is the vertical middle of the segment's inner edge. Labels are
					// placed at this height.
					var middleY = (float)((points[0].Y + points[1].Y) / 2);

					if (CanShowLabel(seg.Series, LabelKinds.InnerLabel))
					{
						if (seg.Left)
						{
							// In the Interleave layout, left segments grow away from the left edge,
							// so inner labels are anchored on the box's left side. In the other
							// layouts, left segments grow leftward from the middle, so inner
							// labels are anchored on the right side.
							if (Layout == TowerLayout.Interleave)
							{
								var first = new PointF(box.Left, middleY);
								textRenderer.DrawRightFromPoint(seg.Series, i, first, LabelKinds.InnerLabel);
							}

							else
							{
								var second = new PointF(box.Right, middleY);
								textRenderer.DrawLeftFromPoint(seg.Series, i, second, LabelKinds.InnerLabel);
							}
						}
						else
						{
							if (Layout == TowerLayout.Interleave)
							{
								var second = new PointF(box.Right, middleY);
								textRenderer.DrawLeftFromPoint(seg.Series, i, second, LabelKinds.InnerLabel);
							}
							else
							{
								var first = new PointF(box.Left, middleY);
								textRenderer.DrawRightFromPoint(seg.Series, i, first, LabelKinds.InnerLabel);
							}
						}

					}

					if (CanShowLabel(seg.Series, LabelKinds.OuterLabel))
					{
						if (seg.Left)
						{
							var first = new PointF(box.Left, middleY);
							textRenderer.DrawLeftFromPoint(seg.Series, i, first, LabelKinds.OuterLabel);
						}
						else
						{
							var first = new PointF(box.Right, middleY);
							textRenderer.DrawRightFromPoint(seg.Series, i, first, LabelKinds.OuterLabel);
						}
					}
				});
			}
		}

		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			var series = hitResult.Series;
			var index = hitResult.Index;

			if (series == null)
				return;

			// Only the first segment that matches the hit series and index is highlighted. Later
			// calls are skipped once done is set.
			var done = false;
			DrawSeries(context, (seg) =>
			{
				if (!done)
				{
					List<PointF> points = seg.Polygon;

					if (seg.DataIndex == index && seg.Series == series)
					{
						done = true;

						if (ShowHighlight)
						{
#if MAUI || XAMARIN
							Pen highlightPen = context.CreateHighlightPen();
#else
							using (Pen highlightPen = context.CreateHighlightPen())
#endif
								context.Graphics.DrawPolygon(highlightPen, points.ToArray());
						}

						if (CanShowLabel(seg.Series, LabelKinds.ToolTip) && ShowToolTips)
						{
							string text = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);

							if (!string.IsNullOrEmpty(text))
							{
								RectangleF bounds = ChartGeometry.GetPointsBounds(points);
								// The tooltip is anchored at the top left of the segment bounds,
								// converted to root coordinates.
								PointD toolTip = context.Component.LocalToRoot((PointD)bounds.Location);
								this.SetToolTip(text, toolTip, context);
							}
						}
					}
				}
			});
		}

		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult hr = null;
			// This repeats the full layout in order to test the location against each polygon, and
			// it keeps the first hit. The value reported with the hit is value 2, the segment
			// width.
			DrawSeries(context, (seg) =>
			{
				if (hr == null)
				{
					List<PointF> points = seg.Polygon;
					int index = seg.DataIndex;

					if (ChartGeometry.IsPointInPolygon((PointF)location, points))
					{
						var value = (float)seg.Series.GetValue(index, 2);
						hr = new HitResult(this, index, value, seg.Series);
					}
				}
			});
			return hr;
		}

		/// <summary>
		/// The nearest element is found only by an exact hit inside a polygon. Locations between
		/// segments return null.
		/// </summary>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			return HitTest(context , location);
		}

		#region Helpers
		/// <summary>
		/// Enumerates all series owned by this <b>SeriesRenderer</b>.
		/// </summary>
		public override IEnumerable<Series> EnumSeries()
		{
			if (leftSeries_ != null)
				yield return leftSeries_;
			if (rightSeries_ != null)
				yield return rightSeries_;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Gets or sets the tower layout's type.
		/// </summary>
		public TowerLayout Layout
		{
			get { return layout_; }
			set
			{
				if (layout_ != value)
				{
					layout_ = value;
					OnPropertyChanged(StringResources.GetString(19536));
				}
			}
		}

		/// <summary>
		/// Gets or sets the segment shape type.
		/// </summary>
		public TowerSegmentShape SegmentShape
		{
			get { return segmentShape_; }
			set
			{
				if (segmentShape_ != value)
				{
					segmentShape_ = value;
					OnPropertyChanged(StringResources.GetString(19483));
				}
			}
		}

		/// <summary>
		/// Gets or sets the tower range value.
		/// </summary>
		public double? Range
		{
			get { return range_; }
			set
			{
				if (range_ != value)
				{
					range_ = value;
					OnPropertyChanged(StringResources.GetString(19465));
				}
			}
		}

		/// <summary>
		/// Sets or gets the series padding.
		/// </summary>
		public int SeriesPadding
		{
			get { return seriesPadding_; }
			set
			{
				if (seriesPadding_ != value)
				{
					seriesPadding_ = value;
					OnPropertyChanged(StringResources.GetString(19457));
				}
			}
		}

		/// <summary>
		/// Gets or sets the tower margins.
		/// </summary>
		public Margins Margins
		{
			get { return margins_; }
			set
			{
				if (margins_ != value)
				{
					margins_ = value;
					OnPropertyChanged(StringResources.GetString(20459));
				}
			}
		}

		#endregion

		private TowerLayout layout_;
		private TowerSegmentShape segmentShape_;
		private double? range_;
		private int seriesPadding_;
		/// <summary>
		/// The margins are measured in plot pixels and are subtracted from the plot size by every
		/// layout.
		/// </summary>
		private Margins margins_ = new Margins(0);
		private Series leftSeries_;
		private Series rightSeries_;
	}
}
