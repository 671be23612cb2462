using IxvoTran.Charting.Components;
using System.Collections.ObjectModel;
using Microsoft.AspNetCore.Components;
using System.ComponentModel;

namespace IxvoTran.Charting.Blazor
{
	/// <summary>
	/// Represents a component that visualizes numerical data 
	/// with values over 2 dimensions as points connected by a line.
	/// </summary>
	public class LineChart : BiaxialChart
	{
		/// <summary>
		/// Kept as the base type because LineType may replace it with a step or curve renderer.
		/// </summary>
		private Renderer2D line;
		/// <summary>
		/// Starts at the enum's default, matching the line renderer built by the constructor.
		/// </summary>
		private LineType lineType;

		/// <summary>
		/// Initializes a new instance of the LineChart class.
		/// </summary>
		public LineChart()
			: this(new LineRenderer(new ObservableCollection<Series>()))
		{
		}

		private LineChart(LineRenderer shape)
			: base(shape)
		{
			line = shape;
		}

		/// <summary>
		/// Gets the sequence of series to be plotted by the chart.
		/// </summary>
		public override ObservableCollection<IxvoTran.Charting.Series> Series
		{
			get { return line.Series; }
			set 
			{
				line.Series = value;
			}
		}

		// The rendered that draws series data.
		protected override SeriesRenderer SeriesRenderer
		{
			get { return line; }
		}

		/// <summary>
		/// Gets or sets the type of line visualizing the graph and series data.
		/// </summary>
		/// <remarks>
		/// In a poly-line chart each of the consecutive series points are connected with a straight line; 
		/// in a step chart the line has a step form; in a curve graph each of the series points 
		/// is connected with its adjacent with a curve line.
		/// </remarks>
		[DefaultValue(LineType.Polyline)]
		[Parameter]
		public LineType LineType
		{
			get
			{
				return lineType;
			}
			set
			{
				if (lineType != value)
				{
					lineType = value;
					
					// The current series collection is reused, so the data stays the same across
					// renderer types.
					ObservableCollection<Series> series = Series;
					
					// The old renderer is removed first; otherwise the plot would draw both the
					// old and the new line.
					if (line != null)
						Plot.SeriesRenderers.Remove(line);
					// A value outside these three cases keeps the previous renderer, which was
					// just removed and is then added again.
					switch (lineType)
					{
						case LineType.Polyline:
							line = new LineRenderer(series);
							break;
						case LineType.Step:
							line = new StepRenderer(series);
							break;
						case LineType.Curve:
							line = new CurveRenderer(series);
							break;
					}
					// The new renderer is added to the plot so that SeriesRenderer and the plot
					// use the same instance.
					Plot.SeriesRenderers.Add(line);

					Rebind();
				}
			}
		}
	}
}
