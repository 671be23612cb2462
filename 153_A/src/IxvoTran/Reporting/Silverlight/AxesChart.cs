using System;

#if SILVERLIGHT
    using System.Windows.Controls;
    using System.Windows;
namespace IxvoTran.Reporting.Silverlight
#else
using System.Windows;
namespace IxvoTran.Reporting.Wpf
#endif
{
    /// <summary>
    /// Represents a x-y chart.
    /// </summary>
    public abstract class AxesChart : Chart
    {
        protected AxesChart()
        {
        }

        internal AxesChart(AxesChart other)
            : base(other)
        {
            this.XData = other.XData;
            this.XLabels = other.XLabels;
            this.XLabelType = other.XLabelType;
            this.XInterval = other.XInterval;
            this.XMinValue = other.XMinValue;
            this.XMaxValue = other.XMaxValue;
            this.YData = other.YData;
            this.YLabels = other.YLabels;
            this.YLabelType = other.YLabelType;
            this.YInterval = other.YInterval;
            this.YMinValue = other.YMinValue;
            this.YMaxValue = other.YMaxValue;
        }

        #region Properties

        private static readonly Type ownerType = typeof(AxesChart);

        /// <summary>
        /// The name of the property or member of the bound object 
        /// that will be used on the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the property or member of the bound object that will be " +
            "used on the x-axis.")]
        public string XData
        {
            get { return (string)GetValue(XDataProperty); }
            set { SetValue(XDataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XData.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XDataProperty =
            DependencyProperty.Register(Localization.AxesChart_XDataProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        /// <summary>
        /// The name of the property or member of the bound object 
        /// that will supply the labels on the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the property or member of the bound object that will " +
            "supply the labels on the x-axis.")]
        public string XLabels
        {
            get { return (string)GetValue(XLabelsProperty); }
            set { SetValue(XLabelsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XLabels.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XLabelsProperty =
            DependencyProperty.Register(Localization.AxesChart_XLabelsProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        /// <summary>
        /// The type of the labels on the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The type of the labels on the x-axis.")]
        public IxvoTran.Charting.Wpf.LabelType XLabelType
        {
            get { return (IxvoTran.Charting.Wpf.LabelType)GetValue(XLabelTypeProperty); }
            set { SetValue(XLabelTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XLabelType.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XLabelTypeProperty =
            DependencyProperty.Register(Localization.AxesChart_XLabelTypeProperty, typeof(IxvoTran.Charting.Wpf.LabelType), ownerType,
            new PropertyMetadata(IxvoTran.Charting.Wpf.LabelType.None));

        /// <summary>
        /// The interval between adjacent ticks on the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The interval between adjacent ticks on the x-axis.")]
        public double XInterval
        {
            get { return (double)GetValue(XIntervalProperty); }
            set { SetValue(XIntervalProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XInterval.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XIntervalProperty =
            DependencyProperty.Register(Localization.AxesChart_XIntervalProperty, 
            typeof(double), ownerType, new PropertyMetadata(1.0));

        /// <summary>
        /// The name of the property or member of the bound object 
        /// that will be used on the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the property or member of the bound object that will " +
            "be used on the y-axis.")]
        public string YData
        {
            get { return (string)GetValue(YDataProperty); }
            set { SetValue(YDataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YData.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YDataProperty =
            DependencyProperty.Register(Localization.AxesChart_YDataProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        /// <summary>
        /// The name of the property or member of the bound object 
        /// that will supply the labels on the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the property or member of the bound object that will " + 
            "supply the labels on the y-axis.")]
        public string YLabels
        {
            get { return (string)GetValue(YLabelsProperty); }
            set { SetValue(YLabelsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YLabels.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YLabelsProperty =
            DependencyProperty.Register(Localization.AxesChart_YLabelsProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        /// <summary>
        /// The name of the type of the labels on the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the type of the labels on the y-axis.")]
        public IxvoTran.Charting.Wpf.LabelType YLabelType
        {
            get { return (IxvoTran.Charting.Wpf.LabelType)GetValue(YLabelTypeProperty); }
            set { SetValue(YLabelTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YLabelType.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YLabelTypeProperty =
            DependencyProperty.Register(Localization.AxesChart_YLabelTypeProperty, typeof(IxvoTran.Charting.Wpf.LabelType), ownerType,
            new PropertyMetadata(IxvoTran.Charting.Wpf.LabelType.None));

        /// <summary>
        /// The interval between adjacent ticks on the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The interval between adjacent ticks on the y-axis.")]
        public double YInterval
        {
            get { return (double)GetValue(YIntervalProperty); }
            set { SetValue(YIntervalProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YInterval.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YIntervalProperty =
            DependencyProperty.Register(Localization.AxesChart_YIntervalProperty, typeof(double), ownerType,
            new PropertyMetadata(double.NaN));        

        /// <summary>
        /// The minimum value at the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The minimum value at the x-axis.")]
        public double? XMinValue
        {
            get { return (double?)GetValue(XMinValueProperty); }
            set { SetValue(XMinValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XMinValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XMinValueProperty =
            DependencyProperty.Register(Localization.AxesChart_XMinValueProperty, typeof(double?), ownerType, 
            new PropertyMetadata(null));

        /// <summary>
        /// The minimum value at the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The minimum value at the y-axis.")]
        public double? YMinValue
        {
            get { return (double?)GetValue(YMinValueProperty); }
            set { SetValue(YMinValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YMinValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YMinValueProperty =
            DependencyProperty.Register(Localization.AxesChart_YMinValueProperty, typeof(double?), ownerType, 
            new PropertyMetadata(null));

        /// <summary>
        /// The maximum value at the x-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The maximum value at the x-axis.")]
        public double? XMaxValue
        {
            get { return (double?)GetValue(XMaxValueProperty); }
            set { SetValue(XMaxValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XMaxValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XMaxValueProperty =
            DependencyProperty.Register(Localization.AxesChart_XMaxValueProperty, typeof(double?), ownerType,
            new PropertyMetadata(null));
        
        /// <summary>
        /// The maximum value at the y-axis.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The maximum value at the y-axis.")]
        public double? YMaxValue
        {
            get { return (double?)GetValue(YMaxValueProperty); }
            set { SetValue(YMaxValueProperty, value); }
        }
 
        // Using a DependencyProperty as the backing store for YMaxValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YMaxValueProperty =
            DependencyProperty.Register(Localization.AxesChart_YMaxValueProperty, typeof(double?), ownerType,
            new PropertyMetadata(null));
             
        #endregion

    }
}
