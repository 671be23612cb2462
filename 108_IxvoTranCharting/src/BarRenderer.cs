using System;
using System.Collections.ObjectModel;
using System.Drawing;

using IxvoTran.Drawing;
using IxvoTran.Charting.ThreeD;

namespace IxvoTran.Charting
{
	/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer"]/*'/>
	public class BarRenderer : Renderer2D, BarContainer
	{
		double spacingRatio;
		double barSpacingRatio;
		bool stackOuterLabels;
		double? outerLabelRotation;
		double? innerLabelRotation;
		double axisRangeMin;
		double axisRangeMax;

/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_const"]/*'/>
		public BarRenderer(ObservableCollection<Series> series)
			: base(series)
		{
			SameIndexSpacingRatio = 2.0;
			BarSpacingRatio = 2.0;
		}

		/// <summary>
		/// Builds spacing metrics from the value range stored by the last MeasureDataRange call, so
		/// that call must come first.
		/// </summary>
		private BarMetrics CreateBarLayout(RenderContext context)
		{
			double axisValueLength = axisRangeMax - axisRangeMin;
			// A range of zero or less falls back to 1, matching MeasureDataRange, so BarMetrics
			// never scales by zero.
			if (axisValueLength <= 0)
				axisValueLength = 1;

			return new BarMetrics(
				GetPrimaryAxis(context), Series.Count, Series[0].Size,
				axisValueLength, GetDomainExtent(context),
				SameIndexSpacingRatio, BarSpacingRatio);
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_HorizontalBars"]/*'/>
		public bool HorizontalBars
		{
			get { return YDomain; }
			set { YDomain = value; }
		}

		/// <summary>
		/// Gets the bounds and report them via the <paramref name="process"/> delegate.
		/// </summary>
		protected void EnumVisibleBars(RenderContext context, ProcessBars process)
		{
			if (Series.Count == 0)
				return;

			Axis baseAxis = context.GetXAxis(this);
			Axis inverseAxis = context.GetYAxis(this);

			BarMetrics layout = CreateBarLayout(context);

			EnumVisiblePoints(context,
				delegate(int seriesIndex, int dataIndex, PointF location)
				{
					RectangleF bounds;
					bool oppositeDirection;
					float offset;
					if (HorizontalBars)
					{
						// Horizontal bars start at x = 0 and reach the point's X; series are
						// stacked upward from the point's Y by startOffset plus one bar and gap
						// per series index.
						bounds = new RectangleF(0,
							location.Y - layout.startOffset -
								seriesIndex * (layout.barWidth + layout.sameIndexGap) -
								layout.barWidth,
							location.X, layout.barWidth);

						oppositeDirection = false;
						// With an axis origin the bar is clipped to run from the origin instead of
						// from the plot edge; a bar ending left of the origin is flagged as
						// opposite.
						if (baseAxis.Origin.HasValue)
						{
							offset = (float)baseAxis.MapValueToPixelX(
								baseAxis.Origin.Value, (float)context.Component.ActualWidth);
							if (bounds.Right >= offset)
							{
								bounds.Width = bounds.Right - offset;
								bounds.X = offset;
							}
							else
							{
								bounds.Width = offset - bounds.Right;
								bounds.X = offset - bounds.Width;
								oppositeDirection = true;
							}
						}
					}
					else
					{
						// Vertical bars run from the point down to the bottom of the component
						// unless an origin is set.
						bounds = new RectangleF(
							location.X + layout.startOffset + seriesIndex * (layout.barWidth + layout.sameIndexGap),
							location.Y, layout.barWidth,
							(float)context.Component.ActualHeight - location.Y);

						oppositeDirection = false;
						if (inverseAxis.Origin.HasValue)
						{
							offset = (float)inverseAxis.MapValueToPixelY(
								inverseAxis.Origin.Value, (float)context.Component.ActualHeight);
							// A point below the origin (larger pixel Y) gives a bar that hangs
							// down from the origin and is flagged as opposite.
							if (bounds.Y <= offset)
								bounds.Height = offset - bounds.Y;
							else
							{
								bounds.Height = bounds.Y - offset;
								bounds.Y = offset;
								oppositeDirection = true;
							}
						}
					}
					process(seriesIndex, dataIndex, bounds, oppositeDirection);
				});
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_SameIndexSpacingRatio"]/*'/>
		public double SameIndexSpacingRatio
		{
			get { return spacingRatio; }
			set
			{
				if (spacingRatio != value)
				{
					spacingRatio = value;
					OnPropertyChanged(nameof(SameIndexSpacingRatio));
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_BarSpacingRatio"]/*'/>
		public double BarSpacingRatio
		{
			get { return barSpacingRatio; }
			set
			{
				if (barSpacingRatio != value)
				{
					barSpacingRatio = value;
					OnPropertyChanged(nameof(BarSpacingRatio));
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_StackOuterLabels"]/*'/>
		public bool StackOuterLabels
		{
			get { return stackOuterLabels; }
			set { stackOuterLabels = value; }
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_OuterLabelRotation"]/*'/>
		public double? OuterLabelRotation
		{
			get { return outerLabelRotation; }
			set
			{
				if (outerLabelRotation != value)
				{
					outerLabelRotation = value;
					OnPropertyChanged(nameof(OuterLabelRotation));
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/p_InnerLabelRotation"]/*'/>
		public double? InnerLabelRotation
		{
			get { return innerLabelRotation; }
			set
			{
				if (innerLabelRotation != value)
				{
					innerLabelRotation = value;
					OnPropertyChanged(nameof(InnerLabelRotation));
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_MeasureDataRange(RenderContext)"]/*'/>
		protected internal override void MeasureDataRange(RenderContext context)
		{
			base.MeasureDataRange(context);

			if (Series.Count == 0)
				return;

			// Bar width depends on the point count of the first series, so every series is assumed
			// to be the same size.
			if (Series[0].Size == 0)
				return;

			Axis inverseAxis = GetPrimaryAxis(context);

			// measure valueAxis range
			axisRangeMin = double.IsInfinity(inverseAxis.MeasuredMinValue) ?
				GetDomainMinimum() : inverseAxis.MeasuredMinValue;

			axisRangeMax = double.IsInfinity(inverseAxis.MeasuredMaxValue) ?
				GetDomainMaximum() : inverseAxis.MeasuredMaxValue;

			double axisRange = axisRangeMax - axisRangeMin;
			// A zero or negative range, as with a single value or equal extremes, falls back to 1
			// so the later division stays finite.
			if (axisRange <= 0)
				axisRange = 1;

			int dataAxisDataCount = Series[0].Size;
			// With one data point the whole range is one bar area; otherwise the range is split
			// into Size - 1 intervals, one per adjacent pair of points.
			double barAreaWidth = dataAxisDataCount <= 1 ?
				axisRange : axisRange / (dataAxisDataCount - 1);

			int noOfBars = Series.Count;
			double a = SameIndexSpacingRatio, b = BarSpacingRatio;
			// Worked example with ratios 2 and 2 and three series over a bar area of 10: the
			// divisor is 3 + 2/2 + 2 = 6, so bars are about 1.67 wide.
			float barWidth = (float)(barAreaWidth /
				(noOfBars + (noOfBars - 1) / a + b));
			float barSpacing = (float)(barWidth * b / 2);

			// Measure min/max range
			rangeTolerance = barAreaWidth / 2 + barSpacing;

			// Only measured bounds are widened; an explicit MinValue or MaxValue set on the axis
			// always wins.
			if (!inverseAxis.MinValue.HasValue)
				inverseAxis.MeasuredMinValue -= rangeTolerance;

			if (!inverseAxis.MaxValue.HasValue)
				inverseAxis.MeasuredMaxValue += rangeTolerance;

			ExpandMeasuredMinimum(context);
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_AdjustDataRange(RenderContext)"]/*'/>
		protected internal override void AdjustDataRange(RenderContext context)
		{
			base.AdjustDataRange(context);

			// check if there are any outer labels
			if ((ShowDataLabels & LabelKinds.OuterLabel) != 0)
			{
				bool labelsVisible = false;
				EnumVisibleBars(context,
					delegate(int sr, int ser, RectangleF br, bool dr)
					{
						// One non-empty outer label in any visible bar is enough to reserve space
						// for all of them.
						if (!String.IsNullOrEmpty(Series[sr].GetLabel(ser, LabelKinds.OuterLabel)))
							labelsVisible = true;
					});

				if (!labelsVisible)
					return;

				// account for labels which may hang over the bars in the plot

				if (HorizontalBars)
				{
					Axis baseAxis = context.GetXAxis(this);
					if (!baseAxis.MaxValue.HasValue)
					{
						double surfaceWidth = context.Component.ActualWidth;
						int height = EffectiveLabelFont(context).Height;
						// Adds about six label-font heights of room along X, turned into axis
						// units by the value-per-pixel ratio of the current max to the surface
						// width.
						baseAxis.MeasuredMaxValue +=
							height * 6 * (baseAxis.MeasuredMaxValue / surfaceWidth);
					}
				}
				else
				{
					Axis inverseAxis = context.GetYAxis(this);
					if (!inverseAxis.MaxValue.HasValue)
					{
						double surfaceHeight = context.Component.ActualHeight;
						int height = EffectiveLabelFont(context).Height;
						// Vertical bars only need about two font heights of headroom above the
						// tallest bar.
						inverseAxis.MeasuredMaxValue +=
							height * 2 * (inverseAxis.MeasuredMaxValue / surfaceHeight);
					}
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_Draw(RenderContext)"]/*'/>
		protected internal override void Draw(RenderContext context)
		{
			var graphics = context.Graphics;
			var renderer = CreateTextRenderer(context);

			// The text renderer is disposed even when drawing a bar throws.
			try
			{
				EnumVisibleBars(context,
				(series, dataIndex, bounds, oppositeDirection) =>
				{
#if MAUI || XAMARIN
					graphics.FillRectangle(EffectiveFill(series, dataIndex, context), bounds);
					graphics.DrawRectangle(EffectiveStrokePen(series, dataIndex, context), bounds);
#else
					using (var brush = EffectiveFill(series, dataIndex, context)
						.CreateGdiBrush(bounds))
					{
						graphics.FillRectangle(brush, bounds);
					}

					using (var pen = EffectiveStrokePen(series, dataIndex, context)
						.CreateGdiPen(graphics))
					{
						graphics.DrawRectangle(pen, bounds);
					}
#endif

					DrawBarLabels(context, series, dataIndex, bounds, renderer, oppositeDirection);
				});
			}
			finally
			{
				if (renderer != null)
					renderer.Dispose();
			}
		}

		internal void DrawBarLabels(RenderContext context, int seriesIndex, int dataIndex,
			RectangleF bounds, TextRenderer renderer, bool oppositeDirection)
		{
			if (CanShowLabel(Series[seriesIndex], LabelKinds.InnerLabel))
			{
				// Without a rotation, inner labels are aligned to the end at the bar's base: the
				// near side normally, the far side for opposite bars.
				if (!InnerLabelRotation.HasValue)
				{
					if (HorizontalBars)
						renderer.DrawLabelInRectAligned(
							Series[seriesIndex], dataIndex, bounds,
							LabelKinds.InnerLabel,
							oppositeDirection ?
								StringAlignment.Far : StringAlignment.Near,
							StringAlignment.Center);
					else
						renderer.DrawRotatedLabelAligned(
							Series[seriesIndex], dataIndex, bounds,
							LabelKinds.InnerLabel,
							oppositeDirection ?
								StringAlignment.Far : StringAlignment.Near,
							StringAlignment.Center);
				}
				else
				{
					// draw rotated inner label
					string innerLabel = Series[seriesIndex].GetLabel(dataIndex, LabelKinds.InnerLabel);
					SizeF labelSize = renderer.MeasureRotatedText(innerLabel, InnerLabelRotation.Value);

					// Rotated inner labels are centred half their rotated size inside the base
					// edge, so they stay within the bar.
					PointF center = ChartGeometry.GetCenter(bounds);
					if (HorizontalBars)
					{
						renderer.DrawRotatedText(innerLabel,
							oppositeDirection ?
								new PointF(bounds.Right - labelSize.Width / 2, center.Y) :
								new PointF(bounds.Left + labelSize.Width / 2, center.Y),
							InnerLabelRotation.Value);
					}
					else
					{
						renderer.DrawRotatedText(innerLabel,
							oppositeDirection ?
								new PointF(center.X, bounds.Top + labelSize.Height / 2) :
								new PointF(center.X, bounds.Bottom - labelSize.Height / 2),
							InnerLabelRotation.Value);
					}
				}
			}

			if (CanShowLabel(Series[seriesIndex], LabelKinds.OuterLabel))
			{
				if (!OuterLabelRotation.HasValue)
				{
					if (HorizontalBars)
					{
						// Unrotated outer labels sit 4 pixels past the bar's end on the side where
						// the bar grows.
						if (oppositeDirection)
							renderer.DrawLeftFromPoint(
								Series[seriesIndex], dataIndex,
								new PointF(
									bounds.Left - 4,
									GetCenterY(bounds)),
								LabelKinds.OuterLabel);
						else
							renderer.DrawRightFromPoint(
								Series[seriesIndex], dataIndex,
								new PointF(
									bounds.Right + 4,
									GetCenterY(bounds)),
								LabelKinds.OuterLabel);
					}
					else
					{
						// Vertical outer labels are centred 9 pixels beyond the bar's top, or
						// below its bottom for opposite bars.
						renderer.DrawLabelAtPoint(
							Series[seriesIndex], dataIndex,
							oppositeDirection ?
								new PointF(GetCenterX(bounds), bounds.Bottom + 9) :
								new PointF(GetCenterX(bounds), bounds.Y - 9),
							LabelKinds.OuterLabel);
					}
				}
				else
				{
					// draw rotated outer label
					string outerLabel = Series[seriesIndex].GetLabel(dataIndex, LabelKinds.OuterLabel);
					SizeF labelSize = renderer.MeasureRotatedText(outerLabel, OuterLabelRotation.Value);

					PointF center;
					if (HorizontalBars)
					{
						// The rotated label's centre is pushed out a further half its measured
						// size, so its near edge lies 4 pixels from the bar.
						center = oppositeDirection ?
							new PointF(bounds.Left - 4 - labelSize.Width / 2, GetCenterY(bounds)) :
							new PointF(bounds.Right + 4 + labelSize.Width / 2, GetCenterY(bounds));
					}
					else
					{
						center = oppositeDirection ?
							new PointF(GetCenterX(bounds), bounds.Bottom + 4 + labelSize.Height / 2) :
							new PointF(GetCenterX(bounds), bounds.Y - 4 - labelSize.Height / 2);
					}

					renderer.DrawRotatedText(outerLabel, center, OuterLabelRotation.Value);
				}
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_HitTest(RenderContext, Point)"]/*'/>
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult result = null;

			EnumVisibleBars(context,
				(series, dataIndex, bounds, oppositeDirection) =>
				{
					// The first bar in enumeration order wins when bars overlap.
					if (result != null)
						return;

					if (bounds.Contains((PointF)location))
						result = new HitResult(
							this, dataIndex,
							HorizontalBars ? XData(series, dataIndex) : YData(series, dataIndex),
							Series[series]);
				});

			return result;
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_NearestElement(RenderContext, Point)"]/*'/>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			HitResult result = null;
			float minDistance = float.MaxValue;
			PointF point = new PointF((float)location.X, (float)location.Y);

			EnumVisibleBars(context,
				(series, dataIndex, bounds, oppositeDirection) =>
				{
					float distance = DistanceToRectangle(point, bounds);
					// Using <= lets a later bar at equal distance replace an earlier one, so ties
					// go to the last enumerated bar.
					if (distance <= minDistance)
					{
						minDistance = distance;
						result = new HitResult(
							this, dataIndex,
							HorizontalBars ?
								XData(series, dataIndex) : YData(series, dataIndex),
							Series[series]);
						result.Distance = distance;
					}
				});

			return result;
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/m_DrawHighlight(RenderContext, Renderer2D.HitDetails)"]/*'/>
		protected internal override void DrawHighlight(
			RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			Series series = hitResult.Series;
			int elementIndex = hitResult.Index;

			if (series != null)
			{
				bool highlightDrawn = false;
				EnumVisibleBars(context,
					(seriesIndex, dataIndex, bounds, oppositeDirection) =>
					{
						// Only the first bar matching both the series and the index is
						// highlighted.
						if (highlightDrawn)
							return;

						if (Series[seriesIndex] != series)
							return;

						if (dataIndex != elementIndex)
							return;

						highlightDrawn = true;

						if (ShowHighlight)
						{
#if MAUI || XAMARIN
							var hlPen = context.CreateHighlightPen();
#else
							using (var hlPen = context.CreateHighlightPen())
#endif
							{
								context.Graphics.DrawRectangle(hlPen, bounds);
							}
						}

						if (CanShowLabel(Series[seriesIndex], LabelKinds.ToolTip) && ShowToolTips)
						{
							string text = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
							if (!String.IsNullOrEmpty(text))
							{
								// Tooltips are anchored at the bar's top-left corner, converted to
								// root coordinates.
								PointD p = context.Component.LocalToRoot(
									new PointD(bounds.Left, bounds.Top));

								SetToolTip(text, p, context);
							}
						}
					});
			}
		}

		// ProcessBars delegate
		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer/d_ProcessBars"]/*'/>
		protected delegate void ProcessBars(
			int seriesIndex, int dataIndex,
			RectangleF bounds,
			bool oppositeDirection);
	} // BarRenderer
} // IxvoTran.Charting

// Bar spacing and width metrics (named apart from the BarLayout enum, which the charts expose)
internal struct BarMetrics
{
	public float barWidth;
	public float sameIndexGap;
	public float barSpacing;
	public float startOffset;

	public BarMetrics(
		IxvoTran.Charting.Axis axis, int seriesCount, int dataCount,
		double axisValueLength, double axisPixelLength,
		double sameIndexRatio, double barSpacingRatio)
	{
		double fixedValueLength =
			axis.EffectiveMaxValue - axis.EffectiveMinValue;

		// Scales the value-range length into pixels using the ratio to the axis's effective span,
		// which includes the tolerance added in MeasureDataRange.
		double barArea = axisPixelLength * axisValueLength / fixedValueLength;
		double barAreaWidth = dataCount <= 1 ?
			barArea : barArea / (dataCount - 1);

		int noOfBars = seriesCount;
		double a = sameIndexRatio, b = barSpacingRatio;

		// no of bars and distances between them add up to the bar 
		// area width, parametrized by barSpacingRatio and barWidth
		barWidth = (float)(barAreaWidth /
			(noOfBars + (noOfBars - 1) / a + b));
		// Gaps between bars of one index are bar width divided by the same-index ratio; the outer
		// spacing on each side is half of width times the bar-spacing ratio.
		sameIndexGap = (float)(barWidth / a);
		barSpacing = (float)(barWidth * b / 2);

		// Offset from the data point to the left edge of the first bar: half the bar area back,
		// then in by the spacing.
		startOffset = (float)barAreaWidth / -2 + barSpacing;
	}
}
