using System.Collections.ObjectModel;
using System.ComponentModel;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Controls
{
	/// <summary>
	/// Visualizes one or more data series with vertical or horizontal areas.
	/// </summary>
	public class AreaChart : BiaxialChart
	{
		/// <summary>
		/// The chart starts with an empty series collection drawn by a plain AreaRenderer, which
		/// matches the Polyline default of LineType.
		/// </summary>
		public AreaChart()
			: this(new AreaRenderer(new ObservableCollection<Series>()))
		{
		}

		private AreaChart(AreaRenderer areaRenderer)
			: base(areaRenderer)
		{
			this.renderer = areaRenderer;
		}

		/// <summary>
		/// Indicates the series to be visualized.
		/// </summary>
		/// <remarks>Each visual element in the top-most control layer corresponds
		/// to an element in one of the series.</remarks>
		public override ObservableCollection<Series> Series
		{
			get { return renderer.Series; }
			set { renderer.Series = value; }
		}

		protected override IxvoTran.Charting.SeriesRenderer SeriesRenderer
		{
			get { return renderer; }
		}

		/// <summary>
		/// Takes or sets the shape of the line drawn.
		/// </summary>
		[DefaultValue(typeof(LineType), "Polyline")]
		public LineType LineType
		{
			get { return type; }
			set
			{
				if (type != value)
				{
					type = value;
					// The current series collection is handed on to the new renderer, so the data
					// stays across a change of line shape.
					var series = Series;

					if (renderer != null)
						Plot.SeriesRenderers.Remove(renderer);

					switch (type)
					{
						case LineType.Polyline:
							renderer = new AreaRenderer(series);
							break;
						case LineType.Step:
							renderer = new StepAreaRenderer(series);
							break;
						case LineType.Curve:
							renderer = new CurveAreaRenderer(series);
							break;
					}
					Plot.SeriesRenderers.Add(renderer);
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Takes or sets the opacity of the area drawn underneath each
		/// data series line.
		/// </summary>
		[DefaultValue(1.0)]
		public double AreaOpacity
		{
			get
			{
				// The Step and Curve renderers are cast to AreaRenderer here. If that cast fails,
				// reading gives 1.0 and setting does nothing.
				AreaRenderer ar = renderer as AreaRenderer;
				return ar != null ? ar.AreaOpacity : 1.0;
			}
			set
			{
				AreaRenderer ar = renderer as AreaRenderer;
				if (ar != null)
					ar.AreaOpacity = value;
			}
		}


		private Renderer2D renderer;
		private LineType type;
	}
}
