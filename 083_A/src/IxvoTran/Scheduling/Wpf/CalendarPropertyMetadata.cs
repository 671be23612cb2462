using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Property metadata that also carries a MetadataFlags update type, so code reading a dependency
    /// property's metadata can decide how to treat changes to it.
    /// </summary>
    internal class CalendarPropertyMetadata : PropertyMetadata
    {
        /// <summary>
        /// Every constructor sets this field, and only two constructors take it from a parameter.
        /// </summary>
        private MetadataFlags updateType;

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class.
        /// </summary>
        public CalendarPropertyMetadata():
            base()
        {
            // Constructors without an updateType argument default to MetadataFlags.None. The other overloads
            // below keep this same default, so a caller must pass updateType explicitly to get any
            // other mode.
            this.updateType = MetadataFlags.None;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the specified default value.
        /// </summary>
        /// <param name="defaultValue">Specifies the default value of the dependency property.</param>
        public CalendarPropertyMetadata(object defaultValue) :
            base(defaultValue)
        {
            this.updateType = MetadataFlags.None;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the property changed handler specified.
        /// </summary>
        /// <param name="propertyChangedCallback">A handler that is called each time the value of the dependency property changes.</param>
        public CalendarPropertyMetadata(PropertyChangedCallback propertyChangedCallback) :
            base (propertyChangedCallback)
        {        
            this.updateType = MetadataFlags.None;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the specified default value and a property changed handler.
        /// </summary>
        /// <param name="defaultValue">Specifies the default value of the dependency property.</param>
        /// <param name="propertyChangedCallback">A handler that is called each time the value of the dependency property changes.</param>
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) :
            base(defaultValue, propertyChangedCallback)
        {
            this.updateType = MetadataFlags.None;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the specified default value, a property changed handler, and an update type.
        /// </summary>
        /// <param name="defaultValue">Specifies the default value of the dependency property.</param>
        /// <param name="propertyChangedCallback">A handler that is called each time the value of the dependency property changes.</param>
        /// <param name="updateType">A value that specifies how the system decides when to calculate this property.</param>
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, MetadataFlags updateType) :
            base(defaultValue, propertyChangedCallback)
        {
            // An explicit update type replaces the MetadataFlags.None default that the shorter overloads use.
            this.updateType = updateType;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the specified default value and coerce and property changed handlers.
        /// </summary>
        /// <param name="defaultValue">Specifies the default value of the dependency property.</param>
        /// <param name="propertyChangedCallback">A handler that is called each time the value of the dependency property changes.</param>
        /// <param name="coerceValueCallback">A handler that is called each time the value of the dependency property will be coerced.</param>
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback) :
            base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.updateType = MetadataFlags.None;
        }

        /// <summary>
        /// Initializes a new instance of the CalendarPropertyMetadata class with the specified default value and coerce and property changed handlers, and update type.
        /// </summary>
        /// <param name="defaultValue">Specifies the default value of the dependency property.</param>
        /// <param name="propertyChangedCallback">A handler that is called each time the value of the dependency property changes.</param>
        /// <param name="coerceValueCallback">A handler that is called each time the value of the dependency property will be coerced.</param>
        /// <param name="updateType">A value that specifies how the system decides when to calculate this property.</param>
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, MetadataFlags updateType) :
            base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            // This is the only overload that sets coercion and the update type together. Callers
            // that need a coerce handler and a non-default update type must use it.
            this.updateType = updateType;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the value of the dependency property relies on other influences for resolving the value.
        /// </summary>
        public MetadataFlags UpdateType
        {
            get { return this.updateType; }
            // The setter writes the field directly. The base metadata's coercion and change
            // handlers are not involved, so changing this value raises no property notification.
            set { this.updateType = value; }
        }
    }
}
