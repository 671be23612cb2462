using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Arguments of the PropertyValueChanged event: the changed property with its old and new value.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the name of the changed property.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Gets the value of the property before the change.
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// Gets the value of the property after the change.
        /// </summary>
        public object NewValue { get; private set; }
    }
}
