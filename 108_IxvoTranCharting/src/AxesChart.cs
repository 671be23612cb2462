/*
 * Provides the shared state and draw sequence for charts with X, Y and optional Y2 axes, plus a
 * stack-based zoom. The constructor allocates the per-axis lists and sizes and subscribes to the
 * pen and brush collections, so that any edit sets that collection's dirty flag. It also attaches
 * three delegates per callback family to each AxisSettings object. DrawChart runs a fixed
 * sequence: create a renderer, reset per-draw state through BN, measure, lay out and render, then
 * restore whatever it swapped in. Zoom saves the current visible range on a stack before narrowing
 * the active axis. ZoomOut pops one saved range, and ResetZoom restores the oldest one and empties
 * the stack.
 */
using System;
using System.ComponentModel;

namespace IxvoTran.Charting
{
	/// <summary>
	/// An abstract base class for charts that have N-dimensional axes.
	/// </summary>
	public abstract partial class AxesChart : Chart
	{
		private IxvoTran.Drawing.Pen axisPen_;

		/// <summary>
		/// Half-area value lists, replaced with fresh empty lists at the start of every draw in BN.
		/// </summary>
		internal System.Collections.ArrayList halfArea_xDataValues_;
		internal System.Collections.ArrayList halfArea_yDataValues_;

		internal bool byTradingDays_;

		internal GridType xGridType_;

		internal float xGridLinesLength_;

		internal IxvoTran.Drawing.Pen xGridPen2_;
		internal float barWidth_;

		internal IxvoTran.Drawing.Brush xGridBrush_;
		internal IxvoTran.Drawing.Brush yGridBrush_;

		/// <summary>
		/// Public but hidden from the editor; BN sets it back to zero at the start of every draw.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float xAxisLengthCalc;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float yAxisLengthCalc;

		/// <summary>
		/// NaN means no last point has been recorded yet; the constructor and BN both set these
		/// three back to NaN.
		/// </summary>
		private double lastX_;
		private double lastY_;
		private double lastValue_;

		internal float xAxisOffset_;
		internal float yAxisOffset_;
		internal float y2AxisOffset_;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.PointF XAxis_StartCoord;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.PointF YAxis_StartCoord;

		internal System.Drawing.PointF tickLabelsStart_;
		internal System.Drawing.PointF yAxisStartPoint_;

		/// <summary>
		/// Three slots, reallocated as a new zeroed array in the constructor and again in every BN
		/// call.
		/// </summary>
		internal double[] axisLineBounds_;

		internal System.Collections.ArrayList effect3DPoints_;
		internal System.Collections.ArrayList dataPointMeasurements_;

		/// <summary>
		/// All three tick levels start at A.ND.A and are set back to it on each BN call.
		/// </summary>
		internal A.ND y2MaxTickLevel_;
		internal A.ND yMaxTickLevel_;
		internal A.ND xMaxTickLevel_;

		internal System.Collections.ArrayList marginalInfos_;
		internal System.Collections.ArrayList tickLabels_;
		internal System.Collections.ArrayList labeling_;

		internal System.Collections.ArrayList graphics_;

		internal System.Collections.ArrayList yTickLabels_;
		internal System.Collections.ArrayList y2TickLabels_;

		internal System.Drawing.SizeF xAxisTitleSize_;
		internal System.Drawing.SizeF y2MarginalInfoSize_;
		internal System.Drawing.SizeF y2TitleSize_;
		internal System.Drawing.SizeF y2TickLabelsSize_;

		internal System.Drawing.SizeF xAxisSize_;
		internal System.Drawing.SizeF yAxisSize_;
		internal System.Drawing.SizeF y2AxisSize_;

		private System.Collections.IList xLevels_;
		internal System.Collections.ArrayList xAxisLevels_;

		private System.Collections.IList yLevels_;
		internal System.Collections.ArrayList yAxisLevels_;

		private System.Collections.IList y2Levels_;
		internal System.Collections.ArrayList y2AxisLevels_;

		/// <summary>
		/// Each element is treated as one series list: GetLastDataIndex casts every element to
		/// ArrayList, so any other element type throws InvalidCastException there.
		/// </summary>
		internal System.Collections.ArrayList xDataValues_;
		internal System.Collections.ArrayList yDataValues_;
		internal System.Collections.ArrayList y2DataValues_;

		private System.Collections.IList extraLevels_;

		/// <summary>
		/// -1 until the first Zoom call; Zoom saves the previous pair into the zoom stack before it
		/// overwrites them, and ZoomOut restores them from that stack.
		/// </summary>
		private int minVisibleIndex_;
		private int maxVisibleIndex_;

		private bool startIndexed;

		internal System.Collections.ArrayList y2Labeling_;
		internal System.Collections.ArrayList yLabeling_;

		internal System.Collections.IList seriesLabels_;

		internal bool effectChanged_;

		private IxvoTran.Drawing.BrushCollection effectBrushes_;
		/// <summary>
		/// Each of these change flags is false once the constructor finishes and becomes true when
		/// its collection raises an added, changed or removed event; no code here clears them
		/// afterwards.
		/// </summary>
		private bool effectBrushesChanged_;

		private IxvoTran.Drawing.BrushCollection gridBrushes_;
		private bool gridBrushesChanged_;

		private IxvoTran.Drawing.PenCollection gridPens_;
		private bool gridPensChanged_;

		private IxvoTran.Drawing.PenCollection labelPens_;
		private bool labelPensChanged_;

		internal DataFormat x1Type_;
		internal DataFormat y1Type_;
		internal DataFormat y2Type_;

		internal int startDataIndex_;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float depth3DSpace;

		internal float effect3DAngleX_;
		internal float effect3DAngleY_;

		private float effectRelativeDepth_;

