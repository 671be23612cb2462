/*
 * Holds the line-chart options (line type, label type and label alignment) on top of the inherited
 * axes-chart settings, and fills in their defaults as soon as an instance is built.
 */
using System.Drawing;

namespace IxvoTran.Charting.WebForms.ChartWizard
{
    class LineChartSettings : AxesChartSettings
    {        
        #region Variable

        private LineTypes lineType;        
        private LabelType labelType;
        private StringAlignment labelAlignment;

        #endregion

        #region Constructor

        public LineChartSettings()
        {
            initalizeSettings();

        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Runs the base defaults first and then sets the line-specific ones: stepped lines, value
        /// labels and centred label alignment. Calling it again later puts these three values back
        /// to their defaults.
        /// </summary>
        internal override void initalizeSettings()
        {
            base.initalizeSettings();
            lineType = LineTypes.Steps;      
            labelType = LabelType.Values;
            labelAlignment = StringAlignment.Center;
        }

        #endregion

        #region Properties        

        internal LineTypes LineType
        {
            get { return lineType; }
            set { lineType = value; }
        }
        
        
        internal LabelType LabelType
        {
            get { return labelType; }
            set { labelType = value; }
        }
        internal StringAlignment LabelAlignment
        {
            get { return labelAlignment; }
            set { labelAlignment = value; }
        }

        #endregion

    } //End of class LineChartSettings
}
