using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>Represents the UI control that renders a chart with simple or overlapped bar series.</summary>
	public class BarChart : BiaxialChart
	{
		/// <summary>Initializes a new instance of the BarChart class.</summary>
		public BarChart()
			: this(BarLayout.SideBySide) { }

		/// <summary>Initializes a new instance of the BarChart class.</summary>
		/// <param name="barLayout">One of the BarLayout enumeration values.</param>
		public BarChart(BarLayout barLayout)
			: this(ContainerForBarLayout(new ObservableCollection<Series>(), barLayout, false, false))
		{
			this.barLayout = barLayout;
		}

		/// <summary>
		/// Returns null for any BarLayout value not listed; the caller passes that result on
		/// unchecked.
		/// </summary>
		static Renderer2D ContainerForBarLayout(ObservableCollection<Series> series, BarLayout barLayout, bool horizBars, bool stackOuterLabels)
		{
			switch (barLayout)
			{
				case BarLayout.SideBySide:
					return new BarRenderer(series) { HorizontalBars = horizBars };
				case BarLayout.Stack:
					return new BarStackRenderer(series) { HorizontalBars = horizBars };
				case BarLayout.Overlay:
					return new BarOverlayRenderer(series) { HorizontalBars = horizBars };
			}

			return null;
		}

		/// <summary>
		/// A value of 2 means the gap between bar groups is twice the bar width.
		/// </summary>
		double barSpacingRatio = 2;
		bool stackOuterLabels;
		double? outerLabelRotation;
		double? innerLabelRotation;

		Renderer2D seriesRenderer;

		BarChart(Renderer2D seriesRenderer)
			: base(seriesRenderer)
		{
			this.seriesRenderer = seriesRenderer;
		}

		/// <summary>
		/// Runs from the base constructor, before horizontalBars is assigned, so a new chart always
		/// starts with VerticalScroll false.
		/// </summary>
		protected override Plot CreatePlot()
		{
			var plot = base.CreatePlot();
			var plot2d = plot as Plot2D;
			if (plot2d != null)
			{
				plot2d.VerticalScroll = horizontalBars;
			}
			return plot;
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

		BarLayout barLayout;

		/// <summary>
		/// Gets or sets how to arrange multiple series.
		/// </summary>
		/// <value>One of the values of the BarLayout enumeration.</value>
		[Category("Appearance")]
		[DefaultValue(typeof(BarLayout), "SideBySide")]
		[Description("Specifies how to arrange bars when rendering multiple series.")]
		public BarLayout BarLayout
		{
			get { return barLayout; }
			set
			{
				if (value == barLayout)
					return;

				barLayout = value;

				// The new renderer shares the current series collection.
				var series = Series;

				if (seriesRenderer != null)
					Plot.SeriesRenderers.Remove(seriesRenderer);

				// Carries over orientation, spacing ratio, stacking and label rotations to the new
				// container.
				this.seriesRenderer = ContainerForBarLayout(series, barLayout, horizontalBars, stackOuterLabels);
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.BarSpacingRatio = barSpacingRatio;
					bContainer.StackOuterLabels = stackOuterLabels;
					bContainer.OuterLabelRotation = outerLabelRotation;
					bContainer.InnerLabelRotation = innerLabelRotation;
				}
				// Inserted at index 0 so bars draw beneath annotation and scatter renderers added
				// later.
				Plot.SeriesRenderers.Insert(0, seriesRenderer);
				PlotPanel.Invalidate();
			}
		}

		bool horizontalBars;

		/// <summary>Gets or sets whether bars should be horizontal.</summary>
		/// <value>True for horizontal bars, false for vertical bars.</value>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Specifies whether bars should be horizontal.")]
		public bool HorizontalBars
		{
			get { return horizontalBars; }
			set
			{
				// The plot scrolls vertically when bars are horizontal, because the category axis
				// then runs vertically.
				horizontalBars = value;
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.HorizontalBars = value;
					InvalidateLayout(RootPanel);
				}
				var plot2d = Plot as Plot2D;
				if (plot2d != null)
				{
					plot2d.VerticalScroll = value;
				}
			}
		}

		/// <summary>Gets or sets the ratio of gap size between bars to bar width.</summary>
		[Category("Appearance")]
		[DefaultValue(2)]
		[Description("Specifies the ratio of empty space between bars to space occupied by bars.")]
		public double BarSpacingRatio
		{
			get { return barSpacingRatio; }
			set
			{
				barSpacingRatio = value;
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.BarSpacingRatio = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		/// <summary>Gets or sets whether outer labels are displayed stacked on top of stacked bar, instead of showing them on the bar sides.</summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Specifies whether outer labels are displayed stacked on top of stacked bars, instead of showing them on the bar sides.")]
		public bool StackOuterLabels
		{
			get { return stackOuterLabels; }
			set
			{
				stackOuterLabels = value;
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.StackOuterLabels = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		/// <summary>Specifies the rotation angle of outer labels.</summary>
		/// <value>A rotation angle, or null for default.</value>
		[Category("Appearance")]
		[Description("Specifies the rotation angle of outer labels.")]
		[DefaultValue(null)]
		public double? OuterLabelRotation
		{
			get { return outerLabelRotation; }
			set
			{
				outerLabelRotation = value;
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.OuterLabelRotation = value;
					InvalidateLayout(RootPanel);
				}
			}
		}

		/// <summary>Specifies the rotation angle of inner labels.</summary>
		/// <value>A rotation angle, or null for default.</value>
		[Category("Appearance")]
		[Description("Specifies the rotation angle of inner labels.")]
		[DefaultValue(null)]
		public double? InnerLabelRotation
		{
			get { return innerLabelRotation; }
			set
			{
				innerLabelRotation = value;
				var bContainer = seriesRenderer as BarContainer;
				if (bContainer != null)
				{
					bContainer.InnerLabelRotation = value;
					InvalidateLayout(RootPanel);
				}
			}
		}
	}
}