		private IxvoTran.Drawing.Brush effect3DFloorBrush_;
		private IxvoTran.Drawing.Brush effect3DBackBrush_;

		internal A.TD layoutHelper_;
		internal A.MD marginHelper_;
		internal A.LC labelHelper_;

		internal A.WC renderer_;

		internal IxvoTran.Drawing.PenCollection axisPens_;
		private bool axisPensChanged_;

		internal IxvoTran.Drawing.BrushCollection labelBrushes_;
		private bool labelBrushesChanged_;

		internal System.Collections.IList xMarginalInfo_;
		internal System.Collections.IList xTickLabels_;
		internal LabelOrientation xTitleLabelOrientation_;

		private IxvoTran.Drawing.Pen labelGridPen_;

		internal System.Collections.IList y2MarginalInfo_;
		internal LabelOrientation y2TitleLabelOrientation_;

		internal IxvoTran.Drawing.PenCollection y2Pens_;
		private bool y2PensChanged_;

		internal IxvoTran.Drawing.BrushCollection y2Brushes_;
		private bool y2BrushesChanged_;

		internal System.Collections.IList yMarginalInfo_;
		internal System.Collections.IList yTickLabelInfo_;
		internal LabelOrientation yTitleLabelOrientation_;

		private float yearMarginalPixelInc_;

		/// <summary>
		/// Built with -1 for its margins in the constructor.
		/// </summary>
		private Margins contentMargins_;

		private float effect3DDepth_;

		private float extraSpace_;

		private bool self3dFloorUpdate_;

		/// <summary>
		/// Only blocks Y2 use that comes from Y2 series data; DrawChart still enables the Y2 axis
		/// when both Y2 minimum and maximum are set.
		/// </summary>
		internal bool y2AxisSuppressed_;

		/// <summary>
		/// Set to true as the last step of the constructor, after every collection and delegate is
		/// in place.
		/// </summary>
		private bool initialized_;

		private bool labelChangeExpected_;

		private IxvoTran.Drawing.BrushCollection highLowBackBrushes_;
		private IxvoTran.Drawing.BrushCollection highLowBrushes_;
		private IxvoTran.Drawing.BrushCollection stockDayBrushes_;

		private AxisSettings y2AxisSettings_;
		private AxisSettings xAxisSettings_;
		private AxisSettings yAxisSettings_;

		/// <summary>
		/// Recomputed on every draw: BN sets it to false, then DrawChart turns it on from Y2 data
		/// or explicit Y2 limits.
		/// </summary>
		internal bool useY2Axis_;

		/// <summary>
		/// True after any Zoom call; only ResetZoom sets it back to false.
		/// </summary>
		private bool zoomed_;

		private System.Drawing.RectangleF selectionRect_;

		/// <summary>
		/// Holds A.PD entries, one per Zoom call, each describing the state before that zoom; the
		/// bottom entry is the state before the first zoom.
		/// </summary>
		private System.Collections.Stack zoomStack_;

		/// <summary>
		/// Called once at the start of each DrawChart, so every draw uses a newly created renderer
		/// instance.
		/// </summary>
		internal abstract A.WC CreateRenderer();

		internal abstract A.Y AxesChartSpaceCalculator
		{
			get;
		}

		internal abstract A.AB AxesChartMeasurer
		{
			get;
		}

