/*
 * AxesChart is the shared base for charts drawn with an X and a Y axis. It keeps appearance
 * settings and label-field settings in fields, and every public property setter of AxesChart calls
 * ResetLayout2. BuildTheme turns those settings into theme grid values, a plot and two axis
 * renderers placed in an extended layout grid. Run clones the chart and binds label columns when
 * there is no master-detail relation. BindDataSources covers the master-detail case by hanging a
 * sub-tracker off the master tracker. In both cases ConfigureTracker maps the first label column
 * and hooks the post-bind callback.
 */
using System;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a generic axes chart and declares the methods 
	/// and properties that all axes-based charts must implement/inherit.
	/// </summary>
	public abstract class AxesChart : Chart, IxvoTran.DataBinding.BindingTarget
	{
		/// <summary>
		/// Axes and renderers built by BuildTheme. They are null until BuildTheme has run and are
		/// replaced on each later call.
		/// </summary>
		internal Axis GeneratedXAxis;
		internal Axis GeneratedYAxis;
		internal XAxisRenderer XAxisDrawer;
		internal YAxisRenderer YAxisDrawer;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="AxesChart"/> class.
		/// </summary>
		protected AxesChart()
		{
		}

		/// <summary>
		/// Copies each field by assignment, so reference-typed settings such as the XLabels and
		/// YLabels lists end up shared between the clone and its source.
		/// </summary>
		internal AxesChart(AxesChart src)
			: base(src)
		{
			altGridBrush_ = src.altGridBrush_;
			axisPen_ = src.axisPen_;
			background_ = src.background_;
			margins_ = src.margins_;
			outlinePen_ = src.outlinePen_;
			stripesBrush_ = src.stripesBrush_;
			stripesOutlinePen_ = src.stripesOutlinePen_;
			gridType_ = src.gridType_;
			horizontal_ = src.horizontal_;
			xAxisSettings_ = src.xAxisSettings_;
			xLabels_ = src.xLabels_;
			xLabelsFields_ = src.xLabelsFields_;
			yAxisSettings_ = src.yAxisSettings_;
			yLabels_ = src.yLabels_;
			yLabelsFields_ = src.yLabelsFields_;
		}

		/// <summary>
		/// Of this class's own properties, only the two label-field strings are written here; the
		/// base call writes its part first, and ShouldSerializeProperty decides whether each one is
		/// emitted.
		/// </summary>
		internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
		{
			base.SaveProperties(element, context);

			if (Utilities2.ShouldSerializeProperty(this, "XLabelsFields"))
				context.WriteString(XLabelsFields, "XLabelsFields", element);

			if (Utilities2.ShouldSerializeProperty(this, "YLabelsFields"))
				context.WriteString(YLabelsFields, "YLabelsFields", element);
		}

		/// <summary>
		/// A missing element leaves the current value untouched. A present one is assigned through
		/// the property, so ResetLayout2 also runs.
		/// </summary>
		internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
		{
			base.LoadProperties(element, context);

			if (Utilities2.SelectSingleElement(element, "XLabelsFields") != null)
				XLabelsFields = context.ReadString("XLabelsFields", element);

			if (Utilities2.SelectSingleElement(element, "YLabelsFields") != null)
				YLabelsFields = context.ReadString("YLabelsFields", element);
		}
		#endregion

		#region BuildTheme
		/// <summary>
		/// The order matters: the base theme is built first, then grid theme values come from the
		/// pens and brushes, and then a fresh plot is created. The layout, axes and renderers are
		/// wired to that plot, and the plot is added last.
		/// </summary>
		internal override void BuildTheme()
		{
			base.BuildTheme();

			if (stripesOutlinePen_ != null)
			{
				// The grid pen feeds three theme values: line colour, thickness (Width cast to
				// double) and dash style.
				Theme.GridLineColor = stripesOutlinePen_.Color;
				Theme.GridLineThickness = (double)stripesOutlinePen_.Width;
				Theme.GridLineStyle = stripesOutlinePen_.DashStyle;
			}

			if (stripesBrush_ != null)
			{
				Theme.GridColor1 = Utilities2.GetBrushColor(stripesBrush_);
			}

			if (altGridBrush_ != null)
			{
				Theme.GridColor2 = Utilities2.GetBrushColor(altGridBrush_);
			}

			// A legend on the right goes to column 2. For example, with ChartColumn 0 the Y-axis
			// panel is in column 0, the plot in column 1 and the legend in column 2.
			if (Legend != null && LegendPosition == Reporting.LegendPosition.Right)
				Legend.GridColumn = 2;

			// Plot is replaced on every call, so the layout steps below always target the newly
			// created plot.
			Plot = CreatePlot();

			Plot2D plot2D = Plot as Plot2D;

			if (background_ != null)
			{
				Plot.Background = background_;
			}

			// Area
			if (margins_ != null)
				LayoutGrid.Margin = margins_;
			if (outlinePen_ != null)
			{
				// The pen's own brush is preferred. Only when it is null is a solid brush made
				// from the pen colour.
				Plot.BorderStroke = outlinePen_.Brush ?? new SolidBrush(outlinePen_.Color);
				Plot.BorderStrokeThickness = (double)outlinePen_.Width;
				Plot.BorderStrokeDashStyle = outlinePen_.DashStyle;
			}

			// Grid
			if (plot2D != null)
				plot2D.GridType = gridType_;

			// create layout
			StackPanel plotPanel = new StackPanel();
			// This horizontal panel sits in row 0 at ChartColumn and later receives the Y-axis
			// renderer, so the Y axis stands to the left of the plot.
			plotPanel.Orientation = Orientation.Horizontal;
			plotPanel.GridRow = 0;
			plotPanel.GridColumn = ChartColumn;

			// This vertical panel sits in row 1 at ChartColumn + 1, directly under the chart
			// panel, and later receives the X-axis renderer.
			StackPanel xAxisPanel = new StackPanel();
			xAxisPanel.Orientation = Orientation.Vertical;
			xAxisPanel.GridRow = 1;
			xAxisPanel.GridColumn = ChartColumn + 1;

			// add panels
			LayoutGrid.Rows.Add(new GridRow()); // row that will hold the x-axis
			LayoutGrid.Columns.Add(new GridColumn()); // column that will hold the y-axis

			LayoutGrid.Children.Add(plotPanel);
			LayoutGrid.Children.Add(xAxisPanel);

			ChartPanel.GridColumn = ChartColumn + 1;

			{
				// A new Axis is built rather than using XAxisSettings directly, so the settings
				// object is never handed to the plot. Only the nullable limits and format that are
				// set get copied, but Title is copied even when it is null.
				GeneratedXAxis = new Axis();

				if (xAxisSettings_ != null)
				{
					if (xAxisSettings_.MinValue != null)
						GeneratedXAxis.MinValue = xAxisSettings_.MinValue.Value;

					if (xAxisSettings_.MaxValue != null)
						GeneratedXAxis.MaxValue = xAxisSettings_.MaxValue.Value;

					if (xAxisSettings_.Interval != null)
						GeneratedXAxis.Interval = xAxisSettings_.Interval.Value;

					if (xAxisSettings_.NumberFormat != null)
						GeneratedXAxis.NumberFormat = xAxisSettings_.NumberFormat;

					GeneratedXAxis.Title = xAxisSettings_.Title;
				}


				XAxisDrawer = new XAxisRenderer(GeneratedXAxis);
				XAxisDrawer.TickLength = 1;
				XAxisDrawer.LabelPadding = 1;
				// Plot is used as the renderer's label source, which is why the plot has to exist
				// before this point.
				XAxisDrawer.LabelsSource = Plot;
				xAxisPanel.Children.Add(XAxisDrawer);
			}

			{
				GeneratedYAxis = new Axis();

				if (yAxisSettings_ != null)
				{
					if (yAxisSettings_.MinValue != null)
						GeneratedYAxis.MinValue = yAxisSettings_.MinValue.Value;
					if (yAxisSettings_.MaxValue != null)
						GeneratedYAxis.MaxValue = yAxisSettings_.MaxValue.Value;
					if (yAxisSettings_.Interval != null)
						GeneratedYAxis.Interval = yAxisSettings_.Interval.Value;
					if (yAxisSettings_.NumberFormat != null)
						GeneratedYAxis.NumberFormat = yAxisSettings_.NumberFormat;
					GeneratedYAxis.Title = yAxisSettings_.Title;
				}

				// The Y renderer takes both axes, so GeneratedXAxis must already be built at this
				// point.
				YAxisDrawer = new YAxisRenderer(GeneratedYAxis, GeneratedXAxis);
				YAxisDrawer.TickLength = 1;
				YAxisDrawer.LabelPadding = 1;
				YAxisDrawer.LabelsSource = Plot;

				plotPanel.Children.Add(YAxisDrawer);
			}

			// One axis pen styles both renderers; when it is null the renderers keep their own
			// defaults.
			if (axisPen_ != null)
			{
				XAxisDrawer.AxisStroke = axisPen_.Brush ?? new SolidBrush(axisPen_.Color);
				XAxisDrawer.AxisStrokeDashStyle = axisPen_.DashStyle;
				XAxisDrawer.AxisStrokeThickness = (double)axisPen_.Width;


				YAxisDrawer.AxisStroke = axisPen_.Brush ?? new SolidBrush(axisPen_.Color);
				YAxisDrawer.AxisStrokeDashStyle = axisPen_.DashStyle;
				YAxisDrawer.AxisStrokeThickness = (double)axisPen_.Width;
			}

			// Axes are attached only when the plot is a Plot2D. An override of CreatePlot that
			// returns another plot type also skips the GridType step above.
			if (plot2D != null)
			{
				plot2D.XAxis = GeneratedXAxis;
				plot2D.YAxis = GeneratedYAxis;
			}

			// place plot in layout
			ChartPanel.Children.Add(Plot);
		}

		/// <summary>
		/// Hook for subclasses to supply a different plot; the default is a Plot2D.
		/// </summary>
		internal virtual Charting.Plot CreatePlot()
		{
			return new Plot2D();
		}
		#endregion

		#region BindingSupport
		/// <summary>
		/// Returns the clone in every case. Data is bound only when at least one label-field string
		/// is non-empty, MasterDetailRelation is empty and DataSource is set.
		/// </summary>
		internal override ReportItem Run(Report rep)
		{
			AxesChart instance = (AxesChart)CloneChart();

			bool create_tracker = false;

			if (!String.IsNullOrEmpty(xLabelsFields_) || !String.IsNullOrEmpty(yLabelsFields_))
				create_tracker = true;

			if (create_tracker)
			{
				if (String.IsNullOrEmpty(MasterDetailRelation))
				{
					if (DataSource != null)
					{
						var binder = new IxvoTran.DataBinding.DataBinder(false);
						var tracker = binder.AddDataSource(DataSource, DataMember);
						if (tracker != null)
						{
							// The tracker is configured against the clone, so the BindComplete
							// callback fires on the instance that is returned, not on this
							// template.
							ConfigureTracker(tracker, instance);
							binder.LoadSourceData(rep);
						}
					}
				}
			}

			return instance;
		}

		/// <summary>
		/// Counterpart of Run: it acts only when MasterDetailRelation is set. It binds this object
		/// itself through the master tracker's DataBinder and does not create a clone.
		/// </summary>
		internal override void BindDataSources(Report rep, IxvoTran.DataBinding.DataSourceTracker tracker)
		{
			bool create_tracker = false;

			if (!String.IsNullOrEmpty(xLabelsFields_) || !String.IsNullOrEmpty(yLabelsFields_))
				create_tracker = true;

			if (create_tracker)
			{
				if (!String.IsNullOrEmpty(MasterDetailRelation))
				{
					if (DataSource != null)
					{
						var sub_tracker = tracker.DataBinder.AddDataSource(DataSource, DataMember, false);
						ConfigureTracker(sub_tracker, this);

						// attach this tracker to the master one it issues its Bind event
						tracker.AddProperty(MasterDetailRelation, "Items", IxvoTran.DataBinding.PropertyType.Collection, sub_tracker);
					}
				}
			}
		}

		/// <summary>
		/// Only the first comma-separated column is used and no trimming is done. For example,
		/// "Name,Code" maps "Name" to XLabel. For ",Code" the first entry is empty, so no XLabel
		/// mapping is added.
		/// </summary>
		internal virtual void ConfigureTracker(IxvoTran.DataBinding.DataSourceTracker tracker, AxesChart instance)
		{
			// assign columns to their labelselectors
			string xlabel_column = null;
			string ylabel_column = null;

			if (!String.IsNullOrEmpty(xLabelsFields_))
			{
				string[] columns = xLabelsFields_.Split(new char[] { ',' });
				if (columns.Length > 0)
					xlabel_column = columns[0];
			}
			if (!String.IsNullOrEmpty(yLabelsFields_))
			{
				string[] columns = yLabelsFields_.Split(new char[] { ',' });
				if (columns.Length > 0)
					ylabel_column = columns[0];
			}

			if (!String.IsNullOrEmpty(xlabel_column))
				tracker.AddProperty(xlabel_column, "XLabel");

			if (!String.IsNullOrEmpty(ylabel_column))
				tracker.AddProperty(ylabel_column, "YLabel");

			// The handler is attached on the given instance, so the instance passed in, not
			// necessarily this object, receives the post-bind call.
			tracker.BindComplete += new EventHandler(instance.tracker_PostBind);
		}

		/// <summary>
		/// The sender must be a DataSourceTracker, otherwise the cast throws. Its TargetItems are
		/// forwarded to CollectionLoaded, which has an empty body in this class.
		/// </summary>
		void tracker_PostBind(object sender, EventArgs e)
		{
			((IxvoTran.DataBinding.BindingTarget)this).CollectionLoaded(((IxvoTran.DataBinding.DataSourceTracker)sender).TargetItems);
		}

		void IxvoTran.DataBinding.BindingTarget.CollectionLoaded(IList results)
		{
		}

		void IxvoTran.DataBinding.BindingTarget.CollectionLoaded(IList results, IList backup)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Converted to a colour with GetBrushColor and stored as the theme's GridColor2 by
		/// BuildTheme.
		/// </summary>
		private Brush altGridBrush_;

		/// <summary>
		/// Gets or sets the brush used for filling even grid stripes.
		/// </summary>
		[DescriptionAttribute("The brush used for filling even grid stripes.")]
		[DefaultValue(null)]
		[CategoryAttribute("Grid")]
		public Brush AltGridBrush
		{
			get { return altGridBrush_; }
			set { altGridBrush_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Applied to both axis renderers; its brush wins over its colour when both are present.
		/// </summary>
		private Pen axisPen_;

		/// <summary>
		/// Gets or sets the used pen for drawing the chart axis.
		/// </summary>
		[DescriptionAttribute("The used pen for drawing the chart axis.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		public Pen AxisPen
		{
			get { return axisPen_; }
			set { axisPen_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Assigned to Plot.Background when non-null.
		/// </summary>
		private Brush background_;

		/// <summary>
		/// Gets or sets the brush used for filling the plot area of the chart.
		/// </summary>
		[DescriptionAttribute("The brush used for filling the plot area of the chart.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		public Brush PlotAreaBrush
		{
			get { return background_; }
			set { background_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Applied to LayoutGrid.Margin, which is the whole layout grid, not only the plot.
		/// </summary>
		private Charting.Margins margins_;

		/// <summary>
		/// Gets or sets the margins of the chart plot area.
		/// </summary>
		[DescriptionAttribute("Gets or sets the margins of the chart plot area.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		public Charting.Margins PlotAreaMargins
		{
			get { return margins_; }
			set { margins_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Drives the plot border brush, thickness and dash style in BuildTheme.
		/// </summary>
		private Pen outlinePen_;

		/// <summary>
		/// Gets or sets the pen for outlining the plot area.
		/// </summary>
		[DescriptionAttribute("Gets or sets the pen for outlining the plot area.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		public Pen PlotAreaOutlinePen
		{
			get { return outlinePen_; }
			set { outlinePen_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Converted to a colour with GetBrushColor and stored as the theme's GridColor1.
		/// </summary>
		private Brush stripesBrush_;

		/// <summary>
		/// Gets or sets the brush used for filling odd grid stripes.
		/// </summary>
		[DescriptionAttribute("The brush used for filling odd grid stripes.")]
		[DefaultValue(null)]
		[CategoryAttribute("Grid")]
		public Brush GridBrush
		{
			get { return stripesBrush_; }
			set { stripesBrush_ = value; ResetLayout2(); }
		}

		private Pen stripesOutlinePen_;

		/// <summary>
		/// Gets or sets the pen for drawing grid lines.
		/// </summary>
		[DescriptionAttribute("The pen for drawing grid lines.")]
		[DefaultValue(null)]
		[CategoryAttribute("Grid")]
		public Pen GridPen
		{
			get { return stripesOutlinePen_; }
			set { stripesOutlinePen_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Passed to the plot only when it is a Plot2D.
		/// </summary>
		private GridType gridType_;

		/// <summary>
		/// Gets or sets the type of the grid.
		/// </summary>
		[DescriptionAttribute("The type of the grid.")]
		[DefaultValue(GridType.None)]
		[CategoryAttribute("Grid")]
		public GridType GridType
		{
			get { return gridType_; }
			set { gridType_ = value; ResetLayout2(); }
		}

		private bool horizontal_;

		/// <summary>
		/// Gets or sets the orientation of the chart.
		/// </summary>
		[DescriptionAttribute("The orientation of the chart.")]
		[DefaultValue(false)]
		[CategoryAttribute("Appearance")]
		public bool Horizontal
		{
			get { return horizontal_; }
			set { horizontal_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Template whose set values are copied onto a fresh axis in BuildTheme; its own object is
		/// not attached to the plot.
		/// </summary>
		private Axis xAxisSettings_;

		/// <summary>
		/// Gets or sets the appearance settings for the x-axis.
		/// </summary>
		[DescriptionAttribute("The appearance settings for the x-axis.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Axis XAxisSettings
		{
			get { return xAxisSettings_; }
			set { xAxisSettings_ = value; ResetLayout2(); }
		}

		private IList xLabels_;

		/// <summary>
		/// Gets or sets custom labels for the x-axis.
		/// </summary>
		[DescriptionAttribute("Custom labels for the x-axis.")]
		[DefaultValue(null)]
		[CategoryAttribute("Labels")]
		public IList XLabels
		{
			get { return xLabels_; }
			set
			{
				xLabels_ = value;
				ResetLayout2();
			}
		}

		/// <summary>
		/// Comma-separated column list. Only the first entry is bound, to the "XLabel" target. A
		/// non-empty value is one of the two conditions that trigger data binding in Run and
		/// BindDataSources.
		/// </summary>
		private string xLabelsFields_;

		/// <summary>
		/// Gets or sets the database columns from which custom labels 
		/// for the x-axis are retrieved.
		/// </summary>
		[DescriptionAttribute("The database columns from which custom labels for the x-axis are retrieved.")]
		[DefaultValue(null)]
		[CategoryAttribute("Labels")]
		public string XLabelsFields
		{
			get { return xLabelsFields_; }
			set { xLabelsFields_ = value; ResetLayout2(); }
		}

		private Axis yAxisSettings_;

		/// <summary>
		/// Gets or sets the appearance settings for the y-axis.
		/// </summary>
		[DescriptionAttribute("The appearance settings for the y-axis.")]
		[DefaultValue(null)]
		[CategoryAttribute("Appearance")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Axis YAxisSettings
		{
			get { return yAxisSettings_; }
			set { yAxisSettings_ = value; ResetLayout2(); }
		}

		private IList yLabels_;

		/// <summary>
		/// Gets or sets custom labels for the y-axis.
		/// </summary>
		[DescriptionAttribute("Custom labels for the y-axis.")]
		[DefaultValue(null)]
		[CategoryAttribute("Labels")]
		public IList YLabels
		{
			get { return yLabels_; }
			set
			{
				yLabels_ = value;
				ResetLayout2();
			}
		}

		/// <summary>
		/// Same rules as XLabelsFields, with the first column bound to the "YLabel" target.
		/// </summary>
		private string yLabelsFields_;

		/// <summary>
		/// Gets or sets the database columns, from which custom 
		/// labels for the y-axis are retrieved.
		/// </summary>
		[DescriptionAttribute("The database columns, from which custom labels for the y-axis are retrieved.")]
		[DefaultValue(null)]
		[CategoryAttribute("Labels")]
		public string YLabelsFields
		{
			get { return yLabelsFields_; }
			set { yLabelsFields_ = value; ResetLayout2(); }
		}

		/// <summary>
		/// Its XLabel and YLabel property names match the target names that ConfigureTracker passes
		/// to AddProperty. Y2Label and Y2Value are not mapped by this class.
		/// </summary>
		internal abstract class AxisLabels
		{
			private string xLabel_;
			private string yLabel_;
			private string y2Label_;
			private double y2Value_;

			protected AxisLabels()
			{
			}

			public string XLabel
			{
				get { return xLabel_; }
				set { xLabel_ = value; }
			}

			public string YLabel
			{
				get { return yLabel_; }
				set { yLabel_ = value; }
			}

			public string Y2Label
			{
				get { return y2Label_; }
				set { y2Label_ = value; }
			}

			public double Y2Value
			{
				get { return y2Value_; }
				set { y2Value_ = value; }
			}
		}
		#endregion
	}
}
