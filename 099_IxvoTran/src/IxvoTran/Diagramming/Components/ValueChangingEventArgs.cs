using System;

namespace IxvoTran.Diagramming.Components
{
    /// <summary>
    /// Provides data for the ValueChanging event.
    /// </summary>
    /// <typeparam name="T">The type of the changed value.</typeparam>
    public class ValueChangingEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ValueChangingEventArgs`1 class.
        /// </summary>
        public ValueChangingEventArgs()
        {
            // The change goes ahead by default. A handler must set Confirm to false to cancel it.
            confirm = true;
        }

        /// <summary>
        /// Initializes a new instance of the ValueChangingEventArgs`1 class.
        /// </summary>
        /// <param name="oldValue">Current value, that would be changed.</param>
        /// <param name="newValue">New value.</param>
        public ValueChangingEventArgs(T oldValue, T newValue)
        {
            this.oldValue = oldValue;
            // NewValue stays writable after construction, so a handler can replace the proposed
            // value instead of only accepting or rejecting it.
            this.newValue = newValue;
            confirm = true;
        }

        /// <summary>
        /// Current value, that would be changed.
        /// </summary>
        public T OldValue
        {
            get { return oldValue; }
        }

        /// <summary>
        /// New value.
        /// </summary>
        public T NewValue
        {
            get { return newValue; }
            // Handlers run in order, so each one sees any value set by earlier handlers and the
            // last write wins.
            set { newValue = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether
        /// the changed would be realized.
        /// </summary>
        public bool Confirm
        {
            get { return confirm; }
            // Any handler may reset the flag, so with several subscribers the last one to set it
            // decides.
            set { confirm = value; }
        }

        T oldValue;
        T newValue;
        bool confirm;
    }
}