		/// <summary>
		/// Inits inner data.
		/// </summary>
		protected AxesChart()
		{
			// NaN marks the last point values as not yet known.
			lastX_ = double.NaN;
			lastY_ = double.NaN;
			lastValue_ = double.NaN;

			XAxis_StartCoord = new System.Drawing.PointF(0, 0);
			YAxis_StartCoord = new System.Drawing.PointF(0, 0);

			tickLabelsStart_ = new System.Drawing.PointF(0, 0);
			yAxisStartPoint_ = new System.Drawing.PointF(0, 0);

			axisLineBounds_ = new double[3];

			startDataIndex_ = 0;

			effect3DPoints_ = new System.Collections.ArrayList();
			dataPointMeasurements_ = new System.Collections.ArrayList();

			graphics_ = new System.Collections.ArrayList(10);
			yTickLabels_ = new System.Collections.ArrayList(10);
			y2TickLabels_ = new System.Collections.ArrayList(10);
			marginalInfos_ = new System.Collections.ArrayList(10);
			tickLabels_ = new System.Collections.ArrayList(10);
			labeling_ = new System.Collections.ArrayList(10);

			yLabeling_ = new System.Collections.ArrayList(1);
			y2Labeling_ = new System.Collections.ArrayList();

			// All three axes start at the same tick level; BN assigns the same value again before
			// each draw.
			y2MaxTickLevel_ = global::A.ND.A;
			yMaxTickLevel_ = global::A.ND.A;
			xMaxTickLevel_ = global::A.ND.A;

			xLevels_ = new System.Collections.ArrayList(1);
			xAxisLevels_ = new System.Collections.ArrayList();

			yLevels_ = new System.Collections.ArrayList(1);
			yAxisLevels_ = new System.Collections.ArrayList();

			y2Levels_ = new System.Collections.ArrayList(1);
			y2AxisLevels_ = new System.Collections.ArrayList(1);

			yDataValues_ = new System.Collections.ArrayList(1);
			xDataValues_ = new System.Collections.ArrayList(1);
			y2DataValues_ = new System.Collections.ArrayList(1);

			extraLevels_ = new System.Collections.ArrayList();

			xAxisOffset_ = 0;
			yAxisOffset_ = 0;
			y2AxisOffset_ = 0;

			seriesLabels_ = new System.Collections.ArrayList(1);

			effectChanged_ = false;

			self3dFloorUpdate_ = false;
			y2AxisSuppressed_ = false;

			extraSpace_ = 0;
			effect3DDepth_ = 20;
			effect3DAngleX_ = 20;
			effect3DAngleY_ = 0;
			effect3DFloorBrush_ = IxvoTran.Charting.Chart.EmptyBrush;

			axisPen_ = EmptyPen;

			useY2Axis_ = false;

			xAxisSize_ = new System.Drawing.SizeF(0, 0);
			yAxisSize_ = new System.Drawing.SizeF(0, 0);
			y2AxisSize_ = new System.Drawing.SizeF(0, 0);
			TB = new System.Drawing.SizeF(0, 0);
			xAxisTitleSize_ = new System.Drawing.SizeF(0, 0);
			y2MarginalInfoSize_ = new System.Drawing.SizeF(0, 0);
			y2TitleSize_ = new System.Drawing.SizeF(0, 0);
			y2TickLabelsSize_ = new System.Drawing.SizeF(0, 0);

			// Content margins start at -1.
			contentMargins_ = new Margins(-1);

			xAxisLengthCalc = 0;
			yAxisLengthCalc = 0;

			effectRelativeDepth_ = 2;

			barWidth_ = 0;

			halfArea_xDataValues_ = new System.Collections.ArrayList(1);
			halfArea_yDataValues_ = new System.Collections.ArrayList(1);

			xGridType_ = GridType.None;

			xGridBrush_ = EmptyBrush;
			yGridBrush_ = EmptyBrush;
			xGridPen2_ = EmptyPen;

			byTradingDays_ = false;

			// Default grid line length of 5 and yearly marginal pixel increment of 5, as plain
			// float values.
			xGridLinesLength_ = 5;

			yearMarginalPixelInc_ = 5;

			depth3DSpace = 0;

			// Each helper receives this chart instance at construction, so they are created only
			// after the fields above them are assigned.
			layoutHelper_ = new A.TD(this);
			marginHelper_ = new A.MD(this);
			labelHelper_ = new A.LC(this);

			zoomed_ = false;

			startIndexed = false;

			selectionRect_ = System.Drawing.Rectangle.Empty;

			// Each collection follows the same three steps: create it, subscribe the change
			// handlers, then set its dirty flag to false so construction itself does not count as
			// a change.
			labelBrushes_ = new IxvoTran.Drawing.BrushCollection();
			InitializeLabelBrushes();
			labelBrushesChanged_ = false;

			axisPens_ = new IxvoTran.Drawing.PenCollection();
			InitializeAxisPens();
			axisPensChanged_ = false;

			xMarginalInfo_ = new System.Collections.ArrayList();
			xTickLabels_ = new System.Collections.ArrayList();
			xTitleLabelOrientation_ = LabelOrientation.InRow;

			labelChangeExpected_ = false;

			highLowBackBrushes_ = new IxvoTran.Drawing.BrushCollection();
			highLowBrushes_ = new IxvoTran.Drawing.BrushCollection();
			stockDayBrushes_ = new IxvoTran.Drawing.BrushCollection();

			y2Brushes_ = new IxvoTran.Drawing.BrushCollection();
			InitializeY2Brushes();
			y2BrushesChanged_ = false;

			y2Pens_ = new IxvoTran.Drawing.PenCollection();
			InitializeY2Pens();
			y2PensChanged_ = false;

			yMarginalInfo_ = new System.Collections.ArrayList();
			yTickLabelInfo_ = new System.Collections.ArrayList();
			yTitleLabelOrientation_ = LabelOrientation.InRow;

			y2MarginalInfo_ = new System.Collections.ArrayList();
			y2TitleLabelOrientation_ = LabelOrientation.InRow;

			labelGridPen_ = EmptyPen;

			x1Type_ = DataFormat.Auto;
			y1Type_ = DataFormat.Auto;
			y2Type_ = DataFormat.Auto;

			// -1 for both indices means no zoomed range has been chosen yet.
			minVisibleIndex_ = -1;
			maxVisibleIndex_ = -1;

			effect3DBackBrush_ = IxvoTran.Charting.Chart.EmptyBrush;

			labelPens_ = new IxvoTran.Drawing.PenCollection();
			InitializeLabelPens();
			labelPensChanged_ = false;

			effectBrushes_ = new IxvoTran.Drawing.BrushCollection();
			InitializeEffectBrushes();
			effectBrushesChanged_ = false;

			gridBrushes_ = new IxvoTran.Drawing.BrushCollection();
			InitializeGridBrushes();
			gridBrushesChanged_ = false;

			gridPens_ = new IxvoTran.Drawing.PenCollection();
			InitializeGridPens();
			gridPensChanged_ = false;

			// The Y and Y2 title orientation is set both as the default and as the current value,
			// so both read BottomToTop from the start, while X keeps the InRow value set above.
			y2AxisSettings_ = new AxisSettings();
			yAxisSettings_ = new AxisSettings();
			xAxisSettings_ = new AxisSettings();

			YAxisSettings.DefaultTitleLabelOrientation = LabelOrientation.BottomToTop;
			Y2AxisSettings.DefaultTitleLabelOrientation = LabelOrientation.BottomToTop;
			yAxisSettings_.TitleLabelOrientation = LabelOrientation.BottomToTop;
			y2AxisSettings_.TitleLabelOrientation = LabelOrientation.BottomToTop;

			// Six callback families are attached the same way: in each triple the first method
			// goes to the X settings, the second to Y and the third to Y2.
			xAxisSettings_.AC = new AxisSettings.RC(AS);
			yAxisSettings_.AC = new AxisSettings.RC(BS);
			y2AxisSettings_.AC = new AxisSettings.RC(CS);

			xAxisSettings_.ZB = new AxisSettings.QC(MS);
			yAxisSettings_.ZB = new AxisSettings.QC(NS);
			y2AxisSettings_.ZB = new AxisSettings.QC(OS);

			xAxisSettings_.YB = new AxisSettings.PC(JS);
			yAxisSettings_.YB = new AxisSettings.PC(KS);
			y2AxisSettings_.YB = new AxisSettings.PC(LS);

			xAxisSettings_.BC = new AxisSettings.SC(DS);
			yAxisSettings_.BC = new AxisSettings.SC(ES);
			y2AxisSettings_.BC = new AxisSettings.SC(FS);

			xAxisSettings_.CC = new AxisSettings.TC(GS);
			yAxisSettings_.CC = new AxisSettings.TC(HS);
			y2AxisSettings_.CC = new AxisSettings.TC(IS);

			xAxisSettings_.DC = new AxisSettings.VC(PS);
			yAxisSettings_.DC = new AxisSettings.VC(QS);
			y2AxisSettings_.DC = new AxisSettings.VC(RS);

			// The zoom stack starts empty, so ZoomOut and ResetZoom return early until Zoom has
			// pushed an entry.
			zoomStack_ = new System.Collections.Stack();

			initialized_ = true;
		}

