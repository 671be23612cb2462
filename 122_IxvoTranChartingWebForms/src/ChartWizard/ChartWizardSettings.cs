/*
 * Holds the user's chart choices for the chart wizard in a small class tree: the shared legend,
 * theme and data source settings, an axis layer for charts with axes, and the bar and pie
 * settings. Each level assigns its defaults in an override of initalizeSettings that calls the
 * base version first, so one call resets the whole chain. Every constructor calls that virtual
 * method, so on building a derived object the most-derived override runs once per constructor
 * level.
 */
namespace IxvoTran.Charting.WebForms.ChartWizard
{
    using IxvoTran.Charting;

    internal abstract class ChartSettings
    {
        private Position legendPosition;
        private Alignment legendAlignment;
        private Theme theme;
        private string dataSourceName;

        /// <summary>
        /// Because initalizeSettings is virtual, this runs the most-derived override before any
        /// derived constructor body, so an override must not rely on state set in a derived
        /// constructor.
        /// </summary>
        internal ChartSettings()
        {
            this.initalizeSettings();
        }

        /// <summary>
        /// Resets every field to its default; calling it later on an existing object discards the
        /// user's choices.
        /// </summary>
        internal virtual void initalizeSettings()
        {
            this.legendPosition = Position.Bottom;
            this.legendAlignment = Alignment.Center;
            this.theme = Theme.Cocoa;
            this.dataSourceName = "";
        }

        internal Position LegendPosition
        {
            get { return this.legendPosition; }
            set { this.legendPosition = value; }
        }

        internal Alignment LegendAlignment
        {
            get { return this.legendAlignment; }
            set { this.legendAlignment = value; }
        }

        internal string DataSourceName
        {
            get { return this.dataSourceName; }
            set { this.dataSourceName = value; }
        }

        internal Theme Theme
        {
            get { return this.theme; }
            set { this.theme = value; }
        }
    }

    /// <summary>
    /// Adds X and Y axis label settings, so they are absent from pie settings.
    /// </summary>
    internal abstract class AxesChartSettings : ChartSettings
    {
        private AxisLabelType xAxisLabelType;
        private AxisLabelType yAxisLabelType;

        /// <summary>
        /// This second call re-applies all defaults; for a bar object the chain has already run
        /// once from the base constructor.
        /// </summary>
        public AxesChartSettings()
        {
            this.initalizeSettings();
        }

        internal override void initalizeSettings()
        {
            // Calling the base first keeps the shared defaults in place before the axis ones are
            // set; skipping it would leave legend, theme and data source unset after a reset.
            base.initalizeSettings();
            
            this.xAxisLabelType = AxisLabelType.Auto;
            this.yAxisLabelType = AxisLabelType.Auto;
        }

        internal AxisLabelType XAxisLabelType
        {
            get { return this.xAxisLabelType; }
            set { this.xAxisLabelType = value; }
        }

        internal AxisLabelType YAxisLabelType
        {
            get { return this.yAxisLabelType; }
            set { this.yAxisLabelType = value; }
        }
    }

    /// <summary>
    /// Carries the bar layout and the label choices for the label inside each bar and the one above
    /// it.
    /// </summary>
    internal class BarChartSettings : AxesChartSettings
    {
        private BarType barType;
        private BarSeriesLayout barSeriesLayout;
        private LabelType innerLabelType;
        private LabelType topLabelType;
        private System.Drawing.StringAlignment innerLabelAlignment;
        
        public BarChartSettings()
        {
            // Third run of the full chain for a bar object, after the ChartSettings and
            // AxesChartSettings constructors.
            this.initalizeSettings();
        }

        internal override void initalizeSettings()
        {
            // Runs the axis and shared defaults, so a reset covers every level.
            base.initalizeSettings();
            
            this.barType = BarType.Exploded2D;
            this.barSeriesLayout = BarSeriesLayout.Stacked3D;
            this.innerLabelType = LabelType.Value;
            this.topLabelType = LabelType.Value;
            this.innerLabelAlignment = System.Drawing.StringAlignment.Center;
        }

        internal BarType BarType
        {
            get { return this.barType; }
            set { this.barType = value; }
        }

        internal BarSeriesLayout BarSeriesLayout
        {
            get { return this.barSeriesLayout; }
            set { this.barSeriesLayout = value; }
        }

        internal LabelType TopLabelType
        {
            get { return this.topLabelType; }
            set { this.topLabelType = value; }
        }

        internal LabelType InnerLabelType
        {
            get { return this.innerLabelType; }
            set { this.innerLabelType = value; }
        }

        internal System.Drawing.StringAlignment InnerLabelAlignment
        {
            get { return this.innerLabelAlignment; }
            set { this.innerLabelAlignment = value; }
        }
    }

    /// <summary>
    /// Derives from ChartSettings directly, so it has no axis label settings; its accessors are
    /// public where the others are internal.
    /// </summary>
    internal class PieChartSettings : ChartSettings
    {
        private PieType pieType;
        private LabelType innerLabelType;
        private LabelType outerLabelType;

        public PieChartSettings()
        {
            this.initalizeSettings();
        }

        internal override void initalizeSettings()
        {
            // Keeps the shared defaults in the reset; a pie object runs this chain twice during
            // construction.
            base.initalizeSettings();

            this.pieType = PieType.NestedTwoD;
            this.innerLabelType = LabelType.Value;
            this.outerLabelType = LabelType.Value;
        }

        public PieType PieType
        {
            get { return this.pieType; }
            set { this.pieType = value; }
        }

        public LabelType InnerLabelType
        {
            get { return this.innerLabelType; }
            set { this.innerLabelType = value; }
        }

        public LabelType OuterLabelType
        {
            get { return this.outerLabelType; }
            set { this.outerLabelType = value; }
        }
    }
}
