using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
#if XAMARIN
using Rectangle = Xamarin.Forms.Rectangle;
using Orientation = IxvoTran.Charting.Components.Orientation;
#endif

#if XAMARIN
namespace IxvoTran.Charting.Controls
#else
namespace IxvoTran.Charting.WinForms
#endif
{
	/// <summary>Represents an abstract base for charts with two axes.</summary>
	/// <remarks>
	/// The BiaxialChart also acts as a common base for vertical and horizontal bar charts.
	/// </remarks>
	public abstract class BiaxialChart : Chart
	{
		/// <summary>
		/// Each derived chart keeps its own renderer field; this one stays at the constructor's
		/// renderer even after a subclass swaps its renderer.
		/// </summary>
		Renderer2D seriesRenderer;
		AnnotationRenderer annotationRenderer;
		ScatterRenderer scatterRenderer;

		StackPanel yAxisPanel = new StackPanel { Orientation = Orientation.Horizontal };
		StackPanel xAxisPanel = new StackPanel { Orientation = Orientation.Vertical };
		List<Axis> xAxes = new List<Axis>();
		List<Axis> yAxes = new List<Axis>();
		List<XAxisRenderer> xAxisRenderers = new List<XAxisRenderer>();
		List<YAxisRenderer> yAxisRenderers = new List<YAxisRenderer>();

		RangeSelector xRangePanel;
		RangeSelector yRangePanel;

		/// <summary>Initializes a new instance of the BiaxialChart class.</summary>
		public BiaxialChart()
			: this(new Renderer2D(new ObservableCollection<Series>())) { }

		/// <summary>Initializes a new instance of the BiaxialChart class.</summary>
		/// <param name="seriesRenderer">A chart element.</param>
		protected BiaxialChart(Renderer2D seriesRenderer)
			: base(seriesRenderer)
		{
			this.seriesRenderer = seriesRenderer;

			InitInternalPanels();
		}

		/// <summary>
		/// Grid layout: the Y axis panel sits in column 0 left of the plot, and the X axis panel
		/// sits in row 1 under it.
		/// </summary>
		void InitInternalPanels()
		{
			ChartPanel.Rows.Add(new GridRow());
			ChartPanel.Columns.Add(new GridColumn());

			ChartPanel.Children.Add(yAxisPanel);
			ChartPanel.Children.Add(xAxisPanel);

			yAxisPanel.GridRow = 0;
			yAxisPanel.GridColumn = 0;

			xAxisPanel.GridRow = 1;
			xAxisPanel.GridColumn = 1;

			PlotPanel.GridColumn = 1;

			Axis xAxis = new Axis();
			xAxes.Add(xAxis);

			XAxisRenderer xaxisRenderer = new XAxisRenderer(xAxis);
			// Axis labels are taken from the plot, so tick text follows the plotted series.
			xaxisRenderer.LabelsSource = Plot;
			xAxisRenderers.Add(xaxisRenderer);

			Axis yAxis = new Axis();
			yAxes.Add(yAxis);

			YAxisRenderer yaxisRenderer = new YAxisRenderer(yAxis);
			yaxisRenderer.LabelsSource = Plot;
			yAxisRenderers.Add(yaxisRenderer);

			xAxisPanel.Children.Add(xAxisRenderers[0]);
			yAxisPanel.Children.Add(yAxisRenderers[0]);
		}

		/// <summary>
		/// Creates a RenderContext instance.
		/// </summary>
		protected override RenderContext CreateRenderContext(IGraphics graphics, Rectangle clipRect)
		{
#if XAMARIN
			return new ChartRenderContext(this, clipRect)
#else
			return new ChartRenderContext(this, new RectD(clipRect))
#endif
			{
				Graphics = graphics
			};
		}

		/// <summary>
		/// Removes each data-bound series from the current Series list; a series that is absent
		/// from it is simply skipped by the collection.
		/// </summary>
#if XAMARIN
		internal override void BeginDataBind()
#else
		internal override void _observableCollectionDataCleanup()
#endif
		{
			if (DataBoundSeries.Count > 0)
			{
				foreach (Series ser in DataBoundSeries)
				{
					Series.Remove(ser);
				}
			}
		}

		/// <summary>
		/// Adding a series that is already present adds it twice, since ObservableCollection allows
		/// duplicates.
		/// </summary>
#if XAMARIN
		internal override void EndDataBind()
#else
		internal override void _observableCollectionUserGenRefresh()
#endif
		{
			if (DataBoundSeries.Count > 0)
			{
				foreach (Series ser in DataBoundSeries)
				{
					Series.Add(ser);
				}
			}
		}

		/// <summary>
		/// Zooms the plot out to its initial state.
		/// </summary>
		public override void ZoomOut()
		{
			// Zoom actions do nothing when the plot is not a Plot2D, as with the 3D bar chart.
			var p2d = Plot as Plot2D;
			if (p2d != null)
				p2d.ZoomOut(xAxes);
		}

		/// <summary>
		/// Resets the axes zoom.
		/// </summary>
		public override void ResetZoom()
		{
			var p2d = Plot as Plot2D;
			if (p2d != null)
				p2d.ResetZoom();
		}

		/// <summary>Gets or sets the kind of grid to draw in this chart.</summary>
		/// <value>One of the values of the GridType enumeration.</value>
		[Category("Appearance")]
		[DefaultValue(typeof(GridType), "None")]
		[Description("Specifies the type of grid to draw in this chart.")]
		public GridType GridType
		{
			// The direct cast throws InvalidCastException when the plot is not a Plot2D.
			get { return ((Plot2D)Plot).GridType; }
			set { ((Plot2D)Plot).GridType = value; }
		}

		/// <summary>Gets or sets whether grid stripes should be pinned in place or scroll together with the plot.</summary>
		/// <value>
		/// True if grid stripes stay where they are, false if they scroll together with the plot when users pan it.
		/// </value>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Specifies whether grid stripes should be pinned in place or scroll together with the plot when users pan it.")]
		public bool PinGrid
		{
			get { return ((Plot2D)Plot).PinGrid; }
			set { ((Plot2D)Plot).PinGrid = value; }
		}

		/// <summary>Gets or sets the X axis.</summary>
		/// <value>An Axis object.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Axis XAxis
		{
			// Only index 0 is exposed; the lists keep room for more axes.
			get { return xAxes[0]; }
			set
			{
				if (xAxes[0] == value)
					return;

				// The axis renderer is rebuilt, since a renderer keeps the Axis instance it was
				// constructed with; so is any open RangeSelector.
				xAxes[0] = value;
				var oldXRenderer = xAxisRenderers[0];
				var newXRenderer = new XAxisRenderer(value)
				{
					LabelsSource = Plot,
					ShowCoordinates = oldXRenderer.ShowCoordinates,
					ShowTicks = oldXRenderer.ShowTicks,
					TickLength = oldXRenderer.TickLength,
					LabelRotationAngle = oldXRenderer.LabelRotationAngle
				};
				int xIndex = xAxisPanel.Children.IndexOf(oldXRenderer);
				xAxisPanel.Children.Remove(oldXRenderer);
				xAxisPanel.Children.Insert(xIndex, newXRenderer);
				xAxisRenderers[0] = newXRenderer;
				if (xRangePanel != null)
				{
					xAxisPanel.Children.Remove(xRangePanel);
					xRangePanel = new RangeSelector(value, xScrollMin, xScrollMax);
					xRangePanel.Orientation = Orientation.Horizontal;
					xAxisPanel.Children.Insert(0, xRangePanel);
				}
				Invalidate();
			}
		}

		/// <summary>Gets or sets the Y axis.</summary>
		/// <value>An Axis object.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Axis YAxis
		{
			get { return yAxes[0]; }
			set
			{
				if (yAxes[0] == value)
					return;

				yAxes[0] = value;
				var oldYRenderer = yAxisRenderers[0];
				var newYRenderer = new YAxisRenderer(value)
				{
					LabelsSource = Plot,
					ShowCoordinates = oldYRenderer.ShowCoordinates,
					ShowTicks = oldYRenderer.ShowTicks,
					TickLength = oldYRenderer.TickLength,
					LabelRotationAngle = oldYRenderer.LabelRotationAngle,
					LabelAlignment = oldYRenderer.LabelAlignment
				};
				int yIndex = yAxisPanel.Children.IndexOf(oldYRenderer);
				yAxisPanel.Children.Remove(oldYRenderer);
				yAxisPanel.Children.Insert(yIndex, newYRenderer);
				yAxisRenderers[0] = newYRenderer;
				if (yRangePanel != null)
				{
					yAxisPanel.Children.Remove(yRangePanel);
					yRangePanel = new RangeSelector(value, yScrollMin, yScrollMax);
					yRangePanel.Orientation = Orientation.Vertical;
					yAxisPanel.Children.Add(yRangePanel);
				}
				Invalidate();
			}
		}

		/// <summary>Represents the special kind of renderer used by this UI control.</summary>
		/// <value>A renderer process.</value>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return seriesRenderer; }
		}

		/// <summary>Represents the list of series whose data is drawn by this chart.</summary>
		/// <value>A list of series.</value>
		[Category("Data")]
		[Description("The list of series whose data is drawn in this chart.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ObservableCollection<Series> Series
		{
			get { return seriesRenderer.Series; }
			set { seriesRenderer.Series = value; }
		}

		/// <summary>Gets or sets a list of series whose labels are drawn as annotations.</summary>
		/// <value>A series list.</value>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("The list of series whose labels are drawn as annotations.")]
		public ObservableCollection<Series> Annotations
		{
			get
			{
				if (annotationRenderer == null)
					return null;
				return annotationRenderer.Series;
			}
			set
			{
				if (value == null)
				{
					if (annotationRenderer != null)
					{
						Plot.SeriesRenderers.Remove(annotationRenderer);
						annotationRenderer = null;
					}
				}
				else if (annotationRenderer == null)
				{
					annotationRenderer = new AnnotationRenderer(value);
					Plot.SeriesRenderers.Add(annotationRenderer);
				}
				else
				{
					annotationRenderer.Series = value;
				}

				Invalidate();
			}
		}

		bool showScatter;

		/// <summary>Gets or sets whether to show scatter shapes.</summary>
		/// <value>True to show scatter shapes, false to hide them. Default is false.</value>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Specifies whether the chart should render scatter shapes.")]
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
						if (scatterRenderer == null)
						{
							// Bound to the Series collection current at this moment; if Series is
							// replaced or the renderer swapped later, scatter keeps showing the
							// old list.
							scatterRenderer = new ScatterRenderer(Series);
							Plot.SeriesRenderers.Add(scatterRenderer);
						}
					}
					else
					{
						if (scatterRenderer != null)
							Plot.SeriesRenderers.Remove(scatterRenderer);
						scatterRenderer = null;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether users are allowed to pan the plot.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Specifies whether users are allowed to pan the chart's plot.")]
		public bool AllowPan
		{
			get
			{
				var p2d = Plot as Plot2D;
				// Reads false when the plot does not support panning.
				return p2d != null && p2d.AllowPan;
			}
			set
			{
				var p2d = Plot as Plot2D;
				if (p2d != null)
				{
					if (p2d.AllowPan != value)
					{
						p2d.AllowPan = value;
					}
				}
			}
		}

		/// <summary>Gets or sets whether to show data coordinates next to X axis ticks.</summary>
		/// <value>True to show coordinates, false to hide them.</value>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Specifies whether to show X axis coordinates.")]
		public bool ShowXCoordinates
		{
			// The getter reports the first renderer, while the setter applies to every X axis
			// renderer.
			get { return xAxisRenderers[0].ShowCoordinates; }
			set
			{
				foreach (var axisRenderer in xAxisRenderers)
					axisRenderer.ShowCoordinates = value;
			}
		}

		/// <summary>Gets or sets whether to show data coordinates next to Y axis ticks.</summary>
		/// <value>True to show coordinates, false to hide them.</value>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Specifies whether to show Y axis coordinates.")]
		public bool ShowYCoordinates
		{
			get { return yAxisRenderers[0].ShowCoordinates; }
			set
			{
				foreach (var axisRenderer in yAxisRenderers)
					axisRenderer.ShowCoordinates = value;
			}
		}

		/// <summary>Gets or sets whether to show labels for major divisions on the X axis.</summary>
		/// <value>True to show the labels, false to show hide them.</value>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Specifies whether to show X axis ticks.")]
		public bool ShowXTicks
		{
			get { return xAxisRenderers[0].ShowTicks; }
			set
			{
				foreach (var axisRenderer in xAxisRenderers)
					axisRenderer.ShowTicks = value;
			}
		}

		/// <summary>Gets or sets whether to show labels for major divisions on the Y axis.</summary>
		/// <value>True to show the labels, false to show hide them.</value>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Specifies whether to show Y axis ticks.")]
		public bool ShowYTicks
		{
			get { return yAxisRenderers[0].ShowTicks; }
			set
			{
				foreach (var axisRenderer in yAxisRenderers)
					axisRenderer.ShowTicks = value;
			}
		}

		/// <summary>Gets or sets the length of axis ticks on the X axis.</summary>
		/// <value>The length in device-independent pixels.</value>
		[Category("Appearance")]
		[DefaultValue(5.0)]
		[Description("Specifies the length of X axis ticks.")]
		public double XAxisTickLength
		{
			get { return xAxisRenderers[0].TickLength; }
			set
			{
				foreach (var axisRenderer in xAxisRenderers)
					axisRenderer.TickLength = value;
			}
		}

		/// <summary>Gets or sets the length of axis ticks on the Y axis.</summary>
		/// <value>The length in device-independent pixels.</value>
		[Category("Appearance")]
		[DefaultValue(5.0)]
		[Description("Specifies the length of Y axis ticks.")]
		public double YAxisTickLength
		{
			get { return yAxisRenderers[0].TickLength; }
			set
			{
				foreach (var axisRenderer in yAxisRenderers)
					axisRenderer.TickLength = value;
			}
		}

		/// <summary>Gets or sets the rotation angle of the labels on the X axis.</summary>
		/// <value>An angle in degrees.</value>
		[Category("Appearance")]
		[DefaultValue(0.0)]
		[Description("Specifies the rotation angle of X axis data labels.")]
		public double XAxisLabelRotationAngle
		{
			get { return xAxisRenderers[0].LabelRotationAngle; }
			set
			{
				foreach (var axisRenderer in xAxisRenderers)
					axisRenderer.LabelRotationAngle = value;
			}
		}

		/// <summary>Gets or sets the rotation angle of the labels on the Y axis.</summary>
		/// <value>An angle in degrees.</value>
		[Category("Appearance")]
		[DefaultValue(0.0)]
		[Description("Specifies the rotation angle of Y axis data labels.")]
		public double YAxisLabelRotationAngle
		{
			get { return yAxisRenderers[0].LabelRotationAngle; }
			set
			{
				foreach (var axisRenderer in yAxisRenderers)
					axisRenderer.LabelRotationAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of labels on the Y axis.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(StringAlignment.Near)]
		[Description("Specifies the horizontal alignment of Y-axis labels.")]
		public StringAlignment YLabelAlignment
		{
			get { return yAxisRenderers[0].LabelAlignment; }
			set
			{
				foreach (var axisRenderer in yAxisRenderers)
					axisRenderer.LabelAlignment = value;
			}
		}

		bool showXRangeSelector;

		/// <summary>Gets or sets whether to show a range selector for the X axis.</summary>
		/// <value>True to show the range selector, false to hide it.</value>
		/// <remarks>
		/// The range selector allows users to scroll or resize the currently visible horizontal data window.
		/// </remarks>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Specifies whether to show a RangeSelector for the X axis, to let users scroll or resize the currently visible horizontal data window.")]
		public bool ShowXRangeSelector
		{
			get { return showXRangeSelector; }
			set
			{
				if (showXRangeSelector != value)
				{
					showXRangeSelector = value;

					if (!showXRangeSelector)
					{
						xAxisPanel.Children.Remove(xRangePanel);
						xRangePanel = null;
					}
					else
					{
						// Created with the current scroll bounds; later changes are pushed to it
						// by the XScrollRange setters.
						xRangePanel = new RangeSelector(XAxis, xScrollMin, xScrollMax);

						xRangePanel.Orientation = Orientation.Horizontal;
						// Inserted first so the selector sits above the X axis in the vertical
						// stack.
						xAxisPanel.Children.Insert(0, xRangePanel);
					}

					Invalidate();
				}
			}
		}

		double? xScrollMin;

		/// <summary>Gets or sets the smallest X value allowed to scroll to using the X axis' RangeSelector.</summary>
		[Category("Behavior")]
		[DefaultValue(null)]
		[Description("Specifies the smallest value allowed to scroll to using the X axis' RangeSelector.")]
		public double? XScrollRangeMin
		{
			get { return xScrollMin; }
			set
			{
				if (xScrollMin != value)
				{
					xScrollMin = value;
					if (xRangePanel != null)
					{
						xRangePanel.MinValue = xScrollMin;
					}
				}
			}
		}

		double? xScrollMax;

		/// <summary>Gets or sets the largest value allowed to scroll to using the X axis' RangeSelector.</summary>
		[Category("Behavior")]
		[DefaultValue(null)]
		[Description("Specifies the largest value allowed to scroll to using the X axis' RangeSelector.")]
		public double? XScrollRangeMax
		{
			get { return xScrollMax; }
			set
			{
				if (xScrollMax != value)
				{
					xScrollMax = value;
					if (xRangePanel != null)
					{
						xRangePanel.MaxValue = xScrollMax;
					}
				}
			}
		}

		bool showYRangeSelector;

		/// <summary>Gets or sets whether to show a range selector for the Y axis.</summary>
		/// <value>
		/// True to show the range selector, false to hide it.
		/// </value>
		/// <remarks>
		/// The range selector allows users to scroll or resize the currently visible vertical data window.
		/// </remarks>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Specifies whether to show a RangeSelector for the Y axis, to let users scroll or resize the currently visible vertical data window.")]
		public bool ShowYRangeSelector
		{
			get { return showYRangeSelector; }
			set
			{
				if (showYRangeSelector != value)
				{
					showYRangeSelector = value;

					if (!showYRangeSelector)
					{
						yAxisPanel.Children.Remove(yRangePanel);
						yRangePanel = null;
					}
					else
					{
						yRangePanel = new RangeSelector(YAxis, yScrollMin, yScrollMax);

						yRangePanel.Orientation = Orientation.Vertical;
						// Appended after the Y axis renderer.
						yAxisPanel.Children.Add(yRangePanel);
					}

					Invalidate();
				}
			}
		}

		double? yScrollMin;

		/// <summary>Gets or sets the smallest value allowed to scroll to using the Y axis' RangeSelector.</summary>
		[Category("Behavior")]
		[DefaultValue(null)]
		[Description("Specifies the smallest value allowed to scroll to using the Y axis' RangeSelector.")]
		public double? YScrollRangeMin
		{
			get { return yScrollMin; }
			set
			{
				if (yScrollMin != value)
				{
					yScrollMin = value;
					if (yRangePanel != null)
					{
						yRangePanel.MinValue = yScrollMin;
					}
				}
			}
		}

		double? yScrollMax;

		/// <summary>Gets or sets the largest value allowed to scroll to using the Y axis' RangeSelector.</summary>
		[Category("Behavior")]
		[DefaultValue(null)]
		[Description("Specifies the largest value allowed to scroll to using the Y axis' RangeSelector.")]
		public double? YScrollRangeMax
		{
			get { return yScrollMax; }
			set
			{
				if (yScrollMax != value)
				{
					yScrollMax = value;
					if (yRangePanel != null)
					{
						yRangePanel.MaxValue = yScrollMax;
					}
				}
			}
		}
	}
}
