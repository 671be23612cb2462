using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Notifies listeners that the value of a property has changed, with its old and new value.
    /// </summary>
    public interface INotifyPropertyValueChanged
    {
        /// <summary>
        /// Raised after a property value has changed.
        /// </summary>
        event EventHandler<PropertyEventArgs> PropertyValueChanged;
    }
}
