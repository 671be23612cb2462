/*
 * Builds a radar chart on a RadarPlot whose series collection is shared by the renderers the chart
 * creates. RadarType can swap the active radar renderer at runtime, and ShowScatter adds or
 * removes an extra scatter renderer in Plot.SeriesRenderers over the same collection, so series
 * added to Series reach both. Grid, axis and scaling properties forward to the plot when it is a
 * RadarPlot, and rotation, start angle and padding forward to it when it is a PolarPlot. Opacity
 * and alignment forward to the current renderer. The data-binding hooks remove and add the bound
 * series inside Series and leave other series in place.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Charting.WinForms
{
	// Radar chart type
	public class RadarChart : Chart
	{
		/// <summary>
		/// This field is replaced whenever RadarType changes, and SeriesRenderer, AreaOpacity and
		/// AlignToAxis read whichever instance is current.
		/// </summary>
		private RadarRenderer radarRenderer;
		private bool showScatter;
		/// <summary>
		/// This field is non-null exactly while ShowScatter is true, and in that state the renderer
		/// is also in Plot.SeriesRenderers.
		/// </summary>
		private ScatterRenderer scatterRenderer;

		/// <summary>
		/// The field starts at the enum's default value. Only its setter replaces the renderer, so
		/// after construction the renderer is a plain RadarRenderer whatever this value is.
		/// </summary>
		private RadarType radarType;

		/// <summary>
		/// The chart starts with an empty series collection, which each renderer built later
		/// reuses.
		/// </summary>
		public RadarChart() : this(new RadarRenderer(new ObservableCollection<Series>()))
		{
		}

		private RadarChart(
			RadarRenderer renderer)
			: base(renderer)
		{
			radarRenderer = renderer;
		}

		protected override Plot CreatePlot()
		{
			RadarPlot plot = new RadarPlot();

			return plot;
		}

		internal override void _observableCollectionDataCleanup()
		{
			// Only series listed in DataBoundSeries are removed; series put into Series by other
			// code stay.
			if (DataBoundSeries.Count > 0)
			{
				foreach (Series series in DataBoundSeries)
					this.Series.Remove(series);
			}
		}

		internal override void _observableCollectionUserGenRefresh()
		{
			if (DataBoundSeries.Count > 0)
			{
				// Each bound series is appended to the end of Series, the collection the radar
				// renderer and any scatter renderer share.
				foreach (Series series in DataBoundSeries)
					this.Series.Add(series);
			}
		}

		//
		// Data
		//

		[
		Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return radarRenderer; }
		}

		[
		Category("Data"),
		Description("The list of series whose data is drawn in this chart."),
		DesignerSerializationVisibility(
		DesignerSerializationVisibility.Hidden)
		]
		public virtual ObservableCollection<Series> Series
		{
			// Assigning a new collection updates only the current radar renderer. A scatter
			// renderer created earlier keeps the collection it was built with, and a RadarType
			// change picks up the new one.
			get { return radarRenderer.Series; }
			set { radarRenderer.Series = value; }
		}

		//
		// Appearance
		//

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

					// The scatter renderer is built over the current Series collection and added
					// to the plot next to the radar renderer.
					if (value)
					{
						if (scatterRenderer == null)
						{
							scatterRenderer = new RadarScatterRenderer(Series);
							Plot.SeriesRenderers.Add(scatterRenderer);
						}
					}
					else
					{
						// Dropping the reference means that turning scatter on again builds a
						// fresh renderer over whatever Series holds at that time.
						if (scatterRenderer != null)
							Plot.SeriesRenderers.Remove(scatterRenderer);

						scatterRenderer = null;
					}

					Invalidate();
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(typeof(RadarType), "Polygon"),
		Description("Specifies the type of radar graphics drawn in this chart.")
		]
		public RadarType RadarType
		{
			get { return radarType; }
			set
			{
				if (radarType != value)
				{
					radarType = value;
					// The collection is captured before the swap so the new renderer draws the
					// same series.
					ObservableCollection<Series> series = Series;

					if (radarRenderer != null)
						Plot.SeriesRenderers.Remove(radarRenderer);

					// Any value other than Polygon selects PieRadarRenderer. The new renderer
					// receives only the series, so values such as AreaOpacity or AlignToAxis set
					// on the old renderer are not passed on; set them after RadarType.
					if (radarType == RadarType.Polygon)
						radarRenderer = new RadarRenderer(series);
					else
						radarRenderer = new PieRadarRenderer(series);

					// The new renderer is added at the end of Plot.SeriesRenderers, so if a
					// scatter renderer is present it now comes before the radar renderer in that
					// list.
					Plot.SeriesRenderers.Add(radarRenderer);

					Invalidate();
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(typeof(RadarGridType), "Radar"),
		Description("Specifies the type of grid drawn in this chart.")
		]
		public RadarGridType GridType
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				// Reports Radar when Plot is not a RadarPlot.
				return plot != null ? plot.GridType : RadarGridType.Radar;
			}
			set
			{
				// This setter, like those of DefaultAxis, GridDivisions, UniformScale,
				// ShowCoordinates and the two grid colors, writes only when the value differs and
				// does not call Invalidate itself.
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.GridType != value)
						plot.GridType = value;
				}
			}
		}
		
		[
		Browsable(false),
		DesignerSerializationVisibility(
			DesignerSerializationVisibility.Hidden)]
		public Axis DefaultAxis
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				return plot != null ? plot.DefaultAxis : null;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.DefaultAxis != value)
						plot.DefaultAxis = value;
				}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(
			DesignerSerializationVisibility.Hidden)]
		public ObservableCollection<Axis> Axes
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				// Returns the plot's own collection, or null when Plot is not a RadarPlot. There
				// is no setter, so axes are changed by editing this collection.
				return plot != null ? plot.Axes : null;
			}
		}

		[
		Category("Appearance"),
		DefaultValue("10"),
		Description("Specifies the number of grid divisions.")
		]
		public int GridDivisions
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				return plot != null ? plot.GridDivisions : 0;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.GridDivisions != value)
						plot.GridDivisions = value;
				}
			}
		}
		
		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Specifies whether all axes should display same data range.")
		]
		public bool UniformScale
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				return plot != null && plot.UniformScale;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.UniformScale != value)
						plot.UniformScale = value;
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue("true"),
		Description("Specifies whether the chart should show axis coordinates.")
		]
		public bool ShowCoordinates
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				return plot != null && plot.ShowCoordinates;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.ShowCoordinates != value)
						plot.ShowCoordinates = value;
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(typeof(Color?), null),
		Description("Specifies the main color of the grid.")
		]
		public Color? GridColor1
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				// The (Color?) cast gives both branches of the conditional one type; null is
				// returned when Plot is not a RadarPlot.
				return plot != null ? plot.GridColor1 : (Color?)null;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.GridColor1 != value)
						plot.GridColor1 = value;
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(typeof(Color?), null),
		Description("Specifies the alternating color of the grid.")
		]
		public Color? GridColor2
		{
			get
			{
				RadarPlot plot = Plot as RadarPlot;
				return plot != null ? plot.GridColor2 : (Color?) null;
			}
			set
			{
				RadarPlot plot = Plot as RadarPlot;
				if (plot != null)
				{
					if (plot.GridColor2 != value)
						plot.GridColor2 = value;
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(0.0),
		Description("Specifies the opacity of radar polygons.")
		]
		public double AreaOpacity
		{
			get
			{
				// Reads the current renderer, which changes whenever RadarType is set.
				RadarRenderer renderer = radarRenderer;
				return renderer != null ? renderer.AreaOpacity : 0.0;
			}
			set
			{
				RadarRenderer renderer = radarRenderer;
				if (renderer != null)
				{
					if (renderer.AreaOpacity != value)
						renderer.AreaOpacity = value;
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(false),
		Description(
		"Specifies whether pie-radar sectors should be aligned to axes in " +
		"the radar grid or centered around them.")
		]
		public bool AlignToAxis
		{
			get
			{
				// Only a PieRadarRenderer has this setting. While the renderer is a plain
				// RadarRenderer, which it is after construction and whenever RadarType is Polygon,
				// reads return false and writes are ignored.
				PieRadarRenderer renderer = radarRenderer as PieRadarRenderer;
				return renderer != null && renderer.AlignToAxis;
			}
			set
			{
				PieRadarRenderer renderer = radarRenderer as PieRadarRenderer;
				if (renderer != null)
				{
					if (renderer.AlignToAxis != value)
						renderer.AlignToAxis = value;
				}
			}
		}

		//
		// behavior
		//

		[
		Category("Behavior"),
		DefaultValue(true),
		Description(
		"Specifies whether users are allowed to rotate this chart.")
		]
		public bool AllowRotate
		{
			get
			{
				// Rotation, start angle and padding need Plot to be a PolarPlot; otherwise reads
				// return false or 0 and writes do nothing. None of these three setters calls
				// Invalidate.
				PolarPlot plot = Plot as PolarPlot;
				return plot != null && plot.AllowRotate;
			}
			set
			{
				PolarPlot plot = Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.AllowRotate != value)
					{
						plot.AllowRotate = value;
					}
				}
			}
		}

		//
		// appearance
		//

		[
		Category("Appearance"),
		DefaultValue(0),
		Description(
		"Specifies the angle where first data item of series should be drawn.")
		]
		public float StartAngle
		{
			get
			{
				PolarPlot plot = Plot as PolarPlot;
				if (plot != null)
					return plot.StartAngle;

				return 0.0f;
			}
			set
			{
				PolarPlot plot = Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.StartAngle != value)
					{
						plot.StartAngle = value;
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(0),
		Description(
		"Specifies the padding space between the plot's border " +
		"and series graphics.")
		]
		public int ChartPadding
		{
			get
			{
				PolarPlot plot = Plot as PolarPlot;
				return plot != null ? plot.Padding : 0;
			}
			set
			{
				PolarPlot plot = Plot as PolarPlot;
				if (plot != null)
				{
					if (plot.Padding != value)
					{
						plot.Padding = value;
					}
				}
			}
		}
	}
}
