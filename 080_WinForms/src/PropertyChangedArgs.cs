/*
 * Event data carrying a property name, a value and an extra tag, each set only by the constructor.
 */
using System;

internal class PropertyChangedArgs : EventArgs
{
    public PropertyChangedArgs(string propertyName, object value, object tag)
    {
        PropertyName = propertyName;
        Value = value;
        Tag = tag;
    }

    public string PropertyName { get; private set; }

    public object Value { get; private set; }

    public object Tag { get; private set; }
}
