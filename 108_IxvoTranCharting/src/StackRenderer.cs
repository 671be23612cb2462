/*
 * Turns several series into stacked pixel positions by adding, at each data index, the values of
 * series 0, 1, 2 and so on and mapping each running sum to a pixel. One family of enumerators
 * reports single stacked points with the previous series' point at the same index; the other
 * reports whole per-series point lists with the previous series' list. The "RelativeTo" variants
 * split values around an origin, so values above it stack upward and values below it stack
 * downward. The measuring methods widen axes that have no explicit bounds, and hit testing walks
 * the same stacked points as drawing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders all series that it has, stacking them on the y axis.
	/// </summary>
	/// <remarks>
	/// Stack renderer supports only objects that implement IMatrix interface. 
	/// All series in a stack must be monotonically increasing through the x axis.
	/// </remarks>
	public class StackRenderer : Renderer2D
	{
		/// <summary>
		/// Initializes a new instance of the renderer and
		/// connects it to the specified collection of series.
		/// </summary>
		/// <param name="series">Series to be rendered by the renderer.</param>
		public StackRenderer(ObservableCollection<Series> series)
			: base(series)
		{
		}

		/// <summary>
		/// stackPoint is the pixel of the running sum up to series seriesIndex; prevPoint is the
		/// stacked pixel of the series below at the same data index, or null for the bottom series.
		/// </summary>
		protected delegate void ProcessStackPoint(int seriesIndex, int dataIndex, PointF stackPoint, PointF? prevPoint);

		/// <summary>
		/// The x values and the visible index range come only from series 0. Every other series
		/// must have a value at each index that series 0 has, because ImageData is read at the same
		/// index.
		/// </summary>
		protected void EnumVisibleStackPoints(RenderContext context, ProcessStackPoint process)
		{
			if (Series.Count < 1)
				return;

			Axis domain = GetPrimaryAxis(context);
			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			// With sorted domain data, the index range is narrowed up front; otherwise every index
			// is visited and each x is checked against the axis in the loop.
			bool sortedInDomain = IsDomainSorted(0);
			int firstDataIndex = sortedInDomain ?
				GetFirstInRange(0, domain) : 0;
			int lastDataIndex = sortedInDomain ?
				GetLastInRange(0, domain) :
				Series[0].Size - 1;

			// One extra index on each side, clamped to 0 and Size-1, keeps segments that reach
			// just past the edge. For example, first 3, last 7 and Size 8 give start 2 and end 7.
			int start = (firstDataIndex - 1 > 0) ?
					firstDataIndex - 1 : 0;
			int end = (lastDataIndex + 1 < Series[0].Size) ?
					lastDataIndex + 1 : Series[0].Size - 1;
			for (int i = start; i <= end; i++)
			{
				double xData = DomainData(0, i);
				if (!sortedInDomain && !domain.InRange(xData))
					continue;

				PointF? prevPoint = null;
				// The sum restarts at each data index. Values 2, 3 and 1 in series 0, 1 and 2 put
				// the points at 2, 5 and 6.
				double sum = 0.0;
				for (int s = 0; s < Series.Count; s++)
				{
					sum += ImageData(s, i);
					// When YDomain is set, the axes swap roles and the sum goes to the horizontal
					// position.
					PointF stackPoint = YDomain ?
						GetPixel(sum, xAxis, xData, yAxis, context.Component) :
						GetPixel(xData, xAxis, sum, yAxis, context.Component);
					process(s, i, stackPoint, prevPoint);
					prevPoint = stackPoint;
				}
			}
		}

		protected void EnumVisibleStackPointsRelativeTo(
			RenderContext context,
			double? origin,
			ProcessStackPoint process)
		{
			// With no origin, stacking starts from zero as in EnumVisibleStackPoints.
			if (origin == null)
			{
				EnumVisibleStackPoints(context, process);
				return;
			}

			if (Series.Count < 1)
				return;

			Axis domain = GetPrimaryAxis(context);
			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			double reference = origin.Value;

			bool sortedInDomain = IsDomainSorted(0);
			int firstDataIndex = sortedInDomain ?
				GetFirstInRange(0, domain) : 0;
			int lastDataIndex = sortedInDomain ?
				GetLastInRange(0, domain) :
				Series[0].Size - 1;

			int start = (firstDataIndex - 1 > 0) ?
					firstDataIndex - 1 : 0;
			int end = (lastDataIndex + 1 < Series[0].Size) ?
					lastDataIndex + 1 : Series[0].Size - 1;
			for (int i = start; i <= end; i++)
			{
				double xData = DomainData(0, i);
				if (!sortedInDomain && !domain.InRange(xData))
					continue;

				PointF? prevPointA = null;
				double sumA = 0.0;

				PointF? prevPointB = null;
				double sumB = 0.0;

				for (int s = 0; s < Series.Count; s++)
				{
					// Non-negative differences add to sumA and negative ones to sumB, and each
					// side keeps its own previous point. For example, with origin 0 and values 2,
					// -1 and 3, series 2 lands at 5 and links to series 0, not to series 1.
					double diff = ImageData(s, i) - reference;
					if (diff >= 0)
					{
						sumA += diff;

						PointF stackPoint = YDomain ?
							GetPixel(reference + sumA, xAxis, xData, yAxis, context.Component) :
							GetPixel(xData, xAxis, reference + sumA, yAxis, context.Component);
						process(s, i, stackPoint, prevPointA);
						prevPointA = stackPoint;
					}
					else
					{
						sumB += diff;

						PointF stackPoint = YDomain ?
							GetPixel(reference + sumB, xAxis, xData, yAxis, context.Component) :
							GetPixel(xData, xAxis, reference + sumB, yAxis, context.Component);
						process(s, i, stackPoint, prevPointB);
						prevPointB = stackPoint;
					}
				}
			}
		}

		protected delegate void ProcessStackRange(
			int seriesIndex,
			List<PointF> points,
			List<PointF> prevPoints);

		/// <summary>
		/// The sums list is indexed by position within the visible run, not by data index. Series 0
		/// fills it with its raw y values, and each later series adds its y at the same positions,
		/// so all series need the same visible positions.
		/// </summary>
		protected void EnumVisibleStackRanges(RenderContext context, ProcessStackRange process)
		{
			if (Series.Count == 0)
				return;
			
			Component component = context.Component;

			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			List<PointF> prevPstack = null;

			List<double> sums = new List<double>();

			for (int s = 0; s < Series.Count; s++)
			{
				Series series = Series[s];
				// A series with fewer than two points ends the enumeration for it and for every
				// series after it, because this is a return rather than a continue.
				if (series.Size < 2)
					return;

				bool sortedInDomain = XSorted(s);
				int firstDataIndex = sortedInDomain ?
					GetFirstInRange(s, xAxis) : 0;
				int lastDataIndex = sortedInDomain ?
					GetLastInRange(s, xAxis) :
					series.Size - 1;

				int start = (firstDataIndex - 1 > 0) ?
						firstDataIndex - 1 : 0;
				int end = (lastDataIndex + 1 < series.Size) ?
						lastDataIndex + 1 : series.Size - 1;

				List<PointF> stackPoints = new List<PointF>();
				// Position 0 holds the initial point added before the first visible one, so
				// current points start at position 1.
				int index = 1;

				double xDataPrev = XData(s, 0);
				double yDataPrev = YData(s, 0);

				for (int i = start; i <= end; i++)
				{
					double xDataCur = XData(s, i);
					double yDataCur = YData(s, i);
					// Unsorted data drops a point only when both it and the previous x are off the
					// axis, so a segment that crosses into view is still built.
					if (!sortedInDomain && !xAxis.InRange(xDataPrev) && !xAxis.InRange(xDataCur))
					{
						xDataPrev = xDataCur;
						yDataPrev = yDataCur;
						continue;
					}

					if (s == 0)
					{
						if (stackPoints.Count == 0)
						{
							sums.Add(yDataPrev);

							//add initial point to the series
							stackPoints.Add(GetPixel(xDataPrev, xAxis, yDataPrev,
								yAxis, component));
						}

						//add values to the first series
						sums.Add(yDataCur);
						stackPoints.Add(GetPixel(xDataCur, xAxis, yDataCur,
							yAxis, component));
					}
					else
					{
						if (stackPoints.Count == 0)
						{
							sums[0] += yDataPrev;

							//add initial sum and point to the series
							stackPoints.Add(GetPixel(xDataPrev, xAxis, sums[0],
								yAxis, component));
						}

						sums[index] += yDataCur;
						stackPoints.Add(GetPixel(xDataCur, xAxis, sums[index], yAxis, component));
					}

					index++;
					xDataPrev = xDataCur;
					yDataPrev = yDataCur;
				}
				
				// Each series receives the list of the series below it, which lets a callback fill
				// the band between two stack boundaries. The first series receives null.
				process(s, stackPoints, prevPstack);
				prevPstack = stackPoints;
			}
		}

		protected void EnumVisibleStackRangesRelativeTo(
			RenderContext context,
			double? origin,
			ProcessStackRange process)
		{
			if (origin == null)
			{
				EnumVisibleStackRanges(context, process);
				return;
			}

			if (Series.Count == 0)
				return;

			Component component = context.Component;

			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			double reference = origin.Value;

			List<PointF> prevPstack = null;

			// For series 0, one of sumsA or sumsB at each position is zero. Later series add to
			// whichever list matches their sign, and points sit at origin plus that sum. For
			// example, with origin 10, series 0 at 12 gives A=2, series 1 at 7 gives B=-3 and a
			// pixel at 7, and series 2 at 15 gives A=7 and a pixel at 17.
			List<double> sumsA = new List<double>();
			List<double> sumsB = new List<double>();

			for (int s = 0; s < Series.Count; s++)
			{
				Series series = Series[s];
				if (series.Size < 2)
					return;

				bool sortedInDomain = XSorted(s);
				int firstDataIndex = sortedInDomain ?
					GetFirstInRange(s, xAxis) : 0;
				int lastDataIndex = sortedInDomain ?
					GetLastInRange(s, xAxis) :
					series.Size - 1;

				int start = (firstDataIndex - 1 > 0) ?
						firstDataIndex - 1 : 0;
				int end = (lastDataIndex + 1 < series.Size) ?
						lastDataIndex + 1 : series.Size - 1;

				List<PointF> stackPoints = new List<PointF>();
				int index = 1;

				double xDataPrev = XData(s, 0);
				double yDataPrev = YData(s, 0);
				double diffPrev = yDataPrev - reference;

				for (int i = start; i <= end; i++)
				{
					double xDataCur = XData(s, i);
					double yDataCur = YData(s, i);
					double diffCur = yDataCur - reference;

					if (!sortedInDomain && !xAxis.InRange(xDataPrev) && !xAxis.InRange(xDataCur))
					{
						xDataPrev = xDataCur;
						yDataPrev = yDataCur;
						diffPrev = diffCur;
						continue;
					}

					if (s == 0)
					{
						if (stackPoints.Count == 0)
						{
							//add initial point to the series
							if (diffPrev >= 0)
							{
								sumsA.Add(diffPrev);
								sumsB.Add(0);
							}
							else
							{
								sumsA.Add(0);
								sumsB.Add(diffPrev);
							}
							// Series 0 is drawn at its raw y, which equals origin plus its
							// difference, so it needs no sum.
							stackPoints.Add(
								GetPixel(xDataPrev, xAxis, yDataPrev, yAxis, component));
						}

						if (diffCur >= 0)
						{
							sumsA.Add(diffCur);
							sumsB.Add(0);
						}
						else
						{
							sumsA.Add(0);
							sumsB.Add(diffCur);
						}

						stackPoints.Add(GetPixel(xDataCur, xAxis, yDataCur,
							yAxis, component));
					}
					else
					{
						if (stackPoints.Count == 0)
						{
							if (diffPrev >= 0)
							{
								sumsA[0] += diffPrev;
								stackPoints.Add(GetPixel(xDataPrev, xAxis,
									reference + sumsA[0], yAxis, component));
							}
							else
							{
								sumsB[0] += diffPrev;
								stackPoints.Add(GetPixel(xDataPrev, xAxis,
									reference + sumsB[0], yAxis, component));
							}
						}

						if (diffCur >= 0)
						{
							sumsA[index] += diffCur;
							stackPoints.Add(GetPixel(xDataCur, xAxis,
								reference + sumsA[index], yAxis, component));
						}
						else
						{
							sumsB[index] += diffCur;
							stackPoints.Add(GetPixel(xDataCur, xAxis,
								reference + sumsB[index], yAxis, component));
						}
					}

					index++;
					xDataPrev = xDataCur;
					yDataPrev = yDataCur;
					diffPrev = diffCur;
				}

				process(s, stackPoints, prevPstack);
				prevPstack = stackPoints;
			}
		}

		/// <summary>
		/// Takes x from series 0 for every series and maps the raw, unstacked y of the given
		/// series.
		/// </summary>
		protected PointF GetPixel(
			int seriesIndex,
			int dataIndex,
			Axis xAxis,
			Axis yAxis,
			Component component)
		{
			double xData = XData(0, dataIndex); // x is the same for all series
			double yData = YData(seriesIndex, dataIndex);

			double x = xAxis.MapValueToPixelX(xData, component.ActualWidth);
			double y = yAxis.MapValueToPixelY(yData, component.ActualHeight);
			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Only axes without an explicit MinValue or MaxValue are changed. Each value is combined
		/// with Min or Max against the existing measured value, so ranges measured by other
		/// renderers are kept. Minimums and the domain extent come from series 0, while the value
		/// axis maximum comes from the summed helper.
		/// </summary>
		protected internal override void MeasureDataRange(RenderContext context)
		{
			if (Series.Count == 0)
				return;

			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			if (YDomain)
			{
				if (yAxis.MinValue == null)
				{
					yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, RangeCalculator.GetMinY(Series[0]));
				}

				if (yAxis.MaxValue == null)
				{
					yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, RangeCalculator.GetMaxY(Series[0]));
				}

				if (xAxis.MinValue == null)
				{
					xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, RangeCalculator.GetMinX(Series[0]));
				}

				if (xAxis.MaxValue == null)
				{
					xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, GetMaxXSum());
				}
			}
			else
			{
				if (xAxis.MinValue == null)
				{
					xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, RangeCalculator.GetMinX(Series[0]));
				}

				if (xAxis.MaxValue == null)
				{
					xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, RangeCalculator.GetMaxX(Series[0]));
				}

				if (yAxis.MinValue == null)
				{
					yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, RangeCalculator.GetMinY(Series[0]));
				}

				if (yAxis.MaxValue == null)
				{
					yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, GetMaxYSum());
				}
			}
		}

		/// <summary>
		/// On the value axis, the minimum comes from the sum of negative differences and the
		/// maximum from the sum of positive differences around the origin, so both stacking
		/// directions fit.
		/// </summary>
		protected void MeasureDataRangeRelativeTo(RenderContext context, double origin)
		{
			if (Series.Count == 0)
				return;

			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			if (YDomain)
			{
				if (yAxis.MinValue == null)
				{
					yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, RangeCalculator.GetMinY(Series[0]));
				}
				if (yAxis.MaxValue == null)
				{
					yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, RangeCalculator.GetMaxY(Series[0]));
				}
				if (xAxis.MinValue == null)
				{
					xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, GetMinXSumNegative(origin));
				}
				if (xAxis.MaxValue == null)
				{
					xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, GetMaxXSumPositive(origin));
				}
			}
			else
			{
				if (xAxis.MinValue == null)
				{
					xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, RangeCalculator.GetMinX(Series[0]));
				}
				if (xAxis.MaxValue == null)
				{
					xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, RangeCalculator.GetMaxX(Series[0]));
				}
				if (yAxis.MinValue == null)
				{
					yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, GetMinYSumNegative(origin));
				}
				if (yAxis.MaxValue == null)
				{
					yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, GetMaxYSumPositive(origin));
				}
			}
		}

		/// <summary>
		/// Determines whether a stacked point is next to a given location.
		/// </summary>
		/// <param name="context">User interface context.</param>
		/// <param name="location">Point to test.</param>
		/// <returns>Test result.</returns>
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			// The first stacked point within 4 pixels wins. Later callbacks return early, but the
			// enumeration still visits every point.
			HitResult result = null;

			void stackPoints(int sx, int dx, PointF p, PointF? pp)
			{
				if (result != null)
					return;

				if (Utilities.Distance((PointF)location, p) <= 4)
				{
					result = new HitResult(this, dx, YData(sx, dx), Series[sx]);
				}
			}

			EnumVisibleStackPoints(context, stackPoints);

			return result;
		}

		/// <summary>
		/// Finds the stacked point that is closest to a given location.
		/// </summary>
		/// <param name="context">User interface context.</param>
		/// <param name="location">Point to test.</param>
		/// <returns>Test result.</returns>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			HitResult result = null;
			// Because the comparison is <=, a point later in the enumeration replaces an earlier
			// one at equal distance. A tie at one data index therefore goes to the higher series.
			float minDist = float.MaxValue;

			void stackPoints(int sx, int dx, PointF p, PointF? pp)
			{
				float dist = Utilities.Distance((PointF)location, p);
				if (dist <= minDist)
				{
					minDist = dist;
					result = new HitResult(this, dx, YData(sx, dx), Series[sx]);
					result.Distance = dist;
				}
			}

			EnumVisibleStackPoints(context, stackPoints);

			return result;
		}
	}
}
