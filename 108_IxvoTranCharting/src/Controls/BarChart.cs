using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using IxvoTran.Drawing;
using IxvoTran.Common;

namespace IxvoTran.Charting.Controls
{
	/// <summary>
	/// Visualizes one or more data series with vertical or horizontal bars.
	/// </summary>
	public class BarChart : BiaxialChart
	{
		public BarChart()
			: this(BarLayout.SideBySide)
		{
		}

		public BarChart(BarLayout barLayout)
			: this(CreateRenderer(new ObservableCollection<Series>(), barLayout, false, false))
		{
			this.barLayout = barLayout;
		}

		/// <summary>
		/// stackOuterLabels is accepted but is not passed to the renderer here. An unknown layout
		/// gives a null renderer.
		/// </summary>
		private static Renderer2D CreateRenderer(ObservableCollection<Series> series, BarLayout barLayout, bool horizontalBars, bool stackOuterLabels)
		{
			switch (barLayout)
			{
				case BarLayout.SideBySide: return new BarRenderer(series) { HorizontalBars = horizontalBars };
				case BarLayout.Stack: return new BarStackRenderer(series) { HorizontalBars = horizontalBars };
				case BarLayout.Overlay: return new BarOverlayRenderer(series) { HorizontalBars = horizontalBars };
				default: return null;
			}
		}

		private BarChart(Renderer2D barRenderer)
			: base(barRenderer)
		{
			renderer = barRenderer;
		}

		/// <summary>
		/// When bars are horizontal, the plot scrolls vertically.
		/// </summary>
		protected override IxvoTran.Charting.Plot CreatePlot()
		{
			var plot = base.CreatePlot();
			var plot2d = plot as Plot2D;
			if (plot2d != null)
				plot2d.VerticalScroll = horizontalBars;
			return plot;
		}

		#region Public properties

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
					// The new renderer shares the existing series collection.
					var oldSeries = Series;

					if (renderer != null)
						Plot.SeriesRenderers.Remove(renderer);

					renderer = CreateRenderer(oldSeries, barLayout, horizontalBars, stackOuterLabels);
					var barRenderer = renderer as BarContainer;
					if (barRenderer != null)
					{
						barRenderer.BarSpacingRatio = barSpacingRatio;
						barRenderer.StackOuterLabels = stackOuterLabels;
						barRenderer.OuterLabelRotation = outerLabelRotation;
						barRenderer.InnerLabelRotation = innerLabelRotation;
					}
					// The new renderer goes in at index 0, so it is drawn beneath any other series
					// renderers.
					Plot.SeriesRenderers.Insert(0, renderer);
					PlotPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the orientation of axes in the chart is reversed
		/// so that the bars become horizontal or not.
		/// </summary>
		[DefaultValue(false)]
		public bool HorizontalBars
		{
			get { return horizontalBars; }
			set
			{
				horizontalBars = value;
				// Each setter stores the value even when the renderer is not a BarContainer, so it
				// can be read back and used again for later renderers.
				var renderer = this.renderer as BarContainer;
				if (renderer != null)
				{
					renderer.HorizontalBars = value;
					InvalidateLayout(RootPanel);
				}

				var plot = Plot as Plot2D;
				if (plot != null)
					plot.VerticalScroll = value;
			}
		}

		/// <summary>
		/// Sets the ratio of the space between two bars and their width.
		/// </summary>
		[DefaultValue(2.0)]
		public double BarSpacingRatio
		{
			get { return barSpacingRatio; }
			set
			{
				barSpacingRatio = value;
				var renderer = this.renderer as BarContainer;
				if (renderer != null)
				{
					renderer.BarSpacingRatio = value;
					InvalidateLayout(RootPanel);
				}
			}
		}


		/// <summary>
		/// Indicates whether bar labels will be placed from outside or from inside.
		/// </summary>
		/// <remarks>This property has no effect when the horizontal bars are used
		/// or the bar layout is other than Stack.</remarks>
		[DefaultValue(false)]
		public bool StackOuterLabels
		{
			get { return stackOuterLabels; }
			set
			{
				stackOuterLabels = value;
				var renderer = this.renderer as BarContainer;
				if (renderer != null)
				{
					renderer.StackOuterLabels = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		/// <summary>
		/// Indicates how much the bar labels of outer bars should by rotated.
		/// </summary>
		/// <remarks>Set this property only when bars are vertical and the text
		/// is too long to be rendered as-is.</remarks>
		[DefaultValue(null)]
		public double? OuterLabelRotation
		{
			get { return outerLabelRotation; }
			set
			{
				outerLabelRotation = value;
				var renderer = this.renderer as BarContainer;
				if (renderer != null)
				{
					renderer.OuterLabelRotation = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		/// <summary>
		/// Indicates how much the bar labels of internal bars should by rotated.
		/// </summary>
		/// <remarks>Set this property only when bars are vertical and the text
		/// is too long to be rendered as-is.</remarks>
		[DefaultValue(null)]
		public double? InnerLabelRotation
		{
			get { return innerLabelRotation; }
			set
			{
				innerLabelRotation = value;
				var renderer = this.renderer as BarContainer;
				if (renderer != null)
				{
					renderer.InnerLabelRotation = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		#endregion


		private Renderer2D renderer;
		private bool horizontalBars = false;
		private bool stackOuterLabels = false;
		private double barSpacingRatio = 2;
		private double? outerLabelRotation;
		private double? innerLabelRotation;
		private BarLayout barLayout;
	}
}
