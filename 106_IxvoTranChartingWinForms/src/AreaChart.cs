using System.Collections.ObjectModel;
using System.ComponentModel;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>Represents the UI control that renders a chart with area series.</summary>
	public class AreaChart : BiaxialChart
	{
		/// <summary>Initializes a new instance of the AreaChart class.</summary>
		public AreaChart()
			: this(new AreaRenderer(new ObservableCollection<Series>()))
		{ }

		/// <summary>
		/// Shadows the base class field so the LineType setter can swap in a different renderer;
		/// the base keeps the renderer passed to its constructor.
		/// </summary>
		Renderer2D seriesRenderer;

		/// <summary>
		/// The renderer is handed to the base constructor and also kept here, so both start out
		/// pointing at the same object.
		/// </summary>
		AreaChart(AreaRenderer seriesRenderer)
			: base(seriesRenderer)
		{
			this.seriesRenderer = seriesRenderer;
		}

		/// <summary>Represents the list of series whose data is drawn by this chart.</summary>
		/// <value>A list of series.</value>
		[Category("Data")]
		[Description("The list of series whose data is drawn in this chart.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ObservableCollection<Series> Series
		{
			get { return seriesRenderer.Series; }
			set { seriesRenderer.Series = value; }
		}

		/// <summary>Represents the special kind of renderer used by this UI control.</summary>
		/// <value>A renderer process.</value>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return seriesRenderer; }
		}

		LineType lineType;

		/// <summary>Gets or sets the type of line segments to draw between data points.</summary>
		/// <value>One of the values of the LineType enumeration.</value>
		[Category("Appearance")]
		[DefaultValue(typeof(LineType), "Polyline")]
		[Description("Specifies what type of line segments to draw between data points.")]
		public LineType LineType
		{
			get { return lineType; }
			set
			{
				if (lineType != value)
				{
					lineType = value;
					// The series list is captured before the old renderer is removed so the new
					// renderer keeps the same collection.
					ObservableCollection<Series> sers = Series;
					if (seriesRenderer != null)
						Plot.SeriesRenderers.Remove(seriesRenderer);

					// A LineType value outside these three cases leaves the previous renderer in
					// place, and it is then added back to the plot.
					switch (lineType)
					{
						case LineType.Polyline:
							seriesRenderer = new AreaRenderer(sers);
							break;
						case LineType.Step:
							seriesRenderer = new StepAreaRenderer(sers);
							break;
						case LineType.Curve:
							seriesRenderer = new CurveAreaRenderer(sers);
							break;
					}
					// The new renderer is appended after any annotation or scatter renderers, so
					// its draw order can differ from the initial setup.
					Plot.SeriesRenderers.Add(seriesRenderer);

					Invalidate(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the opacity of area polygons.
		/// </summary>
		/// <remarks>
		/// Values are in the range from 0 to 1.
		/// </remarks>
		[Category("Appearance")]
		[DefaultValue(1.0)]
		[Description("Specifies the opacity of area polygons.")]
		public double AreaOpacity
		{
			get
			{
				// Only AreaRenderer exposes AreaOpacity; if the renderer type lacks it, reads
				// return 1.0 and writes are ignored.
				var areaRenderer = seriesRenderer as AreaRenderer;
				if (areaRenderer != null)
					return areaRenderer.AreaOpacity;
				return 1.0;
			}
			set
			{
				var areaRenderer = seriesRenderer as AreaRenderer;
				if (areaRenderer != null)
					areaRenderer.AreaOpacity = value;
			}
		}
	}
}