		/// <summary>
		/// Every handler from here to the Initialize methods only sets one dirty flag; the event
		/// arguments are ignored.
		/// </summary>
		void OnGridPenRemoved(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			gridPensChanged_ = true;
		}

		void OnGridPenChanged(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			gridPensChanged_ = true;
		}

		void OnGridPenAdded(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			gridPensChanged_ = true;
		}

		void OnGridBrushRemoved(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			gridBrushesChanged_ = true;
		}

		void OnGridBrushChanged(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			gridBrushesChanged_ = true;
		}

		void OnGridBrushAdded(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			gridBrushesChanged_ = true;
		}

		void OnY2BrushRemoved(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			y2BrushesChanged_ = true;
		}

		void OnY2BrushChanged(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			y2BrushesChanged_ = true;
		}

		void OnY2BrushAdded(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			y2BrushesChanged_ = true;
		}

		void OnY2PenRemoved(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			y2PensChanged_ = true;
		}

		void OnY2PenChanged(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			y2PensChanged_ = true;
		}

		void OnY2PenAdded(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			y2PensChanged_ = true;
		}

		void OnLabelBrushRemoved(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			labelBrushesChanged_ = true;
		}

		void OnLabelBrushChanged(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			labelBrushesChanged_ = true;
		}

		void OnLabelBrushAdded(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			labelBrushesChanged_ = true;
		}

		void OnAxisPenRemoved(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			axisPensChanged_ = true;
		}

		void OnAxisPenChanged(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			axisPensChanged_ = true;
		}

		void OnAxisPenAdded(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			axisPensChanged_ = true;
		}

		void OnLabelPenRemoved(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			labelPensChanged_ = true;
		}

		void OnLabelPenChanged(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			labelPensChanged_ = true;
		}

		void OnLabelPenAdded(System.Object sender, IxvoTran.Drawing.PenEventArgs e)
		{
			labelPensChanged_ = true;
		}

		void OnEffectBrushRemoved(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			effectBrushesChanged_ = true;
		}

		void OnEffectBrushChanged(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			effectBrushesChanged_ = true;
		}

		void OnEffectBrushAdded(System.Object sender, IxvoTran.Drawing.BrushEventArgs e)
		{
			effectBrushesChanged_ = true;
		}

		/// <summary>
		/// Subscribes the three label brush handlers; ReleaseLabelBrushes below removes them again
		/// using new delegates built from the same target and method, which delegate removal
		/// matches.
		/// </summary>
		void InitializeLabelBrushes()
		{
			labelBrushes_.BrushAdded += new IxvoTran.Drawing.BrushAddedEventHandler(OnLabelBrushAdded);
			labelBrushes_.BrushChanged += new IxvoTran.Drawing.BrushChangedEventHandler(OnLabelBrushChanged);
			labelBrushes_.BrushRemoved += new IxvoTran.Drawing.BrushRemovedEventHandler(OnLabelBrushRemoved);
		}

		/// <summary>
		/// Mirrors InitializeLabelBrushes; after it runs, edits to the label brushes no longer set
		/// labelBrushesChanged_.
		/// </summary>
		void ReleaseLabelBrushes()
		{
			labelBrushes_.BrushAdded -= new IxvoTran.Drawing.BrushAddedEventHandler(OnLabelBrushAdded);
			labelBrushes_.BrushChanged -= new IxvoTran.Drawing.BrushChangedEventHandler(OnLabelBrushChanged);
			labelBrushes_.BrushRemoved -= new IxvoTran.Drawing.BrushRemovedEventHandler(OnLabelBrushRemoved);
		}

		void InitializeAxisPens()
		{
			axisPens_.PenAdded += new IxvoTran.Drawing.PenAddedEventHandler(OnAxisPenAdded);
			axisPens_.PenChanged += new IxvoTran.Drawing.PenChangedEventHandler(OnAxisPenChanged);
			axisPens_.PenRemoved += new IxvoTran.Drawing.PenRemovedEventHandler(OnAxisPenRemoved);
		}

		void ReleaseAxisPens()
		{
			axisPens_.PenAdded -= new IxvoTran.Drawing.PenAddedEventHandler(OnAxisPenAdded);
			axisPens_.PenChanged -= new IxvoTran.Drawing.PenChangedEventHandler(OnAxisPenChanged);
			axisPens_.PenRemoved -= new IxvoTran.Drawing.PenRemovedEventHandler(OnAxisPenRemoved);
		}

		void InitializeY2Brushes()
		{
			y2Brushes_.BrushAdded += new IxvoTran.Drawing.BrushAddedEventHandler(OnY2BrushAdded);
			y2Brushes_.BrushChanged += new IxvoTran.Drawing.BrushChangedEventHandler(OnY2BrushChanged);
			y2Brushes_.BrushRemoved += new IxvoTran.Drawing.BrushRemovedEventHandler(OnY2BrushRemoved);
		}

