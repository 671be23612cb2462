#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    
    
    public partial class CustomInterval
    {
        
        /// <summary>
        /// Gets or sets the minimum value of the interval
        /// </summary>
        /// <returns>
        /// The minimum value of the interval.
        /// </returns>
        public double MinValue
        {
            get
            {
                return ((double)(this.GetValue(CustomInterval.MinValueProperty)));
            }
            set
            {
                this.SetValue(CustomInterval.MinValueProperty, value);
            }
        }
        
        /// <summary>
        /// OnMinValueChanged handles changes in the value of the property
        /// </summary>
        private static void OnMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The framework calls this only when the stored value actually changes. Assigning the
            // same value again raises no PropertyChanged.
            CustomInterval.NotifyPropertyChanged(d, GaugeGeometry.StringPool.ReadString(637));
        }
        
        /// <summary>
        /// Gets or sets the maximum value of the interval
        /// </summary>
        /// <returns>
        /// The maximum value of the interval.
        /// </returns>
        public double MaxValue
        {
            get
            {
                return ((double)(this.GetValue(CustomInterval.MaxValueProperty)));
            }
            set
            {
                this.SetValue(CustomInterval.MaxValueProperty, value);
            }
        }
        
        /// <summary>
        /// OnMaxValueChanged handles changes in the value of the property
        /// </summary>
        private static void OnMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This uses the same pool index as the MaxValueProperty registration, so listeners get
            // the registered property name.
            CustomInterval.NotifyPropertyChanged(d, GaugeGeometry.StringPool.ReadString(654));
        }
        
        /// <summary>
        /// Gets or sets the fill of the interval
        /// </summary>
        /// <returns>
        /// The fill of the interval.
        /// </returns>
        public Brush Fill
        {
            get
            {
                return ((Brush)(this.GetValue(CustomInterval.FillProperty)));
            }
            set
            {
                this.SetValue(CustomInterval.FillProperty, value);
            }
        }
        
        /// <summary>
        /// OnFillChanged handles changes in the value of the property
        /// </summary>
        private static void OnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any redraw of the fill must be driven from this notification, because the brush is
            // held only in the dependency property.
            CustomInterval.NotifyPropertyChanged(d, GaugeGeometry.StringPool.ReadString(116));
        }
        
        /// <summary>
        /// Gets or sets the stroke of the interval
        /// </summary>
        /// <returns>
        /// The stroke of the interval.
        /// </returns>
        public Brush Stroke
        {
            get
            {
                return ((Brush)(this.GetValue(CustomInterval.StrokeProperty)));
            }
            set
            {
                this.SetValue(CustomInterval.StrokeProperty, value);
            }
        }
        
        /// <summary>
        /// OnStrokeChanged handles changes in the value of the property
        /// </summary>
        private static void OnStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomInterval.NotifyPropertyChanged(d, GaugeGeometry.StringPool.ReadString(125));
        }
        
        /// <summary>
        /// Gets or sets the stroke thickness of the interval
        /// </summary>
        /// <returns>
        /// The stroke thickness of the interval.
        /// </returns>
        public double StrokeThickness
        {
            get
            {
                return ((double)(this.GetValue(CustomInterval.StrokeThicknessProperty)));
            }
            set
            {
                this.SetValue(CustomInterval.StrokeThicknessProperty, value);
            }
        }
        
        /// <summary>
        /// OnStrokeThicknessChanged handles changes in the value of the property
        /// </summary>
        private static void OnStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomInterval.NotifyPropertyChanged(d, GaugeGeometry.StringPool.ReadString(138));
        }
        
        /// <summary>
        /// The cast always succeeds because these callbacks are registered only with CustomInterval
        /// as the owner type.
        /// </summary>
        private static void NotifyPropertyChanged(DependencyObject d, string propertyName)
        {
            (d as CustomInterval).OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Derived classes can override this to react to every property change. Call the base
        /// method to keep listeners informed.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the event is null and the change passes silently.
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, e);
            }
        }
        
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
