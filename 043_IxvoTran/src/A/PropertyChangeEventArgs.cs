/*
 * Event data for a property change, carrying the sender, the property name and a value exactly as
 * the raiser passes them; all three can be replaced after construction. FloatWindow receives it
 * from DockControl.PropertyChanged, and there only the locked flag decides whether the header is
 * refreshed.
 */
using System;

namespace A
{
    internal class PropertyChangeEventArgs : EventArgs
    {
        public PropertyChangeEventArgs(object sender, string propertyName, object propertyValue)
        {
            this.propertyName = propertyName;
            this.propertyValue = propertyValue;
            this.sender = sender;
        }

        public object Sender
        {
            get
            {
                return sender;
            }
            set
            {
                sender = value;
            }
        }

        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                propertyName = value;
            }
        }
        public object PropertyValue
        {
            get
            {
                return propertyValue;
            }
            set
            {
                propertyValue = value;
            }
        }

        object sender;
        string propertyName;
        object propertyValue;
    }
}
