using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace IxvoTran.Charting.Controls
{
	/// <summary>
	/// Visualizes one or more data series with vertical or horizontal bars.
	/// </summary>
	public class BarChart3D : BiaxialChart
	{
		public BarChart3D()
			: this(BarLayout.SideBySide)
		{
		}

		public BarChart3D(BarLayout barLayout)
			: this(CreateRenderer(new ObservableCollection<Series>(), barLayout))
		{
			this.barLayout = barLayout;
		}

		/// <summary>
		/// Bars here are drawn on a 3D plot rather than the default 2D one.
		/// </summary>
		protected override IxvoTran.Charting.Plot CreatePlot()
		{
			return new Plot3D();
		}

		private static Renderer2D CreateRenderer(ObservableCollection<Series> series, BarLayout barLayout)
		{
			switch (barLayout)
			{
				case BarLayout.SideBySide: return new BarRenderer3D(series);
				case BarLayout.Stack: return new BarStackRenderer3D(series);
				case BarLayout.Overlay: return new BarOverlayRenderer3D(series);
				default: return null;
			}
		}

		private BarChart3D(Renderer2D barRenderer)
			: base(barRenderer)
		{
			renderer = barRenderer;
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
		/// Takes or sets the arrangement of bars.
		/// </summary>
		[DefaultValue(typeof(BarLayout), "SideBySide")]
		public BarLayout BarLayout
		{
			get { return barLayout; }
			set
			{
				if (value != barLayout)
				{
					barLayout = value;
					var oldSeries = Series;

					if (renderer != null)
						Plot.SeriesRenderers.Remove(renderer);

					// The new renderer shares the series collection, so the chart keeps its data
					// when the bar arrangement changes.
					renderer = CreateRenderer(oldSeries, barLayout);
					// The new renderer is inserted first, which puts it beneath any other series
					// renderers in drawing order.
					Plot.SeriesRenderers.Insert(0, renderer);

					PlotPanel.Invalidate();
				}
			}
		}

		private Renderer2D renderer;
		private BarLayout barLayout;
	}
}
