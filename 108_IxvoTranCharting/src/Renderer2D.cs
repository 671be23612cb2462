using IxvoTran.Charting.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Base class for most 2D series renderers.
    /// </summary>
	public class Renderer2D : SeriesRenderer
	{
        /// <summary>
        /// Kept in step with the subscriptions made by HookSeriesCollection; replacing it without
        /// going through the Series setter leaves handlers on the old collection.
        /// </summary>
        private ObservableCollection<Series> series;
        private List<Series> hookedSeries = new List<Series>();
        /// <summary>
        /// Tolerance handed to Axis.InRange when filtering unsorted points; MeasureDataRange resets
        /// it to zero on every measure pass.
        /// </summary>
        internal double rangeTolerance = 0;
		private Axis xAxis, yAxis;

        /// <summary>
        /// Constructs a Renderer2D instance.
        /// </summary>
        /// <param name="series">Series to be rendererd.</param>
        public Renderer2D(ObservableCollection<Series> series)
		{
            // A null argument becomes an empty collection, so the renderer never holds a null
            // series list from construction.
            if (series == null)
                series = new ObservableCollection<Series>();

            HookSeriesCollection(series);
            this.series = series;
		}

        /// <summary>
        /// Gets or sets the series to be rendered.
        /// </summary>
        public ObservableCollection<Series> Series
        {
            get { return series; }
            set
            {
                // Same-reference assignment is ignored, which avoids unhooking and rehooking the
                // same collection and raising a spurious change notification.
                if (series != value)
                {
                    // The old collection is unhooked before the field changes; otherwise its
                    // CollectionChanged and per-series subscriptions would keep this renderer
                    // alive and reacting.
                    UnhookSeriesCollection(series);
                    series = value;
                    HookSeriesCollection(series);

                    OnPropertyChanged("Series");
                }
            }
        }

        private void HookSeriesCollection(ObservableCollection<Series> series)
        {
            series.CollectionChanged += OnSeriesCollectionChanged;
            foreach (Series s in series)
                Subscribe(s);
            hookedSeries = new List<Series>(series);
        }

        private void UnhookSeriesCollection(ObservableCollection<Series> series)
        {
            series.CollectionChanged -= OnSeriesCollectionChanged;
            foreach (Series s in series)
                Unsubscribe(s);
        }

        /// <summary>
        /// Keeps per-series subscriptions matched to membership: removed series are unsubscribed
        /// before added ones are subscribed, then a data change is raised.
        /// </summary>
        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (Series old in hookedSeries)
                    Unsubscribe(old);
                foreach (Series s in series)
                    Subscribe(s);
            }
            if (args.OldItems != null)
            {
                foreach (Series old in args.OldItems)
                    Unsubscribe(old);
            }
            if (args.NewItems != null)
            {
                foreach (Series s in args.NewItems)
                    Subscribe(s);
            }
            hookedSeries = new List<Series>(series);

            OnSeriesDataChanged(this, args);
        }

        #region Point Enumeration

        protected delegate void ProcessPoint(int seriesIndex, int dataIndex, PointF point);
        protected delegate void ProcessPoints(int seriesIndex, int dataIndex, PointF point1, PointF point2);
        protected delegate void ProcessRange(int seriesIndex, List<PointF> points);

        protected void EnumVisiblePoints(RenderContext context, ProcessPoint process)
        {
            EnumVisiblePoints(context, true, process);
        }

        /// <summary>
        /// The primary axis follows the domain dimension: Y when YDomain is set, otherwise X. Range
        /// searches over sorted data run along this axis.
        /// </summary>
        internal Axis GetPrimaryAxis(RenderContext context)
        {
            return YDomain ? context.GetYAxis(this) : context.GetXAxis(this);
        }

        internal Axis GetSecondaryAxis(RenderContext context)
        {
            return YDomain ? context.GetXAxis(this) : context.GetYAxis(this);
        }

        internal bool IsDomainSorted(int index)
        {
            return YDomain ? YSorted(index) : XSorted(index);
        }

        internal double GetSeriesDomainMinimum(Series series)
        {
            return YDomain ? RangeCalculator.GetMinY(series) : RangeCalculator.GetMinX(series);
        }

        internal double GetSeriesDomainMaximum(Series series)
        {
            return YDomain ? RangeCalculator.GetMaxY(series) : RangeCalculator.GetMaxX(series);
        }

        protected double DomainData(int seriesIndex, int dataIndex)
        {
            return YDomain ?
                RangeCalculator.GetYValue(series[seriesIndex], dataIndex) :
                RangeCalculator.GetXValue(series[seriesIndex], dataIndex);
        }

        protected double ImageData(int seriesIndex, int dataIndex)
        {
            return YDomain ?
                RangeCalculator.GetXValue(series[seriesIndex], dataIndex) :
                RangeCalculator.GetYValue(series[seriesIndex], dataIndex);
        }

        /// <summary>
        /// Stored in RangeCalculator as a dimension index, 1 for Y and 0 for X; the change event
        /// fires only when the stored index actually changes.
        /// </summary>
        internal bool YDomain
        {
            get { return RangeCalculator.DomainDimension == 1; }
            set 
            {
                int domainDimension = value ? 1 : 0;
                if (RangeCalculator.DomainDimension != domainDimension)
                {
                    RangeCalculator.DomainDimension = domainDimension;
                    OnPropertyChanged("YDomain");
                }
            }
        }

        internal double GetDomainExtent(RenderContext context)
        {
            return YDomain ?
                context.Component.ActualHeight :
                context.Component.ActualWidth;
        }

        /// <summary>
        /// frontToBack false walks series from last to first, so callbacks that stop at the first
        /// match pick the topmost drawn series instead of the first.
        /// </summary>
        protected void EnumVisiblePoints(RenderContext context, bool frontToBack, ProcessPoint process)
        {
            if (series == null || series.Count < 1)
                return;

            Axis rangeAxis = GetPrimaryAxis(context);
            Axis xAxis = context.GetXAxis(this);
            Axis yAxis = context.GetYAxis(this);

            int pfirst = frontToBack ? 0 : series.Count - 1;
            int pEnd = frontToBack ? series.Count : -1;
            int pStep = frontToBack ? 1 : -1;

            for (int p = pfirst; p != pEnd; p += pStep)
            {
                Series s = series[p];
                bool isSorted = IsDomainSorted(p);
                
                // Binary range lookup is only used when the domain values are sorted; unsorted
                // series scan every point and test each one against the axis.
                int l = isSorted ? GetFirstInRange(p, context) : 0;
                int r = isSorted ? GetLastInRange(p, context) : s.Size - 1;

                // One extra point is taken on each side of the visible run, clamped to the data,
                // so lines leaving the plot edge still have their outer end point. For l = 5, r =
                // 9 and Size = 10 the loop covers indices 4 through 9.
                int xFirst = ((l - 1) > 0) ? (l - 1) : 0;
                int xEnd = ((r + 1) < s.Size) ? (r + 1) : s.Size - 1;

                for (int i = xFirst; i <= xEnd; ++i)
                {
                    double x = XData(p, i);
                    double y = YData(p, i);

                    // Sorted series are not tested point by point; the widened index range already
                    // limits them, so the two neighbours just outside the axis range are also
                    // passed on.
                    if (isSorted)
                        process(p, i, GetPixel(x, xAxis, y, yAxis, context.Component));
                    else if (rangeAxis.IsInRangeWithTolerance(YDomain ? y : x, rangeTolerance))
                        process(p, i, GetPixel(x, xAxis, y, yAxis, context.Component));
                }
            }
        }

        /// <summary>
        /// Calls back once per segment with its start and end pixels; dataIndex is the index of the
        /// segment's second point.
        /// </summary>
        protected void EnumVisiblePointPairs(RenderContext context, ProcessPoints process)
        {
            if (series == null || series.Count < 1)
                return;

            Axis xAxis = context.GetXAxis(this);
            Axis yAxis = context.GetYAxis(this);

            // For each series, display lines between all visible points.
            // An invisible point is included if at least one line will span to the next visible point.
            // For better performance we assume that all data points are sorted by x value.
            for (int s = 0; s < series.Count; ++s)
            {
                Series ser = series[s];
                // A series needs at least two points to form a segment.
                if (ser.Size < 2)
                    continue;

                bool isSorted = XSorted(s);
                // Unlike EnumVisiblePoints, this always searches along the X axis and checks
                // XSorted, while GetFirstInRange still picks the value by YDomain.
                int l = isSorted ? GetFirstInRange(s, xAxis) : 0;
                int r = isSorted ? GetLastInRange(s, xAxis) : (ser.Size - 1);

                int xFirst = ((l - 1) > 0) ? (l - 1) : 0;
                int xEnd = ((r + 1) < ser.Size) ? (r + 1) : ser.Size - 1;

                // pre-fetch coordinates of first data point
                double x1 = XData(s, xFirst);
                double y1 = YData(s, xFirst);

                for (int i = xFirst + 1; i <= xEnd; ++i)
                {
                    // pre-fetch coordinates of second data point
                    double x2 = XData(s, i);
                    double y2 = YData(s, i);

                    if (isSorted)
                        process(s, i, GetPixel(x1, xAxis, y1, yAxis, context.Component),
                            GetPixel(x2, xAxis, y2, yAxis, context.Component));
                    else
                    {
                        // An unsorted segment is kept if either end lies in the X range; a segment
                        // whose both ends are outside is dropped even if it passes through the
                        // visible area.
                        bool crosses = xAxis.InRange(x1) || xAxis.InRange(x2);
                        if (crosses)
                            process(s, i, GetPixel(x1, xAxis, y1, yAxis, context.Component),
                                GetPixel(x2, xAxis, y2, yAxis, context.Component));
                    }

                    // post-fetch coordinates of second data point
                    x1 = x2;
                    y1 = y2;
                }
            }
        }

        /// <summary>
        /// Collects each series' visible segments into one connected polyline and passes it to the
        /// callback once per series.
        /// </summary>
        protected void EnumVisibleRanges(RenderContext context, ProcessRange process)
        {
            if (series == null || series.Count < 1)
                return;

            Components.Component comp = context.Component;
            Axis xAxis = context.GetXAxis(this);
            Axis yAxis = context.GetYAxis(this);

            // For each series, display lines between all visible points.
            // An invisible point is included if at least one line will span to the next visible point.
            // For better performance we assume that all data points are sorted by x value.
            List<PointF> points = new List<PointF>();
            for (int s = 0; s < series.Count; ++s)
            {
                Series ser = series[s];
                if (ser.Size < 2)
                    continue;

                bool isSorted = XSorted(s);
                int l = isSorted ? GetFirstInRange(s, xAxis) : 0;
                int r = isSorted ? GetLastInRange(s, xAxis) : (ser.Size - 1);

                int xFirst = ((l - 1) > 0) ? (l - 1) : 0;
                int xEnd = ((r + 1) < ser.Size) ? (r + 1) : ser.Size - 1;

                // pre-fetch coordinates of first data point
                double x1 = XData(s, xFirst);
                double y1 = YData(s, xFirst);

                for (int i = xFirst + 1; i <= xEnd; ++i)
                {
                    // pre-fetch coordinates of second data point
                    double x2 = XData(s, i);
                    double y2 = YData(s, i);

                    if (isSorted)
                    {
                        // The start point is added only for the first kept segment; later segments
                        // add only their end point, so consecutive segments share vertices.
                        if (points.Count == 0)
                            points.Add(GetPixel(x1, xAxis, y1, yAxis, comp));
                        points.Add(GetPixel(x2, xAxis, y2, yAxis, comp));
                    }
                    else
                    {
                        bool crosses = xAxis.InRange(x1) || xAxis.InRange(x2);
                        if (crosses)
                        {
                            if (points.Count == 0)
                                points.Add(GetPixel(x1, xAxis, y1, yAxis, comp));
                            points.Add(GetPixel(x2, xAxis, y2, yAxis, comp));
                        }
                    }

                    // post-fetch coordinates of second data point
                    x1 = x2;
                    y1 = y2;
                }

                // A series with no kept segments produces no callback.
                if (points.Count > 0)
                    process(s, points);
                points.Clear();
            }
        }
        #endregion

        #region Conscutive Domain Dimension Values
        /// <summary>
        /// Measured extents start at +/- infinity so the first Math.Min or Math.Max in
        /// MeasureDataRange replaces them with real data.
        /// </summary>
        public override void StartMeasureData(RenderContext context)
        {
            base.StartMeasureData(context);

            Axis xAxis = context.GetXAxis(this);
            xAxis.MeasuredMinValue = double.PositiveInfinity;
            xAxis.MeasuredMaxValue = double.NegativeInfinity;

            Axis yAxis = context.GetYAxis(this);
            yAxis.MeasuredMinValue = double.PositiveInfinity;
            yAxis.MeasuredMaxValue = double.NegativeInfinity;
        }

        /// <summary>
        /// Returns positive infinity for an empty series list.
        /// </summary>
        internal double GetDomainMinimum()
        {
            double minValue = double.PositiveInfinity;
            foreach (Series s in Series)
                minValue = Math.Min(minValue, GetSeriesDomainMinimum(s));

            return minValue;
        }

        internal double GetDomainMaximum()
        {
            double maxValue = double.NegativeInfinity;
            foreach (Series s in Series)
                maxValue = Math.Max(maxValue, GetSeriesDomainMaximum(s));

            return maxValue;
        }

        public override IEnumerable<Series> EnumSeries()
        {
            return series;
        }
        #endregion

        /// <summary>
        /// Gets or sets axis bound to the X dimension of the data.
        /// </summary>
        public Axis XAxis
        {
            get { return this.xAxis; }
            set { this.xAxis = value; }
        }

        /// <summary>
        /// Gets or sets axis bound to the Y dimension of the data.
        /// </summary>
        public Axis YAxis
        {
            get { return this.yAxis; }
            set { this.yAxis = value; }
        }

        protected internal override void MeasureDataRange(RenderContext context)
        {
            base.MeasureDataRange(context);
            rangeTolerance = 0;

            // An empty series list leaves the measured extents at the infinities set by
            // StartMeasureData.
            if (Series == null || Series.Count == 0)
                return;

            Axis xAxis = context.GetXAxis(this);
            Axis yAxis = context.GetYAxis(this);

            foreach (Series s in Series)
            {
                // An explicit axis minimum or maximum disables measuring that bound; only bounds
                // left null are taken from the data.
                if (xAxis.MinValue == null)
                    xAxis.MeasuredMinValue = Math.Min(xAxis.MeasuredMinValue, RangeCalculator.GetMinX(s));
                if (xAxis.MaxValue == null)
                    xAxis.MeasuredMaxValue = Math.Max(xAxis.MeasuredMaxValue, RangeCalculator.GetMaxX(s));

                if (yAxis.MinValue == null)
                    yAxis.MeasuredMinValue = Math.Min(yAxis.MeasuredMinValue, RangeCalculator.GetMinY(s));
                if (yAxis.MaxValue == null)
                    yAxis.MeasuredMaxValue = Math.Max(yAxis.MeasuredMaxValue, RangeCalculator.GetMaxY(s));
            }
        }

        /// <summary>
        /// Starts at the power of ten at or above d and divides by ten until twice the result is no
        /// more than d. For d = 50 it starts at 100; 200 &gt; 50, then 20 &gt; 50 is false, so the
        /// result is 10.
        /// </summary>
        internal double GetNiceStep(double d)
        {
            double result = Math.Pow(10, Math.Ceiling(Math.Log10(d)));
            while (2 * result > d)
                result /= 10;

            return result;
        }

        /// <summary>
        /// Lowers the measured minimum of the secondary axis when no explicit minimum is set: it
        /// snaps to zero when the data is positive but close to zero, otherwise it subtracts two
        /// steps.
        /// </summary>
        internal void ExpandMeasuredMinimum(RenderContext context)
        {
            Axis dom = GetSecondaryAxis(context);
            if (dom.MinValue == null)
            {
                double dif = Math.Abs(dom.EffectiveMaxValue - dom.EffectiveMinValue);
                // A zero span yields no step, so a single-value range is left unchanged.
                if (dif > 0)
                {
                    double lower = GetNiceStep(dif);
                    if ((dom.EffectiveMinValue > 0) && (dom.EffectiveMinValue - 3 * lower) < 0)
                        dom.MeasuredMinValue = 0;
                    else
                        dom.MeasuredMinValue -= 2 * lower;
                }
            }
        }
		
		protected double XData(int seriesIndex, int dataIndex)
		{
			return RangeCalculator.GetXValue(series[seriesIndex], dataIndex);
		}

		protected double YData(int seriesIndex, int dataIndex)
		{
			return RangeCalculator.GetYValue(series[seriesIndex], dataIndex);
		}
		
		protected bool XSorted(int seriesIndex)
		{
			return RangeCalculator.IsXSorted(series[seriesIndex]);
		}

		protected bool YSorted(int seriesIndex)
		{
			return RangeCalculator.IsYSorted(series[seriesIndex]);
		}

		protected PointF GetPixel(int seriesIndex, int dataIndex, Axis xAxis, Axis yAxis,
			Components.Component component)
		{
			return GetPixel(
                XData(seriesIndex, dataIndex), xAxis,
                YData(seriesIndex, dataIndex), yAxis,
                component);
		}

		protected PointF GetPixel(double valueX, Axis xAxis, double valueY, Axis yAxis,
			Components.Component component)
		{
			double x = xAxis.MapValueToPixelX(valueX, component.ActualWidth);
			double y = yAxis.MapValueToPixelY(valueY, component.ActualHeight);

			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Indexes every series by the length of series[0], so all series must have at least that
		/// many points and the list must not be empty.
		/// </summary>
		protected double GetMaxXSum()
		{
			double maxSum = double.NegativeInfinity;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double sum = 0;
				foreach (Series s in series)
					sum += RangeCalculator.GetXValue(s, j);
				maxSum = Math.Max(maxSum, sum);
			}
			return maxSum;
		}

		protected double GetMaxYSum()
		{
			double maxSum = double.NegativeInfinity;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double sum = 0;
				foreach (Series s in series)
					sum += RangeCalculator.GetYValue(s, j);
				maxSum = Math.Max(maxSum, sum);
			}
			return maxSum;
		}

		/// <summary>
		/// Stacked upper bound: adds only the offsets at or above origin at each index. With origin
		/// 0 and values 3, -2, 4 the column sum is 7.
		/// </summary>
		protected double GetMaxXSumPositive(double origin)
		{
			double maxSum = origin;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double posSum = origin;
				foreach (Series s in series)
				{
					double pos = RangeCalculator.GetXValue(s, j) - origin;
					if (pos >= 0)
						posSum += pos;
				}

				if (posSum > maxSum)
					maxSum = posSum;
			}
			return maxSum;
		}

		/// <summary>
		/// Stacked lower bound: adds only the offsets below origin. With origin 0 and values 3, -2,
		/// -1 the column sum is -3.
		/// </summary>
		protected double GetMinXSumNegative(double origin)
		{
			double minSum = origin;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double negSum = origin;
				foreach (Series s in series)
				{
					double neg = RangeCalculator.GetXValue(s, j) - origin;
					if (neg < 0)
						negSum += neg;
				}

				if (negSum < minSum)
					minSum = negSum;
			}
			return minSum;
		}

		protected double GetMaxYSumPositive(double origin)
		{
			double maxSum = origin;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double posSum = origin;
				foreach (Series s in series)
				{
					double pos = RangeCalculator.GetYValue(s, j) - origin;
					if (pos >= 0)
						posSum += pos;
				}

				if (posSum > maxSum)
					maxSum = posSum;
			}
			return maxSum;
		}

		protected double GetMinYSumNegative(double origin)
		{
			double minSum = origin;
			for (int j = 0; j < series[0].Size; ++j)
			{
				double negSum = origin;
				foreach (Series s in series)
				{
					double neg = RangeCalculator.GetYValue(s, j) - origin;
					if (neg < 0)
						negSum += neg;
				}

				if (negSum < minSum)
					minSum = negSum;
			}
			return minSum;
		}

		/// <summary>
		/// Chooses X or Y values by YDomain and searches them on the primary axis from the context.
		/// </summary>
		protected int GetFirstInRange(int s, RenderContext context)
		{
            Axis axis = GetPrimaryAxis(context);
            SeriesRangeCalculator.ValueSelector da = YDomain ? (SeriesRangeCalculator.ValueSelector)RangeCalculator.GetYValue : RangeCalculator.GetXValue;
            return RangeCalculator.FindFirstInRange(series[s], axis, da);
		}

		protected int GetLastInRange(int s, RenderContext context)
		{
            Axis axis = GetPrimaryAxis(context);
            SeriesRangeCalculator.ValueSelector da = YDomain ? (SeriesRangeCalculator.ValueSelector)RangeCalculator.GetYValue : RangeCalculator.GetXValue;
            return RangeCalculator.FindLastInRange(series[s], axis, da);
		}

        /// <summary>
        /// The axis is supplied by the caller while the value dimension still follows YDomain, so
        /// the two must agree for the result to be meaningful.
        /// </summary>
        protected int GetFirstInRange(int s, Axis axis)
        {
            SeriesRangeCalculator.ValueSelector da = YDomain ? (SeriesRangeCalculator.ValueSelector)RangeCalculator.GetYValue : RangeCalculator.GetXValue;
            return RangeCalculator.FindFirstInRange(series[s], axis, da);
        }

        protected int GetLastInRange(int s, Axis axis)
        {
            SeriesRangeCalculator.ValueSelector da = YDomain ? (SeriesRangeCalculator.ValueSelector)RangeCalculator.GetYValue : RangeCalculator.GetXValue;
            return RangeCalculator.FindLastInRange(series[s], axis, da);
        }

        /// <summary>
        /// A hit from the base class wins. Otherwise the first visible point within 4 pixels is
        /// taken, and later points are skipped.
        /// </summary>
        public override HitResult HitTest(RenderContext context, PointD location)
        {
            HitResult result = base.HitTest(context, location);
            if (result != null)
                return result;

            EnumVisiblePoints(context, (s, p, pt) => 
            { 
                if (result != null) return;
                if (Utilities.Distance((PointF)location, pt) <= 4)
                    result = new HitResult(this, p, YData(s, p), Series[s]);    
            });

            return result;
        }

        public override HitResult NearestElement(RenderContext context, PointD location)
        {
            // With <=, a tie goes to the point enumerated last.
            float nearest = float.MaxValue;
            HitResult result = null;

            EnumVisiblePoints(context, (s, p, pt) =>
            {
                float d = Utilities.Distance((PointF)location, pt);
                if (d <= nearest)
                {
                    nearest = d;
                    result = new HitResult(this, p, YData(s, p), Series[s]);
                    result.Distance = d;
                }
            });
            
            return result;
        }

        protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

            Series series = hitResult.Series;
            int index = hitResult.Index;

            if (series != null)
            {
                bool labelDisplayed = false;
                // Scans only visible points, so a hit whose point is outside the axis range draws
                // no highlight or tooltip.
                EnumVisiblePoints(context, (s, p, pt) =>
                {
                    if (labelDisplayed)
                        return;

                    if (Series[s] == series)
                    {
                        if (p == index)
                        {
                            labelDisplayed = true;

                            if (ShowHighlight)
                            {
#if MAUI || XAMARIN
                                Pen p1 = context.CreateHighlightPen();
#else
                                using (Pen p1 = context.CreateHighlightPen())
#endif
                                    context.Graphics.DrawArc(p1, new RectangleF(
                                        pt.X - 5, pt.Y - 5,
                                        10, 10), 0, 360);
                            }

                            // Tooltip coordinates are converted from component-local space to root
                            // space before being shown.
                            if (CanShowLabel(Series[s], LabelKinds.ToolTip) && ShowToolTips)
                            {
                                string toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
                                if (!string.IsNullOrEmpty(toolTip))
                                {
                                    PointD rootPt = context.Component.LocalToRoot((PointD)pt);
                                    SetToolTip(toolTip, rootPt, context);
                                }
                            }
                        }
                    }
                });
            }
        }

        internal float GetCenterX(RectangleF rect)
        {
            return (float)(rect.Left + rect.Right) / 2;
        }

        internal float GetCenterY(RectangleF rect)
        {
            return (float)(rect.Top + rect.Bottom) / 2;
        }
    }
}
