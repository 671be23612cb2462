#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    
    
    public partial class CustomInterval : DependencyObject, INotifyPropertyChanged
    {
        
        /// <summary>
        /// The pool index passed here is also used by OnMinValueChanged, so the registered name and
        /// the name reported to listeners stay the same. Change both together.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(GaugeGeometry.StringPool.ReadString(637), typeof(double), typeof(CustomInterval), 
                new PropertyMetadata(
                    new PropertyChangedCallback(CustomInterval.OnMinValueChanged)));
        
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(GaugeGeometry.StringPool.ReadString(654), typeof(double), typeof(CustomInterval), 
                new PropertyMetadata(
                    new PropertyChangedCallback(CustomInterval.OnMaxValueChanged)));
        
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register(GaugeGeometry.StringPool.ReadString(116), typeof(Brush), typeof(CustomInterval), 
                new PropertyMetadata(
                    new PropertyChangedCallback(CustomInterval.OnFillChanged)));
        
        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(GaugeGeometry.StringPool.ReadString(125), typeof(Brush), typeof(CustomInterval), 
                new PropertyMetadata(
                    new PropertyChangedCallback(CustomInterval.OnStrokeChanged)));
        
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(GaugeGeometry.StringPool.ReadString(138), typeof(double), typeof(CustomInterval), 
                new PropertyMetadata(
                    new PropertyChangedCallback(CustomInterval.OnStrokeThicknessChanged)));
        
        /// <summary>
        /// Both bounds are inclusive, and only a locally set bound limits the range. For example,
        /// Min 10 and Max 20 contain 10 and 20. Unset Min with Max 20 contains -1000.
        /// </summary>
        internal bool IsWithinRange(double value)
        {
            double lower = double.NegativeInfinity;
            // ReadLocalValue tells an unset bound from one holding the registered default, so the
            // default never acts as a limit.
            if ((this.ReadLocalValue(CustomInterval.MinValueProperty) != DependencyProperty.UnsetValue))
            {
                lower = this.MinValue;
            }
            double upper = double.PositiveInfinity;
            if ((this.ReadLocalValue(CustomInterval.MaxValueProperty) != DependencyProperty.UnsetValue))
            {
                upper = this.MaxValue;
            }
            // If Min exceeds Max, no value is inside. A NaN value fails both comparisons and is
            // never inside.
            return ((lower <= value) 
                        && (value <= upper));
        }
        
        private static readonly System.Type OwnerType = typeof(CustomInterval);
    }
}
