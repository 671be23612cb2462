using System;
using IxvoTran.Charting.Components;
using System.Collections.ObjectModel;
using System.Drawing;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
#if !MAUI && !XAMARIN
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
#endif

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders a candlestick series.
	/// </summary>
	/// <remarks>
	/// Use the OpenDimension, CloseDimension, LowDimension and HighDimension
	/// properties to specify which dimensions of the series hold the opening,
	/// closing, low and high values. By default these are dimensions 1, 2, 3
	/// and 4, and every series must have at least five dimensions.
	/// Candlestick charts plot a candlestick for each data point in the series.
	/// </remarks>
	public class CandlestickRenderer : Renderer2D
	{
		#region Constructors

		/// <summary>
		/// Every series must supply five dimensions because open, close, low and high default to
		/// dimensions 1 to 4, with dimension 0 left for the X value. Any series with fewer throws
		/// before the renderer is built.
		/// </summary>
		public CandlestickRenderer(ObservableCollection<Series> series)
			:
			base(series)
		{
			foreach (Series s in series)
			{
				if (s.Dimensions < 5)
				{
					throw new ArgumentException("Series must have at least five dimensions.");
				}
			}
		}

		#endregion

		#region Visible items collection

		private int openDimension = 1;
		private int closeDimension = 2;
		private int lowDimension = 3;
		private int highDimension = 4;
		private double candlestickWidth = 8;

		protected delegate void ProcessCandlesticks(int seriesIndex, int dataIndex, PointF[] points, RectangleF bounds);

		/// <summary>
		/// Calls process once per drawable candlestick. The points are ordered low, body bottom,
		/// body top, high, and bounds is the candle body in pixels.
		/// </summary>
		protected void EnumVisibleCandlesticks(RenderContext context, ProcessCandlesticks process)
		{
			if (Series == null || Series.Count < 1)
				return;

			GetPrimaryAxis(context);
			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			for (int i = 0; i != Series.Count; i++)
			{
				Series s = Series[i];

				// When the domain is sorted, only the points in the visible X range are walked.
				// Otherwise every point is visited.
				bool checkRange = IsDomainSorted(i);
				int first = checkRange ? GetFirstInRange(i, context) : 0;
				int last = checkRange ? GetLastInRange(i, context) : s.Size - 1;
				// Widens the range by one point on each side, clamped to the series, so candles
				// partly cut off at the edges are still drawn. For example, with first 5 and last
				// 9 in a series of 10, the loop runs from 4 to 9.
				int start = first - 1 > 0 ? first - 1 : 0;
				int end = last + 1 < s.Size ? last + 1 : s.Size - 1;

				for (int j = start; j <= end; j++)
				{
					double open = s.GetValue(j, OpenDimension);
					double close = s.GetValue(j, CloseDimension);
					PointF lowPoint = GetPixel(j, xAxis, s.GetValue(j, LowDimension), yAxis, context.Component);
					// The body spans from the smaller to the larger of open and close, so it is
					// drawn the same way whether the price rose or fell.
					PointF rectLow = GetPixel(j, xAxis, Math.Min(open, close), yAxis, context.Component);
					PointF rectHigh = GetPixel(j, xAxis, Math.Max(open, close), yAxis, context.Component);
					PointF highPoint = GetPixel(j, xAxis, s.GetValue(j, HighDimension), yAxis, context.Component);

					PointF[] candlestick = new PointF[4] { lowPoint, rectLow, rectHigh, highPoint };
					// Body corners come from the top and bottom body points, shifted half of
					// CandlestickWidth to each side. A width of 8 therefore gives a body of 8
					// pixels centred on the X pixel.
					PointF topLeft = new PointF(candlestick[2].X - (float)candlestickWidth / 2, candlestick[2].Y);
					PointF bottomRight = new PointF(candlestick[1].X + (float)candlestickWidth / 2, candlestick[1].Y);
					RectangleF bounds = new RectangleF(
						topLeft.X,
						topLeft.Y,
						bottomRight.X - topLeft.X,
						bottomRight.Y - topLeft.Y);

					process(i, j, candlestick, bounds);
				}
			}
		}

		#endregion

		#region Data range computation

		/// <summary>
		/// Uses the low values rather than open or close, so wicks stay inside the measured Y
		/// range. An empty series returns positive infinity, which leaves the Min unchanged.
		/// </summary>
		private double findMinValue(Series series)
		{
			double result = double.PositiveInfinity;
			for (int j = 0; j < series.Size; j++)
				result = Math.Min(result, series.GetValue(j, LowDimension));

			return result;
		}

		/// <summary>
		/// Mirrors findMinValue using the high values. An empty series returns negative infinity.
		/// </summary>
		private double findMaxValue(Series series)
		{
			double result = double.NegativeInfinity;
			for (int j = 0; j < series.Size; j++)
				result = Math.Max(result, series.GetValue(j, HighDimension));

			return result;
		}

		protected internal override void MeasureDataRange(RenderContext context)
		{
			// Pads the X range by one unit on each side so the first and last candles are not
			// drawn half-clipped at the plot edges.
			rangeTolerance = 1.0;

			if (this.Series == null || this.Series.Count == 0)
				return;

			Axis xAxis = context.GetXAxis(this);
			Axis yAxis = context.GetYAxis(this);

			foreach (Series s in Series)
			{
				// Only axes without an explicit MinValue or MaxValue are measured. The Y axis gets
				// no padding.
				if (!xAxis.MinValue.HasValue)
					xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, RangeCalculator.GetMinX(s) - rangeTolerance);
				if (!xAxis.MaxValue.HasValue)
					xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, RangeCalculator.GetMaxX(s) + rangeTolerance);
				if (!yAxis.MinValue.HasValue)
					yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, findMinValue(s));
				if (!yAxis.MaxValue.HasValue)
					yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, findMaxValue(s));
			}
		}

		#endregion

		#region Drawing

		protected internal override void Draw(RenderContext context)
		{
			IGraphics graphics = context.Graphics;
			using (var textRenderer = CreateTextRenderer(context))
			{
				EnumVisibleCandlesticks(context, (i, j, candlestick, bounds) =>
				{
					// Brush and pen are created and disposed per candle because the fill depends
					// on each point's rise or fall.
#if MAUI || XAMARIN
					var brush = EffectiveFill(i, j, context);
#else
					using (var brush = EffectiveFill(i, j, context).CreateGdiBrush(bounds))
#endif
#if MAUI || XAMARIN
					var pen = EffectiveStrokePen(i, j, context);
#else
					using (var pen = EffectiveStrokePen(i, j, context).CreateGdiPen(context.Graphics))
#endif
					{
						graphics.FillRectangle(brush, bounds);
						graphics.DrawRectangle(pen, bounds);
						graphics.DrawLine(pen, candlestick[0], candlestick[1]);
						graphics.DrawLine(pen, candlestick[2], candlestick[3]);
					}

					DrawOuterLabel(context, i, j, bounds, textRenderer);
				});
			}
		}

		internal void DrawOuterLabel(RenderContext context, int seriesIndex, int dataIndex, RectangleF bounds, TextRenderer textRenderer)
		{
			if (CanShowLabel(this.Series[seriesIndex], LabelKinds.OuterLabel))
				textRenderer.DrawLabelAtPoint(this.Series[seriesIndex], dataIndex, new PointF(GetCenterX(bounds), bounds.Y - 9), LabelKinds.OuterLabel);
		}

		#endregion

		#region Hit testing

		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult result = null;

			EnumVisibleCandlesticks(context, delegate (int i, int j, PointF[] candlestick, RectangleF bounds)
			{
				// Only the first candle in enumeration order that contains the point is reported.
				// Later overlapping candles are ignored.
				if (result != null)
					return;

				if (bounds.Contains((PointF)location))
				{
					result = new HitResult(this, j, YData(i, j), Series[i]);
				}
			});
			return result;
		}

		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			HitResult result = null;
			float minDist = float.MaxValue;
			PointF point = new PointF((float)location.X, (float)location.Y);
			EnumVisibleCandlesticks(context, delegate (int i, int j, PointF[] candlestick, RectangleF bounds)
			{
				float distance = DistanceToRectangle(point, bounds);
				// Uses <= so that on equal distance the later candle wins. A location inside a
				// body is expected to give a distance of 0.
				if (distance <= minDist)
				{
					minDist = distance;
					result = new HitResult(this, j, YData(i, j), Series[i]);
					result.Distance = distance;
				}
			});
			return result;
		}

		#endregion

		#region Highlighting

		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			// Highlight the hit point
			Series series = hitResult.Series;
			int index = hitResult.Index;

			if (series != null)
			{
				bool t = false;
				EnumVisibleCandlesticks(context, delegate (int i, int j, PointF[] candlestick, RectangleF bounds)
				{
					// Stops once the matching candle has been found, so the highlight and tooltip
					// are applied only once.
					if (t)
						return;

					if (this.Series[i] == series)
					{
						if (j == index)
						{
							t = true;
							if (this.ShowHighlight)
							{
#if MAUI || XAMARIN
								var pen = context.CreateHighlightPen();
#else
								using (var pen = context.CreateHighlightPen())
#endif
									context.Graphics.DrawRectangle(pen, bounds);
							}

							if (this.CanShowLabel(this.Series[i], LabelKinds.ToolTip) && this.ShowToolTips)
							{
								string ToolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
								if (string.IsNullOrEmpty(ToolTip))
									return;
								// The tooltip is anchored at the top-left corner of the body,
								// converted to root coordinates.
								PointD center = context.Component.LocalToRoot(new PointD(bounds.Left, bounds.Top));
								this.SetToolTip(ToolTip, center, context);
							}
						}
					}
				});
			}
		}

		#endregion

		#region Properties

		public int OpenDimension
		{
			set { openDimension = value; }
            get { return openDimension; }
		}

		public int CloseDimension
		{
			set { closeDimension = value; }
            get { return closeDimension; }
		}

		public int LowDimension
		{
			set { lowDimension = value; }
            get { return lowDimension; }
		}

		public int HighDimension
		{
			set { highDimension = value; }
            get { return highDimension; }
		}

		/// <summary>
		/// Gets or sets the width of the rendered candlesticks.
		/// </summary>
		/// <remarks>
		/// The property is measured in pixels.
		/// </remarks>
		public double CandlestickWidth
		{
			get { return candlestickWidth; }
			set
			{
				if (candlestickWidth != value)
				{
					candlestickWidth = value;
					OnPropertyChanged("CandlestickWidth");
				}
			}
		}

		#endregion
     

		#region Styling

		public Brush EffectiveFill(int seriesIndex, int dataIndex, RenderContext context)
		{
			// identify the topmost SeriesStyle with a valid Fill
            SeriesStyle defaultStyle = SearchStyle(a => a.Fill(seriesIndex, dataIndex) != null, context);
            // When no style supplies a fill, candles fall back to a white body.
            if (defaultStyle == null)
                return new SolidBrush(Color.White);

            return defaultStyle.Fill(seriesIndex, dataIndex);
		}

		#endregion
	}
}