		void ReleaseY2Brushes()
		{
			y2Brushes_.BrushAdded -= new IxvoTran.Drawing.BrushAddedEventHandler(OnY2BrushAdded);
			y2Brushes_.BrushChanged -= new IxvoTran.Drawing.BrushChangedEventHandler(OnY2BrushChanged);
			y2Brushes_.BrushRemoved -= new IxvoTran.Drawing.BrushRemovedEventHandler(OnY2BrushRemoved);
		}

		void InitializeY2Pens()
		{
			y2Pens_.PenAdded += new IxvoTran.Drawing.PenAddedEventHandler(OnY2PenAdded);
			y2Pens_.PenChanged += new IxvoTran.Drawing.PenChangedEventHandler(OnY2PenChanged);
			y2Pens_.PenRemoved += new IxvoTran.Drawing.PenRemovedEventHandler(OnY2PenRemoved);
		}

		void ReleaseY2Pens()
		{
			y2Pens_.PenAdded -= new IxvoTran.Drawing.PenAddedEventHandler(OnY2PenAdded);
			y2Pens_.PenChanged -= new IxvoTran.Drawing.PenChangedEventHandler(OnY2PenChanged);
			y2Pens_.PenRemoved -= new IxvoTran.Drawing.PenRemovedEventHandler(OnY2PenRemoved);
		}

		void InitializeEffectBrushes()
		{
			effectBrushes_.BrushAdded += new IxvoTran.Drawing.BrushAddedEventHandler(OnEffectBrushAdded);
			effectBrushes_.BrushChanged += new IxvoTran.Drawing.BrushChangedEventHandler(OnEffectBrushChanged);
			effectBrushes_.BrushRemoved += new IxvoTran.Drawing.BrushRemovedEventHandler(OnEffectBrushRemoved);
		}

		void ReleaseEffectBrushes()
		{
			effectBrushes_.BrushAdded -= new IxvoTran.Drawing.BrushAddedEventHandler(OnEffectBrushAdded);
			effectBrushes_.BrushChanged -= new IxvoTran.Drawing.BrushChangedEventHandler(OnEffectBrushChanged);
			effectBrushes_.BrushRemoved -= new IxvoTran.Drawing.BrushRemovedEventHandler(OnEffectBrushRemoved);
		}

		void InitializeLabelPens()
		{
			labelPens_.PenAdded += new IxvoTran.Drawing.PenAddedEventHandler(OnLabelPenAdded);
			labelPens_.PenChanged += new IxvoTran.Drawing.PenChangedEventHandler(OnLabelPenChanged);
			labelPens_.PenRemoved += new IxvoTran.Drawing.PenRemovedEventHandler(OnLabelPenRemoved);
		}

		void ReleaseLabelPens()
		{
			labelPens_.PenAdded -= new IxvoTran.Drawing.PenAddedEventHandler(OnLabelPenAdded);
			labelPens_.PenChanged -= new IxvoTran.Drawing.PenChangedEventHandler(OnLabelPenChanged);
			labelPens_.PenRemoved -= new IxvoTran.Drawing.PenRemovedEventHandler(OnLabelPenRemoved);
		}

		void InitializeGridBrushes()
		{
			gridBrushes_.BrushAdded += new IxvoTran.Drawing.BrushAddedEventHandler(OnGridBrushAdded);
			gridBrushes_.BrushChanged += new IxvoTran.Drawing.BrushChangedEventHandler(OnGridBrushChanged);
			gridBrushes_.BrushRemoved += new IxvoTran.Drawing.BrushRemovedEventHandler(OnGridBrushRemoved);
		}

		void ReleaseGridBrushes()
		{
			gridBrushes_.BrushAdded -= new IxvoTran.Drawing.BrushAddedEventHandler(OnGridBrushAdded);
			gridBrushes_.BrushChanged -= new IxvoTran.Drawing.BrushChangedEventHandler(OnGridBrushChanged);
			gridBrushes_.BrushRemoved -= new IxvoTran.Drawing.BrushRemovedEventHandler(OnGridBrushRemoved);
		}

		void InitializeGridPens()
		{
			gridPens_.PenAdded += new IxvoTran.Drawing.PenAddedEventHandler(OnGridPenAdded);
			gridPens_.PenChanged += new IxvoTran.Drawing.PenChangedEventHandler(OnGridPenChanged);
			gridPens_.PenRemoved += new IxvoTran.Drawing.PenRemovedEventHandler(OnGridPenRemoved);
		}

		void ReleaseGridPens()
		{
			gridPens_.PenAdded -= new IxvoTran.Drawing.PenAddedEventHandler(OnGridPenAdded);
			gridPens_.PenChanged -= new IxvoTran.Drawing.PenChangedEventHandler(OnGridPenChanged);
			gridPens_.PenRemoved -= new IxvoTran.Drawing.PenRemovedEventHandler(OnGridPenRemoved);
		}

		/// <summary>
		/// Empty hook that derived charts can override; BN calls it before resetting the fields
		/// below, so any of those fields it assigns are overwritten.
		/// </summary>
		internal virtual void InitAxesChartVariables()
		{
		}

