#region Using directives

using System;

#endregion

namespace IxvoTran.UI.WinForms
{
    #region NotifyCollectionChangedAction Enum

    /// <summary>
    /// Supported collection change actions.
    /// </summary>
    public enum NotifyCollectionChangedAction
    {
        /// <summary>
        /// One or more items were added to the collection.
        /// </summary>
        Add,  
        /// <summary>
        /// One or more items were removed from the collection.
        /// </summary>
        Remove,
        /// <summary>
        /// One or more items were replaced in the collection.
        /// </summary>
        Replace,
        /// <summary>
        /// The content of the collection changed dramatically.
        /// </summary>
        Reset,
    }

    #endregion

    #region NotifyCollectionChangedEventArgs<T> Class

    /// <summary>
    /// Provides data for the CollectionChanged event.
    /// </summary>
    /// <typeparam name="T">The collection items type.</typeparam>
    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        #region Constructors

        public NotifyCollectionChangedEventArgs() { }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies the performed collection change action.
        /// </summary>
        public NotifyCollectionChangedAction Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// The new items in the collection.
        /// </summary>
        public T[] NewItems
        {
            get { return newItems; }
            set { newItems = value; }
        }

        /// <summary>
        /// The old items in the collection.
        /// </summary>
        public T[] OldItems
        {
            get { return oldItems; }
            set { oldItems = value; }
        }

        #endregion

        #region Fields

        private NotifyCollectionChangedAction action;
        private T[] newItems;
        private T[] oldItems;

        #endregion
    }

    #endregion
}
