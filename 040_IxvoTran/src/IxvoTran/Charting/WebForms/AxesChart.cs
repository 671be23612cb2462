using System;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.Design;

using IxvoTran.Charting.Design;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Serves as a base class for charts with two axes: one horizontal and one vertical.
	/// </summary>
	public abstract class AxesChart : Chart
	{
		#region contructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AxesChart"/> class.
		/// </summary>
		public AxesChart ()
		{
			// The field names start as empty strings so that the DefaultValue("") attributes match
			// and DataBindInternal skips binding until a name is set.
			y2DataFields = "";
			xLabelsFields = "";
			yLabelsFields = "";
			y2LabelsFields = "";
		
			// Every web property below forwards to axesChart. If the base chart is not a
			// IxvoTran.Charting.AxesChart, the cast yields null and every property access
			// throws.
			axesChart = chart as IxvoTran.Charting.AxesChart;
		}

		#endregion
		
		internal IxvoTran.Charting.AxesChart axesChart;

		/// <summary>
		/// Only the lists whose field names are non-empty are replaced from the data source. Lists
		/// with no field name keep their current contents.
		/// </summary>
		internal override void DataBindInternal(IEnumerable retrievedData)
		{
			// A null name and an empty name are treated alike, and both skip binding.
			if (y2DataFields != null && y2DataFields != "")
			{
				Y2Data = ArrayListArrayFromData(y2DataFields, retrievedData);
			}
			if (xLabelsFields != null && xLabelsFields != "")
			{
				XLabels = ArrayListArrayFromData(xLabelsFields, retrievedData);
			}
			if (yLabelsFields != null && yLabelsFields != "")
			{
				YLabels = ArrayListArrayFromData(yLabelsFields, retrievedData);
			}
			if (y2LabelsFields != null && y2LabelsFields != "")
			{
				Y2Labels = ArrayListArrayFromData(y2LabelsFields, retrievedData);
			}
		}

		#region AxesChart members

		/// <summary>
		/// Gets or sets the brush for filling the plot area.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the brush for filling the plot area.")]
		public IxvoTran.Drawing.Brush PlotAreaBrush
		{
			get
			{ 
				return axesChart.PlotAreaBrush; 
			}
			set
			{
				if (axesChart.PlotAreaBrush != value)				
					axesChart.PlotAreaBrush = value;
			}
		}

		private void ResetPlotAreaBrush() 
		{
			axesChart.PlotAreaBrush = null;
		}

		private bool ShouldSerializePlotAreaBrush()
		{
			return axesChart.PlotAreaBrush != null;
		}

		/// <summary>
		/// Gets or sets the margins of the plot area.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the margins of the plot area.")]
		public Margins PlotAreaMargins
		{
			get{ return axesChart.PlotAreaMargins; }
			set
			{
				if (axesChart.PlotAreaMargins != value) 
					axesChart.PlotAreaMargins = value;
			}
		}

		private void ResetPlotAreaMargins()
		{
			// A Margins value of -1 serves as the reset value. ShouldSerializePlotAreaMargins
			// relies on IsEmpty to recognise it.
			axesChart.PlotAreaMargins = new Margins(-1);
		}

		private bool ShouldSerializePlotAreaMargins()
		{
			return !axesChart.PlotAreaMargins.IsEmpty();
		}
		
		private IxvoTran.Drawing.Brush DefaultAxisShadowBrush =
			new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

		/// <summary>
		/// Gets or sets the brush for filling the 3D shadow of the axes.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the brush for filling the 3D shadow of the axes.")]
		public IxvoTran.Drawing.Brush AxisShadowBrush
		{
			get{ return axesChart.AxisShadowBrush; }
			set
			{
				// While the inner brush is null, assigning null installs the default translucent
				// black brush.
				if (axesChart.AxisShadowBrush == null && value == null)
				{
					axesChart.AxisShadowBrush = DefaultAxisShadowBrush;
					return;
				}
				if (axesChart.AxisShadowBrush != value)	axesChart.AxisShadowBrush = value;
			}
		}

		void ResetAxisShadowBrush() 
		{
			axesChart.ResetAxisShadowBrush();
		}

		bool ShouldSerializeAxisShadowBrush()
		{
			return axesChart.ShouldSerializeAxisShadowBrush();
		}		

		/// <summary>
		/// Gets or sets the brush for filling odd grid stripes.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brush for filling odd grid stripes.")]
		public IxvoTran.Drawing.Brush AltGridBrush
		{
			get{ return axesChart.AltGridBrush; }
			set
			{
				if (axesChart.AltGridBrush != value)  axesChart.AltGridBrush = value;
			}
		}

		void ResetAltGridBrush() 
		{
			axesChart.ResetAltGridBrush();
		}

		bool ShouldSerializeAltGridBrush()
		{
			return axesChart.ShouldSerializeAltGridBrush();
		}		

		/// <summary>
		/// Gets or sets a value that indicates whether custom grid labels are drawn at
		/// grid lines or in the middle between each two adjacent grid lines.
		/// </summary>
		[ Category("Grid"),		
		DefaultValue(false),
		Description("Gets or sets a value that indicates whether "+
		"custom grid labels are drawn at grid lines or in the middle "+
		"between each two adjacent grid lines.")]
		public bool GridLabelsAtLines
		{
			get{ return axesChart.GridLabelsAtLines; }
			set
			{ 
				if (axesChart.GridLabelsAtLines != value) 
					axesChart.GridLabelsAtLines = value; 
			}
		}

		/// <summary>
		/// Gets or sets the brushes for drawing custom grid labels at the X-axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brushes for drawing custom grid labels at the X" +
		"-axis.")]
		public BrushCollection XGridLabelBrushes
		{
			get{ return axesChart.XGridLabelBrushes; }
			set
			{ 
				if (axesChart.XGridLabelBrushes != value)  
				axesChart.XGridLabelBrushes = value; 
			}
		}

		void ResetXGridLabelBrushes()
		{
			axesChart.XGridLabelBrushes = new BrushCollection();
		}

		bool ShouldSerializeXGridLabelBrushes()
		{
			// Only a non-empty collection is persisted, which matches ResetXGridLabelBrushes
			// installing an empty one.
			return axesChart.XGridLabelBrushes.Count > 0;
		}				

		void ResetY2GridLabelBrushes()
		{
			axesChart.Y2GridLabelBrushes = new BrushCollection();
		}

		bool ShouldSerializeY2GridLabelBrushes()
		{
			return axesChart.Y2GridLabelBrushes.Count > 0;
		}

		/// <summary>
		/// Gets or sets the brushes for drawing custom grid labels at the Y2-axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brushes for drawing custom grid labels "
		+ "at the Y2-axis.")]
		public BrushCollection Y2GridLabelBrushes
		{
			get{ return axesChart.Y2GridLabelBrushes; }
			set
			{ 
				if (axesChart.Y2GridLabelBrushes != value)  
				axesChart.Y2GridLabelBrushes = value; 
			}
		}

		/// <summary>
		/// Gets or sets the brushes for drawing custom grid labels at the Y-axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brushes for drawing custom grid labels at the Y" +
		"-axis.")]
		public BrushCollection YGridLabelBrushes
		{
			get{ return axesChart.YGridLabelBrushes; }
			set
			{ 
				if (axesChart.YGridLabelBrushes != value)  
				axesChart.YGridLabelBrushes = value; 
			}
		}

		void ResetYGridLabelBrushes()
		{
			axesChart.YGridLabelBrushes = new BrushCollection();
		}

		bool ShouldSerializeYGridLabelBrushes()
		{
			return axesChart.YGridLabelBrushes.Count > 0;
		}

		/// <summary>
		/// Gets or sets the custom labels drawn at the X-axis.
		/// </summary>
		[ Category("Labels"),
		Description("Gets or sets the custom labels drawn at the X-axis."),
		TypeConverter(typeof(LabelsCollectionConverter)),		
		Editor(typeof(LabelsCollectionEditor), typeof(UITypeEditor))]
		public IList XLabels
		{
			get 
			{
				// At design time a LabelsCollection wrapper is returned so the designer's
				// converter and editor get a typed collection. At run time the live list is
				// returned and can be changed directly.
				if (InDesignMode) return new LabelsCollection(axesChart.XLabels);
				else return axesChart.XLabels;
			}
			set { axesChart.XLabels = value; }
		}

		void ResetXLabels() 
		{
			axesChart.XLabels = new LabelsCollection();
		}

		bool ShouldSerializeXLabels()
		{
			// Labels are not persisted when they come from a bound data source, because a data
			// bind would overwrite them. Unlike the Y and Y2 labels, they are persisted even when
			// empty if no binding is configured.
			if (GetDataSource() != null && !String.IsNullOrEmpty(xLabelsFields))
				return false;
			else
				return true;
		}

		/// <summary>
		/// Gets or sets the custom labels drawn at the Y2-axis.
		/// </summary>
		[ Category("Labels"),
		Description("Gets or sets the custom labels drawn at the Y2-axis."),
		TypeConverter(typeof(LabelsCollectionConverter)),
		Editor(typeof(LabelsCollectionEditor), typeof(UITypeEditor))]
		public IList Y2Labels
		{
			get
			{
				// At design time a typed wrapper is returned for the designer, and at run time the
				// live list is returned.
				if (InDesignMode) return new LabelsCollection(axesChart.Y2Labels);
				else return axesChart.Y2Labels;
			}
			set
			{  
				if (axesChart.Y2Labels != value)  axesChart.Y2Labels = value; 
			}
		}

		void ResetY2Labels() 
		{
			axesChart.Y2Labels = new LabelsCollection();
		}

		bool ShouldSerializeY2Labels()
		{
			return !IsEmptyList(axesChart.Y2Labels);
		}

		/// <summary>
		/// Gets or sets the custom labels drawn at the Y-axis.
		/// </summary>
		[ Category("Labels"),
		Description("Gets or sets the custom labels drawn at the Y-axis."),
		TypeConverter(typeof(LabelsCollectionConverter)),
		Editor(typeof(LabelsCollectionEditor), typeof(UITypeEditor))]
		public IList YLabels
		{
			get
			{
				// At design time a typed wrapper is returned for the designer, and at run time the
				// live list is returned.
				if (InDesignMode) return new LabelsCollection(axesChart.YLabels);
				else return axesChart.YLabels;
			}
			set
			{ 
				if (axesChart.YLabels != value)  axesChart.YLabels = value; 
			}
		}

		void ResetYLabels() 
		{
			axesChart.YLabels = new LabelsCollection();
		}

		bool ShouldSerializeYLabels() 
		{
			return !IsEmptyList(axesChart.YLabels);
		}

		/// <summary>
		/// Gets or sets the data for the Y2-axis.
		/// </summary>
		[ Category("Data"),
		Description("Gets or sets the data for the Y2-axis."),
		TypeConverter(typeof(SeriesCollectionConverter)),		
		Editor(typeof(SeriesCollectionEditor), typeof(UITypeEditor))]
		public IList Y2Data
		{
			get
			{
				// At design time a SeriesCollection wrapper is returned, and at run time the live
				// list is returned.
				if (InDesignMode) return new SeriesCollection(axesChart.Y2Data);
				else return axesChart.Y2Data;
			}
			set
			{
				if (axesChart.Y2Data != value) axesChart.Y2Data = value; 
			}
		}

		void ResetY2Data()
		{
			axesChart.Y2Data = new SeriesCollection();
		}

		bool ShouldSerializeY2Data()
		{
			return !IsEmptyList(axesChart.Y2Data);
		}

		private string xLabelsFields;
		/// <summary>
		/// Gets or sets the name of fields of the data source
		/// used for populating the XLabels list.
		/// </summary>
		[ Category("Data"),
		DefaultValue(""),
		Description("Gets or sets the name of fields of the data source "
		+ "used for populating the XLabels list."),
		TypeConverter(typeof(DataFieldConverter))]
		public string XLabelsFields
		{
			get { return xLabelsFields; }
			set 
			{
				// The field is stored first, then a rebind is requested only after initialization,
				// so that values set while markup is being loaded do not trigger a data bind.
				xLabelsFields = value; 
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		private string yLabelsFields;
		/// <summary>
		/// Gets or sets the name of field of the data source
		/// used for populating the YLabels list.
		/// </summary>
		[ Category("Data"),
		DefaultValue(""),
		Description("Gets or sets the name of field of the data source "
		+"used for populating the YLabels list."),
		TypeConverter(typeof(DataFieldConverter))]
		public string YLabelsFields
		{
			get { return yLabelsFields; }
			set 
			{
				// A rebind is requested only after initialization.
				yLabelsFields = value;
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		private string y2LabelsFields;
		/// <summary>
		/// Gets or sets the name of fields of the data source
		/// used for populating the Y2Labels list.
		/// </summary>
		[ Category("Data"),
		DefaultValue(""),
		Description("Gets or sets the name of fields of the data source "
		+"used for populating the Y2Labels list."),
		TypeConverter(typeof(DataFieldConverter))]
		public string Y2LabelsFields
		{
			get { return y2LabelsFields; }
			set 
			{
				// A rebind is requested only after initialization.
				y2LabelsFields = value;
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		private string y2DataFields;
		/// <summary>
		/// Gets or sets the name of fields in the data source
		/// used for populating the Y2Data list.
		/// </summary>
		[ Category("Data"),
		DefaultValue(""),
		Description("Gets or sets the name of fields in the data source "
		+"used for populating the Y2Data list."),
		TypeConverter(typeof(DataFieldConverter))]
		public string Y2DataFields
		{
			get { return y2DataFields; }
			set 
			{
				// A rebind is requested only after initialization.
				y2DataFields = value; 
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the pen for drawing the axes.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the pen for drawing the axes.")]
		public IxvoTran.Drawing.Pen AxisPen
		{
			get
			{ 
				return axesChart.AxisPen; 
			}
			set
			{ 
				if (axesChart.AxisPen != value) axesChart.AxisPen = value; 
			}
		}

		void ResetAxisPen()
		{
			axesChart.ResetAxisPen();
		}

		bool ShouldSerializeAxisPen()
		{
			return axesChart.ShouldSerializeAxisPen();
		}

		private IxvoTran.Drawing.Pen DefaultAxisPen = new IxvoTran.Drawing.Pen(Color.Black);

		/// <summary>
		/// Gets or sets the pen for drawing the plot area oulining.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the pen for drawing the plot area oulining.")]
		public IxvoTran.Drawing.Pen PlotAreaOutlinePen
		{
			get
			{ 
				return axesChart.PlotAreaOutlinePen; 
			}
			set
			{ 
				if (axesChart.PlotAreaOutlinePen != value)  
				axesChart.PlotAreaOutlinePen = value; 
			}
		}

		void ResetPlotAreaOutlinePen()
		{
			axesChart.PlotAreaOutlinePen = null;
		}

		bool ShouldSerializePlotAreaOutlinePen()
		{
			return axesChart.PlotAreaOutlinePen != null;
		}
		
		private IxvoTran.Drawing.Pen DefaultPlotAreaOutlinePen = new IxvoTran.Drawing.Pen(Color.Black);

		/// <summary>
		/// Gets / sets the offset of custom grid labels.
		/// </summary>
		[ Category("Grid"),
		Description("Gets / sets the offset of custom grid labels."),
		DefaultValue(5.0f)]
		public float GridLabelOffset
		{
			get { return axesChart.GridLabelOffset; }
			set 
			{
				if (axesChart.GridLabelOffset != value)			
					axesChart.GridLabelOffset = value; 
			}
		}

		/// <summary>
		/// Gets or sets the brushes for filling horizontal stripes in custom grids.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brushes for filling horizontal stripes in " + 
		"custom grids.")]
		public BrushCollection HorGridBrushes
		{
			get{ return axesChart.HorGridBrushes; }
			set
			{ 
				if (axesChart.HorGridBrushes != value)  
				axesChart.HorGridBrushes = value; 
			}
		}

		void ResetHorGridBrushes()
		{
			axesChart.ResetHorGridBrushes();
		}

		bool ShouldSerializeHorGridBrushes()
		{
			return axesChart.ShouldSerializeHorGridBrushes();
		}				

		/// <summary>
		/// Gets or sets the brushes for filling vertical stripes in custom grids.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brushes for filling vertical stripes in "+
		"custom grids.")]
		public BrushCollection VertGridBrushes
		{
			get{ return axesChart.VertGridBrushes; }
			set
			{ 
				if (axesChart.VertGridBrushes != value)  
				axesChart.VertGridBrushes = value; 
			}
		}

		void ResetVertGridBrushes()
		{
			axesChart.ResetVertGridBrushes();
		}

		bool ShouldSerializeVertGridBrushes()
		{
			return axesChart.ShouldSerializeVertGridBrushes();
		}

		/// <summary>
		/// Gets or sets the pens for drawing vertical lines in custom grids.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the pens for drawing vertical lines "
		+ "in custom grids.")]
		public PenCollection VertGridPens
		{
			get{ return axesChart.VertGridPens; }
			set
			{ 
				if (axesChart.VertGridPens != value)  
				axesChart.VertGridPens = value; 
			}
		}

		void ResetVertGridPens()
		{
			axesChart.ResetVertGridPens();
		}

		bool ShouldSerializeVertGridPens()
		{
			return axesChart.ShouldSerializeVertGridPens();
		}

		/// <summary>
		/// Gets or sets the pens for drawing horizontal lines in custom grids.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the pens for drawing horizontal lines "
		+"in custom grids.")]
		public PenCollection HorGridPens
		{
			get{ return axesChart.HorGridPens; }
			set
			{ 
				if (axesChart.HorGridPens != value)  
				axesChart.HorGridPens = value; 
			}
		}

		void ResetHorGridPens()
		{
			axesChart.ResetHorGridPens();
		}

		bool ShouldSerializeHorGridPens()
		{
			return axesChart.ShouldSerializeHorGridPens();
		}

		/// <summary>
		/// Gets or sets the position of vertical grid lines in custom grids.
		/// </summary>
		[ Category("Grid"), 
		Editor(typeof(NoEditor), typeof(UITypeEditor)), 
		Description("Gets or sets the position of vertical grid lines "
		+"in custom grids."),
		TypeConverter(typeof(DoubleCollectionConverter))]
		public IList VertGridPoints
		{
			get
			{
				// At design time a DoubleCollection wrapper is returned, and at run time the live
				// list is returned.
				if (InDesignMode) 
					return new DoubleCollection(axesChart.VertGridPoints);
				else 
					return axesChart.VertGridPoints;
			}
			set
			{ 
				// While the inner list is null, assigning null installs an empty collection.
				if (axesChart.VertGridPoints == null && value == null) 
				{				
					axesChart.VertGridPoints = new DoubleCollection();
					return;
				}
				if (axesChart.VertGridPoints != value)  axesChart.VertGridPoints = value; 
			}
		}

		void ResetVertGridPoints()
		{
			axesChart.VertGridPoints = new DoubleCollection();
		}

		bool ShouldSerializeVertGridPoints()
		{
			return axesChart.VertGridPoints.Count > 0;
		}

		/// <summary>
		/// Gets or sets the labels drawn at the X-axis in custom grids.
		/// </summary>
		[Category("Grid"), 
		Editor(typeof(NoEditor), typeof(UITypeEditor)), 
		Description("Gets or sets the labels drawn at the X-axis in custom grids."), 
		TypeConverter(typeof(StringCollectionConverter))]
		public IList XGridLabels
		{
			get
			{
				if (InDesignMode) return new StringCollection(axesChart.XGridLabels);
				else return axesChart.XGridLabels;
			}
			set
			{  
				// As with VertGridPoints, assigning null to a null list creates an
				// empty collection.
				if (axesChart.XGridLabels == null && value == null) 
				{
					axesChart.XGridLabels = new StringCollection();
					return;
				}
				if (axesChart.XGridLabels != value) axesChart.XGridLabels = value; 
			}
		}

		void ResetXGridLabels()
		{
			axesChart.XGridLabels = new StringCollection();
		}

		bool ShouldSerializeXGridLabels()
		{
			return axesChart.XGridLabels.Count > 0;
		}
		
		/// <summary>
		/// Gets or sets the orientation of grid labels drawn at the X - axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the orientation of grid labels drawn at"+
		" the X - axis."),
		DefaultValue(LabelOrientation.InRow)]
		public LabelOrientation XGridLabelsOrientation
		{
			get { return axesChart.XGridLabelsOrientation; }
			set 
			{ 
				if (axesChart.XGridLabelsOrientation != value)
					axesChart.XGridLabelsOrientation = value; 
			}
		}
		
		/// <summary>
		/// Gets or sets the orientation of grid labels drawn at the Y-axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the orientation of grid labels drawn at"+
		" the Y-axis."),
		DefaultValue(LabelOrientation.InRow)]
		public LabelOrientation YGridLabelsOrientation
		{
			get { return axesChart.YGridLabelsOrientation; }
			set
			{
				if (axesChart.YGridLabelsOrientation != value)
				axesChart.YGridLabelsOrientation = value;
			}
		}

		/// <summary>
		/// Gets the settings for the X-axis.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets the settings for the X-axis."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(ExpandableObjectConverter))]
		public AxisSettings XAxisSettings
		{
			get
			{  
				return axesChart.XAxisSettings; 
			}
		}

		/// <summary>
		/// Gets the settings for the second Y-axis.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets the settings for the second Y-axis."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(ExpandableObjectConverter))]
		public AxisSettings Y2AxisSettings
		{
			get
			{  
				return axesChart.Y2AxisSettings; 
			}
		}

		/// <summary>
		/// Gets or sets the settings for the Y-axis.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the settings for the Y-axis."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(ExpandableObjectConverter))]
		public AxisSettings YAxisSettings
		{
			get
			{  
				return axesChart.YAxisSettings; 
			}
		}

		/// <summary>
		/// Gets or sets the position of horizontal lines in custom grids.
		/// </summary>
		[ Category("Grid"), 
		Editor(typeof(NoEditor), typeof(UITypeEditor)), 
		Description("Gets or sets the position of horizontal lines in custom grids."),
		TypeConverter(typeof(DoubleCollectionConverter))]
		public IList HorGridPoints
		{
			get
			{
				if (InDesignMode) 
					return new DoubleCollection(axesChart.HorGridPoints);
				else 
					return axesChart.HorGridPoints;
			}
			set
			{ 
				// As with VertGridPoints, assigning null to a null list creates an
				// empty collection.
				if (axesChart.HorGridPoints == null && value == null) 
				{
					axesChart.HorGridPoints = new DoubleCollection();
					return;
				}
				if (axesChart.HorGridPoints != value)  axesChart.HorGridPoints = value; 
			}
		}

		void ResetHorGridPoints()
		{
			axesChart.HorGridPoints = new DoubleCollection();
		}

		bool ShouldSerializeHorGridPoints()
		{
			return axesChart.HorGridPoints.Count > 0;
		}

		/// <summary>
		/// Gets or sts the orientation of the chart.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sts the orientation of the chart."),
		DefaultValue(false)]
		public bool Horizontal
		{
			get{ return axesChart.Horizontal; }
			set
			{
				if (axesChart.Horizontal != value) 	axesChart.Horizontal = value;
			}
		}

		/// <summary>
		/// Gets or sets the brushes for filling Y2-bound series graphics.
		/// </summary>
		[ Category("Graphics"),
		Description("Gets or sets the brushes for filling Y2-bound series graphics.")]
		public BrushCollection Y2ChartBrushes
		{
			get{ return axesChart.Y2ChartBrushes; }
			set
			{
				if (axesChart.Y2ChartBrushes != value) 
				axesChart.Y2ChartBrushes = value;
			}
		}

		void ResetY2ChartBrushes()
		{
			axesChart.ResetY2ChartBrushes();
		}

		bool ShouldSerializeY2ChartBrushes()
		{
			return axesChart.ShouldSerializeY2ChartBrushes();
		}				
		
		/// <summary>
		/// Gets or sets the space between the series graphics and the axis.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the space between the series graphics and the axis."),
		DefaultValue(0.0f)]
		public float Offset
		{
			get { return axesChart.Offset; }
			set 	
			{
				if (axesChart.Offset != value)  
				axesChart.Offset = value; 
			}
		}

		/// <summary>
		/// Gets or sets the space at the axis before the first series in 3D charts.
		/// </summary>
		[ Category("Appearance"),
		Description("Gets or sets the space at the axis before the first "+
		"series in 3D charts."),
		DefaultValue(2.0f)]
		public float Offset3D
		{
			get { return axesChart.Offset3D; }
			set 
			{	
				if (axesChart.Offset3D != value)			
				axesChart.Offset3D = value; 
			}
		}

		/// <summary>
		/// Gets or sets the depth of 3D charts.
		/// </summary>
		[ Category("Appearance"),
		DefaultValue(20.0f),
		Description("Gets or sets the depth of 3D charts.")]
		public float Depth3D
		{
			get { return axesChart.Depth3D; }
			set 
			{
				if (axesChart.Depth3D != value) axesChart.Depth3D = value; 
			}
		}

		/// <summary>
		/// Gets or sets the length of the pointer to custom grid labels.
		/// </summary>
		[ Category("Appearance"),
		DefaultValue(5.0f),
		Description("Gets or sets the length of the pointer to custom grid labels.")]
		public float GridLabelPointer
		{
			get { return axesChart.GridLabelPointer; }
			set 
			{
				if (axesChart.GridLabelPointer != value)			
					axesChart.GridLabelPointer = value; 
			}
		}

		/// <summary>
		/// Gets or sets the type of the grid.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the type of the grid."),
		DefaultValue(GridType.None)]
		public GridType GridType
		{
			get { return axesChart.GridType; }
			set 
			{
				if (axesChart.GridType != value)
					axesChart.GridType = value; 
			}
		}

		/// <summary>
		/// Gets or sets the density of chess grids.
		/// </summary>
		[ Category("Grid"),
		DefaultValue(0.0f),
		Description("Gets or sets the density of chess grids.")]
		public float GridWidth
		{
			get { return axesChart.GridWidth; }
			set 
			{
				if (axesChart.GridWidth != value) axesChart.GridWidth = value; 
			}
		}

		static IxvoTran.Drawing.Brush DefaultGridBrush = 
			new IxvoTran.Drawing.SolidBrush
				(Color.FromArgb(255, 255, 240));

		/// <summary>
		/// Gets or sets the brush for filling even grid stripes.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the brush for filling even grid stripes.")]
		public IxvoTran.Drawing.Brush GridBrush
		{
			get{ return axesChart.GridBrush; }
			set
			{
				// Unlike AxisShadowBrush, this does not return after installing the default, so
				// the given value is still applied on the same call. Assigning null leaves
				// GridBrush null.
				if (axesChart.GridBrush == null) 					
					axesChart.GridBrush = DefaultGridBrush;
				if (axesChart.GridBrush != value) axesChart.GridBrush = value;
			}
		}

		void ResetGridBrush() 
		{
			axesChart.ResetGridBrush();
		}

		bool ShouldSerializeGridBrush()
		{
			return axesChart.ShouldSerializeGridBrush();
		}
		

		/// <summary>
		/// Gets or sets the pens for drawing summary graphics.
		/// </summary>
		[ Category("Graphics"),
		Description("Gets or sets the pens for drawing summary graphics.")]
		public PenCollection SummaryPens
		{
			get{ return axesChart.SummaryPens; }
			set
			{
				if (axesChart.SummaryPens != value)   
					axesChart.SummaryPens = value;
			}
		}

		void ResetSummaryPens()
		{
			axesChart.ResetSummaryPens();
		}

		bool ShouldSerializeSummaryPens()
		{
			return axesChart.ShouldSerializeSummaryPens();
		}

		
		/// <summary>
		/// Gets or sets the brushes for filling summary graphics.
		/// </summary>
		[ Category("Graphics"),
		Description("Gets or sets the brushes for filling summary graphics.")]
		public BrushCollection SummaryBrushes
		{
			get{ return axesChart.SummaryBrushes; }
			set
			{ 
				if (axesChart.SummaryBrushes != value) 
					axesChart.SummaryBrushes = value;
			}
		}

		void ResetSummaryBrushes()
		{
			axesChart.ResetSummaryBrushes();
		}

		bool ShouldSerializeSummaryBrushes()
		{
			return axesChart.ShouldSerializeSummaryBrushes();
		}

		/// <summary>
		/// Gets or sets summary values.
		/// </summary>
		[ Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList SummaryValues
		{
			// This list is hidden from the designer and from serialization, so it is set only in
			// code at run time.
			get{ return axesChart.SummaryValues; }
			set { axesChart.SummaryValues = value; }
		}

		/// <summary>
		/// Gets or sets the pen for drawing grid lines.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the pen for drawing grid lines.")]
		public IxvoTran.Drawing.Pen GridPen
		{
			get{ return axesChart.GridPen; }
			set
			{
				if (axesChart.GridPen != value)   axesChart.GridPen = value;
			}
		}

		void ResetGridPen()
		{
			axesChart.ResetGridPen();
		}

		bool ShouldSerializeGridPen()
		{
			return axesChart.ShouldSerializeGridPen();
		}
		

		/// <summary>
		/// Gets or sets the pens for drawing Y2-bound chart series.
		/// </summary>
		[ Category("Graphics"),
		Description("Gets or sets the pens for drawing Y2-bound chart series.")]
		public PenCollection Y2ChartPens
		{
			get{ return axesChart.Y2ChartPens; }
			set
			{ 
				if (axesChart.Y2ChartPens != value)					
					axesChart.Y2ChartPens = value;
			}
		}

		void ResetY2ChartPens()
		{
			axesChart.ResetY2ChartPens();
		}

		bool ShouldSerializeY2ChartPens()
		{
			return axesChart.ShouldSerializeY2ChartPens();
		}				

		/// <summary>
		/// Gets or sets the labels drawn at the Y2-axis in custom grids.
		/// </summary>
		[ Category("Grid"), 
		Editor(typeof(NoEditor), typeof(UITypeEditor)), 
		Description("Gets or sets the labels drawn at the Y2-axis in custom grids."), 
		TypeConverter(typeof(StringCollectionConverter))]
		public IList Y2GridLabels
		{
			get
			{
				if (InDesignMode) 
					return new StringCollection(axesChart.Y2GridLabels);
				else return axesChart.Y2GridLabels;
			}
			set
			{ 
				// As with VertGridPoints, assigning null to a null list creates an
				// empty collection.
				if (axesChart.Y2GridLabels == null && value == null) 
				{
					axesChart.Y2GridLabels = new StringCollection();
					return;
				}
				if (axesChart.Y2GridLabels != value)  axesChart.Y2GridLabels = value; 
			}
		}

		void ResetY2GridLabels()
		{
			axesChart.Y2GridLabels = new StringCollection();
		}

		bool ShouldSerializeY2GridLabels()
		{
			return axesChart.Y2GridLabels.Count > 0;
		}
	
		/// <summary>
		/// Gets or sets the labels drawn at the Y-axis in custom grids.
		/// </summary>
		[ Category("Grid"),
		Editor(typeof(NoEditor), typeof(UITypeEditor)), 
		Description("Gets or sets the labels drawn at the Y-axis in custom grids."),
		TypeConverter(typeof(StringCollectionConverter))]
		public IList YGridLabels
		{
			get
			{
				if (InDesignMode) return new StringCollection(axesChart.YGridLabels);
				else return axesChart.YGridLabels;
			}
			set
			{ 
				// As with VertGridPoints, assigning null to a null list creates an
				// empty collection.
				if (axesChart.YGridLabels == null && value == null)
				{
					axesChart.YGridLabels = new StringCollection();
					return;
				}
				if (axesChart.YGridLabels != value)  axesChart.YGridLabels = value; 
			}
		}

		void ResetYGridLabels()
		{
			axesChart.YGridLabels = new StringCollection();
		}

		bool ShouldSerializeYGridLabels()
		{
			return axesChart.YGridLabels.Count > 0;
		}
		
		/// <summary>
		/// Gets or sets the orientation of the grid labels drawn at the Y2-axis.
		/// </summary>
		[ Category("Grid"),
		Description("Gets or sets the orientation of the grid labels drawn at "
		+"the Y2-axis."),
		DefaultValue(LabelOrientation.InRow)]
		public LabelOrientation Y2GridLabelsOrientation
		{
			get { return axesChart.Y2GridLabelsOrientation; }
			set 
			{
				if (axesChart.Y2GridLabelsOrientation != value)
					axesChart.Y2GridLabelsOrientation = value; 
			}
		}

		/// <summary>
		/// Gets or sets the space between 3D chart graphcis.
		/// </summary>
		[ Category("Appearance"),
		DefaultValue(10.0f),
		Description("Gets or sets the space between 3D chart graphcis.")]
		public float DistBtwSeries
		{
			get { return axesChart.DistBtwSeries; }
			set 
			{
				if (axesChart.DistBtwSeries != value) axesChart.DistBtwSeries = value; 
			}
		}
		#endregion

		#region AxesChart operations

		/// <summary>
		/// Specifies a custom summary value.
		/// </summary>
		/// <param name="summaryValue">The summary value.</param>
		/// <param name="summaryLabel">The custom summary label.</param>
		public void AddCustomSummary(int summaryValue, string summaryLabel)
		{
			axesChart.AddCustomSummary(summaryValue, summaryLabel);
		}

		/// <summary>
		/// Specifies a custom summary value.
		/// </summary>
		/// <param name="summaryValue">The summary value.</param>
		/// <param name="summaryLabel">The custom summary label.</param>
		public void AddCustomSummary(double summaryValue, string summaryLabel)
		{
			axesChart.AddCustomSummary(summaryValue, summaryLabel);
		}

		/// <summary>
		/// Specifies a custom summary value.
		/// </summary>
		/// <param name="summaryValue">The summary value.</param>
		/// <param name="summaryLabel">The custom summary label.</param>
		public void AddCustomSummary(long summaryValue, string summaryLabel)
		{
			axesChart.AddCustomSummary(summaryValue, summaryLabel);
		}

		/// <summary>
		/// Specifies a custom summary value.
		/// </summary>
		/// <param name="summaryValue">The summary value.</param>
		/// <param name="summaryLabel">The custom summary label.</param>
		public void AddCustomSummary(float summaryValue, string summaryLabel)
		{
			axesChart.AddCustomSummary(summaryValue, summaryLabel);
		}
		#endregion

		internal virtual 
		System.Drawing.RectangleF CalcChartImageRect()
		{
			// The rectangle is computed before CalculateSize runs. The returned value therefore
			// reflects the state before that recalculation, so swapping these two steps can change
			// the result.
			System.Drawing.RectangleF rect = 
				axesChart.CalcChartRect();

			((IxvoTran.Charting.Chart)axesChart).CalculateSize();

			return rect;
		}

		/// <summary>
		/// Zooms into a region of the chart.
		/// </summary>
		/// <param name="start">The start of the region (start of mouse select).</param>
		/// <param name="end">The end of the region	(end of mouse select).</param>
		public void Zoom(System.Drawing.Point start, System.Drawing.Point end)		
		{		
			// Zoom requests are ignored unless the control is in zoom mode. This covers both
			// direct calls and calls made from posted data.
			if (Behavior != Behavior.ZoomChart) return;

			// Mouse coordinates are in device pixels. They are mapped to chart coordinates before
			// being passed to the underlying chart.
			System.Drawing.Point p1 = DeviceToChart(start.X, start.Y);
			System.Drawing.Point p2 = DeviceToChart(end.X, end.Y);

			axesChart.Zoom(p1, p2);
		}
		
		/// <summary>
		/// Reverts to the previous zoom level.
		/// </summary>
		public void ZoomOut()
		{
			// Like Zoom, this does nothing outside ZoomChart mode.
			if (Behavior != Behavior.ZoomChart) return;

			axesChart.ZoomOut();
		}
		
		/// <summary>
		/// Resets the chart to no zoom level.
		/// </summary>
		public void ResetZoom()
		{
			// Like Zoom, this does nothing outside ZoomChart mode.
			if (Behavior != Behavior.ZoomChart) return;

			axesChart.ResetZoom();
		}

		
		/// <summary>
		/// Overriden. Fills the hidden zoom input field with empty value.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// The zoom field is registered empty on every render, so a region selected for one
			// postback is not replayed on the next one. The name comes from ZoomedChartId, which
			// depends on ClientID, and it must match the key read in LoadPostData2.
			Page.ClientScript.RegisterHiddenField(ZoomedChartId, "");

			base.OnPreRender (e);
		}

		/// <summary>
		/// Overriden. Executes the zoom if a zoom region was selected with the mouse,
		/// and the behavior is set to <see cref="IxvoTran.Charting.WebForms.Behavior.ZoomChart"/>
		/// </summary>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="postCollection">The collection of all incoming name values.</param>
		/// <returns>
		/// true if the server control's state changes as a result of the
		/// post back; otherwise, false.
		/// </returns>
		internal override bool LoadPostData2(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			// The hidden field holds the mouse-selected region as "x:y:width:height" in device
			// pixels. A missing or empty field means no selection was made, so handling falls
			// through to the base class.
			string zoneData = postCollection[ZoomedChartId];
			if (zoneData != null && zoneData != "")
			{
				// Split yields as many parts as there are separators plus one. A value with fewer
				// than three colons makes parts shorter than four, and indexing parts[3] then
				// throws instead of returning false.
				string[] parts = zoneData.Split(':');
				int x = int.MinValue;
				int y = int.MinValue;
				int width = -1;
				int height = -1;
				
				// A part that fails to parse rejects the whole selection and reports no state
				// change. The zoom is then not applied and the base class is not consulted.
				if (!int.TryParse(parts[0], out x))
					return false;

				if (!int.TryParse(parts[1], out y))
					return false;

				if (!int.TryParse(parts[2], out width))
					return false;
				
				if (!int.TryParse(parts[3], out height))
					return false;


				// The end corner is formed as the start plus the size. For example, "10:20:100:50"
				// gives the corners (10,20) and (110,70). Large values can overflow int here, and
				// a negative width or height yields an end corner before the start.
				Zoom(new System.Drawing.Point(x, y), new System.Drawing.Point(x + width, y + height));

				// True is returned once the selection parses, even when Zoom does nothing because
				// Behavior is not ZoomChart.
				return true;
			}

			return base.LoadPostData2(postDataKey, postCollection);
		}

		/// <summary>
		/// Gets the id of the hidden zoom field.
		/// </summary>
		internal string ZoomedChartId
		{
			get
			{
				// The ClientID is embedded in the name so that several charts on one page each get
				// their own hidden field.
				return "_mfusion_" + ClientID + "_ZoomedChart";
			}
		}
		
		/// <summary>
		/// Gets or sets the behavior of the control.
		/// </summary>
		[ DefaultValue(Behavior.DoNothing)]
		public Behavior Behavior
		{
			get 
			{
				// Behavior is kept in view state so that it survives postbacks. An unset entry
				// reads as DoNothing, matching the DefaultValue attribute, and this disables Zoom,
				// ZoomOut and ResetZoom.
				object behavior = ViewState["Behavior"];
				if (behavior == null)
					return Behavior.DoNothing;
				else
					return (Behavior)behavior;
			}
			set 
			{
				ViewState["Behavior"] = value; 
			}
		}
	}
}
