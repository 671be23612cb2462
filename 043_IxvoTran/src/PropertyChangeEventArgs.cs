/*
 * Event data that carries a sender, a property name and a value. FloatWindow receives it from the
 * dock control's PropertyChanged event but reads none of its contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;

class PropertyChangeEventArgs : EventArgs
{
    private object sender;

    public PropertyChangeEventArgs(object sender, string propertyName, object propertyValue)
    {
        PropertyName = propertyName;
        PropertyValue = propertyValue;
        this.sender = sender;
    }

    public object Sender
    {
        get { return sender; }
        set { sender = value; }
    }

    public string PropertyName { get; set; }

    public object PropertyValue { get; set; }
}
