/*
 * Wraps a PieRenderer in a chart control that draws a single series on a PolarPlot. The
 * constructor passes one renderer to the base Chart and keeps it in pieRenderer. Series,
 * DetachOffset, OuterLabelOffset and Doughnut read and write that renderer's state directly, while
 * StartAngle, AllowRotate and ChartPadding go through the plot made by CreatePlot. The two
 * data-binding hooks clear Series and set it from the first bound series. Most setters skip
 * unchanged values and call Invalidate only when a value changes.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	// Pie chart type
	public class PieChart : Chart
	{
		/// <summary>
		/// This is the same instance the base Chart receives as its series renderer, and
		/// SeriesRenderer returns it.
		/// </summary>
		private PieRenderer pieRenderer;

		/// <summary>
		/// The chart starts with no series, so Series stays null until it is assigned or bound.
		/// </summary>
		public PieChart() : this(new PieRenderer(null))
		{
		}

		private PieChart(
			PieRenderer renderer)
			: base(renderer)
		{
			pieRenderer = renderer;

			this.LegendRenderer.ShowSeriesElements = true;
		}

		/// <summary>
		/// The plot's type decides what StartAngle, AllowRotate and ChartPadding can reach: each
		/// casts Plot to PolarPlot and falls back to a default value or does nothing when the cast
		/// fails.
		/// </summary>
		protected override Plot CreatePlot()
		{
			PolarPlot plot = new PolarPlot();

			return plot;
		}

		internal override void _observableCollectionDataCleanup()
		{
			this.Series = null;
		}

		internal override void _observableCollectionUserGenRefresh()
		{
			// Only the first bound series is used and any others are ignored. With none bound,
			// Series keeps its current value, which is null after _observableCollectionDataCleanup.
			if (DataBoundSeries.Count > 0)
				this.Series = DataBoundSeries[0];
		}

		//
		// Data
		//

		[
		Category("Data"),
		Description("The series whose data is drawn in this chart."),
		DesignerSerializationVisibility(
		DesignerSerializationVisibility.Hidden)
		]
		public virtual Series Series
		{
			get { return pieRenderer.Series; }
			set { pieRenderer.Series = value; }
		}

		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return pieRenderer; }
		}

		//
		// Appearance
		//

		[
		Category("Appearance"),
		DefaultValue(0),
		Description(
		"Specifies the angle where first data item of series should be drawn.")
		]
		public float StartAngle
		{
			// Returns 0 when Plot is not a PolarPlot.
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
					// The chart repaints only when the angle really changes, so assigning the
					// current value costs nothing.
					if (plot.StartAngle != value)
					{
						plot.StartAngle = value;
						Invalidate();
					}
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
				PolarPlot plot = Plot as PolarPlot;
				return plot != null && plot.AllowRotate;
			}
			set
			{
				PolarPlot plot = Plot as PolarPlot;
				if (plot != null)
				{
					// Unlike StartAngle and ChartPadding, this setter does not call Invalidate.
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
						Invalidate();
					}
				}
			}
		}

		//
		// Pie Chart
		//

		[
		Category("Appearance"),
		DefaultValue(0),
		Description("Specifies the percentage by which detached slices are offset from pie center.")
		]
		public float DetachOffset
		{
			get
			{
				// pieRenderer is assigned only in the constructor, so the null branches here and
				// in the other renderer-backed properties return the fallback only when it was
				// never set.
				PieRenderer renderer = pieRenderer;
				return renderer != null ? renderer.DetachOffset : 0;
			}
			set
			{
				PieRenderer renderer = pieRenderer;
				if (renderer != null)
				{
					if (renderer.DetachOffset != value)
					{
						renderer.DetachOffset = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(5.0f),
		Description("Specifies the distance from the edge of outer labels to the circumference of the pie.")
		]
		public float OuterLabelOffset
		{
			get
			{
				PieRenderer renderer = pieRenderer;
				return renderer != null ? renderer.OuterLabelOffset : 0;
			}
			set
			{
				PieRenderer renderer = pieRenderer;
				if (renderer != null)
				{
					if (renderer.OuterLabelOffset != value)
					{
						renderer.OuterLabelOffset = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Specifies whether the pie should be rendered as a doughnut.")
		]
		public bool Doughnut
		{
			get
			{
				PieRenderer renderer = pieRenderer;
				return renderer != null && renderer.Doughnut;
			}
			set
			{
				PieRenderer renderer = pieRenderer;
				if (renderer != null)
				{
					if (renderer.Doughnut != value)
					{
						renderer.Doughnut = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(null),
		Browsable(false),
		DesignerSerializationVisibility(
		DesignerSerializationVisibility.Hidden)
		]
		public IList<int> DetachedSlices
		{
			get
			{
				// A new list is built from the series' emphasized flags on every read, so editing
				// the returned list changes nothing; assign through the setter instead. For a
				// five-item series with items 1 and 3 emphasized, the result is [1, 3]. With no
				// series, the result is an empty list.
				List<int> detached = new List<int>();
				if (Series == null)
					return detached;

				for (int i = 0; i < Series.Size; i++)
				{
					if (Series.IsEmphasized(i))
						detached.Add(i);
				}

				return detached;
			}
			set
			{
                // Only a PieSeries stores detached slices; for any other series type, or for no
                // series, the assignment is ignored. The comparison is by reference, so passing
                // the same list instance again is skipped.
                PieSeries series = Series as PieSeries;
                if (series != null)
                {
                    if (series.DetachedSlices != value)
                        series.DetachedSlices = value;
                }
            }
		}
	}
}