		/// <summary>
		/// Resets the per-draw state at the start of every DrawChart, after the base reset has run.
		/// </summary>
		internal override void BN()
		{
			// The base reset runs first, then the subclass hook, then the assignments below.
			base.BN();
			InitAxesChartVariables();

			// Lists are replaced with new instances rather than cleared, so a reference kept from
			// an earlier draw still sees the old contents.
			marginalInfos_ = new System.Collections.ArrayList(3);
			tickLabels_ = new System.Collections.ArrayList(3);
			labeling_ = new System.Collections.ArrayList(3);

			XAxis_StartCoord = new System.Drawing.PointF(0, 0);
			YAxis_StartCoord = new System.Drawing.PointF(0, 0);
			tickLabelsStart_ = new System.Drawing.PointF(0, 0);
			yAxisStartPoint_ = new System.Drawing.PointF(0, 0);

			axisLineBounds_ = new double[3];

			effect3DPoints_ = new System.Collections.ArrayList(1);
			dataPointMeasurements_ = new System.Collections.ArrayList(1);

			xAxisLengthCalc = 0;
			yAxisLengthCalc = 0;

			graphics_ = new System.Collections.ArrayList(1);
			yTickLabels_ = new System.Collections.ArrayList(1);
			y2TickLabels_ = new System.Collections.ArrayList(1);

			y2MaxTickLevel_ = global::A.ND.A;
			yMaxTickLevel_ = global::A.ND.A;
			xMaxTickLevel_ = global::A.ND.A;

			xAxisTitleSize_ = new System.Drawing.SizeF(0, 0);
			y2MarginalInfoSize_ = new System.Drawing.SizeF(0, 0);
			y2TitleSize_ = new System.Drawing.SizeF(0, 0);
			y2TickLabelsSize_ = new System.Drawing.SizeF(0, 0);
			xAxisSize_ = new System.Drawing.SizeF(0, 0);
			yAxisSize_ = new System.Drawing.SizeF(0, 0);
			y2AxisSize_ = new System.Drawing.SizeF(0, 0);

			y2Labeling_ = new System.Collections.ArrayList();

			xAxisOffset_ = 0;
			yAxisOffset_ = 0;
			y2AxisOffset_ = 0;

			lastX_ = double.NaN;
			lastY_ = double.NaN;
			lastValue_ = double.NaN;

			halfArea_xDataValues_ = new System.Collections.ArrayList();
			halfArea_yDataValues_ = new System.Collections.ArrayList();

			depth3DSpace = 0;
			startDataIndex_ = 0;
			effect3DAngleY_ = 0;

			XAxisSettings.H = 1.0;
			XAxisSettings.I = 0.0;
			YAxisSettings.H = 1.0;
			YAxisSettings.I = 0.0;
			Y2AxisSettings.H = 1.0;
			Y2AxisSettings.I = 0.0;

			// The data formats are read from the axis settings on every draw, replacing the Auto
			// values set in the constructor.
			x1Type_ = XAxisSettings.DataFormat;
			y1Type_ = YAxisSettings.DataFormat;
			y2Type_ = Y2AxisSettings.DataFormat;

			yDataValues_ = new System.Collections.ArrayList();
			xDataValues_ = new System.Collections.ArrayList();
			y2DataValues_ = new System.Collections.ArrayList();
			xAxisLevels_ = new System.Collections.ArrayList();
			yAxisLevels_ = new System.Collections.ArrayList();
			y2AxisLevels_ = new System.Collections.ArrayList();

			// Y2 use is off until DrawChart decides again from this draw's data and limits.
			useY2Axis_ = false;
		}

		/// <summary>
		/// Runs one full draw pass whose order matters: base draw, new renderer, BN reset, series
		/// swap, optional scratch graphics, the measuring and layout calls, the renderer calls, and
		/// then restoration of the series list, the text hint and any scratch graphics. The
		/// restorations run only when every earlier step returns normally, as there is no
		/// try/finally.
		/// </summary>
		public override void DrawChart()
		{
			base.DrawChart();
			// The renderer is created before BN runs, so a reset in BN cannot replace it for this
			// pass.
			renderer_ = CreateRenderer();
			BN();

			// W is replaced by EO(W) only for this pass; the saved list is put back near the end
			// of the method.
			System.Collections.ArrayList savedSeries = W;
			W = EO(W);

			bool ownsGraphics = false;
			System.Drawing.Bitmap bitmap = null;
			// With no graphics target set, a 100 by 100 pixel bitmap supplies a Graphics in pixel
			// units, and ownsGraphics records that this method must dispose it and set AC back to
			// null.
			if ((object)AC == null)
			{
				bitmap = new System.Drawing.Bitmap(100, 100);
				AC = new IxvoTran.Drawing.GdiGraphics(System.Drawing.Graphics.FromImage(bitmap));
				AC.PageUnit = System.Drawing.GraphicsUnit.Pixel;
				ownsGraphics = true;
			}

			// The caller's text rendering hint is saved and restored at the end, so the chart's
			// own hint applies only during this pass.
			System.Drawing.Text.TextRenderingHint savedHint = AC.TextRenderingHint;
			AC.TextRenderingHint = TextRenderingHint;

			EN();
			AxesChartSpaceCalculator.I();
			WR();
			DN();

			// Y2 data turns on the Y2 axis unless it is suppressed; for example one Y2 series with
			// suppression off gives true, the same series with suppression on leaves it false.
			if (y2DataValues_.Count > 0 && !y2AxisSuppressed_)
			{
				useY2Axis_ = true;
			}

			// Explicit Y2 limits turn on the Y2 axis even when it is suppressed; both limits must
			// be set, because a single non-NaN limit is not enough.
			if (!double.IsNaN(Y2AxisSettings.MaxValue) && !double.IsNaN(Y2AxisSettings.MinValue))
			{
				useY2Axis_ = true;
			}

			// LR runs for X and Y on every draw, and for Y2 only when that axis was enabled just
			// above.
			LR(AxisType.XAxis);
			LR(AxisType.YAxis);
			if (useY2Axis_)
			{
				LR(AxisType.Y2Axis);
			}

			// OB runs only when extraSpace_ is above zero; the constructor sets it to 0.
			if (extraSpace_ > 0)
			{
				AxesChartMeasurer.OB();
			}

			// Axis sizes are stored after Q runs; when Y2 is off, y2AxisSize_ keeps the zero size
			// BN gave it.
			AxesChartMeasurer.Q();
			xAxisSize_ = AxesChartMeasurer.MB(AxisType.XAxis);
			yAxisSize_ = AxesChartMeasurer.MB(AxisType.YAxis);
			if (useY2Axis_)
			{
				y2AxisSize_ = AxesChartMeasurer.MB(AxisType.Y2Axis);
			}

			// J, TR and FN run after the axis sizes are stored.
			AxesChartSpaceCalculator.J();
			TR();
			FN();

			// BN zeroes all three offsets, so GR runs for an axis only when a step after BN in
			// this pass has made that offset positive.
			if (xAxisOffset_ > 0)
			{
				GR(AxisType.XAxis);
			}
			if (yAxisOffset_ > 0)
			{
				GR(AxisType.YAxis);
			}
			if (y2AxisOffset_ > 0)
			{
				GR(AxisType.Y2Axis);
			}

			DO();

			// Renderer steps run in a fixed order: R, L, H, then S only when at least one axis has
			// DrawZero set, then I.
			renderer_.R();
			renderer_.L();
			renderer_.H();
			if (XAxisSettings.DrawZero || YAxisSettings.DrawZero || Y2AxisSettings.DrawZero)
			{
				renderer_.S();
			}
			renderer_.I();

			// LO runs only when the swapped-in series list is not empty.
			if (W.Count > 0)
			{
				LO();
			}

			// Puts back the original series list and text hint so that later calls see the chart
			// as it was before this pass.
			W = savedSeries;
			AC.TextRenderingHint = savedHint;

			// Only the scratch graphics created above are disposed; a graphics object supplied by
			// the caller stays open and assigned.
			if (ownsGraphics)
			{
				((System.IDisposable)AC).Dispose();
				AC = null;
				bitmap.Dispose();
			}
		}

