using System;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
    /// <summary>
    /// Provides information for the gauges value changed events. Contains
    /// the new and old values of observed gauge.
    /// </summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// With this constructor, both values stay default(T), because the setters are private and
        /// only the other constructor assigns them.
        /// </summary>
        public ValueChangedEventArgs() { }

        /// <summary>
        /// The values are fixed at construction, so handlers can read them but never change them.
        /// </summary>
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Old value of the gauge.
        /// </summary>
        public T OldValue { get; private set; }

        /// <summary>
        /// The value of the gauge that initiates the event.
        /// </summary>
        public T NewValue { get; private set; }
    }
}
