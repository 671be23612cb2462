using System.ComponentModel;
using System.Windows;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Draws the X axis below the plot area. TotalAxisWidth is the pixel width the axis values are
    /// spread over; its change is announced so overlays placed by it (the cursors) follow.
    /// </summary>
    public class XAxisRenderer : AxisRenderer, INotifyPropertyChanged
    {
        private double totalAxisWidth;

        public static readonly DependencyProperty XAxisProperty =
            DependencyProperty.Register("XAxis", typeof(Axis), typeof(XAxisRenderer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        public event PropertyChangedEventHandler PropertyChanged;

        public XAxisRenderer()
        {
            SizeChanged += (sender, e) => TotalAxisWidth = ActualWidth;
        }

        public Axis XAxis
        {
            get { return (Axis)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        public double TotalAxisWidth
        {
            get { return totalAxisWidth; }
            private set
            {
                if (totalAxisWidth == value)
                    return;
                totalAxisWidth = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TotalAxisWidth"));
            }
        }

        protected override Axis RenderedAxis
        {
            get { return XAxis; }
        }

        protected override bool IsHorizontal
        {
            get { return true; }
        }
    }
}
