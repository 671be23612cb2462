/*
 * Implements a bar chart on top of AxesChart: the raw series in Data are bound into xData
 * (vertical bars) or yData (horizontal bars) as doubles with empty items filled, and the label
 * lists become per-series string rows. Axis length and the actual bar width and gaps come from
 * bar, cluster and gap counts that depend on BarType, BarSeriesLayout and any zoomed index range.
 * ClearCalculatedFields must run before DrawAxesNotchers, because it creates the axes measurer
 * that drawing, label placement and the ChartMeasurer properties read. Bars held in ptBars drive
 * zooming, hit testing and value dragging, and Clone and the XML methods carry the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a chart in which data values are displayed as vertical or horizontal bars.
    /// </summary>
    /// <seealso cref="Chart"/>
    /// <seealso cref="AxesChart"/>
    public class BarChart : AxesChart
    {
        #region Fields

        /// <summary>
        /// Chooses between the Single, Clustered and Groups layouts, each in a 2D and a 3D form.
        /// Together with barSeriesLayout it selects which branch the cluster-count methods take and
        /// whether SetBarsQuantityByCluster stacks values.
        /// </summary>
        private BarType barType;
        /// <summary>
        /// Requested bar thickness, default 15. It is used unchanged unless a fixed axis length is
        /// too short for all bars, in which case calculatedBarWidth is shrunk instead.
        /// </summary>
        private float barWidth;
        /// <summary>
        /// Requested gap between neighbouring bars, default 5. It applies only when the axis length
        /// is computed automatically; with a fixed axis length the leftover space sets
        /// calculatedDistBtwBars.
        /// </summary>
        private float distBtwBars;
        private LabelType topLabelType;
        /// <summary>
        /// User-supplied top label texts, one inner list per series. They are read only when
        /// TopLabelType is CustomText, and BindBarLabels turns them into topLabelsData.
        /// </summary>
        private IList topLabels;
        /// <summary>
        /// Per-series rows of top label strings, padded with "" or trimmed to the length of the
        /// bound series. It is replaced by a new list in ClearCalculatedFields and rebuilt in
        /// BindBarLabels.
        /// </summary>
        internal ArrayList topLabelsData;
        private float topLabelOffset;
        private float topLabelRotAngle;
        internal ArrayList m_clusterLabelsData;
        private Border topLabelBorder;
        /// <summary>
        /// Explicitly set outline pen for top labels. When it is empty, the topLabelOutline
        /// property falls back to the theme and then to a black pen.
        /// </summary>
        private IxvoTran.Drawing.Pen m_topLabelOutline;
        /// <summary>
        /// Explicitly set background brush for top labels. When it is empty, the topLabelBackground
        /// property falls back to the theme and then to a light blue brush.
        /// </summary>
        private IxvoTran.Drawing.Brush m_topLabelBackground;
        private float topLabelMargin;
        private LabelType innerLabelType;
        private StringAlignment innerLabelAlignment;
        /// <summary>
        /// User-supplied inner label texts, one inner list per series. They are only consulted when
        /// InnerLabelType is CustomText.
        /// </summary>
        private IList innerLabels;
        /// <summary>
        /// Per-series inner label strings, sized to the bound series by BindBarLabels and reset to
        /// a new list in ClearCalculatedFields.
        /// </summary>
        internal ArrayList innerLabelsData;
        private Border innerLabelBorder;
        private IxvoTran.Drawing.Pen m_innerLabelOutline;
        private IxvoTran.Drawing.Brush m_innerLabelBackground;
        private float innerLabelMargin;
        /// <summary>
        /// Cluster labels. The constructor and ClearCalculatedFields also use its item count as the
        /// initial capacity of barsDraggableHashMap.
        /// </summary>
        private ArrayList clusterLabels;
        /// <summary>
        /// Tension of cylinder bars; the constructor sets it to 30.
        /// </summary>
        private int cylinderTension;
        private bool cylinder;
        /// <summary>
        /// Raw series values as set through Data. BindXAxesData and BindYAxesData treat each
        /// element as a list of values, SetBarsQuantityByCluster sums them for stacks, and
        /// updateData writes dragged values back into them.
        /// </summary>
        private ArrayList data;
        /// <summary>
        /// Bar thickness actually used for layout. CalculateAxisLength fills it and
        /// ClearCalculatedFields sets it back to 0.
        /// </summary>
        internal float calculatedBarWidth;
        /// <summary>
        /// Gap between bars actually used for layout. CalculateAxisLength fills it; when there are
        /// no between-bar gaps it keeps its earlier value, which is 0 after ClearCalculatedFields.
        /// </summary>
        internal float calculatedDistBtwBars;
        /// <summary>
        /// Laid-out bars, each read for LayoutRect, DataIndex, SeriesIndex, F and Value. Zoom, the
        /// hit tests and the drag helpers search it in list order.
        /// </summary>
        internal ArrayList ptBars;
        /// <summary>
        /// Null after construction. ClearCalculatedFields assigns the X or Y cluster-label measurer
        /// based on Horizontal, and DrawAxesNotchers and the ChartMeasurer properties dereference
        /// it.
        /// </summary>
        private ClusterLabelsAxesMeasurer m_axesMeasurer;
        private BarChartSpaceCalculator barChartSpaceCalculator;
        /// <summary>
        /// An ArrayList recreated with a capacity equal to clusterLabels.Count in the constructor
        /// and in ClearCalculatedFields.
        /// </summary>
        internal ArrayList barsDraggableHashMap;
        private BarSeriesLayout barSeriesLayout;
        /// <summary>
        /// Positions the top, inner and axis labels; DrawAxesNotchers calls SetHorizLabels or
        /// SetVertLabels on it.
        /// </summary>
        internal BarChartMeasurer barChartMeasurer;
        /// <summary>
        /// Single delegate instance returned by GetChartDelegate; it also places the inner and top
        /// labels during drawing.
        /// </summary>
        internal BarChartDelegate barChartDelegate;
        /// <summary>
        /// Number format for inner label values. Its companion innerLabelCustomFormat defaults to
        /// "0.0000".
        /// </summary>
        private NumberFormat innerLabelFormat;
        private string innerLabelCustomFormat;
        private NumberFormat topLabelFormat;
        private string topLabelCustomFormat;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BarChart"/> class.
        /// </summary>
        /// <param name="type">
        /// A <see cref="BarType"/> value, specifying the bar chart layout.
        /// </param>
        public BarChart(BarType type)
            : base()
        {
            // Registers the chart kind before the bar defaults are set. The defaults give both
            // label types Empty, so no bar labels are bound or drawn until a type is chosen.
            SetChartType(ChartTypes.Bar);
            barType = type;
            cylinder = false;
            barWidth = 15;
            distBtwBars = 5;
            calculatedDistBtwBars = 0;
            calculatedBarWidth = 0;
            cylinderTension = 30;
            topLabelType = LabelType.Empty;
            topLabelOffset = 5;
            topLabelRotAngle = 0;
            topLabelFormat = NumberFormat.Fixed_point;
            topLabelCustomFormat = "0.0000";
            // Label containers start empty. BindBarLabels can therefore iterate TopLabels and
            // InnerLabels safely even when no texts were ever assigned.
            topLabels = new ArrayList();
            topLabelsData = new ArrayList();
            m_clusterLabelsData = new ArrayList();
            topLabelBorder = Border.None;
            topLabelOutline = Chart.EmptyPen;
            topLabelBackground = Chart.EmptyBrush;
            topLabelMargin = 3;
            innerLabelType = LabelType.Empty;
            innerLabelFormat = NumberFormat.Fixed_point;
            innerLabelCustomFormat = "0.0000";
            innerLabelAlignment = StringAlignment.Center;
            innerLabels = new ArrayList();
            innerLabelsData = new ArrayList();
            innerLabelBorder = Border.None;
            innerLabelOutline = Chart.EmptyPen;
            innerLabelBackground = Chart.EmptyBrush;
            innerLabelMargin = 3;
            clusterLabels = new ArrayList(1);
            ptBars = new ArrayList();
            data = new ArrayList();
            // The helper objects are built with this chart. The axes measurer is not among them
            // and stays null until ClearCalculatedFields runs.
            barChartSpaceCalculator = new BarChartSpaceCalculator(this);
            barChartMeasurer = new BarChartMeasurer(this);
            barChartDelegate = new BarChartDelegate(this);
            barSeriesLayout = BarSeriesLayout.InRow;

            // clusterLabels was created just above with no items, so the capacity passed here is
            // 0.
            barsDraggableHashMap = new ArrayList(
                clusterLabels.Count);

			// Shared segment list, also used by the base chart. DrawAxesNotchers clears it once
			// the bars are drawn.
			segmentData = new ArrayList();
        }

        #endregion

        #region Reset theme properties

        /// <summary>
        /// Clears only the explicitly set label pens and brushes of this class after the base
        /// reset. Writing EmptyBrush and EmptyPen through the private properties makes their
        /// getters fall back to the current theme and then to black pens and light blue brushes.
        /// </summary>
        internal override void ResetThemableElements()
        {
            base.ResetThemableElements();

            topLabelBackground = Chart.EmptyBrush;
            topLabelOutline = Chart.EmptyPen;

            innerLabelBackground = Chart.EmptyBrush;
            innerLabelOutline = Chart.EmptyPen;
        }

		/// <summary>
		/// Resets the theme properties of the chart to their default values.
		/// </summary>
		public override void ResetThemeProperties()
		{
			// The base reset runs first. The explicit call then clears the bar label colours
			// through the override above.
			base.ResetThemeProperties();

			ResetThemableElements();
		}

        #endregion

        #region Create chart

        /// <summary>
        /// Returns a new BarChart of the same BarType with default settings. No other field of this
        /// instance is carried over here.
        /// </summary>
        protected override Chart CreateChart()
        {
            return new BarChart(barType);
        }

        #endregion

        #region Chart delegate

        /// <summary>
        /// Always hands out the one delegate built in the constructor, so state it keeps lives for
        /// the whole chart.
        /// </summary>
        internal override AxesChartDelegate GetChartDelegate()
        {
            return barChartDelegate;
        }

        #endregion

        #region Clear calculated values

        /// <summary>
        /// Clears the values calculated by the chart.
        /// </summary>
        internal override void ClearCalculatedFields()
        {
            // Fresh lists are assigned instead of calling Clear, so any list obtained earlier
            // keeps its contents while the next layout pass fills the new ones.
            ptBars = new ArrayList();
            topLabelsData = new ArrayList();
            innerLabelsData = new ArrayList();

            calculatedBarWidth = 0;
            calculatedDistBtwBars = 0;

            // Vertical bars put cluster labels along the X axis and horizontal bars along the Y
            // axis. Because the measurer is only created here, this method must run before
            // DrawAxesNotchers or ChartMeasurer is used.
            if (!Horizontal)
                m_axesMeasurer = new ClusterLabelsXAxesMeasurer(this);

            else
                m_axesMeasurer = new ClusterLabelsYAxesMeasurer(this);


            // Recreated empty on every recalculation, with its capacity taken from the current
            // number of cluster labels.
            barsDraggableHashMap = new ArrayList(
                clusterLabels.Count);
        }

        #endregion

        #region Draw axes notchers

        /// <summary>
        /// Fixes the drawing order of a bar chart after the base axes are drawn. Axis labels are
        /// measured before bar positions are computed, grid lines and the plot background go under
        /// the bars, and label positions are set after the bars exist. In 2D the axis lines are
        /// painted last so bars never cover them.
        /// </summary>
        internal override void DrawAxesNotchers()
        {
            base.DrawAxesNotchers();

            // Measures and draws the cluster labels first; the bar position calculation on the
            // next line follows it.
            m_axesMeasurer.DrawLabels();
            barChartSpaceCalculator.CalculateBarPositions();

            // Grid lines are drawn before the bars so the bars paint over them.
            if (gridType != GridType.None)
                DrawBarsGridLines();

            PrepareBarsDrawing();

			// With a plot area brush set, the background is painted here, after the grid lines and
			// before the bars.
			if (PlotAreaBrush != null)
				drawPlotAreaBackground(true);

            // The series renderer draws the bars.
            seriesRenderer.DrawBars();

			// Segment data is emptied once the bars are drawn, so the next pass starts with an
			// empty list.
			segmentData.Clear();

            // In zoom or scroll mode, lines are drawn along the plot area edge after the bars.
            if (ZoomMode || ScrollMode)
                DrawLinesOnPlotAreaEdge();

            // Label positions depend on orientation: horizontal bars use SetHorizLabels, vertical
            // bars SetVertLabels.
            if (Horizontal)
                barChartMeasurer.SetHorizLabels();

            else
                barChartMeasurer.SetVertLabels();

            if (ZoomMode || ScrollMode)
            {
                // Axis data is clipped to the visible range only while zooming or scrolling.
                ClipAxesData();
            }

            // Inner and top labels are set only when their type is not Empty; inner labels come
            // first.
            if (InnerLabelType != LabelType.Empty)
                barChartDelegate.SetInnerLabels();

            if (TopLabelType != LabelType.Empty)
                barChartDelegate.SetTopLabels();

            // Only in 2D (depth3DSpace at or below 0) are the axis lines redrawn over the bars. A
            // temporary GDI pen is created from AxisPen and disposed at the end of this block.
            if (depth3DSpace <= 0)
            {
                Pen tempPen = AxisPen.CreateGdiPen();

                // Draws the X axis from its start point to the right by xAxisLengthCalc pixels.
                this.bmpContext.DrawLine(
                    tempPen,
                    XAxis_StartCoord.X, XAxis_StartCoord.Y,
                    XAxis_StartCoord.X + xAxisLengthCalc, XAxis_StartCoord.Y);

                // Draws the Y axis from its start point in the positive Y direction by
                // yAxisLengthCalc.
                this.bmpContext.DrawLine(
                    tempPen,
                    YAxis_StartCoord.X, YAxis_StartCoord.Y,
                    YAxis_StartCoord.X, YAxis_StartCoord.Y + yAxisLengthCalc);

                // The secondary Y axis, when enabled, is drawn with the same length as the primary
                // one.
                if (y2Axis)
                {
                    this.bmpContext.DrawLine(
                        tempPen,
                        y2Axis_StartCoord.X, y2Axis_StartCoord.Y,
                        y2Axis_StartCoord.X, y2Axis_StartCoord.Y + yAxisLengthCalc);
                }

                tempPen.Dispose();
            }
        }

        #endregion

        #region Hit-testing methods

        /// <summary>
        /// Determines if a specified point is inside a chart bar.
        /// </summary>
        /// <param name="x">The horizontal coordinate of the mouse click.</param>
        /// <param name="y">The vertical coordinate of the mouse click.</param>
        public Bar HitTestBar(int x, int y)
        {
            // Uses the general hit test. A result that is not a Bar becomes null through the as
            // cast, so callers get only bars or null.
            ChartElement hitEl = HitTest(x, y);

            if (hitEl != null)
                return hitEl as Bar;
            else
                return null;
        }

        /// <summary>
        /// Determines if a specified point is inside a chart bar.
        /// </summary>
        /// <param name="x">The horizontal coordinate of the mouse click.</param>
        /// <param name="y">The vertical coordinate of the mouse click.</param>
        public override ChartElement HitTest(int x, int y)
        {
            // The base hit test runs first. The element returned comes from a bar drill-down
            // tester created for this call, which checks horizontal or vertical bars depending on
            // orientation and may return null.
            ChartElement drillLevel = base.HitTest(x, y);

            BarChartDrillDownHitTester barChartDrillDownHitTester =
                new BarChartDrillDownHitTester(this);

            if (Horizontal)
                return barChartDrillDownHitTester.HitTestHorizBars();
            else
                return barChartDrillDownHitTester.HitTestVertBars();
        }

        #endregion

        #region ZoomMode control

        /// <summary>
        /// Zooms into the parts of the chart contained in a selection rubber band.
        /// </summary>
        /// <param name="selectionStart">The first corner of the rubber band.</param>
        /// <param name="selectionEnd">Its opposite corner.</param>
        public override void Zoom(Point selectionStart, Point selectionEnd)
        {
            // Collects the DataIndex of every bar touching the selection band, across all series,
            // so duplicates from several series are possible.
            ArrayList dataIndexHolder = new ArrayList();

            foreach (Bar bar in ptBars)
            {
                // The band is the same for every bar, because it only depends on the selection
                // corners and the axis geometry.
                RectangleF selectionRect = new RectangleF();

                if (Horizontal)
                {
                    // For horizontal bars the band covers the whole X axis and only the selected Y
                    // range. For example, start Y 120 and end Y 80 give top 80 and height 40.
                    selectionRect = new RectangleF(XAxis_StartCoord.X,
                        Math.Min(selectionStart.Y, selectionEnd.Y), xAxisLengthCalc,
                        Math.Abs(selectionEnd.Y - selectionStart.Y));
                }
                else
                {
                    // For vertical bars the band covers the whole Y axis and only the selected X
                    // range; Min and Abs make the corner order irrelevant.
                    selectionRect = new RectangleF(Math.Min(selectionStart.X, selectionEnd.X),
                        YAxis_StartCoord.Y,
                        Math.Abs(selectionEnd.X - selectionStart.X),
                        yAxisLengthCalc);
                }

                // A bar that only partly overlaps the band still counts.
                if (bar.LayoutRect.IntersectsWith(selectionRect))
                    dataIndexHolder.Add(bar.DataIndex);
            }

            // After sorting, the first and last entries are the smallest and largest data index
            // hit; duplicates do not affect them. Indices 5, 3, 5, 7 give StartDataIndex 3 and
            // EndDataIndex 7.
            dataIndexHolder.Sort();

            // If no bar intersects the band, the indices and ZoomMode are left unchanged.
            if (dataIndexHolder.Count > 0)
            {
                StartDataIndex = (int)dataIndexHolder[0];
                EndDataIndex = (int)dataIndexHolder[dataIndexHolder.Count - 1];

                ZoomMode = true;
            }
        }

        #endregion

        #region Draggable points methods

        /// <summary>
        /// Checks if a given point is placed inside bar.
        /// </summary>
        public override bool ContainsPoint(PointF point)
        {
            // True when the point lies in the drag strip of any bar, using the same test as
            // getBarOnPoint.
            Bar bar = getBarOnPoint(point);

            if (bar != null)
                return true;

            return false;
        }

        /// <summary>
        /// Gets the rectangle that bounds an area around the bar outline within which a dragging action is initiated (cursor must be inside the rectangle). The area is represented as group of primitive structs for performance optimization reasons.
        /// </summary>
        public List<RectangleF> GetBarsDraggableArea()
        {
            // Builds one strip per bar around its value end, the edge that moves when the bar is
            // dragged, extended by HitTestOffset on every side. The geometry matches
            // getBarOnPoint, so a change to one must be made in the other.
            List<RectangleF> rects = new List<RectangleF>();

            foreach (Bar bar in ptBars)
            {
                // For horizontal bars, LayoutRect.Width is used as the extent along Y and
                // LayoutRect.Height as the extent along X.
                if (Horizontal)
                {
                    // For a non-negative horizontal bar, the strip surrounds the right end at Left
                    // + Height. With Left 50, Height 100, Top 20, Width 15 and offset 3 this gives
                    // l 147, r 153, t 17, b 38.
                    if (bar.F >= 0)
                    {
                        float t = bar.LayoutRect.Top - HitTestOffset;
                        float b = bar.LayoutRect.Top + bar.LayoutRect.Width 
                            + HitTestOffset;
                        float l = bar.LayoutRect.Left + bar.LayoutRect.Height 
                            - HitTestOffset;
                        float r = bar.LayoutRect.Left + bar.LayoutRect.Height 
                            + HitTestOffset;

                        rects.Add(RectangleF.FromLTRB(l, t, r, b));
                    }
                    else
                    {
                        // For a negative horizontal bar, the strip surrounds the left edge at
                        // Left.
                        float t = bar.LayoutRect.Top - HitTestOffset;
                        float b = bar.LayoutRect.Top + bar.LayoutRect.Width
                            + HitTestOffset;
                        float l = bar.LayoutRect.Left - HitTestOffset;
                        float r = bar.LayoutRect.Left + HitTestOffset;

                        rects.Add(RectangleF.FromLTRB(l, t, r, b));
                    }
                }
                else
                {
                    // For a non-negative vertical bar, the strip runs across the top edge. With
                    // Top 40, Left 10, Right 25 and offset 3 it spans 7 to 28 horizontally and 37
                    // to 43 vertically.
                    if (bar.F >= 0)
                    {
                        float l = bar.LayoutRect.Left - HitTestOffset;
                        float r = bar.LayoutRect.Right + HitTestOffset;
                        float t = bar.LayoutRect.Top - HitTestOffset;
                        float b = bar.LayoutRect.Top + HitTestOffset;

                        rects.Add(RectangleF.FromLTRB(l, t, r, b));
                    }
                    else
                    {
                        // For a negative vertical bar, the strip runs across the bottom edge.
                        float l = bar.LayoutRect.Left - HitTestOffset;
                        float r = bar.LayoutRect.Right + HitTestOffset;
                        float t = bar.LayoutRect.Bottom - HitTestOffset;
                        float b = bar.LayoutRect.Bottom + HitTestOffset;

                        rects.Add(RectangleF.FromLTRB(l, t, r, b));
                    }
                }
            }

            return rects;
        }

        /// <summary>
        /// Determines which bar is located in a given position.
        /// </summary>
        private Bar getBarOnPoint(PointF point)
        {
            // Returns the first bar, in ptBars order, whose drag strip contains the point, or null
            // if none does. Comparisons are strict, so a point exactly on a strip border is
            // outside.
            foreach (Bar bar in ptBars)
            {
                // The four branches repeat the rectangles of GetBarsDraggableArea as inline
                // comparisons: value end on the right, left, top or bottom depending on
                // orientation and sign of F.
                if (this.Horizontal)
                {
                    if (bar.F >= 0)
                    {
                        if (bar.LayoutRect.Top - HitTestOffset < point.Y
                            && bar.LayoutRect.Top + bar.LayoutRect.Width + HitTestOffset > point.Y
                            && bar.LayoutRect.Left + bar.LayoutRect.Height - HitTestOffset < point.X
                            && bar.LayoutRect.Left + bar.LayoutRect.Height + HitTestOffset > point.X)
                            return bar;
                    }
                    else
                    {
                        if (bar.LayoutRect.Top - HitTestOffset < point.Y
                            && bar.LayoutRect.Top + bar.LayoutRect.Width + HitTestOffset > point.Y
                            && bar.LayoutRect.Left - HitTestOffset < point.X
                            && bar.LayoutRect.Left + HitTestOffset > point.X)
                            return bar;
                    }
                }
                else
                {
                    if (bar.F >= 0)
                    {
                        if (bar.LayoutRect.Left - HitTestOffset < point.X
                            && bar.LayoutRect.Right + HitTestOffset > point.X
                            && bar.LayoutRect.Top - HitTestOffset < point.Y
                            && bar.LayoutRect.Top + HitTestOffset > point.Y)
                            return bar;
                    }
                    else
                    {
                        if (bar.LayoutRect.Left - HitTestOffset < point.X
                            && bar.LayoutRect.Right + HitTestOffset > point.X
                            && bar.LayoutRect.Bottom - HitTestOffset < point.Y
                            && bar.LayoutRect.Bottom + HitTestOffset > point.Y)
                            return bar;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the information about the bar that the cursor is placed on.
        /// </summary>
        /// <param name="oldPoint">The place of the cursor in time of mouse down</param>
        /// <param name="newPoint">The place of the cursor in time of mouse up.</param>
        /// <param name="dataIndex">Item index in the associated data point series.</param>
        /// <param name="seriesIndex">Index of the associated data point series.</param>
        /// <param name="newValue">New value to be calculated by the chart.</param>
        /// <param name="oldValue">Current value.</param>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public void getEventData(PointF oldPoint, PointF newPoint,
            ref int dataIndex, ref int seriesIndex,
            ref double newValue, ref double oldValue)
        {
            // The bar is found from the mouse-down point. If none is there, every ref argument
            // keeps the value the caller passed in.
            Bar bar = this.getBarOnPoint(oldPoint);

            if (bar == null)
                return;

            // adjust bar location in 3-D space
            // otherwise delta for 3-D charts would point to the wrong element

            if (depth3DSpace > 0)
            {
                // Horizontal negative bar: the new X is moved by the distance from the bar's right
                // end to the Y axis. With Left 80, Height 40 and the axis at 150, deltaWidth is
                // -30 and X grows by 30.
                if (this.Horizontal && bar.F < 0)
                {
                    float deltaWidth = bar.LayoutRect.Left + bar.LayoutRect.Height
                        - this.YAxis_StartCoord.X;

                    newPoint.X -= deltaWidth;
                }
                else
                {
                    if (this.Horizontal)
                    {
                        // Horizontal non-negative bar: the new X is reduced by the distance from
                        // the Y axis to the bar's left edge.
                        float realX = bar.LayoutRect.Left - this.YAxis_StartCoord.X;
                        newPoint.X = newPoint.X - realX;

                    }
                    else
                    {
                        if (bar.F < 0)
                        {
                            // Vertical negative bar: the new Y is increased by the distance from
                            // the bar's top to the X axis.
                            float realY = this.XAxis_StartCoord.Y
                                - bar.LayoutRect.Top;

                            newPoint.Y += realY;
                        }
                        else
                        {
                            // Vertical non-negative bar: the new Y is increased by the distance
                            // from the bar's bottom (Top + Height) to the X axis. With axis Y 300,
                            // Top 100 and Height 150 this adds 50.
                            float realY = this.XAxis_StartCoord.Y
                                - bar.LayoutRect.Top - bar.LayoutRect.Height;

                            newPoint.Y = newPoint.Y + realY;
                        }
                    }
                }
            }

            // newPoint is a value-type parameter, so the shifts above only affect these
            // conversions and never the caller's point. Both coordinates are converted, but only
            // one becomes the new value.
            double newPosX = TransformPixelToXGraphicsValue(newPoint.X);
            double newPosY = TransformPixelToYGraphicsValue(newPoint.Y);

            // in horizontal chart bars are represented vertically 
            // so value is calculated by X-axis

            if (Horizontal)
                newValue = newPosX;
            else
                newValue = newPosY;

            // The bar supplies the indices and its current value, so the caller can compare
            // oldValue with newValue.
            dataIndex = bar.DataIndex;
            seriesIndex = bar.SeriesIndex;
            oldValue = bar.Value;
        }

        /// <summary> 
        /// Changes the value of a data item value.
        /// </summary>
        /// <param name="seriesIndex">Index of the associated data point series.</param>
        /// <param name="dataIndex">Item index in the associated data point series.</param>
        /// <param name="newValue">New value to be assigned.</param>
        /// <param name="axisType">The axis to be updated.</param>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public override void updateData(int seriesIndex,
            int dataIndex, Double newValue, AxisType axisType)
        {
            // Negative indices and a series index beyond Data leave the data unchanged.
            if (seriesIndex < 0 || dataIndex < 0)
                return;

            if (Data.Count <= seriesIndex)
                return;

            // The series is taken from the raw Data list, so the new value reaches xData or yData
            // only when BindXAxesData or BindYAxesData reads Data again.
            ArrayList calcData = Data[seriesIndex] as ArrayList;

            // An item index past the end of the series is ignored.
            if (calcData.Count <= dataIndex)
                return;

            // Both orientation branches store newValue at the same position; the horizontal one
            // returns right after it.
            if (Data.Count > seriesIndex)
            {
                if (Horizontal)
                {
                    calcData[dataIndex] = newValue;

                    return;
                }
                else
                {
                    if (!Horizontal)
                        calcData[dataIndex] = newValue;
                }

            }
        }

        /// <summary>
        /// Gets a value indicating if a bar is placed at a given point.
        /// </summary>
        /// <param name="point">Mouse location in the chart.</param>
        /// <returns>Point value for previous bar.</returns>
        public override PointF? getPrevPoint(Point point)
        {
            // Returns one end of the dragged edge of the bar under the point, or null when no bar
            // is there. getNextPoint returns the other end.
            Bar bar = this.getBarOnPoint(point);
            if (bar != null)
            {
                if (this.Horizontal)
                {
                    // Horizontal non-negative bar: the lower end of its right edge, at (Left +
                    // Height, Top + Width).
                    if (bar.F >= 0)
                        return new PointF(bar.LayoutRect.Left + bar.LayoutRect.Height,
                            bar.LayoutRect.Top + bar.LayoutRect.Width);
                    else
                        return new PointF(bar.LayoutRect.Left,
                            bar.LayoutRect.Top + bar.LayoutRect.Width);
                }
                else
                {
                    // Vertical bars: the left end of the top edge when the value is non-negative,
                    // otherwise the left end of the bottom edge.
                    if (bar.F >= 0)
                        return new PointF(bar.LayoutRect.Left,
                            bar.LayoutRect.Top);
                    else
                        return new PointF(bar.LayoutRect.Left,
                            bar.LayoutRect.Bottom);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating if a bar is placed at a given point.
        /// </summary>
        /// <param name="point">Mouse location in the chart.</param>
        /// <returns>Point value for next bar.</returns>
        public override PointF? getNextPoint(Point point)
        {
            // Counterpart of getPrevPoint, giving the other endpoint of the same edge, or null
            // when no bar is at the point.
            Bar bar = this.getBarOnPoint(point);
            if (bar != null)
            {
                if (this.Horizontal)
                {
                    // Horizontal bars: the upper end of the value edge, at Left + Height for
                    // non-negative and at Left for negative values.
                    if (bar.F >= 0)
                        return new PointF(bar.LayoutRect.Left + bar.LayoutRect.Height,
                            bar.LayoutRect.Top);
                    else
                        return new PointF(bar.LayoutRect.Left, bar.LayoutRect.Top);
                }
                else
                {
                    // Vertical bars: the right end of the top edge for non-negative values and of
                    // the bottom edge for negative ones.
                    if (bar.F >= 0)
                        return new PointF(bar.LayoutRect.Right,
                            bar.LayoutRect.Top);
                    else
                        return new PointF(bar.LayoutRect.Right,
                            bar.LayoutRect.Bottom);
                }
            }
            return null;
        }

        #endregion

        #region Get/Set ClusterBarBrushes

        /// <summary>
        /// Sets the brush and pen of the bars at the specified position in the cluster.
        /// </summary>
        /// <param name="index">The index (position in the cluster) of the element</param>
        internal override void SetClusterBarBrushes(int index)
        {
            // The brush and pen that are applied come from GetBrushesCluster and getClusterBarPen
            // for this cluster position, and SetBarsBrush assigns them to the bars at that index.
            IxvoTran.Drawing.Brush dummyBrush = GetDefaultBrush();
            IxvoTran.Drawing.Pen dummyPen = new IxvoTran.Drawing.Pen(System.Drawing.Color.Empty);

            dummyBrush = GetBrushesCluster(index);
            dummyPen = getClusterBarPen(index);

            SetBarsBrush(index, dummyPen, dummyBrush);
        }

        /// <summary>
        /// For stacked Clustered or Groups charts, returns the stack totals instead of individual
        /// values when asked for the value axis, so the axis range covers whole stacks. Each stack
        /// contributes its positive total, then its negative total, and a total is added only if at
        /// least one value fell on that side.
        /// </summary>
        internal override ArrayList SetBarsQuantityByCluster(AxisType axisType)
        {
            bool cluster = true;

            ArrayList barQuantity = new ArrayList();

            // Single bar types never stack, so they always take the base calculation.
            if (BarType == Charting.BarType.Single2D
                || BarType == Charting.BarType.Single3D)
            {
                cluster = false;
            }

            if (BarSeriesLayout != Charting.BarSeriesLayout.Stacked || !cluster)
                return base.SetBarsQuantityByCluster(axisType);

            // The value axis is X for horizontal bars and Y for vertical bars; a request for the
            // other axis goes to the base class.
            if (!((axisType == AxisType.XAxis && Horizontal)
                || (axisType == AxisType.YAxis && !Horizontal)))
                return base.SetBarsQuantityByCluster(axisType);

            if (this.BarType == IxvoTran.Charting.BarType.Groups2D
                || this.BarType == IxvoTran.Charting.BarType.Groups3D)
            {
                // Groups: one stack per series. Series [3, -2, 5, "x"] adds 8 and then -2, because
                // the text "x" does not parse and is skipped.
                for (int i = 0; i < Data.Count; i++)
                {
                    double currentValue = Double.NaN;
                    double currentValueNeg = Double.NaN;

                    foreach (object item in (IList)(Data[i]))
                    {
                        double value;
                        if (!TryGetStackValue(item, out value))
                            continue;

                        // A value of 0 goes to the negative branch, so a series of zeros adds one
                        // entry of 0 to the list.
                        if (value > 0)
                        {
                            if (Double.IsNaN(currentValue))
                                currentValue = 0;

                            currentValue += value;
                        }
                        else
                        {
                            if (Double.IsNaN(currentValueNeg))
                                currentValueNeg = 0;

                            currentValueNeg += value;
                        }
                    }

                    if (!(Double.IsNaN(currentValue)))
                        barQuantity.Add(currentValue);

                    if (!(Double.IsNaN(currentValueNeg)))
                        barQuantity.Add(currentValueNeg);
                }
            }
            else if (this.BarType == IxvoTran.Charting.BarType.Clustered2D
                || this.BarType == IxvoTran.Charting.BarType.Clustered3D)
            {
                // Clustered: one stack per item index across all series, up to the longest series;
                // shorter series add nothing past their end.
                int maxIndexCombination = 0;

                foreach (IList list in Data)
                {
                    if (list.Count > maxIndexCombination)
                        maxIndexCombination = list.Count;
                }

                for (int i = 0; i < maxIndexCombination; i++)
                {
                    double currentValue = Double.NaN;
                    double currentValueNeg = Double.NaN;

                    // With series A [1, 2] and B [4], index 0 stacks 1 + 4 = 5 and index 1 stacks
                    // only 2.
                    for (int j = 0; j < Data.Count; j++)
                    {
                        if (((IList)Data[j]).Count > i)
                        {
                            double value;
                            if (!TryGetStackValue(((IList)Data[j])[i], out value))
                                continue;

                            if (value > 0)
                            {
                                if (Double.IsNaN(currentValue))
                                    currentValue = 0;

                                currentValue += value;
                            }
                            else
                            {
                                if (Double.IsNaN(currentValueNeg))
                                    currentValueNeg = 0;

                                currentValueNeg += value;
                            }
                        }
                    }

                    if (!(Double.IsNaN(currentValue)))
                        barQuantity.Add(currentValue);

                    if (!(Double.IsNaN(currentValueNeg)))
                        barQuantity.Add(currentValueNeg);
                }
            }

            // For a BarType other than Groups or Clustered, this list is returned empty.
            return barQuantity;
        }

        /// <summary>
        /// Boxed doubles are used directly. Other items are converted to text and parsed with the
        /// current culture; items that fail to parse, including nulls, return false and are skipped
        /// by the caller.
        /// </summary>
        private static bool TryGetStackValue(object item, out double value)
        {
            if (item is double)
            {
                value = (double)item;
                return true;
            }

            return Double.TryParse(Convert.ToString(item), out value);
        }

        #endregion

        #region Calculte axis length

        /// <summary>
        /// Lays bars along the X axis. The counts are the number of bars, the gaps between bars in
        /// a cluster, and the gaps between clusters. They come from the whole data set, or only
        /// from the zoomed range when a start or end index is set.
        /// </summary>
        private void CalculateAxisLengthHorizontal()
        {
            int dataVertCount = 0, dataHorizCount = 0, dataHorizStr = 0;

            if (StartDataIndex == -1 && EndDataIndex == -1)
                CalculateAllClustersCountHorizontal(
                    ref dataVertCount, ref dataHorizStr, ref dataHorizCount);
            else
                CalculateClustersCountHorizontal(
                    ref dataVertCount, ref dataHorizStr, ref dataHorizCount);

            // A fixed axis length is shared out in order: bars first, then cluster gaps, and
            // whatever remains goes to the gaps between bars.
            if (XAxisSettings.AxisLength > 0)
            {
                this.xAxisLengthCalc = XAxisSettings.AxisLength;

                float dataVertNumber = XAxisSettings.AxisLength
                                - dataVertCount * barWidth;
                // If the bars alone do not fit, they are shrunk and every gap becomes 0.
                // AxisLength 100 with 10 bars of width 15 leaves -50, so each bar gets 10.
                if (dataVertNumber < 0)
                {
                    if (dataVertCount > 0)
                        this.calculatedBarWidth = XAxisSettings.AxisLength / dataVertCount;

                    this.calculatedDistBtwClusters = 0;
                    this.calculatedDistBtwBars = 0;

                    return;
                }

                this.calculatedBarWidth = this.barWidth;
                // Space left after the bars, minus the configured cluster gaps.
                float dataHorizNumber 
                    = dataVertNumber - this.distBtwClusters * dataHorizCount;
                // If the cluster gaps do not fit, they share the space left after the bars and the
                // gaps between bars become 0.
                if (dataHorizNumber < 0)
                {
                    if (dataHorizCount > 0)
                        this.calculatedDistBtwClusters = dataVertNumber / dataHorizCount;

                    this.calculatedDistBtwBars = 0;

                    return;
                }

                this.calculatedDistBtwClusters = this.distBtwClusters;

                // All remaining space is spread evenly over the gaps between bars, so distBtwBars
                // has no effect here. AxisLength 300, 10 bars of 15, 2 cluster gaps of 10 and 8
                // bar gaps give 130 / 8 = 16.25.
                if (dataHorizStr > 0)
                    this.calculatedDistBtwBars = dataHorizNumber / dataHorizStr;

                return;
            }

            // Without a fixed length the axis is as long as its content. 2 cluster gaps of 10, 8
            // bar gaps of 5 and 10 bars of 15 give 20 + 40 + 150 = 210.
            this.xAxisLengthCalc = this.distBtwClusters * dataHorizCount
                + this.distBtwBars * dataHorizStr
                + dataVertCount * this.barWidth;

            this.calculatedDistBtwClusters = this.distBtwClusters;
            this.calculatedDistBtwBars = this.distBtwBars;
            this.calculatedBarWidth = this.barWidth;
        }

        /// <summary>
        /// Same sharing of space as CalculateAxisLengthHorizontal, but along the Y axis, using the
        /// counts from the Y-axis counting methods.
        /// </summary>
        private void CalculateAxisLengthVert()
        {
            int dataVertCount = 0, dataHorizCount = 0, dataHorizStr = 0;

            if (StartDataIndex == -1 && EndDataIndex == -1)
                CalculateAllClustersCountVert(
                    ref dataVertCount, ref dataHorizStr, ref dataHorizCount);
            else
                CalculateClustersCountVert(
                    ref dataVertCount, ref dataHorizStr, ref dataHorizCount);

            if (YAxisSettings.AxisLength > 0)
            {
                yAxisLengthCalc = YAxisSettings.AxisLength;

                float dataVertNumber 
                    = YAxisSettings.AxisLength - dataVertCount * barWidth;
                if (dataVertNumber < 0)
                {
                    if (dataVertCount > 0)
                        this.calculatedBarWidth = YAxisSettings.AxisLength / dataVertCount;

                    this.calculatedDistBtwClusters = 0;
                    this.calculatedDistBtwBars = 0;

                    return;
                }

                this.calculatedBarWidth = this.barWidth;
                float dataHorizNumber 
                    = dataVertNumber - this.distBtwClusters * dataHorizCount;
                if (dataHorizNumber < 0)
                {
                    if (dataHorizCount > 0)
                        this.calculatedDistBtwClusters = dataVertNumber / dataHorizCount;

                    this.calculatedDistBtwBars = 0;

                    return;
                }

                this.calculatedDistBtwClusters = this.distBtwClusters;
                if (dataHorizStr > 0)
                    this.calculatedDistBtwBars = dataHorizNumber / dataHorizStr;

                return;
            }

            yAxisLengthCalc
                = this.distBtwClusters * dataHorizCount
                + this.distBtwBars * dataHorizStr
                + dataVertCount * this.barWidth;

            this.calculatedDistBtwClusters = this.distBtwClusters;
            this.calculatedDistBtwBars = this.distBtwBars;
            this.calculatedBarWidth = this.barWidth;
        }

        /// <summary>
        /// Horizontal bars are laid out along the Y axis and vertical bars along the X axis, so
        /// each orientation calls the method for the axis that holds the bars.
        /// </summary>
        internal override void CalculateAxisLength()
        {
            if (Horizontal)
                CalculateAxisLengthVert();
            else
                CalculateAxisLengthHorizontal();
        }

        #endregion

        #region Axes data binding

        /// <summary>
        /// Empties the raw data, cluster labels, label texts and bars. Label data built from them
        /// and the calculated sizes stay until ClearCalculatedFields runs.
        /// </summary>
        internal override void ClearData()
        {
            data.Clear();
            clusterLabels.Clear();
            topLabels.Clear();
            innerLabels.Clear();
            ptBars.Clear();
        }

        /// <summary>
        /// Counts bars, between-bar gaps and cluster gaps for vertical bars across all data. Only
        /// dataHorizCount is reset here, so the other two must be 0 on entry, as the callers pass
        /// them. Cluster gaps are counted only for the InRow layout.
        /// </summary>
        private void CalculateAllClustersCountHorizontal(
                ref int dataVertCount,
                ref int dataHorizStr, ref int dataHorizCount)
        {
            dataHorizCount = 0;

            switch (barType)
            {
                case IxvoTran.Charting.BarType.Single2D:
                case IxvoTran.Charting.BarType.Single3D:
                    {
                        // only one bar can be drawn for this type

                        if (yData.Count > 0)
                        {
                            // Single: one bar per item of the first yData series plus one per x
                            // empty value. Five items give five bars and four gaps.
                            ArrayList seriesData = (ArrayList)yData[0];

                            dataVertCount = seriesData.Count + xEmptyValues.Count;
                            if (dataVertCount > 1)
                                dataHorizStr = dataVertCount - 1;
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Clustered2D:
                case IxvoTran.Charting.BarType.Clustered3D:
                    {
                        // Clustered InRow: one cluster per item index up to the longest series.
                        // Each cluster holds a bar from every series long enough, plus the x empty
                        // values. Series of 3 and 2 items give 3 clusters with 2, 2 and 1 bars, so
                        // 5 bars and 2 between-bar gaps.
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            foreach (IList points in xData)
                            {
                                if (dataHorizCount < points.Count)
                                    dataHorizCount = points.Count;
                            }

                            for (
                                int index = 0;
                                index < dataHorizCount;
                                index++
                                )
                            {
                                int currentCount = 0;

                                foreach (IList points in xData)
                                {
                                    if (points.Count > index)
                                        ++currentCount;
                                }

                                dataVertCount = dataVertCount + currentCount;
                                dataVertCount = dataVertCount + xEmptyValues.Count;

                                dataHorizStr =
                                    dataHorizStr + currentCount + xEmptyValues.Count - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            // Clustered InColumn: one bar position per series, plus the y empty
                            // values.
                            dataVertCount = xData.Count;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;
                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else
                        {
                            // max count of bars is count of bars in one group

                            foreach (IList points in xData)
                            {
                                // Other layouts: as many positions as the longest series, plus one
                                // if any y empty value exists.
                                if (points.Count > dataVertCount)
                                    dataVertCount = points.Count;
                            }

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                {
                                    dataVertCount = dataVertCount + 1;
                                }

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Groups2D:
                case IxvoTran.Charting.BarType.Groups3D:
                    {
                        // Groups InRow: one cluster per series, holding all its items plus the x
                        // empty values. Series of 3 and 2 items give 2 clusters, 5 bars and 3
                        // between-bar gaps.
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            dataHorizCount = xData.Count;

                            foreach (IList points in xData)
                            {
                                dataVertCount = dataVertCount + points.Count;
                                dataVertCount = dataVertCount + xEmptyValues.Count;
                                dataHorizStr =
                                    dataHorizStr + points.Count
                                    + xEmptyValues.Count - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            // Groups InColumn: as many positions as the longest series, plus the y
                            // empty values.
                            foreach (IList points in xData)
                            {
                                if (points.Count > dataVertCount)
                                    dataVertCount = points.Count;
                            }

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;
                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else
                        {
                            // Other Groups layouts: one position per series, plus one if any y
                            // empty value exists.
                            dataVertCount = xData.Count;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirror of CalculateAllClustersCountHorizontal for horizontal bars along the Y axis,
        /// reading yData for the series. The same rule holds: only InRow produces cluster gaps.
        /// </summary>
        private void CalculateAllClustersCountVert(
            ref int dataVertCount,
            ref int dataHorizStr, ref int dataHorizCount)
        {
            dataHorizCount = 0;

            switch (barType)
            {
                case IxvoTran.Charting.BarType.Single2D:
                case IxvoTran.Charting.BarType.Single3D:
                    {
                        // only one bar can be drawn for this type

                        if (xData.Count > 0)
                        {
                            // Single: items of the first xData series plus the x empty values.
                            // Unlike the X-axis version, the gap count is taken even when xData is
                            // empty, which leaves it at 0.
                            IList seriesData = (IList)xData[0];

                            dataVertCount = seriesData.Count + xEmptyValues.Count;
                        }

                        if (dataVertCount > 1)
                            dataHorizStr = dataVertCount - 1;

                        break;
                    }
                case IxvoTran.Charting.BarType.Clustered2D:
                case IxvoTran.Charting.BarType.Clustered3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            dataVertCount = yData.Count;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;
                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Clustered InRow: one cluster per index up to the longest yData
                            // series, each with one bar per series reaching that index plus the x
                            // empty values.
                            foreach (ArrayList points in yData)
                            {
                                if (dataHorizCount < points.Count)
                                    dataHorizCount = points.Count;
                            }

                            for (int index = 0; index < dataHorizCount; index++)
                            {
                                int currentCount = 0;

                                foreach (ArrayList points in yData)
                                {
                                    if (points.Count > index)
                                        ++currentCount;
                                }

                                dataVertCount = dataVertCount + currentCount;
                                dataVertCount = dataVertCount + xEmptyValues.Count;

                                dataHorizStr =
                                    dataHorizStr + currentCount + xEmptyValues.Count - 1;
                            }
                        }
                        else
                        {
                            foreach (ArrayList points in yData)
                            {
                                if (points.Count > dataVertCount)
                                    dataVertCount = points.Count;
                            }

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Groups2D:
                case IxvoTran.Charting.BarType.Groups3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            foreach (ArrayList points in yData)
                            {
                                if (dataVertCount < points.Count)
                                    dataVertCount = points.Count;
                            }

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Groups InRow: one cluster per yData series with all its items plus
                            // the x empty values.
                            dataHorizCount = yData.Count;

                            foreach (ArrayList points in yData)
                            {
                                dataVertCount = dataVertCount + points.Count;
                                dataVertCount = dataVertCount + xEmptyValues.Count;
                                dataHorizStr =
                                    dataHorizStr + points.Count
                                    + xEmptyValues.Count - 1;
                            }
                        }
                        else
                        {
                            dataVertCount = yData.Count;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Zoomed counterpart of CalculateAllClustersCountHorizontal. It assumes every series
        /// covers the whole index range, so counts come from the range width instead of the series
        /// lengths.
        /// </summary>
        private void CalculateClustersCountHorizontal(
            ref int dataVertCount, ref int dataHorizStr, ref int dataHorizCount)
        {
            int startIndex = GetStartIndex();
            int endIndex = GetEndIndex();

            // Width of the zoomed index range, inclusive. For example, start 2 and end 5 gives 3,
            // raised to 4 items. When start equals end it is raised to 1 item.
            int minIndex = Math.Abs(endIndex - startIndex);

            dataHorizCount = 0;

            minIndex++;

            switch (barType)
            {
                case IxvoTran.Charting.BarType.Single2D:
                case IxvoTran.Charting.BarType.Single3D:
                    {
                        // only one bar can be drawn for this type

                        if (yData.Count > 0)
                        {
                            ArrayList seriesData = (ArrayList)yData[0];

                            // Single: the range width plus x empty values, but only if the first
                            // yData series has items.
                            if (seriesData.Count > 0)
                                dataVertCount = minIndex + xEmptyValues.Count;

                            if (dataVertCount > 1)
                                dataHorizStr = dataVertCount - 1;
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Clustered2D:
                case IxvoTran.Charting.BarType.Clustered3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Clustered InRow: one cluster per index in range, each holding a bar
                            // for every series and y empty value. A range of 4 with 3 series gives
                            // 4 clusters, 12 bars and 12 - 4 = 8 gaps.
                            dataHorizCount = minIndex;
                            dataVertCount =
                                minIndex * (xData.Count + yEmptyValues.Count);
                            dataHorizStr =
                                dataVertCount - minIndex;
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            // Clustered InColumn ignores the range width and counts series plus y
                            // empty values.
                            dataVertCount = xData.Count;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;
                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else
                        {
                            // Other Clustered layouts: one position per index in range, plus one
                            // if any y empty value exists.
                            dataVertCount = minIndex;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Groups2D:
                case IxvoTran.Charting.BarType.Groups3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Groups InRow: one cluster per series, each with one bar per index in
                            // range plus the y empty values. 3 series and a range of 4 give 12
                            // bars and 12 - 3 = 9 gaps.
                            dataHorizCount = xData.Count;
                            dataVertCount =
                                dataHorizCount
                                * (minIndex + yEmptyValues.Count);
                            dataHorizStr =
                                dataVertCount - dataHorizCount;
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            // Groups InColumn: one position per index in range; empty values are
                            // not added in this branch.
                            dataVertCount = minIndex;

                            if (dataVertCount > 0)
                                dataHorizStr = dataVertCount - 1;
                        }
                        else
                        {
                            dataVertCount = xData.Count;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Zoomed counterpart of CalculateAllClustersCountVert, mirroring
        /// CalculateClustersCountHorizontal with yData as the series source.
        /// </summary>
        private void CalculateClustersCountVert(
            ref int dataVertCount, ref int dataHorizStr, ref int dataHorizCount)
        {
            int startIndex = GetStartIndex();
            int endIndex = GetEndIndex();

            int minIndex = Math.Abs(endIndex - startIndex);

            dataHorizCount = 0;

            // As in the X-axis version, the absolute difference plus one makes the range count
            // inclusive, whichever index is larger.
            minIndex++;

            switch (barType)
            {
                case IxvoTran.Charting.BarType.Single2D:
                case IxvoTran.Charting.BarType.Single3D:
                    {
                        // only one bar can be drawn for this type

                        if (yData.Count > 0)
                        {
                            // Single: the range width plus the x empty values, when any yData
                            // series exists.
                            dataVertCount = minIndex;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + xEmptyValues.Count;
                            }
                        }

                        if (dataVertCount > 1)
                        {
                            dataHorizStr = dataVertCount - 1;
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Clustered2D:
                case IxvoTran.Charting.BarType.Clustered3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            dataVertCount = yData.Count;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Clustered InRow: range-width clusters, each with one bar per yData
                            // series and y empty value.
                            dataHorizCount = minIndex;
                            dataVertCount = minIndex * (yData.Count + yEmptyValues.Count);

                            dataHorizStr = dataVertCount - minIndex;
                        }
                        else
                        {
                            dataVertCount = minIndex;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                {
                                    dataVertCount = dataVertCount + 1;
                                }

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                case IxvoTran.Charting.BarType.Groups2D:
                case IxvoTran.Charting.BarType.Groups3D:
                    {
                        if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InColumn)
                        {
                            dataVertCount = minIndex;

                            if (dataVertCount > 0)
                            {
                                dataVertCount = dataVertCount + yEmptyValues.Count;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }
                        else if (barSeriesLayout == IxvoTran.Charting.BarSeriesLayout.InRow)
                        {
                            // Groups InRow: one cluster per yData series, each with one bar per
                            // index in range plus the y empty values.
                            dataHorizCount = yData.Count;
                            dataVertCount =
                                yData.Count
                                * (minIndex + yEmptyValues.Count);
                            dataHorizStr =
                                dataVertCount - yData.Count;
                        }
                        else
                        {
                            dataVertCount = yData.Count;

                            if (dataVertCount > 0)
                            {
                                if (yEmptyValues.Count > 0)
                                    dataVertCount = dataVertCount + 1;

                                dataHorizStr = dataVertCount - 1;
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// The order matters. Bar labels are sized against the bound series, so BindYAxesData or
        /// BindXAxesData must run before BindBarLabels, and the point arrays are allocated from the
        /// bound series after the space calculator has prepared the bar data.
        /// </summary>
        internal override void BindAxesData()
        {
            BindLabels();

            if (Horizontal)
                BindYAxesData();

            else
                BindXAxesData();

            if (InnerLabelType != LabelType.Empty
                || TopLabelType != LabelType.Empty)
                BindBarLabels();

            if (seriesLabels.Count > 0)
                BindSeriesLabels();

            barChartSpaceCalculator.PrepareBarData();

            if (Horizontal)
            {
                // One uninitialised PointF array per bound series, as long as that series, for
                // point positions.
                foreach (ArrayList points in yData)
                    pointsData.Add(new PointF[points.Count]);
            }
            else
            {
                foreach (ArrayList points in xData)
                    pointsData.Add(new PointF[points.Count]);
            }

            BindLineData();

            // Line overlays get their own point arrays, one per line series, after BindLineData.
            foreach (ArrayList points in lineData)
                linePoints.Add(new PointF[points.Count]);
        }

        /// <summary>
        /// Only CustomText label types are bound here. The texts are converted to strings and each
        /// row is fitted to its bound series, so label rows always line up with bar items.
        /// </summary>
        private void BindBarLabels()
        {
            int seriesCount = Horizontal ? yData.Count : xData.Count;

            if (innerLabelType == LabelType.CustomText)
            {
                innerLabelsData = new ArrayList();

                // Null rows and null items are skipped rather than kept as gaps. A null row shifts
                // every later row to the previous series, and a null item shifts the rest of its
                // row left.
                foreach (IList groupBreakData in InnerLabels)
                {
                    if (groupBreakData != null)
                    {
                        ArrayList currentBreakData = new ArrayList(groupBreakData.Count);

                        foreach (object point in groupBreakData)
                        {
                            if (point != null)
                                currentBreakData.Add(point.ToString());
                        }

                        innerLabelsData.Add(currentBreakData);
                    }
                }

                for (int i = 0; i < seriesCount; i++)
                {
                    ArrayList tempData;

                    if (Horizontal)
                        tempData = yData[i] as ArrayList;
                    else
                        tempData = xData[i] as ArrayList;

                    ArrayList labelsRow;

                    // A series without a label row gets a new empty one, which is then padded
                    // below.
                    if (i < innerLabelsData.Count)
                    {
                        labelsRow = innerLabelsData[i] as ArrayList;
                    }
                    else
                    {
                        labelsRow = new ArrayList(tempData.Count);
                        innerLabelsData.Add(labelsRow);
                    }

                    for (int j = 0; j < labelsRow.Count; j++)
                        labelsRow[j] = labelsRow[j].ToString();

                    // Rows are padded with "" or cut to the series length. Four items with labels
                    // ["a", "b"] give ["a", "b", "", ""]; six labels keep only the first four.
                    // Rows beyond the series count are left as they are.
                    if (labelsRow.Count < tempData.Count)
                    {
                        for (int k = labelsRow.Count; k < tempData.Count; k++)
                            labelsRow.Add("");
                    }
                    else
                    {
                        for (int k = labelsRow.Count - 1; k >= tempData.Count; k--)
                            labelsRow.RemoveAt(k);
                    }

                    innerLabelsData[i] = labelsRow;
                }
            }

            if (topLabelType == LabelType.CustomText)
            {
                this.topLabelsData = new ArrayList();

                // Top labels follow the same steps as the inner labels: null rows and items are
                // dropped, then each row is fitted to its series.
                foreach (IList xDataIterator in TopLabels)
                {
                    if (xDataIterator != null)
                    {
                        ArrayList xTempData =
                            new ArrayList(xDataIterator.Count);

                        foreach (object dataPoint in xDataIterator)
                        {
                            if (dataPoint != null)
                                xTempData.Add(dataPoint.ToString());
                        }

                        this.topLabelsData.Add(xTempData);
                    }
                }

                for (int i = 0; i < seriesCount; i++)
                {
                    ArrayList tempData;

                    if (Horizontal)
                        tempData = yData[i] as ArrayList;
                    else
                        tempData = xData[i] as ArrayList;

                    ArrayList labelsRow;

                    if (i < this.topLabelsData.Count)
                    {
                        labelsRow = this.topLabelsData[i] as ArrayList;
                    }
                    else
                    {
                        labelsRow = new ArrayList(tempData.Count);
                        this.topLabelsData.Add(labelsRow);
                    }

                    if (labelsRow.Count < tempData.Count)
                    {
                        for (int p = labelsRow.Count; p < tempData.Count; p++)
                            labelsRow.Add("");
                    }
                    else
                    {
                        for (int j = labelsRow.Count - 1; j >= tempData.Count; j--)
                            labelsRow.RemoveAt(j);
                    }

                    this.topLabelsData[i] = labelsRow;
                }
            }
        }

        /// <summary>
        /// Turns X, Y and Y2 label lists into rows of strings. Each list is checked as a whole for
        /// date values; if it has any, every item is parsed as a date and formatted with that
        /// axis's date format, prefix and suffix, and items that fail to parse are dropped.
        /// Otherwise items are simply converted to text.
        /// </summary>
        private void BindLabels()
        {
            xLabelsData = new ArrayList(XLabels.Count);

            DataFormat xFormat = DataFormat.Number;
            if (HasDateValuesInside(XLabels))
            {
                xFormat = DataFormat.DateTime;
            }

            // Null rows are skipped, so a row index in xLabelsData can differ from the one in
            // XLabels.
            foreach (IList points in XLabels)
            {
                if (points != null)
                {
                    ArrayList xDataPoint = new ArrayList();

                    foreach (object point in points)
                    {
                        if (point != null)
                        {
                            if (xFormat == DataFormat.DateTime)
                            {
                                DateTime? date = TryParseDate(point);
                                if (date != null)
                                {
                                    string value = GetDateString(date.Value.Ticks,
                                        XAxisSettings.DateTimeFormat, 
                                        XAxisSettings.CustomDateTimeFormat,
                                        XAxisSettings.LabelPrefix, 
                                        XAxisSettings.LabelSuffix);

                                    xDataPoint.Add(value);
                                }
                            }
                            else
                                xDataPoint.Add(point.ToString());
                        }
                    }

                    xLabelsData.Add(xDataPoint);
                }
            }

            yLabelsData = new ArrayList(YLabels.Count);

            DataFormat yFormat = DataFormat.Number;

            if (HasDateValuesInside(YLabels))
            {
                yFormat = DataFormat.DateTime;
            }

            // Y labels use the same logic as X labels, with the Y axis date settings.
            foreach (IList points in YLabels)
            {
                if (points == null)
                    continue;

                ArrayList yDataPoint = new ArrayList();

                foreach (object point in points)
                {
                    if (point != null)
                    {
                        if (yFormat == DataFormat.DateTime)
                        {
                            DateTime? date = TryParseDate(point);
                            if (date != null)
                            {
                                string value = 
                                    GetDateString(
                                        date.Value.Ticks,
                                        YAxisSettings.DateTimeFormat, 
                                        YAxisSettings.CustomDateTimeFormat,
                                        YAxisSettings.LabelPrefix, 
                                        YAxisSettings.LabelSuffix);

                                yDataPoint.Add(value);
                            }
                        }
                        else
                            yDataPoint.Add(point.ToString());
                    }
                }

                yLabelsData.Add(yDataPoint);
            }

            y2LabelsData = new ArrayList(Y2Labels.Count);

            DataFormat dataFormat = DataFormat.Number;

            if (HasDateValuesInside(Y2Labels))
            {
                dataFormat = DataFormat.DateTime;
            }

            // Y2 labels use the same logic with the Y2 axis settings.
            foreach (IList points in Y2Labels)
            {
                if (points == null)
                    continue;

                ArrayList yDataPoint = new ArrayList();

                foreach (object point in points)
                {
                    if (point == null)
                        continue;

                    if (dataFormat == DataFormat.DateTime)
                    {
                        DateTime? date = TryParseDate(point);
                        if (date != null)
                        {
                            string value = GetDateString(date.Value.Ticks,
                                Y2AxisSettings.DateTimeFormat, 
                                Y2AxisSettings.CustomDateTimeFormat,
                                Y2AxisSettings.LabelPrefix, 
                                Y2AxisSettings.LabelSuffix);

                            yDataPoint.Add(value);
                        }
                    }
                    else
                        yDataPoint.Add(point.ToString());
                }

                y2LabelsData.Add(yDataPoint);
            }
        }

        /// <summary>
        /// Binds the raw data as X values for vertical bars. A Number format is switched to
        /// DateTime when the data holds dates, but a format already set to DateTime is never
        /// switched back.
        /// </summary>
        private void BindXAxesData()
        {
            if (xDataFormat == DataFormat.Number)
            {
                if (HasDateValuesInside(data))
                    xDataFormat = DataFormat.DateTime;
                else
                    xDataFormat = DataFormat.Number;
            }

            if (xDataFormat == DataFormat.DateTime)
            {
                this.xData = GetDateTimeData(data, AxisType.YAxis);
            }
            else if (xDataFormat == DataFormat.Number)
            {
                // Each series is copied item by item into a new list, so the conversions below
                // change xData and not the raw data.
                this.xData = new ArrayList();

                foreach (IList points in this.data)
                {
                    ArrayList xDataArray = new ArrayList();
                    for (int i = 0; i < points.Count; i++)
                        xDataArray.Add(points[i]);

                    xData.Add(xDataArray);
                }

                // With HandleEmptyValue set to Ignore, ChartUtilities.RemoveEmptyValues is applied
                // to xData before any conversion.
                if (this.HandleEmptyValue == IxvoTran.Charting.HandleEmptyValue.Ignore)
                    ChartUtilities.RemoveEmptyValues(ref xData);

                // Items whose text parses with the current culture are replaced by doubles. Nulls
                // are only flagged, and unparsable text stays as it is.
                bool anyEmptyObject = false;
                foreach (IList points in this.xData)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        double value = 0;
                        if (points[i] == null)
                            anyEmptyObject = true;
                        else if (Double.TryParse(points[i].ToString(), out value))
                            points[i] = value;
                    }
                }

                // Nulls are then replaced, one series at a time, by the value GetEmptyValue
                // derives from the handling mode and the neighbouring doubles.
                if (anyEmptyObject)
                {
                    foreach (IList points in this.xData)
                    {
                        for (int i = 0; i < points.Count; i++)
                            if (points[i] == null)
                            {
                                // Empty items are filled left to right, so the previous item has
                                // already been replaced by a double unless it is unparsable text.
                                // A neighbour is used only if it is a double. At the ends of a
                                // series the missing neighbour stays NaN.
                                double before = Double.NaN;
                                double next = Double.NaN;

                                if (i > 0 && points[i - 1] is double)
                                    before = (double)(points[i - 1]);

                                if (i < points.Count - 1 && points[i + 1] is double)
                                    next = (double)(points[i + 1]);

                                points[i] =
                                    ChartUtilities.GetEmptyValue(this.HandleEmptyValue,
                                        before, next);
                            }
                    }
                }
            }

            // After X binding, the Y data format is reset to Number.
            yDataFormat = DataFormat.Number;
        }

        /// <summary>
        /// Mirror of BindXAxesData for horizontal bars: the raw data become yData and the X format
        /// is reset to Number at the end.
        /// </summary>
        private void BindYAxesData()
        {
            if (yDataFormat == DataFormat.Number)
            {
                if (HasDateValuesInside(data))
                    yDataFormat = DataFormat.DateTime;
                else
                    yDataFormat = DataFormat.Number;
            }

            if (yDataFormat == DataFormat.DateTime)
            {
                this.yData = GetDateTimeData(data, AxisType.XAxis);
            }
            else
            {
                this.yData = new ArrayList();

                foreach (IList points in data)
                {
                    ArrayList yDataArray = new ArrayList();

                    for (int i = 0; i < points.Count; i++)
                        yDataArray.Add(points[i]);

                    yData.Add(yDataArray);
                }

                if (this.HandleEmptyValue == IxvoTran.Charting.HandleEmptyValue.Ignore)
                    ChartUtilities.RemoveEmptyValues(ref yData);

                bool anyEmptyObject = false;

                foreach (IList points in yData)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        double value = 0;
                        if (points[i] == null)
                            anyEmptyObject = true;
                        else if (Double.TryParse(points[i].ToString(), out value))
                            points[i] = value;
                    }
                }

                if (anyEmptyObject)
                {
                    foreach (IList points in yData)
                    {
                        for (int i = 0; i < points.Count; i++)
                            if (points[i] == null)
                            {
                                // A right-hand neighbour that is itself empty is still null at
                                // this point and counts as NaN, just like a missing neighbour at
                                // either end of the series.
                                double before = Double.NaN;
                                double next = Double.NaN;
                                if (i > 0 && points[i - 1] is double)
                                    before = (double)(points[i - 1]);

                                if (i < points.Count - 1 && points[i + 1] is double)
                                    next = (double)(points[i + 1]);

                                points[i] =
                                    ChartUtilities.GetEmptyValue(this.HandleEmptyValue,
                                        before, next);
                            }
                    }
                }
            }

            xDataFormat = DataFormat.Number;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the tension of cylinder bars.
        /// </summary>
        public int CylinderTension
        {
            get { return cylinderTension; }
            set { cylinderTension = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether bars are drawn as cylinders.
        /// </summary>
        public bool Cylinder
        {
            get { return cylinder; }
            set { cylinder = value; }
        }

        /// <summary>
        /// Gets or sets the bar chart layout.
        /// </summary>
        public BarType BarType
        {
            get { return barType; }
            set { barType = value; }
        }

        /// <summary>
        /// Gets or sets the margin of the inner labels.
        /// </summary>
        public float InnerLabelMargin
        {
            get { return innerLabelMargin; }
            set { innerLabelMargin = value; }
        }

        /// <summary>
        /// Gets or sets the offset of the top labels from the bars.
        /// </summary>
        public float TopLabelOffset
        {
            get { return topLabelOffset; }
            set { topLabelOffset = value; }
        }

        /// <summary>
        /// Gets or sets the number format of the top labels.
        /// </summary>
        public NumberFormat TopLabelFormat
        {
            get { return topLabelFormat; }
            set { topLabelFormat = value; }
        }

        /// <summary>
        /// Gets or sets the custom format string of the top labels.
        /// </summary>
        public string TopLabelCustomFormat
        {
            get { return topLabelCustomFormat; }
            set { topLabelCustomFormat = value; }
        }

        /// <summary>
        /// Gets or sets the border type of the top labels.
        /// </summary>
        public Border TopLabelBorder
        {
            get { return topLabelBorder; }
            set { topLabelBorder = value; }
        }

        /// <summary>
        /// Gets or sets the margin of the top labels.
        /// </summary>
        public float TopLabelMargin
        {
            get { return topLabelMargin; }
            set { topLabelMargin = value; }
        }

        /// <summary>
        /// Gets or sets the pen used to draw the outline of the top labels.
        /// </summary>
        public IxvoTran.Drawing.Pen TopLabelOutline
        {
            get { return topLabelOutline; }
            set { topLabelOutline = value; }
        }

        /// <summary>
        /// Returns the explicit pen if set, otherwise the theme's top label outline when a theme is
        /// active and its pen is not EmptyPen, otherwise a new black pen created on every read.
        /// </summary>
        private IxvoTran.Drawing.Pen topLabelOutline
        {
            get
            {
                if (!PenIsEmpty(m_topLabelOutline))
                    return m_topLabelOutline;

                if (currentTheme != null
                    && currentTheme.TopLabelOutline != Chart.EmptyPen)
                    return currentTheme.TopLabelOutline;

                return new IxvoTran.Drawing.Pen(Color.Black);
            }
            set { m_topLabelOutline = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTopLabelOutline()
        {
            // Only an explicitly set pen is serialised; theme and default pens are not.
            return !PenIsEmpty(m_topLabelOutline);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ResetTopLabelOutline()
        {
            // Clearing the explicit pen brings back the theme or default fallback in the getter.
            m_topLabelOutline = Chart.EmptyPen;
        }

        /// <summary>
        /// Gets or sets the brush used to fill the background of the top labels.
        /// </summary>
        public IxvoTran.Drawing.Brush TopLabelBackground
        {
            get { return topLabelBackground; }
            set { topLabelBackground = value; }
        }

        /// <summary>
        /// Same fallback as topLabelOutline, ending in a new light blue solid brush on every read.
        /// </summary>
        private IxvoTran.Drawing.Brush topLabelBackground
        {
            get
            {
                if (!Chart.BrushIsEmpty(m_topLabelBackground))
                    return m_topLabelBackground;

                if (currentTheme != null
                    && currentTheme.TopLabelBackground != Chart.EmptyBrush)
                    return currentTheme.TopLabelBackground;

                return new IxvoTran.Drawing.SolidBrush(Color.LightBlue);
            }
            set { m_topLabelBackground = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTopLabelBackground()
        {
            return !Chart.BrushIsEmpty(m_topLabelBackground);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTopLabelBackground()
        {
            m_topLabelBackground = Chart.EmptyBrush;
        }

        /// <summary>
        /// Gets or sets the rotation angle of the top labels.
        /// </summary>
        public float TopLabelRotAngle
        {
            get { return topLabelRotAngle; }
            set
            {
                // Angles are folded into the first quarter turn by subtracting whole multiples of
                // 90. 120 becomes 30, 200 becomes 20 and 300 becomes 30, while exactly 180, 270
                // and anything from 360 up become 0. Values up to 90, including negatives, are
                // stored unchanged.
                if (value > 90 && value < 180)
                    value -= 90;
                else if (value >= 180 && value < 270)
                    value -= 180;
                else if (value >= 270 && value < 360)
                    value -= 270;
                else if (value >= 360)
                    value = 0;

                topLabelRotAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the inner labels.
        /// </summary>
        public StringAlignment InnerLabelAlignment
        {
            get { return innerLabelAlignment; }
            set { innerLabelAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the number format of the inner labels.
        /// </summary>
        public NumberFormat InnerLabelFormat
        {
            get { return innerLabelFormat; }
            set { innerLabelFormat = value; }
        }

        /// <summary>
        /// Gets or sets the custom format string of the inner labels.
        /// </summary>
        public string InnerLabelCustomFormat
        {
            get { return innerLabelCustomFormat; }
            set { innerLabelCustomFormat = value; }
        }

        /// <summary>
        /// Gets or sets the texts of the inner labels.
        /// </summary>
        public IList InnerLabels
        {
            get { return innerLabels; }
            // The assigned list goes through ChartUtilities.CloneList before it is stored.
            set { innerLabels = ChartUtilities.CloneList(value); }
        }

        /// <summary>
        /// Gets or sets the border type of the inner labels.
        /// </summary>
        public Border InnerLabelBorder
        {
            get { return innerLabelBorder; }
            set { innerLabelBorder = value; }
        }

        /// <summary>
        /// Gets or sets the pen used to draw the outline of the inner labels.
        /// </summary>
        public IxvoTran.Drawing.Pen InnerLabelOutline
        {
            get { return innerLabelOutline; }
            set { innerLabelOutline = value; }
        }

        /// <summary>
        /// Same fallback as the top label outline: explicit pen, then the active theme's inner
        /// label outline, then a new black pen.
        /// </summary>
        private IxvoTran.Drawing.Pen innerLabelOutline
        {
            get
            {
                if (!PenIsEmpty(m_innerLabelOutline))
                    return m_innerLabelOutline;

                if (currentTheme != null)
                {
                    if (currentTheme.InnerLabelOutline != Chart.EmptyPen)
                        return currentTheme.InnerLabelOutline;
                }

                return new IxvoTran.Drawing.Pen(Color.Black);
            }
            set { m_innerLabelOutline = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInnerLabelOutline()
        {
            return !PenIsEmpty(m_innerLabelOutline);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ResetInnerLabelOutline()
        {
            m_innerLabelOutline = Chart.EmptyPen;
        }

        /// <summary>
        /// Gets or sets the brush used to fill the background of the inner labels.
        /// </summary>
        public IxvoTran.Drawing.Brush InnerLabelBackground
        {
            get { return innerLabelBackground; }
            set { innerLabelBackground = value; }
        }

        /// <summary>
        /// Explicit brush, then the theme's inner label background, then a new light blue solid
        /// brush.
        /// </summary>
        private IxvoTran.Drawing.Brush innerLabelBackground
        {
            get
            {
                if (!Chart.BrushIsEmpty(m_innerLabelBackground))
                    return m_innerLabelBackground;

                if (currentTheme != null
                    && currentTheme.InnerLabelBackground != Chart.EmptyBrush)
                    return currentTheme.InnerLabelBackground;

                return new IxvoTran.Drawing.SolidBrush(Color.LightBlue);
            }
            set { m_innerLabelBackground = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInnerLabelBackground()
        {
            if (Chart.BrushIsEmpty(m_innerLabelBackground))
                return false;

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ResetInnerLabelBackground()
        {
            m_innerLabelBackground = Chart.EmptyBrush;
        }

        /// <summary>
        /// Gets or sets the labels displayed for the bar clusters.
        /// </summary>
        public IList ClusterLabels
        {
            get { return clusterLabels; }
            // Stored through ChartUtilities.CloneValueList; its count also sets the capacity of
            // barsDraggableHashMap on recalculation.
            set { clusterLabels = ChartUtilities.CloneValueList(value); }
        }

        /// <summary>
        /// Gets or sets the texts of the top labels.
        /// </summary>
        public IList TopLabels
        {
            get { return topLabels; }
            set { topLabels = ChartUtilities.CloneList(value); }
        }

        /// <summary>
        /// Gets or sets the type of the inner labels.
        /// </summary>
        public LabelType InnerLabelType
        {
            get { return innerLabelType; }
            set { innerLabelType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the top labels.
        /// </summary>
        public LabelType TopLabelType
        {
            get { return topLabelType; }
            set { topLabelType = value; }
        }

        /// <summary>
        /// Gets or sets how the data series are arranged.
        /// </summary>
        public BarSeriesLayout BarSeriesLayout
        {
            get { return barSeriesLayout; }
            set { barSeriesLayout = value; }
        }

        /// <summary>
        /// Gets or sets the data values displayed by the chart.
        /// </summary>
        public IList Data
        {
            get { return data; }
            // Raw series values, stored through ChartUtilities.CloneList. Binding and stacking
            // treat each element as a list of values.
            set { data = ChartUtilities.CloneList(value); }
        }

        /// <summary>
        /// Gets or sets the width of the bars.
        /// </summary>
        public float BarWidth
        {
            get { return barWidth; }
            set { barWidth = value; }
        }

        /// <summary>
        /// Gets or sets the distance between adjacent bars.
        /// </summary>
        public float DistBtwBars
        {
            get { return distBtwBars; }
            set { distBtwBars = value; }
        }

        /// <summary>
        /// One calculator object serves both the general and the axes space-calculator roles.
        /// </summary>
        internal override ChartSpaceCalculator SpaceCalculator
        {
            get { return barChartSpaceCalculator; }
        }

        internal override AxesSpaceCalculator AxesChartSpaceCalculator
        {
            get { return barChartSpaceCalculator; }
        }

        /// <summary>
        /// Returns the measurer created by ClearCalculatedFields; before the first call it is null.
        /// </summary>
        internal override ChartLayoutMeasurer ChartMeasurer
        {
            get { return m_axesMeasurer; }
        }

        internal override AxesLayoutMeasurer AxesChartMeasurer
        {
            get { return m_axesMeasurer; }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Creates a copy of the chart.
        /// </summary>
        public override object Clone()
        {
            // The copy starts from base.Clone and then receives the bar settings. List fields are
            // copied through the ChartUtilities helpers only when they have items; otherwise the
            // clone keeps the list base.Clone gave it.
            BarChart chart = base.Clone() as BarChart;

            chart.barSeriesLayout = barSeriesLayout;
            chart.barWidth = barWidth;

            if (clusterLabels.Count > 0)
                chart.clusterLabels = ChartUtilities.CloneValueList(clusterLabels);

            chart.cylinder = cylinder;
            chart.cylinderTension = cylinderTension;

            if (data.Count > 0)
                chart.data = ChartUtilities.CloneList(data);

            chart.distBtwBars = distBtwBars;
            chart.innerLabelAlignment = innerLabelAlignment;

            if (innerLabels.Count > 0)
                chart.innerLabels = ChartUtilities.CloneList(innerLabels);

            chart.innerLabelType = innerLabelType;
            chart.innerLabelFormat = innerLabelFormat;
            chart.innerLabelCustomFormat = innerLabelCustomFormat;

            // Explicit pens and brushes are copied only when set, and the same object is then
            // shared by both charts. Theme-derived colours are not copied.
            if (!Chart.BrushIsEmpty(m_innerLabelBackground))
                chart.m_innerLabelBackground = m_innerLabelBackground;

            chart.innerLabelBorder = innerLabelBorder;
            chart.InnerLabelMargin = innerLabelMargin;

            if (!PenIsEmpty(m_innerLabelOutline))
                chart.m_innerLabelOutline = m_innerLabelOutline;

            chart.topLabelFormat = topLabelFormat;
            chart.topLabelCustomFormat = topLabelCustomFormat;
            chart.topLabelOffset = topLabelOffset;
            chart.topLabelRotAngle = topLabelRotAngle;

            if (topLabels.Count > 0)
                chart.topLabels = ChartUtilities.CloneList(topLabels);

            chart.topLabelType = topLabelType;

            if (!Chart.BrushIsEmpty(m_topLabelBackground))
                chart.m_topLabelBackground = m_topLabelBackground;

            if (!PenIsEmpty(m_topLabelOutline))
                chart.m_topLabelOutline = m_topLabelOutline;

            chart.topLabelBorder = topLabelBorder;
            chart.topLabelMargin = topLabelMargin;

            return chart;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Saves the chart settings into an XML node.
        /// </summary>
        /// <param name="node">The node to save the settings into.</param>
        public override void SaveToXml(XmlNode node)
        {
            // Requires an owning XmlDocument, found from the node itself or its owner, and throws
            // InvalidOperationException when there is none.
            XmlDocument document = node as XmlDocument;
            if (document == null)
                document = node.OwnerDocument;

            if (document == null)
                throw new InvalidOperationException(StringTable.Get(47));

            // Base settings are written first; bar settings then go into a child element of the
            // node.
            base.SaveToXml(node);

            XmlSerializationContext context = new XmlSerializationContext(this, document);
            XmlElement element = ChartUtilities.GetChildElement(node, StringTable.Get(138));

            context.WriteEnum(barType, StringTable.Get(6456), element);
            context.WriteEnum(barSeriesLayout, StringTable.Get(6471), element);
            context.WriteFloat(barWidth, StringTable.Get(6502), element);

            // Lists, explicit brushes and explicit pens are written only when present. LoadFromXml
            // checks whether each such element exists before reading it.
            if (clusterLabels.Count > 0)
                context.WriteValueList(clusterLabels, StringTable.Get(6519), element);

            context.WriteBool(cylinder, StringTable.Get(6546), element);
            context.WriteInt(cylinderTension, StringTable.Get(6563), element);

            if (data.Count > 0)
                context.WriteIList(data, StringTable.Get(6594), element);

            context.WriteFloat(distBtwBars, StringTable.Get(6603), element);
            context.WriteEnum(innerLabelAlignment, StringTable.Get(6626), element);

            if (innerLabels.Count > 0)
                context.WriteIList(innerLabels, StringTable.Get(6665), element);

            context.WriteEnum(innerLabelType, StringTable.Get(6688), element);
            context.WriteEnum(innerLabelFormat, StringTable.Get(6717), element);
            context.WriteString(innerLabelCustomFormat, StringTable.Get(6750), element);

            if (!Chart.BrushIsEmpty(m_innerLabelBackground))
                context.WriteBrush(m_innerLabelBackground, StringTable.Get(1598), element);

            context.WriteEnum(innerLabelBorder, StringTable.Get(6795), element);
            context.WriteFloat(InnerLabelMargin, StringTable.Get(6828), element);

            if (!PenIsEmpty(m_innerLabelOutline))
                context.WritePen(m_innerLabelOutline, StringTable.Get(1676), element);

            context.WriteEnum(topLabelFormat, StringTable.Get(6861), element);
            context.WriteString(topLabelCustomFormat, StringTable.Get(6890), element);
            context.WriteFloat(topLabelOffset, StringTable.Get(6931), element);
            context.WriteFloat(topLabelRotAngle, StringTable.Get(6960), element);

            if (topLabels.Count > 0)
                context.WriteIList(topLabels, StringTable.Get(6993), element);

            context.WriteEnum(topLabelType, StringTable.Get(7012), element);

            if (!Chart.BrushIsEmpty(m_topLabelBackground))
                context.WriteBrush(m_topLabelBackground, StringTable.Get(1639), element);

            if (!PenIsEmpty(m_topLabelOutline))
                context.WritePen(m_topLabelOutline, StringTable.Get(1711), element);

            context.WriteEnum(topLabelBorder, StringTable.Get(7037), element);
            context.WriteFloat(topLabelMargin, StringTable.Get(7066), element);
        }

        /// <summary>
        /// Loads the chart settings from an XML node.
        /// </summary>
        /// <param name="node">The node to load the settings from.</param>
        public override void LoadFromXml(XmlNode node)
        {
            // Uses the same document check as SaveToXml; base settings are read before the bar
            // child element.
            XmlDocument document = node as XmlDocument;
            if (document == null)
                document = node.OwnerDocument;

            if (document == null)
                throw new InvalidOperationException(StringTable.Get(47));

            base.LoadFromXml(node);

            XmlElement element = ChartUtilities.GetChildElement(node, StringTable.Get(138));
            XmlSerializationContext context = new XmlSerializationContext(this, 6, document);

            barType = (BarType)context.ReadEnum(StringTable.Get(6456), element);
            barSeriesLayout = (BarSeriesLayout)context.ReadEnum(StringTable.Get(6471), element);
            barWidth = context.ReadFloat(StringTable.Get(6502), element);

            // When an optional list element is absent, the chart keeps its current list instead of
            // clearing it.
            if (ChartUtilities.GetChildElement(element, StringTable.Get(6519)) != null)
                clusterLabels = context.ReadValueList(StringTable.Get(6519), element);

            cylinder = context.ReadBool(StringTable.Get(6546), element);
            cylinderTension = context.ReadInt(StringTable.Get(6563), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(6594)) != null)
                data = context.ReadIList(StringTable.Get(6594), element);

            distBtwBars = context.ReadFloat(StringTable.Get(6603), element);
            innerLabelAlignment = (StringAlignment)context.ReadEnum(StringTable.Get(6626), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(6665)) != null)
                innerLabels = context.ReadIList(StringTable.Get(6665), element);

            innerLabelType = (LabelType)context.ReadEnum(StringTable.Get(6688), element);
            innerLabelFormat = (NumberFormat)context.ReadEnum(StringTable.Get(6717), element);

            // A missing custom format is reset to "0.0000", the constructor's default; the top
            // label format is handled the same way below.
            if (ChartUtilities.GetChildElement(element, StringTable.Get(6750)) != null)
                innerLabelCustomFormat = context.ReadString(StringTable.Get(6750), element);
            else
                innerLabelCustomFormat = "0.0000";

            // Explicit brushes and pens are read only when present; otherwise any current explicit
            // value stays in place.
            if (ChartUtilities.GetChildElement(element, StringTable.Get(1598)) != null)
                m_innerLabelBackground = context.ReadBrush(StringTable.Get(1598), element);

            innerLabelBorder = (Border)context.ReadEnum(StringTable.Get(6795), element);
            InnerLabelMargin = context.ReadFloat(StringTable.Get(6828), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(1676)) != null)
                m_innerLabelOutline = context.ReadPen(StringTable.Get(1676), element);

            topLabelFormat = (NumberFormat)context.ReadEnum(StringTable.Get(6861), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(6890)) != null)
                topLabelCustomFormat = context.ReadString(StringTable.Get(6890), element);
            else
                topLabelCustomFormat = "0.0000";

            topLabelOffset = context.ReadFloat(StringTable.Get(6931), element);
            // The angle is read straight into the field, so the setter's folding into 0 to 90 is
            // not applied to loaded values.
            topLabelRotAngle = context.ReadFloat(StringTable.Get(6960), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(6993)) != null)
                topLabels = context.ReadIList(StringTable.Get(6993), element);

            topLabelType = (LabelType)context.ReadEnum(StringTable.Get(7012), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(1639)) != null)
                m_topLabelBackground = context.ReadBrush(StringTable.Get(1639), element);

            if (ChartUtilities.GetChildElement(element, StringTable.Get(1711)) != null)
                m_topLabelOutline = context.ReadPen(StringTable.Get(1711), element);

            topLabelBorder = (Border)context.ReadEnum(StringTable.Get(7037), element);
            topLabelMargin = context.ReadFloat(StringTable.Get(7066), element);
        }

        #endregion
    }
}
