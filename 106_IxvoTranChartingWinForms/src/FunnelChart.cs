using ComponentModel = System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
    /// <summary>
    /// Represents a control that draws SeriesFunnel data as funnel charts.
    /// </summary>
    public class FunnelChart : Chart
    {
        FunnelRenderer funnelPanel;

        /// <summary>
        /// Initializes a new instance of the FunnelChart class.
        /// </summary>
        public FunnelChart()
            : this(new FunnelRenderer(null))
        {
        }

        /// <summary>
        /// Initializes a new instance of the FunnelChart class using the specifed panel to draw the chart.
        /// </summary>
        /// <param name="panel">The 2D panel that will draw the chart.</param>
        private FunnelChart(FunnelRenderer panel)
            : base(panel)
        {
            funnelPanel = panel;
            LegendRenderer.ShowSeriesElements = true;
        }

        internal override void _observableCollectionDataCleanup()
        {
            Series = null;
        }

        internal override void _observableCollectionUserGenRefresh()
        {
            if (DataBoundSeries.Count > 0)
                Series = DataBoundSeries[0];
        }

        /// <summary>
        /// Gets or sets the series drawn by the chart.
        /// </summary>
        [ComponentModel.Category("Data")]
        [ComponentModel.Description("The series whose data is drawn in this chart.")]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Series Series
        {
            get { return funnelPanel.Series; }
            set { funnelPanel.Series = value; }
        }

        /// <summary>
        /// Gets the panel that draws the chart. Read-only property.
        /// </summary>
        [ComponentModel.Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get
            {
                return funnelPanel;
            }
        }

        /// <summary>
        /// Gets or sets the the spacing between funnel segments.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.DefaultValue(0)]
        [ComponentModel.Description("Specifies the the spacing between funnel segments.")]
        public int SegmentSpacing
        {
            get
            {
                if (funnelPanel != null)
                    return funnelPanel.SegmentSpacing;

                return 0;
            }
            set
            {
                if (funnelPanel != null)
                {
                    if (funnelPanel.SegmentSpacing != value)
                    {
                        funnelPanel.SegmentSpacing = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the funnel stem.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.DefaultValue(0)]
        [ComponentModel.Description("Specifies the width of the funnel stem.")]
        public float StemWidth
        {
            get
            {
                if (funnelPanel != null)
                    return funnelPanel.StemWidth;

                return 0.0f;
            }
            set
            {
                if (funnelPanel != null)
                {
                    if (funnelPanel.StemWidth != value)
                    {
                        funnelPanel.StemWidth = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the dimension index that should be used to read data from the Series.
        /// </summary>
        [ComponentModel.Category("Data")]
        [ComponentModel.DefaultValue(0)]
        [ComponentModel.Description("Specifies the dimension index that should be used to read data from the Series.")]
        public int Dimension
        {
            get
            {
                if (funnelPanel != null)
                    return funnelPanel.Dimension;

                return 0;
            }
            set
            {
                if (funnelPanel != null)
                {
                    if (funnelPanel.Dimension != value)
                    {
                        funnelPanel.Dimension = value;
                        Invalidate();
                    }
                }
            }
        }
    }
}
