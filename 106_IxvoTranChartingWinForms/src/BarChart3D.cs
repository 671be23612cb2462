using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>Represents the UI control that renders a 3D chart with simple bar series.</summary>
	public class BarChart3D : BiaxialChart
	{
		/// <summary>Initializes a new instance of the BarChart3D class.</summary>
		public BarChart3D()
			: this(BarLayout.SideBySide) { }

		/// <summary>Initializes a new instance of the BarChart3D class.</summary>
		/// <param name="barLayout">One of the BarLayout enumeration values.</param>
		public BarChart3D(BarLayout barLayout)
			: this(ContainerForBarLayout(new ObservableCollection<Series>(), barLayout))
		{
			this.barLayout = barLayout;
		}

		/// <summary>
		/// Replaces the 2D plot so BiaxialChart features that cast Plot to Plot2D, such as grid,
		/// pan and zoom, do not apply here.
		/// </summary>
		protected override Plot CreatePlot()
		{
			return new Plot3D();
		}

		/// <summary>
		/// Returns null for any BarLayout value not listed.
		/// </summary>
		static Renderer2D ContainerForBarLayout(ObservableCollection<Series> series, BarLayout barLayout)
		{
			switch (barLayout)
			{
				case BarLayout.SideBySide:
					return new BarRenderer3D(series);
				case BarLayout.Stack:
					return new BarStackRenderer3D(series);
				case BarLayout.Overlay:
					return new BarOverlayRenderer3D(series);
			}

			return null;
		}

		Renderer2D seriesRenderer;

		BarChart3D(Renderer2D seriesRenderer)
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

		BarLayout barLayout;

		/// <summary>
		/// Gets or sets how multiple series should be arranged.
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

				var series = Series;

				if (seriesRenderer != null)
					Plot.SeriesRenderers.Remove(seriesRenderer);

				// The new renderer shares the series collection.
				seriesRenderer = ContainerForBarLayout(series, barLayout);
				// Index 0 keeps the bars drawn before other renderers on the plot.
				Plot.SeriesRenderers.Insert(0, seriesRenderer);
				PlotPanel.Invalidate();
			}
		}
	}
}