		/// <summary>
		/// Returns the last data index usable by every X and Y series: the shortest series length
		/// minus one, capped by EndDataIndex when that is set. For example, Y series of 10 and 8
		/// points and an X series of 9 give 8, then 7; with EndDataIndex 5 the result is 5, and
		/// with -1 it stays 7.
		/// </summary>
		internal virtual int GetLastDataIndex()
		{
			int minCount = int.MaxValue;

			if (yDataValues_.Count > 0)
			{
				foreach (System.Collections.ArrayList series in yDataValues_)
				{
					minCount = System.Math.Min(minCount, series.Count);
				}
			}

			if (xDataValues_.Count > 0)
			{
				foreach (System.Collections.ArrayList series in xDataValues_)
				{
					minCount = System.Math.Min(minCount, series.Count);
				}
			}

			// No series at all returns 0, which is the same result as a series with zero points or
			// with exactly one point.
			if (minCount == int.MaxValue)
			{
				return 0;
			}

			// A length of 0 is not decremented, so the result is never negative.
			if (minCount > 0)
			{
				minCount--;
			}

			// An EndDataIndex of -1 or less means no cap; any other value can only lower the
			// result, never raise it.
			if (EndDataIndex > -1)
			{
				return System.Math.Min(EndDataIndex, minCount);
			}

			return minCount;
		}

		/// <summary>
		/// Same rule as GetLastDataIndex but over the Y2 series only; with no Y2 series it returns
		/// 0.
		/// </summary>
		internal int GetLastY2DataIndex()
		{
			int minCount = int.MaxValue;

			foreach (System.Collections.ArrayList series in y2DataValues_)
			{
				minCount = System.Math.Min(minCount, series.Count);
			}

			if (minCount == int.MaxValue)
			{
				return 0;
			}

			if (minCount > 0)
			{
				minCount--;
			}

			if (EndDataIndex > -1)
			{
				return System.Math.Min(EndDataIndex, minCount);
			}

			return minCount;
		}

		/// <summary>
		/// Empty virtual, hidden from the editor; derived charts may override it, and calling it
		/// here has no effect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void updateData(int seriesIndex, int dataIndex, double newValue, AxisType axisType)
		{
		}

		/// <summary>
		/// Narrows the active axis to the range between two selection points and pushes the
		/// previous range so that ZoomOut can return to it. Horizontal charts use the selection Y
		/// coordinates and the Y axis settings; other charts use X coordinates and the X axis
		/// settings.
		/// </summary>
		public virtual void Zoom(System.Drawing.Point selectionStart, System.Drawing.Point selectionEnd)
		{
			// Captures the visible indices before they are overwritten, so the pushed entry
			// describes the state before this zoom.
			A.PD state = new A.PD();
			state.Start = minVisibleIndex_;
			state.End = maxVisibleIndex_;

			// The YQ calls differ only in their last argument, false here and true in the other
			// branch, and their second argument is true for the start point and false for the end
			// point.
			if (Horizontal)
			{
				minVisibleIndex_ = YQ(selectionStart, true, false);
				maxVisibleIndex_ = YQ(selectionEnd, false, false);
				double start = UQ(selectionStart.Y);
				double end = UQ(selectionEnd.Y);

				// For date axes the computed value becomes tick counts as (value + I) * H, then is
				// truncated to long for the DateTime; for example with I = 0 and H = 1 after BN, a
				// value of 100 becomes 100 ticks.
				if (y1Type_ == DataFormat.DateTime)
				{
					start += YAxisSettings.I;
					start *= YAxisSettings.H;
					end += YAxisSettings.I;
					end *= YAxisSettings.H;

					// The pushed entry stores the old start, end and interval as tick counts for
					// date axes, or as min, max and axis delta for numeric axes; ZoomOut and
					// ResetZoom read it back in the same two forms.
					state.StartNum = YAxisSettings.StartDateTime.Ticks;
					state.EndNum = YAxisSettings.EndDateTime.Ticks;
					state.Interval = yAxisSettings_.TimeSpan.Ticks;

					YAxisSettings.StartDateTime = new System.DateTime((long)start);
					YAxisSettings.EndDateTime = new System.DateTime((long)end);
				}
				else
				{
					state.StartNum = YAxisSettings.MinValue;
					state.EndNum = YAxisSettings.MaxValue;
					state.Interval = YAxisSettings.AxisDelta;

					YAxisSettings.MinValue = start;
					YAxisSettings.MaxValue = end;
				}
			}
			else
			{
				minVisibleIndex_ = YQ(selectionStart, true, true);
				maxVisibleIndex_ = YQ(selectionEnd, false, true);
				double start = TQ(selectionStart.X);
				double end = TQ(selectionEnd.X);

				if (x1Type_ == DataFormat.DateTime)
				{
					start += XAxisSettings.I;
					start *= XAxisSettings.H;
					end += XAxisSettings.I;
					end *= XAxisSettings.H;

					state.StartNum = XAxisSettings.StartDateTime.Ticks;
					state.EndNum = XAxisSettings.EndDateTime.Ticks;
					state.Interval = XAxisSettings.TimeSpan.Ticks;

					XAxisSettings.StartDateTime = new System.DateTime((long)start);
					XAxisSettings.EndDateTime = new System.DateTime((long)end);
				}
				else
				{
					state.StartNum = XAxisSettings.MinValue;
					state.EndNum = XAxisSettings.MaxValue;
					state.Interval = XAxisSettings.AxisDelta;

					XAxisSettings.MinValue = start;
					XAxisSettings.MaxValue = end;
				}
			}

			// Every call pushes exactly one entry, so the number of ZoomOut steps before a full
			// reset equals the number of zooms.
			zoomStack_.Push(state);
			zoomed_ = true;
		}

