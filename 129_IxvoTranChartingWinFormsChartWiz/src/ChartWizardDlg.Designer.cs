#region Using directives
using IxvoTran.Charting;
using IxvoTran.Charting.WinForms;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Charting.WinForms.ChartWizard;
#endregion


namespace IxvoTran.Charting.WinForms.ChartWizard
{
    internal abstract class AxesChartSettings : ChartSettings
    {
        private AxisLabelType xAxisLabelType;
        private AxisLabelType yAxisLabelType;

        public AxesChartSettings()
        {
            initalizeSettings();
        }

        #region initializeSettings

        internal override void initalizeSettings()
        {
            base.initalizeSettings();
            xAxisLabelType = AxisLabelType.Datapoint;
            yAxisLabelType = AxisLabelType.Datapoint;
        }

        #endregion

        #region Properties

        internal AxisLabelType XAxisLabelType
        {
            get { return xAxisLabelType; }
            set { xAxisLabelType = value; }
        }

        internal AxisLabelType YAxisLabelType
        {
            get { return yAxisLabelType; }
            set { yAxisLabelType = value; }
        }

        #endregion
    }    


    internal class BarChartSettings : AxesChartSettings
    {
        private BarType barType;
        private BarSeriesLayout barSeriesLayout;
        private LabelType innerLabelType;
        private LabelType topLabelType;
        private StringAlignment innerLabelAlignment;

        public BarChartSettings()
        {
            initalizeSettings();
        }

        #region initializeSettings

        internal override void initalizeSettings()
        {
            base.initalizeSettings();
            barType = BarType.Rectangular;
            barSeriesLayout = BarSeriesLayout.Paired;
            innerLabelType = LabelType.None;
            topLabelType = LabelType.None;
            innerLabelAlignment = StringAlignment.Center;
        }

        #endregion

        #region Properties

        internal BarType BarType
        {
            get { return barType; }
            set { barType = value; }
        }

        internal BarSeriesLayout BarSeriesLayout
        {
            get { return barSeriesLayout; }
            set { barSeriesLayout = value; }
        }

        internal LabelType TopLabelType
        {
            get { return topLabelType; }
            set { topLabelType = value; }
        }

        internal LabelType InnerLabelType
        {
            get { return innerLabelType; }
            set { innerLabelType = value; }
        }

        internal StringAlignment InnerLabelAlignment
        {
            get { return innerLabelAlignment; }
            set { innerLabelAlignment = value; }
        }

        #endregion
    }
}
