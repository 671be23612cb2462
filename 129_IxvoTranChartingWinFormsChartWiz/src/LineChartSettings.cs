/*
 * Holds the chart wizard's line chart options on top of the shared axes settings, with defaults
 * set at construction and restorable by calling initalizeSettings again.
 */
namespace IxvoTran.Charting.WinForms.ChartWizard
{
    /// <summary>
    /// Store the settings for line charts.
    /// </summary>
    internal class LineChartSettings : AxesChartSettings
    {
        LineTypes lineType;
        LabelType labelType;
        System.Drawing.StringAlignment labelAlignment;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LineChartSettings()
        {
            initalizeSettings();
        }

        internal override void initalizeSettings()
        {
            // Sets the shared axes defaults first, then this class's three fields, so one call
            // resets both levels.
            base.initalizeSettings();

            lineType = LineTypes.Spline;
            labelType = LabelType.XY;
            labelAlignment = System.Drawing.StringAlignment.Center;
        }

        internal LineTypes LineType { get { return lineType; } set { lineType = value; } }
        internal LabelType LabelType { get { return labelType; } set { labelType = value; } }
        internal System.Drawing.StringAlignment LabelAlignment { get { return labelAlignment; } set { labelAlignment = value; } }
    }
}
