using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web.Script.Serialization;
using IxvoTran.Charting.WebForms.Design;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Represents a chart that visualizes one or more series of data with pie-shaped graphics.
	/// </summary>
	[System.Web.UI.ToolboxData("<{0}:PieChart runat=server Width=\"300px\" Height=\"300px\"></{0}:PieChart>")]
	[Designer(typeof(ChartDesigner))]
	public class PieChart : Chart
	{
		private PieRenderer r;

		/// <summary>
		/// Initializes a new instance of the <b>PieChart</b> class.
		/// </summary>
		public PieChart ()
			: this (new PieRenderer (null))
		{
			// The converter is added only in the public constructor, after the private one has
			// handed the renderer to the base class.
			Converters.Add (new PieChartConverter ());
		}

		private PieChart (PieRenderer pie)
			: base (pie)
		{
			this.r = pie;
			// Pie legends list one entry per slice rather than one per series.
			LegendRenderer.ShowSeriesElements = true;
		}

		/// <summary>
		/// Creates a plot object.
		/// </summary>
		/// <returns>PolarPlot object.</returns>
		protected override Plot CreatePlot ()
		{
			return new PolarPlot ();
		}

		internal override void BindLayout ()
		{
			// The series is cleared before data binding so that BindPlots starts from an empty
			// state.
			Series = null;
		}

		internal override void BindPlots ()
		{
			// Only the first data-bound series is shown, since a pie draws a single series;
			// further bound series are ignored, and with none bound the series stays null.
			if (DataBoundSeries.Count > 0)
			{
				Series = DataBoundSeries [0];
			}
		}

		/// <summary>
		/// Gets or set the series whose data is drawn in this chart.
		/// </summary>
		[
		Category("Data"),
		Description("The series whose data is drawn in this chart."),
		// NOTE: this property is hidden because it should not be used 
		// by designer, it is set in BindPlots. Customizers can
		// still set it, but must include it into their serialization
		// routine.
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual Series Series
		{
			get
			{ return r.Series; }
			set
			{ r.Series = value; }
		}

		/// <summary>
		/// Gets the series renderer that draws graphics in this chart.
		/// </summary>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return r; }
		}

		/// <summary>
		/// Specifies the angle where first data item of series should be drawn.
		/// </summary>
		[
		Category ("Appearance"),
		DefaultValue(0f),
		Description("Specifies the angle where first data item of series should be drawn.")]
		public float StartAngle
		{
			get 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
					return plot.StartAngle;
				return 0; 
			}
			set 
			{
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.StartAngle != value)
					{
						plot.StartAngle = value;
					}
				}
			}
		}

		/// <summary>
		/// Specifies whether users are allowed to rotate this chart.
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(true),
		Description("Specifies whether users are allowed to rotate this chart.")]
		public bool AllowRotate
		{
			get 
			{
				PolarPlot plot = this.Plot as PolarPlot;
				if ( plot != null )
					return plot.AllowRotate;
				return false;
			}
			set 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.AllowRotate != value)
					{
						plot.AllowRotate = value;
					}
				}
			}
		}

		/// <summary>
		/// Owner chart padding.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the padding space between the plot's border and series graphics."),
		DefaultValue(0)]
		public int ChartPadding
		{
			get 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
					return plot.Padding;
				return 0; 
			}
			set
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.Padding != value)
					{
						plot.Padding = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the percentage by which detached slices are offset.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the percentage by which detached slices are offset from pie center."),
		DefaultValue(0f)]
		public float DetachOffset
		{
			get {
				var rend = r;
				if (rend != null)
					return rend.DetachOffset;
				return 0f; 
			}
			set { 
				var rend = r;
				if (rend != null)
				{
					if (rend.DetachOffset != value)
					{
						rend.DetachOffset = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the pie should be rendered as a doughnut.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies whether the pie should be rendered as a doughnut."),
		DefaultValue(false)]
		public bool Doughnut
		{
			get 
			{
				var rend = r;
				if (rend != null)
					return rend.Doughnut;
				return false;
			}
			set 
			{ 
				var rend = r;
				if (rend != null)
				{
					if (rend.Doughnut != value)
					{
						rend.Doughnut = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the slices that should be drawn detached.
		/// </summary>
		[
		Category ("Appearance"),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<int> DetachedSlices
		{
			get
			{
				// A new list is built on every read, so changes to the returned list do not affect
				// the chart. With no series the list is empty.
				var detached = new List<int>();
				if (Series == null)
					return detached;

				// A slice counts as detached when the series reports its index as emphasized.
				for (int i = 0; i < Series.Size; i++)
					if (Series.IsEmphasized(i))
						detached.Add(i);
				return detached;
			}
			set
			{
				// Setting has an effect only when the series is a PieSeries; for other series
				// types, or a null series, the value is dropped.
				var rend = Series as PieSeries;
				if (rend != null )
				{
					if ( rend.DetachedSlices != value )
					{
						rend.DetachedSlices = value;
					}
				}
			}
		}
	   public override Dictionary<string, object> FromJson (string json)
		{
			#region check null converters
			// Converters are registered before base.FromJson runs so that the plot and its
			// renderers in the JSON can be turned back into typed objects.
			serializer.RegisterConverters (ConvertersInOrder ());
			#endregion
			Dictionary<string, object> dict = base.FromJson (json);

			#region // get plot
			if ( dict.ContainsKey (ResourceStrings.ReadString (37) ) )
			{
				if ( dict[ ResourceStrings.ReadString (37) ] != null )
				{
					// A null value leaves the current plot in place, so a JSON object without a
					// plot entry keeps the one built by CreatePlot.
					plot = (PolarPlot)dict[ ResourceStrings.ReadString (37) ];
				}
			}
			#endregion
			// The plot read from JSON carries its own renderers, so the field is re-pointed at the
			// first one; without this, properties such as Doughnut and DetachOffset would still
			// act on the renderer built in the constructor.
			r = (PieRenderer)Plot.SeriesRenderers[0];

			return dict;
		}
	}

	/// <summary>
	/// Represents a chart that visualizes one or more series of data with radar-shaped graphics.
	/// </summary>
	[Designer(typeof(ChartDesigner))]
	[System.Web.UI.ToolboxData("<{0}:RadarChart runat=server Width=\"300px\" Height=\"300px\"></{0}:RadarChart>")]
	public class RadarChart : Chart
	{
		private RadarRenderer r;
		private bool showScatter;
		private ScatterRenderer scatter;
		private RadarType radarType;

		/// <summary>
		/// Initializes a new instance of the <b>RadarChart</b> class.
		/// </summary>
		public RadarChart()
			: this (new RadarRenderer (new System.Collections.ObjectModel.ObservableCollection<Series> ()))
		{
			Converters.Add (new RadarChartConverter ());
		}

		private RadarChart(RadarRenderer radar)
			: base (radar)
		{
			this.r = radar;
		}

		/// <summary>
		/// Creates a plot object.
		/// </summary>
		/// <returns>RadarPlot object.</returns>
		protected override Plot CreatePlot()
		{
			return new RadarPlot();
		}

		internal override void BindLayout ()
		{
			// Removes every data-bound series from the series list before binding, so BindPlots
			// can add them again without duplicates.
			if ( DataBoundSeries.Count > 0 )
			{
				foreach ( Series item in DataBoundSeries )
				{
					bool removed = Series.Remove (item);
				}
			}
		}

		internal override void BindPlots ()
		{
			if ( DataBoundSeries.Count > 0 )
			{
				foreach ( Series s in DataBoundSeries )
				{
					// Data-bound series are added after any series set directly, so those set
					// directly come first.
					Series.Add (s);
				}
			}
		}

		/// <summary>
		/// Gets the series renderer that draws the graphics of this chart.
		/// </summary>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return r; }
		}

		/// <summary>
		/// Gets or sets the series whose data is drawn in this chart.
		/// </summary>
		[
		Category("Data"),
		Description("The list of series whose data is drawn in this chart."),
		// NOTE: this property is hidden because it should not be used 
		// by designer, it is filled in BindPlots. Customizers can
		// still set it, but must include it into their serialization
		// routine.
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual System.Collections.ObjectModel.ObservableCollection<Series> Series
		{
			get
			{ return r.Series; }
			set
			{ r.Series = value; }
		}

		/// <summary>
		/// Gets or sets whether the chart should render scatter shapes.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Specifies whether the chart should render scatter shapes.")
		]
		public bool ShowScatter
		{
			get { return showScatter; }
			set
			{
				if (showScatter != value)
				{
					showScatter = value;
					if (value)
					{
						if (scatter == null)
						{
							// The scatter renderer shares the radar renderer's series collection,
							// so it draws the same data.
							scatter = new RadarScatterRenderer (this.Series);
							this.Plot.SeriesRenderers.Add(scatter);
						}
					}
					else
					{
						if (scatter != null)
						{
							bool removed = this.Plot.SeriesRenderers.Remove(scatter);
						}
						// The field is cleared even if removal failed, so turning the option on
						// again always creates and adds a fresh renderer.
						scatter = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of graphics drawn by series on the chart.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(typeof(RadarType), "Polygon"),
		Description("Specifies the type of radar graphics drawn in this chart.")
		]
		public RadarType RadarType
		{
			get { return this.radarType; }
			set
			{
				if (this.radarType != value)
				{
					this.radarType = value;
					ObservableCollection<Series> series = this.Series;

					// The old renderer is removed and the new one inserted at index 0, keeping the
					// radar renderer first; FromJson relies on that position. The series
					// collection is handed over so the data survives the change.
					if (r != null)
						this.Plot.SeriesRenderers.Remove(r);

					if (this.radarType == RadarType.Polygon)
						r = new RadarRenderer(series);
					else
						r = new PieRadarRenderer(series);

					this.Plot.SeriesRenderers.Insert(0, r);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of grid drawn in this chart.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(typeof(RadarGridType), "Radar"),
		Description("Specifies the type of grid drawn in this chart.")
		]
		public RadarGridType GridType
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.GridType;
				return RadarGridType.Radar;
			}
			set 
			{
				RadarPlot plot = this.Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.GridType != value)
					{
						plot.GridType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the default axis for the plot.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Axis DefaultAxis
		{
			get 
			{
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.DefaultAxis;
				return null;
			}
			set 
			{
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.DefaultAxis != value)
					{ 
						plot.DefaultAxis = value; 
					}
				}
			}
		}
	
		/// <summary>
		/// Gets the chart axes.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.ObjectModel.ObservableCollection<Axis> Axes
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.Axes;
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the divisions in the grid.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the number of grid divisions."),
		DefaultValue("10")]
		public int GridDivisions
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.GridDivisions;
				return 0; 
			}
			set
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.GridDivisions != value)
					{
						plot.GridDivisions = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to use same range for all axii.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies whether all axes should display same data range."),
		DefaultValue(false)]
		public bool UniformScale
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.UniformScale;
				return false; 
			}
			set
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.UniformScale != value)
					{
						plot.UniformScale = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show grid coordinates.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies whether the chart should show axis coordinates."),
		DefaultValue("true")]
		public bool ShowCoordinates
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.ShowCoordinates;
				return false; 
			}
			set
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.ShowCoordinates != value)
					{
						plot.ShowCoordinates = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the main color of the grid.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the main color of the grid."),
		DefaultValue(typeof(Nullable<Color>), null)]
		public Nullable<Color> GridColor1
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.GridColor1;
				return null; 
			}
			set
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.GridColor1 != value)
					{
						plot.GridColor1 = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the alternating color of the grid.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the alternating color of the grid."),
		DefaultValue(typeof(Nullable<Color>), null)]
		public Nullable<Color> GridColor2
		{
			get 
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
					return plot.GridColor2;
				return null; 
			}
			set
			{ 
				RadarPlot plot = this.Plot as RadarPlot;
				if ( plot != null )
				{
					if (plot.GridColor2 != value)
					{
						plot.GridColor2 = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the opacity of radar polygons.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the opacity of radar polygons."),
		DefaultValue(0.0)]
		public double AreaOpacity
		{
			get 
			{ 
				RadarRenderer rend = r;
				if (rend != null)
					return rend.AreaOpacity;
				return 0; 
			}
			set
			{ 
				RadarRenderer rend = r;
				if (rend != null)
				{
					if (rend.AreaOpacity != value)
					{
						rend.AreaOpacity = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to align pie-radar sectors with radar grid.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies whether pie-radar sectors should be aligned to axes in the radar grid or centered around them."),
		DefaultValue(false)]
		public bool AlignToAxis
		{
			get 
			{ 
				// Returns false and ignores writes unless RadarType has put a pie-radar renderer
				// in place.
				PieRadarRenderer rend = r as PieRadarRenderer;
				if ( rend != null )
					return rend.AlignToAxis;
				return false; 
			}
			set
			{ 
				PieRadarRenderer rend = r as PieRadarRenderer;
				if ( rend != null )
				{
					if (rend.AlignToAxis != value)
					{
						rend.AlignToAxis = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether users are allowed to rotate this chart.
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(true),
		Description("Specifies whether users are allowed to rotate this chart.")]
		public bool AllowRotate
		{
			get 
			{
				// RadarPlot is checked against PolarPlot here; when the plot is not a PolarPlot,
				// reads give false and writes are ignored.
				PolarPlot plot = this.Plot as PolarPlot;
				if ( plot != null )
					return plot.AllowRotate;
				return false;
			}
			set 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.AllowRotate != value)
					{
						plot.AllowRotate = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle where first data item of series should be drawn.
		/// </summary>
		[
		Category ("Appearance"),
		DefaultValue(0f),
		Description("Specifies the angle where first data item of series should be drawn.")]
		public float StartAngle
		{
			get 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
					return plot.StartAngle;
				return 0; 
			}
			set 
			{
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.StartAngle != value)
					{
						plot.StartAngle = value;
					}
				}
			}
		}

		/// <summary>
		/// Owner chart padding.
		/// </summary>
		[
		Category ("Appearance"),
		Description("Specifies the padding space between the plot's border and series graphics."),
		DefaultValue(0)]
		public int ChartPadding
		{
			get 
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
					return plot.Padding;
				return 0; 
			}
			set
			{ 
				PolarPlot plot = this.Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.Padding != value)
					{
						plot.Padding = value;
					}
				}
			}
		}
		public override Dictionary<string, object> FromJson (string json)
		{
			#region check null converters
			// Converters are registered before base.FromJson runs so that the plot and its
			// renderers in the JSON can be turned back into typed objects.
			serializer.RegisterConverters (ConvertersInOrder ());
			#endregion
			Dictionary<string, object> dict = base.FromJson (json);

			#region // get plot
			if ( dict.ContainsKey (ResourceStrings.ReadString (37) ) )
			{
				if ( dict[ResourceStrings.ReadString (37)] != null )
				{
					plot = (RadarPlot)dict[ ResourceStrings.ReadString (37) ];
				}
			}
			#endregion
			// Plot.SeriesRenderers[0] is taken as the main renderer because RadarType always
			// inserts the radar renderer at index 0, so the field is re-pointed at the
			// deserialized renderer. A plot read from JSON that has no renderer at index 0 throws
			// here.
			r = (RadarRenderer)Plot.SeriesRenderers[0];

			#region // get showScatter
			if ( dict.ContainsKey (ResourceStrings.ReadString (176) ) )
			{
				if ( dict[ResourceStrings.ReadString (176)] != null )
				{
					showScatter = (bool)dict[ ResourceStrings.ReadString (176) ];
					if ( showScatter )
						scatter = (ScatterRenderer)Plot.SeriesRenderers[ Plot.SeriesRenderers.Count - 1 ];
				}
			}
			#endregion
			#region // get radarType
			if ( dict.ContainsKey (ResourceStrings.ReadString (1860) ) )
			{
				// Only the field is written here, not the RadarType setter, because the plot read
				// from JSON already holds the matching renderer; going through the setter would
				// replace it. Convert.ToInt32 accepts the number in whichever numeric type the
				// serializer produced.
				this.radarType = (RadarType)Convert.ToInt32(dict[ ResourceStrings.ReadString (1860) ], CultureInfo.InvariantCulture);
			}
			#endregion

			return dict;
		}
	}
}
