/*
 * Builds an abstract chart with one X axis and one Y axis over a two-dimensional plot, on top of
 * the base Chart. The constructor sets up the grid layout and creates one Axis and one renderer
 * for each direction. The XAxis and YAxis setters swap an axis by rebuilding its renderer in the
 * same panel slot, while the appearance properties write to every axis renderer and read from the
 * first. Annotation and scatter renderers are added to or removed from the plot's renderer list on
 * demand, and FromJson rebuilds axes, renderers and feature flags after the base class has parsed
 * the JSON.
 */
namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Drawing;
    using IxvoTran.Licensing;
    using IxvoTran.Charting.Components;
	
	/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/Class/*' />
	public abstract class BiaxialChart : Chart
	{
        /// <summary>
        /// The same instance passed to the base constructor, kept with its concrete type so Series
        /// can read and replace its series collection.
        /// </summary>
        Renderer2D renderer;
        /// <summary>
        /// Created by the first non-null assignment to Annotations and dropped again on null; null
        /// means no annotation renderer sits in the plot.
        /// </summary>
        AnnotationRenderer annotationRenderer;
        /// <summary>
        /// Tracks whether scatterRenderer is attached; ShowScatter acts only when this value
        /// actually changes.
        /// </summary>
        bool showScatter = false;
        ScatterRenderer scatterRenderer;
        /// <summary>
        /// The range selector flags and scroll limits are stored values only; in this class they
        /// are read and written just by their properties and by FromJson.
        /// </summary>
        bool showXRangeSelector = false;
        double? xScrollRangeMin = null;
        double? xScrollRangeMax = null;
        bool showYRangeSelector = false;
        double? yScrollRangeMin = null;
        double? yScrollRangeMax = null;

        /// <summary>
        /// Starts from a fresh Renderer2D over an empty series collection, so series can be added
        /// through Series right after construction.
        /// </summary>
        public BiaxialChart()
            : this(new Renderer2D(new ObservableCollection<Series>()))
        {
        }

        /// <summary>
        /// Horizontal stack at grid row 0, column 0; InitBiaxialChart and FromJson place the Y axis
        /// renderer in it.
        /// </summary>
        IxvoTran.Charting.Components.StackPanel xAxesPanel =
            new IxvoTran.Charting.Components.StackPanel { Orientation = IxvoTran.Charting.Components.Orientation.Horizontal };

        /// <summary>
        /// Vertical stack at grid row 1, column 1; it holds the X axis renderer, and the XAxis
        /// setter swaps renderers inside it.
        /// </summary>
        IxvoTran.Charting.Components.StackPanel yAxesPanel =
            new IxvoTran.Charting.Components.StackPanel { Orientation = IxvoTran.Charting.Components.Orientation.Vertical };

        /// <summary>
        /// The axis and renderer lists run in parallel: index 0 of an axis list pairs with index 0
        /// of the matching renderer list, and the single-axis properties use only that index.
        /// </summary>
        List<Axis> xAxes = new List<Axis>();
        List<Axis> yAxes = new List<Axis>();

        List<XAxisRenderer> xAxisRenderers = new List<XAxisRenderer>();
        List<YAxisRenderer> yAxisRenderers = new List<YAxisRenderer>();

        /// <summary>
        /// Initializes a new instance of the BiaxialChart class.
        /// </summary>
        /// <param name="seriesRenderer">The SeriesRenderer used to draw
        /// the chart's data series.</param>
        protected BiaxialChart(Renderer2D seriesRenderer)
            : base(seriesRenderer)
        {
            this.renderer = seriesRenderer;
            InitBiaxialChart();
        }

        /// <summary>
        /// Adds one grid row and one grid column, then places both axis panels and the plot panel.
        /// It creates the default X and Y axes with renderers whose labels come from Plot. Each
        /// renderer goes into its list before it is put into a panel, because the axis setters
        /// later look up a renderer in a panel by that list entry.
        /// </summary>
        void InitBiaxialChart()
        {
            // reserve place for xAxesPanel from the top
            this.ChartPanel.Rows.Add(new IxvoTran.Charting.Components.GridRow());

            // reserve place for yAxesPanel from the left
            this.ChartPanel.Columns.Add(new IxvoTran.Charting.Components.GridColumn());

            this.ChartPanel.Children.Add(xAxesPanel);
            this.ChartPanel.Children.Add(yAxesPanel);

            xAxesPanel.GridRow = 0;
            xAxesPanel.GridColumn = 0;

            yAxesPanel.GridRow = 1;
            yAxesPanel.GridColumn = 1;

            // Moves the plot into column 1, the same column as yAxesPanel.
            this.PlotPanel.GridColumn = 1;

            Axis xAxis = new Axis();
            xAxes.Add(xAxis);

            XAxisRenderer axisRenderer = new XAxisRenderer(xAxis);
            axisRenderer.LabelsSource = Plot;

            xAxisRenderers.Add(axisRenderer);

            Axis yAxis = new Axis();
            yAxes.Add(yAxis);

            YAxisRenderer yAxisRenderer = new YAxisRenderer(yAxis);
            yAxisRenderer.LabelsSource = Plot;

            yAxisRenderers.Add(yAxisRenderer);

            // The X axis renderer goes into yAxesPanel and the Y axis renderer into xAxesPanel.
            // The XAxis and YAxis setters and FromJson rely on the same pairing, so any change to
            // it has to be made in all three places.
            yAxesPanel.Children.Add(xAxisRenderers[0]);
            xAxesPanel.Children.Add(yAxisRenderers[0]);
        }

        /// <summary>
        /// Removes every data-bound series from Series, and BindPlots adds them back. ToArray takes
        /// a fixed copy first, so the loop does not walk a live collection while the Remove calls
        /// run.
        /// </summary>
        internal override void BindLayout()
        {
            if (DataBoundSeries.Count > 0)
                foreach (Series throwAwaySeries in DataBoundSeries.ToArray())
                    Series.Remove(throwAwaySeries);
        }

        /// <summary>
        /// Appends each data-bound series at the end of Series, so after BindLayout and then
        /// BindPlots the data-bound series follow any series that are not data-bound.
        /// </summary>
        internal override void BindPlots()
        {
            if (DataBoundSeries.Count > 0)
                foreach (Series throwAwaySeries in DataBoundSeries.ToArray())
                    Series.Add(throwAwaySeries);
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chartwithaxes"]/GridType/*' />
		[Category("Appearance")]
		[Description("Specifies the type of grid to draw in this chart.")]
		[DefaultValue(typeof(GridType), "None")]
        public GridType GridType
        {
            // Casts Plot directly, so this property requires Plot to be a Plot2D, whereas AllowPan
            // falls back when it is not.
            get { return ((Plot2D)Plot).GridType; }
            set { ((Plot2D)Plot).GridType = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chartwithaxes"]/PinGrid/*' />
		[Category("Appearance")]
		[Description("Specifies whether grid stripes should be pinned "+
			"in place or scroll together with the plot when users pan it.")]
		[DefaultValue(false)]
        public bool PinGrid
        {
            get { return ((Plot2D)Plot).PinGrid; }
            set { ((Plot2D)Plot).PinGrid = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chartwithaxes"]/XAxis/*' />
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Axis XAxis
        {
            get { return xAxes[0]; }
            set
            {
                // Assigning the same axis again returns early. Only index 0 is replaced, and its
                // renderer is rebuilt, since a renderer keeps the Axis it was constructed with.
                if (xAxes[0] == value)
                    return;

                xAxes[0] = value;
                XAxisRenderer oldXRenderer = xAxisRenderers[0];
                // Copies the old renderer's coordinate, tick and label-rotation settings, so
                // replacing the axis does not reset how it is drawn.
                XAxisRenderer newXRenderer = new XAxisRenderer(value)
                {
                    LabelsSource = Plot,
                    ShowCoordinates = oldXRenderer.ShowCoordinates,
                    ShowTicks = oldXRenderer.ShowTicks,
                    TickLength = oldXRenderer.TickLength,
                    LabelRotationAngle = oldXRenderer.LabelRotationAngle
                };
                // IndexOf has to run before Remove; inserting at that index keeps the new renderer
                // in the old one's position among the panel's children.
                int xIndex = yAxesPanel.Children.IndexOf(oldXRenderer);
                yAxesPanel.Children.Remove(oldXRenderer);
                yAxesPanel.Children.Insert(xIndex, newXRenderer);
                xAxisRenderers[0] = newXRenderer;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chartwithaxes"]/YAxis/*' />
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Axis YAxis
        {
            get { return yAxes[0]; }
            set
            {
                // Follows the same pattern as XAxis: it returns early for the same axis, rebuilds
                // the renderer at index 0 and also carries over LabelAlignment.
                if (yAxes[0] == value)
                    return;

                yAxes[0] = value;
                YAxisRenderer oldYRenderer = yAxisRenderers[0];
                YAxisRenderer newYRenderer = new YAxisRenderer(value)
                {
                    LabelsSource = Plot,
                    ShowCoordinates = oldYRenderer.ShowCoordinates,
                    ShowTicks = oldYRenderer.ShowTicks,
                    TickLength = oldYRenderer.TickLength,
                    LabelRotationAngle = oldYRenderer.LabelRotationAngle,
                    LabelAlignment = oldYRenderer.LabelAlignment
                };
                // The Y renderer lives in xAxesPanel, so the swap happens there at the same child
                // position.
                int yIndex = xAxesPanel.Children.IndexOf(oldYRenderer);
                xAxesPanel.Children.Remove(oldYRenderer);
                xAxesPanel.Children.Insert(yIndex, newYRenderer);
                yAxisRenderers[0] = newYRenderer;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chart"]/SeriesRenderer/*' />
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
        {
            get { return renderer; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="chart"]/Series/*' />
		[Category ("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]	
		[Description("The list of series whose data is drawn in this chart.")]
		public virtual ObservableCollection<Series> Series
		{
			// The chart keeps no series field of its own; both get and set go straight to the
			// renderer.
			get { return renderer.Series; }
			set { renderer.Series = value; }
		}

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/Annotations/*' />
		[Category("Appearance")]
		[Description("The list of series whose labels are drawn as annotations.")]
		[DefaultValue(null)]
		public ObservableCollection<Series> Annotations
		{
			get { return annotationRenderer != null ?
				  annotationRenderer.Series : null; }
			// Null removes an existing annotation renderer from Plot.SeriesRenderers, and does
			// nothing when there is none. The first non-null value creates the renderer and
			// appends it to the plot's renderers. Later non-null values only swap its Series and
			// leave its place in that list unchanged.
			set
			{
				if(value == null)
				{
					if(annotationRenderer != null)
					{
						Plot.SeriesRenderers.Remove(
							annotationRenderer);
						annotationRenderer = null;
						return;
					}
				}
				else
				{
					if(annotationRenderer == null)
					{
						annotationRenderer = new
							AnnotationRenderer(value);
						Plot.SeriesRenderers.Add(annotationRenderer);
						return;
					}

					annotationRenderer.Series = value;
				}
			}
		}

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowScatter/*' />
		[Category("Appearance")]
		[Description("Specifies whether the chart should render scatter shapes.")]
		[DefaultValue(false)]
		public bool ShowScatter
		{
			get { return showScatter; }
			set
			{
				// Turning the flag on creates a ScatterRenderer over the current Series and
				// appends it to Plot.SeriesRenderers. Turning it off removes that renderer and
				// clears the field.
				if(showScatter != value)
				{
					showScatter = value;
					if(value)
					{
						if(scatterRenderer == null)
						{
							scatterRenderer = new ScatterRenderer(
								Series);

							Plot.SeriesRenderers.Add(scatterRenderer);
						}
					}
					else
					{
						if(scatterRenderer != null)
							Plot.SeriesRenderers.Remove(scatterRenderer);
						
						scatterRenderer = null;
					}
				}
			}
		}


        [Category("Behavior")]
        [Description("Specifies whether users are allowed to pan the chart's plot.")]
        [DefaultValue(true)]
        public bool AllowPan
        {
            // Reads false when Plot is not a Plot2D. The setter writes only to a Plot2D, and only
            // when the value differs.
            get
            {
                Plot2D plot2D = Plot as Plot2D;
                return (plot2D == null) ? false : plot2D.AllowPan;
            }
            set
            {
                Plot2D plot2D = Plot as Plot2D;
                if (plot2D != null && plot2D.AllowPan != value)
                    plot2D.AllowPan = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowXCoordinates/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show X axis coordinates.")]
		[DefaultValue(true)]
        public bool ShowXCoordinates
        {
            // The getters in this group read the first renderer, and the setters write every
            // renderer in the list. Here the list always holds exactly one renderer, since
            // construction, the axis setters and FromJson each keep a single entry.
            get { return xAxisRenderers[0].ShowCoordinates; }
            set
            {
                foreach (XAxisRenderer axisRenderer in xAxisRenderers)
                    axisRenderer.ShowCoordinates = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowYCoordinates/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show Y axis coordinates.")]
		[DefaultValue(true)]
        public bool ShowYCoordinates
        {
            get { return yAxisRenderers[0].ShowCoordinates; }
            set
            {
                foreach (YAxisRenderer axisRenderer in yAxisRenderers)
                    axisRenderer.ShowCoordinates = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowXTicks/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show X axis ticks.")]
		[DefaultValue(true)]
        public bool ShowXTicks
        {
            get { return xAxisRenderers[0].ShowTicks; }
            set
            {
                foreach (XAxisRenderer axisRenderer in xAxisRenderers)
                    axisRenderer.ShowTicks = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowYTicks/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show Y axis ticks.")]
		[DefaultValue(true)]
        public bool ShowYTicks
        {
            get { return yAxisRenderers[0].ShowTicks; }
            set
            {
                foreach (YAxisRenderer axisRenderer in yAxisRenderers)
                    axisRenderer.ShowTicks = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/XAxisTickLength/*' />
		[Category("Appearance")]
		[Description("Specifies the length of X axis ticks.")]
		[DefaultValue(5.0)]
        public double XAxisTickLength
        {
            get { return xAxisRenderers[0].TickLength; }
            set
            {
                foreach (XAxisRenderer axisRenderer in xAxisRenderers)
                    axisRenderer.TickLength = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/YAxisTickLength/*' />
		[Category("Appearance")]
		[Description("Specifies the length of Y axis ticks.")]
		[DefaultValue(5.0)]
        public double YAxisTickLength
        {
            get { return yAxisRenderers[0].TickLength; }
            set
            {
                foreach (YAxisRenderer axisRenderer in yAxisRenderers)
                    axisRenderer.TickLength = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/XAxisLabelRotationAngle/*' />
		[Category("Appearance")]
		[Description("Specifies the rotation angle of the X axis labels.")]
		[DefaultValue(0.0)]
        public double XAxisLabelRotationAngle
        {
            get { return xAxisRenderers[0].LabelRotationAngle; }
            set
            {
                foreach (XAxisRenderer axisRenderer in xAxisRenderers)
                    axisRenderer.LabelRotationAngle = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/YAxisLabelRotationAngle/*' />
		[Category("Appearance")]
		[Description("Specifies the rotation angle of the Y axis labels.")]
		[DefaultValue(0.0)]
        public double YAxisLabelRotationAngle
        {
            get { return yAxisRenderers[0].LabelRotationAngle; }
            set
            {
                foreach (YAxisRenderer axisRenderer in yAxisRenderers)
                    axisRenderer.LabelRotationAngle = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/YAxisLabelAlignment/*' />
		[Category("Appearance")]
		[Description("Specifies the alignment of the Y axis labels.")]
		[DefaultValue(StringAlignment.Near)]
        public StringAlignment YLabelAlignment
        {
            // Only Y axis renderers carry a label alignment; there is no matching X property.
            get { return yAxisRenderers[0].LabelAlignment; }
            set
            {
                foreach (YAxisRenderer axisRenderer in yAxisRenderers)
                    axisRenderer.LabelAlignment = value;
            }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowXRangeSelector/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show a RangeSelector for the X axis.")]
		[DefaultValue(false)]
        public bool ShowXRangeSelector
        {
            get { return showXRangeSelector; }
            set { showXRangeSelector = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/XScrollRangeMin/*' />
		[Category("Appearance")]
		[Description("Specifies the smallest value allowed to scroll to using the X axis' RangeSelector.")]
		[DefaultValue(null)]
        public double? XScrollRangeMin
        {
            get { return xScrollRangeMin; }
            set { xScrollRangeMin = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/XScrollRangeMax/*' />
		[Category("Appearance")]
		[Description("Specifies the largest value allowed to scroll to using the X axis' RangeSelector.")]
		[DefaultValue(null)]
        public double? XScrollRangeMax
        {
            get { return xScrollRangeMax; }
            set { xScrollRangeMax = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/ShowYRangeSelector/*' />
		[Category("Appearance")]
		[Description("Specifies whether to show a RangeSelector for the Y axis.")]
		[DefaultValue(false)]
        public bool ShowYRangeSelector
        {
            get { return showYRangeSelector; }
            set { showYRangeSelector = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/YScrollRangeMin/*' />
		[Category("Appearance")]
		[Description("Specifies the smallest value allowed to scroll to using the Y axis' RangeSelector.")]
		[DefaultValue(null)]
        public double? YScrollRangeMin
        {
            get { return yScrollRangeMin; }
            set { yScrollRangeMin = value; }
        }

		/// <include file='CommonDoc.xml' path='CommonDoc/Members[@name="biaxialchart"]/YScrollRangeMax/*' />
		[Category("Appearance")]
        [Description("Specifies the largest value allowed to scroll to using the Y axis' RangeSelector.")]
		[DefaultValue(null)]
        public double? YScrollRangeMax
        {
            get { return yScrollRangeMax; }
            set { yScrollRangeMax = value; }
        }

        /// <summary>
        /// Registers the converters before the base parse, so the base class can turn JSON into
        /// chart objects. Each entry is then applied only when its key exists and its value is
        /// non-null. The exception is the axis and renderer lists, which are always rebuilt.
        /// </summary>
        public override Dictionary<string, object> FromJson(string json)
        {
            serializer.RegisterConverters(ConvertersInOrder());
            
            Dictionary<string, object> result = base.FromJson(json);
            
            // Replaces the plot before the renderers below take Plot as their labels source, so
            // their labels follow the restored plot.
            if (result.ContainsKey("plot") && result["plot"] != null)
                this.plot = (Plot2D)result["plot"];

            #region deserialize axes

            // New lists replace the old ones, so both "xAxis" and "yAxis" must be present and
            // non-null. XAxis and YAxis read index 0 of these fresh lists, which stays empty when
            // an entry is missing.
            this.xAxes = new List<Axis>();
            this.yAxes = new List<Axis>();

            this.xAxisRenderers = new List<XAxisRenderer>();
            this.yAxisRenderers = new List<YAxisRenderer>();

            if (result.ContainsKey("xAxis") && result["xAxis"] != null)
                this.xAxes.Add((Axis)ResolveObjectReference(result["xAxis"]));

            if (result.ContainsKey("yAxis") && result["yAxis"] != null)
                this.yAxes.Add((Axis)ResolveObjectReference(result["yAxis"]));

            // Only coordinate and tick visibility are restored for the renderers; tick length,
            // label rotation and alignment keep whatever the new renderer starts with.
            XAxisRenderer axisRenderer = new XAxisRenderer(XAxis);
            axisRenderer.LabelsSource = Plot;

            if (result.ContainsKey("showXCoordinates") && result["showXCoordinates"] != null)
                axisRenderer.ShowCoordinates = (bool)result["showXCoordinates"];

            if (result.ContainsKey("showXTicks") && result["showXTicks"] != null)
                axisRenderer.ShowTicks = (bool)result["showXTicks"];

            this.xAxisRenderers.Add(axisRenderer);

            YAxisRenderer yAxisRenderer = new YAxisRenderer(YAxis);
            yAxisRenderer.LabelsSource = Plot;

            if (result.ContainsKey("showYCoordinates") && result["showYCoordinates"] != null)
                yAxisRenderer.ShowCoordinates = (bool)result["showYCoordinates"];

            if (result.ContainsKey("showYTicks") && result["showYTicks"] != null)
                yAxisRenderer.ShowTicks = (bool)result["showYTicks"];
            
            this.yAxisRenderers.Add(yAxisRenderer);

            // Clears both panels so only the restored renderers remain, placed with the same cross
            // pairing as in InitBiaxialChart.
            this.yAxesPanel.Children.Clear();
            this.xAxesPanel.Children.Clear();

            this.yAxesPanel.Children.Add(this.xAxisRenderers[0]);
            this.xAxesPanel.Children.Add(this.yAxisRenderers[0]);

            #endregion deserialize axes

            #region deserialize biaxial feature properties

            if (result.ContainsKey("showScatter") && result["showScatter"] != null)
            {
                this.showScatter = (bool)result["showScatter"];

                // Takes the last entry of Plot.SeriesRenderers as the scatter renderer, which
                // matches where ShowScatter appends it. The cast requires that entry to be a
                // ScatterRenderer.
                if (this.showScatter)
                    this.scatterRenderer = (ScatterRenderer)this.Plot.SeriesRenderers[this.Plot.SeriesRenderers.Count - 1];
            }

            if (result.ContainsKey("showXRangeSelector") && result["showXRangeSelector"] != null)
                this.showXRangeSelector = (bool)result["showXRangeSelector"];

            // Converting through IConvertible with the invariant culture accepts any numeric type
            // the parser produced, so an integer 5 becomes 5.0. A string such as "2.5" is read
            // with a dot separator whatever the current culture is.
            if (result.ContainsKey("xScrollRangeMin") && result["xScrollRangeMin"] != null)
                this.xScrollRangeMin = ((IConvertible)result["xScrollRangeMin"]).ToDouble(System.Globalization.CultureInfo.InvariantCulture);

            if (result.ContainsKey("xScrollRangeMax") && result["xScrollRangeMax"] != null)
                this.xScrollRangeMax = ((IConvertible)result["xScrollRangeMax"]).ToDouble(System.Globalization.CultureInfo.InvariantCulture);

            if (result.ContainsKey("showYRangeSelector") && result["showYRangeSelector"] != null)
                this.showYRangeSelector = (bool)result["showYRangeSelector"];

            if (result.ContainsKey("yScrollRangeMin") && result["yScrollRangeMin"] != null)
                this.yScrollRangeMin = ((IConvertible)result["yScrollRangeMin"]).ToDouble(System.Globalization.CultureInfo.InvariantCulture);

            if (result.ContainsKey("yScrollRangeMax") && result["yScrollRangeMax"] != null)
                this.yScrollRangeMax = ((IConvertible)result["yScrollRangeMax"]).ToDouble(System.Globalization.CultureInfo.InvariantCulture);

            #endregion

            // Returns the dictionary from the base parse so that callers can read further entries
            // from it.
            return result;
        }
	}
}
