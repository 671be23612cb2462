/*
 * Extends WPF dependency-property metadata with a LayoutChangeKind that is stored next to the
 * default value and the change and coerce callbacks. The constructors mirror the PropertyMetadata
 * base overloads. Two more overloads take a caller-chosen kind, and all the others fall back to
 * AJ. UpdateType reads the kind and can also replace it after construction.
 */
using System.Windows;

namespace A
{
    internal class CalendarPropertyMetadata : PropertyMetadata
    {
        private LayoutChangeKind updateType;
        /// <summary>
        /// Every constructor without an explicit update type defaults to LayoutChangeKind.AJ.
        /// </summary>
        public CalendarPropertyMetadata() 
        {
            updateType = LayoutChangeKind.AJ;
        }
        
        public CalendarPropertyMetadata(object defaultValue) 
            : base(defaultValue) 
        {
            this.updateType = LayoutChangeKind.AJ;
        }
        
        public CalendarPropertyMetadata(PropertyChangedCallback propertyChangedCallback)
            : base(propertyChangedCallback) 
        {
            this.updateType = LayoutChangeKind.AJ;
        }
        
        public CalendarPropertyMetadata(object defaultValue,  PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback) 
        {
            this.updateType = LayoutChangeKind.AJ;
        }
        
        /// <summary>
        /// Only this overload and the coerce-callback overload below store a caller-chosen kind.
        /// Here the base receives only the default value and the change callback.
        /// </summary>
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, LayoutChangeKind updateType)
            : base(defaultValue, propertyChangedCallback) 
        {
            this.updateType = updateType;
        }
        
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.updateType = LayoutChangeKind.AJ;
        }
        
        public CalendarPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, LayoutChangeKind updateType)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.updateType = updateType;
        }
        /// <summary>
        /// The setter only assigns the field. It does not re-run any callback or notify the base
        /// metadata.
        /// </summary>
        public LayoutChangeKind UpdateType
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
