using System.Linq;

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
    /// Represents the settings for an axis.
    /// </summary>
    public class AxisSettings : DependencyObject
    {
        /// <summary>
        /// Gets or sets the color or style (in terms of dashes and gaps) of the axis lines.
        /// </summary>
        public
        #if !SILVERLIGHT
 System.Windows.Media.
#endif
 Brush Stroke
        {
            get { return (

#if !SILVERLIGHT
 System.Windows.Media.
#endif
 Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Stroke.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(Localization.LineChart_StrokeProperty,
            typeof(
#if !SILVERLIGHT
 System.Windows.Media.
#endif
 Brush), typeof(LineChart), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the thickness of the axis lines.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        // Using a DependencyProperty as the backing store for StrokeThickness.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(Localization.LineChart_StrokeThicknessProperty, typeof(double), 
            typeof(LineChart), new PropertyMetadata(1.0));

        /// <summary>
        /// Gets or sets the interval between adjacent tick labels.
        /// </summary>
        public double Tick
        {
            get { return (double)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Tick.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register(Localization.LineChart_TickProperty, typeof(double), typeof(LineChart),
            new PropertyMetadata(0.0));

        /// <summary>
        /// Gets or sets the horizontal alignment for the tick labels.
        /// </summary>
        public HorizontalAlignment? HorizontalLabelAlignment
        {
            get { return (HorizontalAlignment?)GetValue(HorizontalLabelAlignmentProperty); }
            set { SetValue(HorizontalLabelAlignmentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HorizontalLabelAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HorizontalLabelAlignmentProperty =
            DependencyProperty.Register(Localization.LineChart_HorizontalLabelAlignmentProperty, 
            typeof(HorizontalAlignment?), typeof(LineChart),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the vertical alignment for the tick labels.
        /// </summary>
        public VerticalAlignment? VerticalLabelAlignment
        {
            get { return (VerticalAlignment?)GetValue(VerticalLabelAlignmentProperty); }
            set { SetValue(VerticalLabelAlignmentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VerticalLabelAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VerticalLabelAlignmentProperty =
            DependencyProperty.Register(Localization.LineChart_VerticalLabelAlignmentProperty, 
            typeof(VerticalAlignment?), typeof(LineChart),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the position of labels for a custom chart.
        /// </summary>
        public IxvoTran.Charting.Wpf.CustomLabelPosition CustomLabelPosition
        {
            get { return (IxvoTran.Charting.Wpf.CustomLabelPosition)GetValue(CustomLabelPositionProperty); }
            set { SetValue(CustomLabelPositionProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CustomLabelPosition.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CustomLabelPositionProperty =
            DependencyProperty.Register(Localization.LineChart_CustomLabelPositionProperty, typeof(IxvoTran.Charting.Wpf.CustomLabelPosition),
            typeof(LineChart), new PropertyMetadata(IxvoTran.Charting.Wpf.CustomLabelPosition.ChartDataPoints));

        /// <summary>
        /// Gets or sets the format used to render the labels on the axis.
        /// </summary>
        public string LabelFormat
        {
            get { return (string)GetValue(LabelFormatProperty); }
            set { SetValue(LabelFormatProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LabelFormat.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelFormatProperty =
            DependencyProperty.Register(Localization.LineChart_LabelFormatProperty, typeof(string), typeof(LineChart),
            new PropertyMetadata("0.#"));

        /// <summary>
        /// Gets or sets a value that determines the distance of the labels from the axis lines.
        /// </summary>
        public double LabelOffset
        {
            get { return (double)GetValue(LabelOffsetProperty); }
            set { SetValue(LabelOffsetProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LabelOffset.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelOffsetProperty =
            DependencyProperty.Register(Localization.LineChart_LabelOffsetProperty, typeof(double), typeof(LineChart),
            new PropertyMetadata(5.0));

        /// <summary>
        /// Gets or sets the mode by which tick values are calculated.
        /// </summary>
        public IxvoTran.Charting.Wpf.ValueFormat ValueFormat
        {
            get { return (IxvoTran.Charting.Wpf.ValueFormat)GetValue(ValueFormatProperty); }
            set { SetValue(ValueFormatProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ValueFormat.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueFormatProperty =
            DependencyProperty.Register(Localization.LineChart_ValueFormatProperty, typeof(IxvoTran.Charting.Wpf.ValueFormat), typeof(LineChart),
            new PropertyMetadata(IxvoTran.Charting.Wpf.ValueFormat.Number));
    }
}
