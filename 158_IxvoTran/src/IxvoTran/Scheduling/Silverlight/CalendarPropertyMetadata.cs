/*
 * Extends Silverlight dependency-property metadata so that, alongside the default value and change
 * callback, it carries an UpdateType value. The three constructors without an UpdateType argument
 * set it to UpdateType.None, and the four-argument constructor stores the value it is given.
 */
namespace IxvoTran.Scheduling.Silverlight
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Property metadata that carries an UpdateType.
    /// </summary>
    internal class CalendarPropertyMetadata : PropertyMetadata
    {
        private UpdateType updateType;

        public CalendarPropertyMetadata(object defaultValue): base(defaultValue)
        {
            this.updateType = UpdateType.None;
        }

        public CalendarPropertyMetadata(PropertyChangedCallback propertyChangedCallback): base(propertyChangedCallback)
        {
            this.updateType = UpdateType.None;
        }

        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback): base(defaultValue, propertyChangedCallback)
        {
            this.updateType = UpdateType.None;
        }

        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, UpdateType updateType) : base(defaultValue, propertyChangedCallback)
        {
            this.updateType = updateType;
        }

        /// <summary>
        /// The value is not passed to the base class and can be changed after construction through
        /// this setter.
        /// </summary>
        public UpdateType UpdateType 
        {
            get 
            { 
                return this.updateType; 
            }
            set 
            { 
                this.updateType = value; 
            }
        }
    }
}
