using System;

namespace IxvoTran.Diagramming.Components
{
    /// <summary>
    /// Provides data for the ValueChanged event.
    /// </summary>
    /// <typeparam name="T">The type of the changed value.</typeparam>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ValueChangedEventArgs`1 class.
        /// </summary>
        public ValueChangedEventArgs()
        { }


        /// <summary>
        /// Initializes a new instance of the ValueChangedEventArgs`1 class.
        /// </summary>
        /// <param name="oldValue">Value before the changing started.</param>
        /// <param name="newValue">New value.</param>
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            // The values are stored as given. For a reference type T, handlers see the same object
            // the caller holds.
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// Value before the changing started.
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
        }

        /// <summary>
        /// With the parameterless constructor both fields stay default(T), which is null for
        /// reference types.
        /// </summary>
        T oldValue;
        T newValue;
    }
}
