/*
 * Holds the radar-chart options (radar type and style, the label types of the inner and outer
 * axes, and where the inner axis sits) on top of the shared chart settings. The constructor fills
 * in defaults through the same reset method, and plain properties read and write each value with
 * no checks.
 */
namespace IxvoTran.Charting.WebForms.ChartWizard
{
    class RadarChartSettings : ChartSettings
    {
        #region Variable

        private RadarType radarType;
        private RadarStyle radarStyle;
        private AxisLabelType innerAxisLabelType;
        private AxisLabelType outerAxisLabelType;
        /// <summary>
        /// Side of the chart that the inner axis is placed on; it defaults to the left.
        /// </summary>
        private Position innerAxisPosition;

        #endregion

        #region Constructor

        public RadarChartSettings()
        {
            initalizeSettings();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the base settings before the radar fields. The defaults are horizontal circular
        /// layout, star lines, value labels on both axes and an inner axis on the left. Because the
        /// base runs first, these radar defaults are set after anything the base call does.
        /// </summary>
        internal override void initalizeSettings()
        {
            base.initalizeSettings();
            radarType = RadarType.CircularHorizontal;
            radarStyle = RadarStyle.StarLines;
            innerAxisLabelType = AxisLabelType.Values;
            outerAxisLabelType = AxisLabelType.Values;
            innerAxisPosition = Position.Left;
        }

        #endregion

        #region Properties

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
        #endregion
    }
}
