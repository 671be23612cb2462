/*
 * Holds the option values a chart wizard uses for a chart. A shared base class keeps legend
 * position, legend alignment and theme, and a radar subclass adds radar shape, style and axis
 * label settings. Defaults are set in a virtual initializer that the constructors call, and the
 * radar override runs the base version first so the shared defaults are kept.
 */
namespace IxvoTran.Charting.WinForms.ChartWizard
{
    internal abstract class ChartSettings
    {
        private Position legendPosition;

        private Alignment legendAlignment;

        private Theme theme;

        /// <summary>
        /// Because the initializer is virtual, this call already runs the override of a subclass
        /// such as RadarChartSettings, before that subclass's constructor body runs.
        /// </summary>
        internal ChartSettings()
        {
            initalizeSettings();
        }

        internal virtual void initalizeSettings()
        {
            legendPosition = Position.Right;
            legendAlignment = Alignment.Center;
            theme = Theme.Office2007_Blue;
        }

        internal Position LegendPosition
        {
            get { return legendPosition; }
            set { legendPosition = value; }
        }

        internal Alignment LegendAlignment
        {
            get { return legendAlignment; }
            set { legendAlignment = value; }
        }

        internal Theme Theme
        {
            get { return theme; }
            set { theme = value; }
        }
    }

    internal class RadarChartSettings : ChartSettings
    {
        private RadarType radarType;

        private RadarStyle radarStyle;

        private AxisLabelType innerAxisLabelType;

        private AxisLabelType outerAxisLabelType;

        private Position innerAxisPosition;

        public RadarChartSettings()
        {
            // The base constructor has already run this override once through virtual dispatch, so
            // this call sets the same defaults a second time.
            initalizeSettings();
        }

        internal override void initalizeSettings()
        {
            // Sets the shared legend and theme defaults before the radar ones.
            base.initalizeSettings();
            radarType = RadarType.Polygon;
            radarStyle = RadarStyle.HighAndLow;
            innerAxisLabelType = AxisLabelType.Reverse;
            outerAxisLabelType = AxisLabelType.Reverse;
            innerAxisPosition = Position.Top;
        }

        public RadarType RadarType
        {
            get { return radarType; }
            set { radarType = value; }
        }

        public RadarStyle RadarStyle
        {
            get { return radarStyle; }
            set { radarStyle = value; }
        }

        public AxisLabelType InnerAxisLabelType
        {
            get { return innerAxisLabelType; }
            set { innerAxisLabelType = value; }
        }

        public AxisLabelType OuterAxisLabelType
        {
            get { return outerAxisLabelType; }
            set { outerAxisLabelType = value; }
        }

        public Position InnerAxisPosition
        {
            get { return innerAxisPosition; }
            set { innerAxisPosition = value; }
        }
    }
}
