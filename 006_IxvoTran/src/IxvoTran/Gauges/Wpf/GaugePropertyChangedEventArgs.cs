using System.ComponentModel;
// The class has additional parameter that determines whether the gauge should be
// invalidated on property change:
namespace IxvoTran.Gauges.Wpf
{
    class GaugePropertyChangedEventArgs: PropertyChangedEventArgs
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private bool requiresUpdate;

        public GaugePropertyChangedEventArgs(string propertyName, bool requiresUpdate): 
            base(propertyName)
        {
            this.requiresUpdate = requiresUpdate;
        }

        /// <summary>
        /// Defaults to true, so a change skips the redraw only when the sender passes false.
        /// </summary>
        public GaugePropertyChangedEventArgs(string propertyName): 
            this(propertyName, true)
        {
        }

        public bool RequiresUpdate
        {
            get { return this.requiresUpdate; }
        }
    }
}
