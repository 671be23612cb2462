/*
 * Carries one collection change to event handlers: the kind of change plus arrays of added and
 * removed items of type T. Every property is a plain settable field, so nothing is checked and
 * either array may stay null.
 */
using System;

namespace IxvoTran.Gauges
{
    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        NotifyCollectionChangedAction action;
        T[] newItems;
        T[] oldItems;

        public NotifyCollectionChangedEventArgs()
        {
        }

        public NotifyCollectionChangedAction Action 
        {
            get { return action; }
            set { action = value; }
        }

        public T[] NewItems 
        {
            get { return newItems; }
            set { newItems = value; }
        }

        public T[] OldItems 
        {
            get { return oldItems; }
            set { oldItems = value; }
        }
    }
}