		/// <summary>
		/// Steps back one zoom level: with no entry it does nothing, with one entry it delegates to
		/// ResetZoom, otherwise it pops the newest entry and restores its indices and range. On
		/// this path the interval is not restored, and zoomed_ is not cleared.
		/// </summary>
		public virtual void ZoomOut()
		{
			if (zoomStack_.Count == 0)
			{
				return;
			}

			// The last entry goes through ResetZoom, which also clears the data index limits and
			// restores the interval.
			if (zoomStack_.Count == 1)
			{
				ResetZoom();
				return;
			}

			// An entry that is not an A.PD makes the method return after it has already been
			// popped.
			A.PD state = zoomStack_.Pop() as A.PD;
			if (state == null)
			{
				return;
			}

			// The visible indices are restored first, for every axis orientation, before the range
			// is put back.
			minVisibleIndex_ = state.Start;
			maxVisibleIndex_ = state.End;
			double start = state.StartNum;
			double end = state.EndNum;

			// The orientation and data format at call time choose which settings get the restored
			// range, so changing either between Zoom and ZoomOut sends the values to a different
			// axis or form.
			if (Horizontal)
			{
				if (y1Type_ == DataFormat.DateTime)
				{
					YAxisSettings.StartDateTime = new System.DateTime((long)start);
					YAxisSettings.EndDateTime = new System.DateTime((long)end);
					return;
				}

				YAxisSettings.MinValue = start;
				YAxisSettings.MaxValue = end;
				return;
			}

			if (x1Type_ == DataFormat.DateTime)
			{
				XAxisSettings.StartDateTime = new System.DateTime((long)start);
				XAxisSettings.EndDateTime = new System.DateTime((long)end);
				return;
			}

			XAxisSettings.MinValue = start;
			XAxisSettings.MaxValue = end;
		}

		/// <summary>
		/// Returns to the state before the first zoom: clears the flag and the data index limits,
		/// then restores the oldest entry, including its interval, and empties the stack. With an
		/// empty stack only the flag and the limits change.
		/// </summary>
		public void ResetZoom()
		{
			zoomed_ = false;
			// The index limits are cleared even when the stack is empty.
			StartDataIndex = -1;
			EndDataIndex = -1;

			if (zoomStack_.Count == 0)
			{
				return;
			}

			// The new A.PD assigned here is replaced in both branches below, because the Count is
			// at least 1 by this point.
			A.PD state = new A.PD();
			if (zoomStack_.Count == 1)
			{
				state = zoomStack_.Pop() as A.PD;
			}
			else if (zoomStack_.Count > 1)
			{
				// ToArray lists a Stack from top to bottom, so index Count - 1 is the bottom
				// entry; for example after three zooms it is the one pushed by the first Zoom
				// call.
				object[] states = zoomStack_.ToArray();
				state = (A.PD)states[zoomStack_.Count - 1];
			}

			if (Horizontal)
			{
				if (y1Type_ == DataFormat.DateTime)
				{
					YAxisSettings.StartDateTime = new System.DateTime((long)state.StartNum);
					YAxisSettings.EndDateTime = new System.DateTime((long)state.EndNum);
					YAxisSettings.TimeSpan = new System.TimeSpan((long)state.Interval);
				}
				else
				{
					YAxisSettings.MinValue = state.StartNum;
					YAxisSettings.MaxValue = state.EndNum;
					YAxisSettings.AxisDelta = state.Interval;
				}
			}
			else
			{
				if (x1Type_ == DataFormat.DateTime)
				{
					XAxisSettings.StartDateTime = new System.DateTime((long)state.StartNum);
					XAxisSettings.EndDateTime = new System.DateTime((long)state.EndNum);
					XAxisSettings.TimeSpan = new System.TimeSpan((long)state.Interval);
				}
				else
				{
					XAxisSettings.MinValue = state.StartNum;
					XAxisSettings.MaxValue = state.EndNum;
					XAxisSettings.AxisDelta = state.Interval;
				}
			}

			// Clearing after the restore discards every level at once, so a later ZoomOut returns
			// immediately.
			zoomStack_.Clear();
		}
	}
}
